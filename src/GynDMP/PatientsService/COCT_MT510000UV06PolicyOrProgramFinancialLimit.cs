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
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT510000UV06.PolicyOrProgramFinancialLimit")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT510000UV06PolicyOrProgramFinancialLimit  {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private II[] idField;
        
        private CD codeField;
        
        private IVL_TS effectiveTimeField;
        
        private MO netAmtField;
        
        private NullFlavor nullFlavorField;
        
        private    bool   nullFlavorFieldSpecified;
        
        private ActClassInvoiceElement classCodeField;
        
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
        public CD code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        public IVL_TS effectiveTime {
            get {
                return this.effectiveTimeField;
            }
            set {
                this.effectiveTimeField = value;
            }
        }
        public MO netAmt {
            get {
                return this.netAmtField;
            }
            set {
                this.netAmtField = value;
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
        public ActClassInvoiceElement classCode {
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
