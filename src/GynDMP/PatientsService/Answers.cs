namespace GynDMP.PatientsService {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.CodeDom.Compiler;

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201311UV02_ResponseType {
        
        private object ItemField;
        
        [XmlElement("PRPA_IN201312UV02", typeof(PRPA_IN201312UV02))]
        [XmlElement("PRPA_IN201313UV02", typeof(PRPA_IN201313UV02))]
        public object Item {
            get {
                return this.ItemField;
            }
            set {
                this.ItemField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201314UV02_ResponseType {
        
        private object ItemField;
        
        [XmlElement("PRPA_IN201315UV02", typeof(PRPA_IN201315UV02))]
        [XmlElement("PRPA_IN201316UV02", typeof(PRPA_IN201316UV02))]
        public object Item {
            get {
                return this.ItemField;
            }
            set {
                this.ItemField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201312UV02 {
        
        private MCCI_MT000300UV01Acknowledgement[] acknowledgementField;
        
        private PRPA_IN201312UV02MFMI_MT700711UV01ControlActProcess controlActProcessField;
        
        [XmlElement("acknowledgement")]
        public MCCI_MT000300UV01Acknowledgement[] acknowledgement {
            get {
                return this.acknowledgementField;
            }
            set {
                this.acknowledgementField = value;
            }
        }
        
        public PRPA_IN201312UV02MFMI_MT700711UV01ControlActProcess controlActProcess {
            get {
                return this.controlActProcessField;
            }
            set {
                this.controlActProcessField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201312UV02.MFMI_MT700711UV01.ControlActProcess")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201312UV02MFMI_MT700711UV01ControlActProcess {
        
        private CE[] reasonCodeField;
        
        [XmlElement("reasonCode")]
        public CE[] reasonCode {
            get {
                return this.reasonCodeField;
            }
            set {
                this.reasonCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201313UV02 {
        
        private MCCI_MT000300UV01Acknowledgement[] acknowledgementField;
        
        [XmlElement("acknowledgement")]
        public MCCI_MT000300UV01Acknowledgement[] acknowledgement {
            get {
                return this.acknowledgementField;
            }
            set {
                this.acknowledgementField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201315UV02 {
        
        private MCCI_MT000300UV01Acknowledgement[] acknowledgementField;
        
        private PRPA_IN201315UV02MFMI_MT700711UV01ControlActProcess controlActProcessField;
        
        [XmlElement("acknowledgement")]
        public MCCI_MT000300UV01Acknowledgement[] acknowledgement {
            get {
                return this.acknowledgementField;
            }
            set {
                this.acknowledgementField = value;
            }
        }
        
        public PRPA_IN201315UV02MFMI_MT700711UV01ControlActProcess controlActProcess {
            get {
                return this.controlActProcessField;
            }
            set {
                this.controlActProcessField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201315UV02.MFMI_MT700711UV01.ControlActProcess")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201315UV02MFMI_MT700711UV01ControlActProcess {
        
        private CE[] reasonCodeField;
        
        [XmlElement("reasonCode")]
        public CE[] reasonCode {
            get {
                return this.reasonCodeField;
            }
            set {
                this.reasonCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201316UV02 {
        
        private MCCI_MT000300UV01Acknowledgement[] acknowledgementField;
        
        [XmlElement("acknowledgement")]
        public MCCI_MT000300UV01Acknowledgement[] acknowledgement {
            get {
                return this.acknowledgementField;
            }
            set {
                this.acknowledgementField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [XmlRoot(Namespace="urn:hl7-org:v3", IsNullable=false)]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201308UV02 {
        
        private MCCI_MT000300UV01Acknowledgement[] acknowledgementField;
        
        private PRPA_IN201308UV02MFMI_MT700711UV01ControlActProcess controlActProcessField;
        
        [XmlElement("acknowledgement")]
        public MCCI_MT000300UV01Acknowledgement[] acknowledgement {
            get {
                return this.acknowledgementField;
            }
            set {
                this.acknowledgementField = value;
            }
        }
        
        public PRPA_IN201308UV02MFMI_MT700711UV01ControlActProcess controlActProcess {
            get {
                return this.controlActProcessField;
            }
            set {
                this.controlActProcessField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201308UV02.MFMI_MT700711UV01.ControlActProcess")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201308UV02MFMI_MT700711UV01ControlActProcess {
        
        private CE[] reasonCodeField;
        
        private PRPA_IN201308UV02MFMI_MT700711UV01Subject1[] subjectField;
        
        [XmlElement("reasonCode")]
        public CE[] reasonCode {
            get {
                return this.reasonCodeField;
            }
            set {
                this.reasonCodeField = value;
            }
        }
        
        [XmlElement("subject")]
        public PRPA_IN201308UV02MFMI_MT700711UV01Subject1[] subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201308UV02.MFMI_MT700711UV01.Subject1")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201308UV02MFMI_MT700711UV01Subject1 {
        
        private PRPA_IN201308UV02MFMI_MT700711UV01RegistrationEvent registrationEventField;
        
        public PRPA_IN201308UV02MFMI_MT700711UV01RegistrationEvent registrationEvent {
            get {
                return this.registrationEventField;
            }
            set {
                this.registrationEventField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201308UV02.MFMI_MT700711UV01.RegistrationEvent")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201308UV02MFMI_MT700711UV01RegistrationEvent {
        
        private PRPA_IN201308UV02MFMI_MT700711UV01Subject2 subject1Field;
        
        public PRPA_IN201308UV02MFMI_MT700711UV01Subject2 subject1 {
            get {
                return this.subject1Field;
            }
            set {
                this.subject1Field = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201308UV02.MFMI_MT700711UV01.Subject2")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201308UV02MFMI_MT700711UV01Subject2 {
        
        private PRPA_MT201303UV02Patient patientField;
        
        public PRPA_MT201303UV02Patient patient {
            get {
                return this.patientField;
            }
            set {
                this.patientField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201303UV02.Patient")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201303UV02Patient {
        
        private II[] idField;
        
        private object ItemField;
        
        private PRPA_MT201303UV02Subject4[] subjectOfField;
        
        [XmlElement("id")]
        public II[] id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [XmlElement("patientPerson", typeof(PRPA_MT201303UV02Person))]
        public object Item {
            get {
                return this.ItemField;
            }
            set {
                this.ItemField = value;
            }
        }
        
        [XmlElement("subjectOf")]
        public PRPA_MT201303UV02Subject4[] subjectOf {
            get {
                return this.subjectOfField;
            }
            set {
                this.subjectOfField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201303UV02.Person")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201303UV02Person {
        
        private PN[] nameField;
        
        private TEL[] telecomField;
        
        private CE administrativeGenderCodeField;
        
        private TS birthTimeField;
        
        private AD[] addrField;
        
        [XmlElement("name")]
        public PN[] name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [XmlElement("telecom")]
        public TEL[] telecom {
            get {
                return this.telecomField;
            }
            set {
                this.telecomField = value;
            }
        }
        
        public CE administrativeGenderCode {
            get {
                return this.administrativeGenderCodeField;
            }
            set {
                this.administrativeGenderCodeField = value;
            }
        }
        
        public TS birthTime {
            get {
                return this.birthTimeField;
            }
            set {
                this.birthTimeField = value;
            }
        }
        
        [XmlElement("addr")]
        public AD[] addr {
            get {
                return this.addrField;
            }
            set {
                this.addrField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201303UV02.Subject4")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201303UV02Subject4 {
        
        private PRPA_MT201303UV02AdministrativeObservation administrativeObservationField;
        
        public PRPA_MT201303UV02AdministrativeObservation administrativeObservation {
            get {
                return this.administrativeObservationField;
            }
            set {
                this.administrativeObservationField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201303UV02.AdministrativeObservation")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201303UV02AdministrativeObservation {
        
        private CD codeField;
        
        private ANY valueField;
        
        public CD code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        public ANY value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
