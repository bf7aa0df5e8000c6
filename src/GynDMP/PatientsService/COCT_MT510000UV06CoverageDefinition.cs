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
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT510000UV06.CoverageDefinition")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT510000UV06CoverageDefinition  {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private II[] idField;
        
        private ST titleField;
        
        private ST textField;
        
        private NullFlavor nullFlavorField;
        
        private    bool   nullFlavorFieldSpecified;
        
        private ActClassCoverage classCodeField;
        
        private ActMoodDefinition moodCodeField;
        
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
        [XmlElement("id")]
        public II[] id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        public ST title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        public ST text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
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
        public ActClassCoverage classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public ActMoodDefinition moodCode {
            get {
                return this.moodCodeField;
            }
            set {
                this.moodCodeField = value;
            }
        }
    }
}
