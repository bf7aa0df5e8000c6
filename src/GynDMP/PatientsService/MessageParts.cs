namespace GynDMP.PatientsService {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.CodeDom.Compiler;

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="MCCI_MT000100UV01.Device")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class MCCI_MT000100UV01Device {
        
        private II[] idField;
        
        private SC manufacturerModelNameField;
        
        private SC softwareNameField;
        
        private EntityClassDevice classCodeField;
        
        private EntityDeterminerSpecific determinerCodeField;
        
        [XmlElement("id")]
        public II[] id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public SC manufacturerModelName {
            get {
                return this.manufacturerModelNameField;
            }
            set {
                this.manufacturerModelNameField = value;
            }
        }
        
        public SC softwareName {
            get {
                return this.softwareNameField;
            }
            set {
                this.softwareNameField = value;
            }
        }
        
        [XmlAttribute()]
        public EntityClassDevice classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public EntityDeterminerSpecific determinerCode {
            get {
                return this.determinerCodeField;
            }
            set {
                this.determinerCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="MCCI_MT000100UV01.Receiver")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class MCCI_MT000100UV01Receiver {
        
        private MCCI_MT000100UV01Device deviceField;
        
        private CommunicationFunctionType typeCodeField;
        
        public MCCI_MT000100UV01Device device {
            get {
                return this.deviceField;
            }
            set {
                this.deviceField = value;
            }
        }
        
        [XmlAttribute()]
        public CommunicationFunctionType typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="MCCI_MT000100UV01.Sender")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class MCCI_MT000100UV01Sender {
        
        private MCCI_MT000100UV01Device deviceField;
        
        private CommunicationFunctionType typeCodeField;
        
        public MCCI_MT000100UV01Device device {
            get {
                return this.deviceField;
            }
            set {
                this.deviceField = value;
            }
        }
        
        [XmlAttribute()]
        public CommunicationFunctionType typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="MCCI_MT000300UV01.Acknowledgement")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class MCCI_MT000300UV01Acknowledgement {
        
        private MCCI_MT000300UV01AcknowledgementDetail[] acknowledgementDetailField;
        
        private AcknowledgementType typeCodeField;
        
        [XmlElement("acknowledgementDetail")]
        public MCCI_MT000300UV01AcknowledgementDetail[] acknowledgementDetail {
            get {
                return this.acknowledgementDetailField;
            }
            set {
                this.acknowledgementDetailField = value;
            }
        }
        
        [XmlAttribute()]
        public AcknowledgementType typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="MCCI_MT000300UV01.AcknowledgementDetail")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class MCCI_MT000300UV01AcknowledgementDetail {
        
        private CE codeField;
        
        private ED textField;
        
        public CE code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        public ED text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="MFMI_MT700721UV01.Author2")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class MFMI_MT700721UV01Author2 {
        
        private COCT_MT090003UV01AssignedEntity assignedEntityField;
        
        private ParticipationAuthorOriginator typeCodeField;
        
        [XmlElement(IsNullable=true)]
        public COCT_MT090003UV01AssignedEntity assignedEntity {
            get {
                return this.assignedEntityField;
            }
            set {
                this.assignedEntityField = value;
            }
        }
        
        [XmlAttribute()]
        public ParticipationAuthorOriginator typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT090003UV01.Person")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT090003UV01Person {
        
        private EN[] nameField;
        
        private EntityClassPerson classCodeField;
        
        private EntityDeterminerSpecific determinerCodeField;
        
        [XmlElement("name")]
        public EN[] name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [XmlAttribute()]
        public EntityClassPerson classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public EntityDeterminerSpecific determinerCode {
            get {
                return this.determinerCodeField;
            }
            set {
                this.determinerCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT090003UV01.Device")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT090003UV01Device {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT090003UV01.Organization")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT090003UV01Organization {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT150003UV03.Organization")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT150003UV03Organization {
        
        private II[] idField;
        
        private ON[] nameField;
        
        private COCT_MT150003UV03ContactParty[] contactPartyField;
        
        private EntityClassOrganization classCodeField;
        
        private EntityDeterminerSpecific determinerCodeField;
        
        [XmlElement("id")]
        public II[] id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [XmlElement("name")]
        public ON[] name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [XmlElement("contactParty", IsNullable=true)]
        public COCT_MT150003UV03ContactParty[] contactParty {
            get {
                return this.contactPartyField;
            }
            set {
                this.contactPartyField = value;
            }
        }
        
        [XmlAttribute()]
        public EntityClassOrganization classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public EntityDeterminerSpecific determinerCode {
            get {
                return this.determinerCodeField;
            }
            set {
                this.determinerCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT150003UV03.ContactParty")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT150003UV03ContactParty {
        
        private object contactPersonField;
        
        private RoleClassContact classCodeField;
        
        public object contactPerson {
            get {
                return this.contactPersonField;
            }
            set {
                this.contactPersonField = value;
            }
        }
        
        [XmlAttribute()]
        public RoleClassContact classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT510000UV06.Payor")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT510000UV06Payor {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="COCT_MT510000UV06.Underwriter")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT510000UV06Underwriter {
    }
}
