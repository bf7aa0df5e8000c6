namespace GynDMP.PatientsService {
    using System.Xml.Serialization;
    using System.Diagnostics;
    using System;
    using System.ComponentModel;
    using System.CodeDom.Compiler;


    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT510000UV06.Definition3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT510000UV06Definition3  {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private COCT_MT510000UV06CoverageDefinition coverageDefinitionField;
        
        private NullFlavor nullFlavorField;
        
        private    bool   nullFlavorFieldSpecified;
        
        private ActRelationshipInstantiatesMaster typeCodeField;
        
        [XmlElement("realmCode")]
        public CS[] realmCode {
            get {
                return this.realmCodeField;
            }
            set {
                this.realmCodeField = value;
            }
        }
        public II typeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
            }
        }
        [XmlElement("templateId")]
        public II[] templateId {
            get {
                return this.templateIdField;
            }
            set {
                this.templateIdField = value;
            }
        }
        [XmlElement(IsNullable=true)]
        public COCT_MT510000UV06CoverageDefinition coverageDefinition {
            get {
                return this.coverageDefinitionField;
            }
            set {
                this.coverageDefinitionField = value;
            }
        }
        [XmlAttribute()]
        public NullFlavor nullFlavor {
            get {
                return this.nullFlavorField;
            }
            set {
                this.nullFlavorField = value;
            }
        }
        
        [XmlIgnore()]
        public bool nullFlavorSpecified {
            get {
                return this.nullFlavorFieldSpecified;
            }
            set {
                this.nullFlavorFieldSpecified = value;
            }
        }
        
        [XmlAttribute()]
        public ActRelationshipInstantiatesMaster typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }
}
