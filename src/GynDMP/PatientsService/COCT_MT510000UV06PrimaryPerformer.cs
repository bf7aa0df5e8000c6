namespace GynDMP.PatientsService {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.Xml;
    using System.ComponentModel;
    using System.CodeDom.Compiler;

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT510000UV06.PrimaryPerformer")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT510000UV06PrimaryPerformer  {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private CD functionCodeField;
        
        private COCT_MT510000UV06Payor payorField;
        
        private NullFlavor nullFlavorField;
        
        private    bool   nullFlavorFieldSpecified;
        
        private ParticipationPrimaryPerformer typeCodeField;
        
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
        public CD functionCode {
            get {
                return this.functionCodeField;
            }
            set {
                this.functionCodeField = value;
            }
        }
        [XmlElement(IsNullable=true)]
        public COCT_MT510000UV06Payor payor {
            get {
                return this.payorField;
            }
            set {
                this.payorField = value;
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
        public ParticipationPrimaryPerformer typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }
}
