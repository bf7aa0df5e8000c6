namespace GynDMP.PatientsService {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.CodeDom.Compiler;

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlInclude(typeof(BL))]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public abstract class ANY {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class BL : ANY {
        
        private bool valueField;
        
        private bool valueFieldSpecified;
        
        [XmlAttribute()]
        public bool value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [XmlIgnore()]
        public bool valueSpecified {
            get {
                return this.valueFieldSpecified;
            }
            set {
                this.valueFieldSpecified = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class CD : ANY {
        
        private string codeField;
        
        private string codeSystemField;
        
        private string displayNameField;
        
        [XmlAttribute(DataType="token")]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [XmlAttribute()]
        public string codeSystem {
            get {
                return this.codeSystemField;
            }
            set {
                this.codeSystemField = value;
            }
        }
        
        [XmlAttribute()]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class CE : CD {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class CS : ANY {
        
        private string codeField;
        
        [XmlAttribute(DataType="token")]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class II : ANY {
        
        private string rootField;
        
        private string extensionField;
        
        [XmlAttribute()]
        public string root {
            get {
                return this.rootField;
            }
            set {
                this.rootField = value;
            }
        }
        
        [XmlAttribute()]
        public string extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class TS : ANY {
        
        private string valueField;
        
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
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class SXCM_TS : TS {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class IVL_TS : SXCM_TS {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class ED : ANY {
        
        private string[] TextField;
        
        [XmlText()]
        public string[] Text {
            get {
                return this.TextField;
            }
            set {
                this.TextField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlInclude(typeof(PN))]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class EN : ANY {
        
        private ENXP[] ItemsField;
        
        private string[] TextField;
        
        [XmlElement("delimiter", typeof(endelimiter))]
        [XmlElement("family", typeof(enfamily))]
        [XmlElement("given", typeof(engiven))]
        [XmlElement("prefix", typeof(enprefix))]
        [XmlElement("suffix", typeof(ensuffix))]
        public ENXP[] Items {
            get {
                return this.ItemsField;
            }
            set {
                this.ItemsField = value;
            }
        }
        
        [XmlText()]
        public string[] Text {
            get {
                return this.TextField;
            }
            set {
                this.TextField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PN : EN {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class ON : EN {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class TEL : ANY {
        
        private TelecommunicationAddressUse[] useField;
        
        private string valueField;
        
        [XmlAttribute()]
        public TelecommunicationAddressUse[] use {
            get {
                return this.useField;
            }
            set {
                this.useField = value;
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
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class MO : ANY {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class IVXB_MO : MO {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PQ : ANY {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class IVXB_PQ : PQ {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class BXIT_IVL_PQ : IVL_PQ {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="adxp.city")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class adxpcity : ADXP {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="adxp.country")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class adxpcountry : ADXP {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="adxp.county")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class adxpcounty : ADXP {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="adxp.delimiter")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class adxpdelimiter : ADXP {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="adxp.postalCode")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class adxppostalCode : ADXP {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="adxp.state")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class adxpstate : ADXP {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="adxp.streetAddressLine")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class adxpstreetAddressLine : ADXP {
    }
}
