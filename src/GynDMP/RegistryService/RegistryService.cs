namespace GynDMP.RegistryService {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class SlotType1 {
        
        private ValueListType valueListField;
        
        private string nameField;
        
        public ValueListType ValueList {
            get {
                return this.valueListField;
            }
            set {
                this.valueListField = value;
            }
        }
        
        [XmlAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class ValueListType {
        
        private string[] valueField;
        
        [XmlElement("Value")]
        public string[] Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class InternationalStringType {
        
        private LocalizedStringType[] localizedStringField;
        
        [XmlElement("LocalizedString")]
        public LocalizedStringType[] LocalizedString {
            get {
                return this.localizedStringField;
            }
            set {
                this.localizedStringField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class LocalizedStringType {
        
        private string langField;
        
        private string charsetField;
        
        private string valueField;
        
        [XmlAttribute(Form=XmlSchemaForm.Qualified, Namespace="http://www.w3.org/XML/1998/namespace")]
        public string lang {
            get {
                return this.langField;
            }
            set {
                this.langField = value;
            }
        }
        
        [XmlAttribute()]
        public string charset {
            get {
                return this.charsetField;
            }
            set {
                this.charsetField = value;
            }
        }
        
        [XmlAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlInclude(typeof(RegistryObjectType))]
    [XmlInclude(typeof(ClassificationType))]
    [XmlInclude(typeof(ExternalIdentifierType))]
    [XmlInclude(typeof(ExtrinsicObjectType))]
    [XmlInclude(typeof(RegistryPackageType))]
    [XmlInclude(typeof(AssociationType1))]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class IdentifiableType {
        
        private SlotType1[] slotField;
        
        private string idField;
        
        [XmlElement("Slot")]
        public SlotType1[] Slot {
            get {
                return this.slotField;
            }
            set {
                this.slotField = value;
            }
        }
        
        [XmlAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlInclude(typeof(ClassificationType))]
    [XmlInclude(typeof(ExternalIdentifierType))]
    [XmlInclude(typeof(ExtrinsicObjectType))]
    [XmlInclude(typeof(RegistryPackageType))]
    [XmlInclude(typeof(AssociationType1))]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class RegistryObjectType : IdentifiableType {
        
        private InternationalStringType nameField;
        
        private InternationalStringType descriptionField;
        
        private ClassificationType[] classificationField;
        
        private ExternalIdentifierType[] externalIdentifierField;
        
        private string objectTypeField;
        
        public InternationalStringType Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public InternationalStringType Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [XmlElement("Classification")]
        public ClassificationType[] Classification {
            get {
                return this.classificationField;
            }
            set {
                this.classificationField = value;
            }
        }
        
        [XmlElement("ExternalIdentifier")]
        public ExternalIdentifierType[] ExternalIdentifier {
            get {
                return this.externalIdentifierField;
            }
            set {
                this.externalIdentifierField = value;
            }
        }
        
        [XmlAttribute()]
        public string objectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class ClassificationType : RegistryObjectType {
        
        private string classificationSchemeField;
        
        private string classifiedObjectField;
        
        private string classificationNodeField;
        
        private string nodeRepresentationField;
        
        [XmlAttribute()]
        public string classificationScheme {
            get {
                return this.classificationSchemeField;
            }
            set {
                this.classificationSchemeField = value;
            }
        }
        
        [XmlAttribute()]
        public string classifiedObject {
            get {
                return this.classifiedObjectField;
            }
            set {
                this.classifiedObjectField = value;
            }
        }
        
        [XmlAttribute()]
        public string classificationNode {
            get {
                return this.classificationNodeField;
            }
            set {
                this.classificationNodeField = value;
            }
        }
        
        [XmlAttribute()]
        public string nodeRepresentation {
            get {
                return this.nodeRepresentationField;
            }
            set {
                this.nodeRepresentationField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class ExternalIdentifierType : RegistryObjectType {
        
        private string registryObjectField;
        
        private string identificationSchemeField;
        
        private string valueField;
        
        [XmlAttribute()]
        public string registryObject {
            get {
                return this.registryObjectField;
            }
            set {
                this.registryObjectField = value;
            }
        }
        
        [XmlAttribute()]
        public string identificationScheme {
            get {
                return this.identificationSchemeField;
            }
            set {
                this.identificationSchemeField = value;
            }
        }
        
        [XmlAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class ExtrinsicObjectType : RegistryObjectType {
        
        private string mimeTypeField;
        
        [XmlAttribute()]
        public string mimeType {
            get {
                return this.mimeTypeField;
            }
            set {
                this.mimeTypeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class RegistryPackageType : RegistryObjectType {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class AssociationType1 : RegistryObjectType {
        
        private string associationTypeField;
        
        private string sourceObjectField;
        
        private string targetObjectField;
        
        [XmlAttribute()]
        public string associationType {
            get {
                return this.associationTypeField;
            }
            set {
                this.associationTypeField = value;
            }
        }
        
        [XmlAttribute()]
        public string sourceObject {
            get {
                return this.sourceObjectField;
            }
            set {
                this.sourceObjectField = value;
            }
        }
        
        [XmlAttribute()]
        public string targetObject {
            get {
                return this.targetObjectField;
            }
            set {
                this.targetObjectField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
    [XmlRoot(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0", IsNullable=false)]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class SubmitObjectsRequest {
        
        private IdentifiableType[] registryObjectListField;
        
        [XmlArray(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0")]
        [XmlArrayItem("RegistryPackage", typeof(RegistryPackageType), IsNullable=false)]
        [XmlArrayItem("ExtrinsicObject", typeof(ExtrinsicObjectType), IsNullable=false)]
        [XmlArrayItem("Association", typeof(AssociationType1), IsNullable=false)]
        public IdentifiableType[] RegistryObjectList {
            get {
                return this.registryObjectListField;
            }
            set {
                this.registryObjectListField = value;
            }
        }
    }
}
