namespace GynDMP.DocumentRepositoryService {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:ihe:iti:xds-b:2007")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class ProvideAndRegisterDocumentSetRequestType {
        
        private GynDMP.RegistryService.SubmitObjectsRequest submitObjectsRequestField;
        
        private ProvideAndRegisterDocumentSetRequestTypeDocument[] documentField;
        
        [XmlElement(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0")]
        public GynDMP.RegistryService.SubmitObjectsRequest SubmitObjectsRequest {
            get {
                return this.submitObjectsRequestField;
            }
            set {
                this.submitObjectsRequestField = value;
            }
        }
        
        [XmlElement("Document")]
        public ProvideAndRegisterDocumentSetRequestTypeDocument[] Document {
            get {
                return this.documentField;
            }
            set {
                this.documentField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType=true, Namespace="urn:ihe:iti:xds-b:2007")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class ProvideAndRegisterDocumentSetRequestTypeDocument {
        
        private string idField;
        
        private byte[] valueField;
        
        [XmlAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [XmlText(DataType="base64Binary")]
        public byte[] Value {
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
    [XmlType(AnonymousType=true, Namespace="urn:ihe:iti:xds-b:2007")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class RetrieveDocumentSetRequestTypeDocumentRequest {
        
        private string repositoryUniqueIdField;
        
        private string documentUniqueIdField;
        
        public string RepositoryUniqueId {
            get {
                return this.repositoryUniqueIdField;
            }
            set {
                this.repositoryUniqueIdField = value;
            }
        }
        
        public string DocumentUniqueId {
            get {
                return this.documentUniqueIdField;
            }
            set {
                this.documentUniqueIdField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:ihe:iti:xds-b:2007")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class RetrieveDocumentSetResponseType {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class RegistryResponseType {
        
        private RegistryErrorList registryErrorListField;
        
        private string statusField;
        
        public RegistryErrorList RegistryErrorList {
            get {
                return this.registryErrorListField;
            }
            set {
                this.registryErrorListField = value;
            }
        }
        
        [XmlAttribute()]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
    [XmlRoot(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0", IsNullable=false)]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class RegistryErrorList {
        
        private RegistryError[] registryErrorField;
        
        [XmlElement("RegistryError")]
        public RegistryError[] RegistryError {
            get {
                return this.registryErrorField;
            }
            set {
                this.registryErrorField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0")]
    [XmlRoot(Namespace="urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0", IsNullable=false)]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class RegistryError {
        
        private string codeContextField;
        
        private string errorCodeField;
        
        [XmlAttribute()]
        public string codeContext {
            get {
                return this.codeContextField;
            }
            set {
                this.codeContextField = value;
            }
        }
        
        [XmlAttribute()]
        public string errorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
    }
}
