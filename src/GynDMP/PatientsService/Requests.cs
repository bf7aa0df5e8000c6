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
    [XmlRoot(Namespace="urn:hl7-org:v3", IsNullable=false)]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201311UV02 {
        
        private II idField;
        
        private TS creationTimeField;
        
        private II interactionIdField;
        
        private CS processingCodeField;
        
        private CS processingModeCodeField;
        
        private CS acceptAckCodeField;
        
        private MCCI_MT000100UV01Receiver[] receiverField;
        
        private MCCI_MT000100UV01Sender senderField;
        
        private PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess controlActProcessField;
        
        private string ITSVersionField;
        
        public II id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public TS creationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }
        
        public II interactionId {
            get {
                return this.interactionIdField;
            }
            set {
                this.interactionIdField = value;
            }
        }
        
        public CS processingCode {
            get {
                return this.processingCodeField;
            }
            set {
                this.processingCodeField = value;
            }
        }
        
        public CS processingModeCode {
            get {
                return this.processingModeCodeField;
            }
            set {
                this.processingModeCodeField = value;
            }
        }
        
        public CS acceptAckCode {
            get {
                return this.acceptAckCodeField;
            }
            set {
                this.acceptAckCodeField = value;
            }
        }
        
        [XmlElement("receiver")]
        public MCCI_MT000100UV01Receiver[] receiver {
            get {
                return this.receiverField;
            }
            set {
                this.receiverField = value;
            }
        }
        
        public MCCI_MT000100UV01Sender sender {
            get {
                return this.senderField;
            }
            set {
                this.senderField = value;
            }
        }
        
        public PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess controlActProcess {
            get {
                return this.controlActProcessField;
            }
            set {
                this.controlActProcessField = value;
            }
        }
        
        [XmlAttribute()]
        public string ITSVersion {
            get {
                return this.ITSVersionField;
            }
            set {
                this.ITSVersionField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [XmlRoot(Namespace="urn:hl7-org:v3", IsNullable=false)]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201314UV02 {
        
        private II idField;
        
        private TS creationTimeField;
        
        private II interactionIdField;
        
        private CS processingCodeField;
        
        private CS processingModeCodeField;
        
        private CS acceptAckCodeField;
        
        private MCCI_MT000100UV01Receiver[] receiverField;
        
        private MCCI_MT000100UV01Sender senderField;
        
        private PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess controlActProcessField;
        
        private string ITSVersionField;
        
        public II id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public TS creationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }
        
        public II interactionId {
            get {
                return this.interactionIdField;
            }
            set {
                this.interactionIdField = value;
            }
        }
        
        public CS processingCode {
            get {
                return this.processingCodeField;
            }
            set {
                this.processingCodeField = value;
            }
        }
        
        public CS processingModeCode {
            get {
                return this.processingModeCodeField;
            }
            set {
                this.processingModeCodeField = value;
            }
        }
        
        public CS acceptAckCode {
            get {
                return this.acceptAckCodeField;
            }
            set {
                this.acceptAckCodeField = value;
            }
        }
        
        [XmlElement("receiver")]
        public MCCI_MT000100UV01Receiver[] receiver {
            get {
                return this.receiverField;
            }
            set {
                this.receiverField = value;
            }
        }
        
        public MCCI_MT000100UV01Sender sender {
            get {
                return this.senderField;
            }
            set {
                this.senderField = value;
            }
        }
        
        public PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess controlActProcess {
            get {
                return this.controlActProcessField;
            }
            set {
                this.controlActProcessField = value;
            }
        }
        
        [XmlAttribute()]
        public string ITSVersion {
            get {
                return this.ITSVersionField;
            }
            set {
                this.ITSVersionField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201314UV02.MFMI_MT700721UV01.ControlActProcess")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess {
        
        private CE[] reasonCodeField;
        
        private PRPA_IN201314UV02MFMI_MT700721UV01Subject1 subjectField;
        
        private ActClassControlAct classCodeField;
        
        private x_ActMoodIntentEvent moodCodeField;
        
        [XmlElement("reasonCode")]
        public CE[] reasonCode {
            get {
                return this.reasonCodeField;
            }
            set {
                this.reasonCodeField = value;
            }
        }
        
        public PRPA_IN201314UV02MFMI_MT700721UV01Subject1 subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        [XmlAttribute()]
        public ActClassControlAct classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public x_ActMoodIntentEvent moodCode {
            get {
                return this.moodCodeField;
            }
            set {
                this.moodCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201314UV02.MFMI_MT700721UV01.Subject1")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201314UV02MFMI_MT700721UV01Subject1 {
        
        private PRPA_IN201314UV02MFMI_MT700721UV01RegistrationRequest registrationRequestField;
        
        private ActRelationshipHasSubject typeCodeField;
        
        private bool contextConductionIndField;
        
        public PRPA_IN201314UV02MFMI_MT700721UV01RegistrationRequest registrationRequest {
            get {
                return this.registrationRequestField;
            }
            set {
                this.registrationRequestField = value;
            }
        }
        
        [XmlAttribute()]
        public ActRelationshipHasSubject typeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public bool contextConductionInd {
            get {
                return this.contextConductionIndField;
            }
            set {
                this.contextConductionIndField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201314UV02.MFMI_MT700721UV01.RegistrationRequest")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201314UV02MFMI_MT700721UV01RegistrationRequest {
        
        private PRPA_MT201302UV02PatientstatusCode statusCodeField;
        
        private PRPA_IN201314UV02MFMI_MT700721UV01Subject2 subject1Field;
        
        private MFMI_MT700721UV01Author2 authorField;
        
        private ActClassRegistration classCodeField;
        
        private ActMoodRequest moodCodeField;
        
        public PRPA_MT201302UV02PatientstatusCode statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        public PRPA_IN201314UV02MFMI_MT700721UV01Subject2 subject1 {
            get {
                return this.subject1Field;
            }
            set {
                this.subject1Field = value;
            }
        }
        
        public MFMI_MT700721UV01Author2 author {
            get {
                return this.authorField;
            }
            set {
                this.authorField = value;
            }
        }
        
        [XmlAttribute()]
        public ActClassRegistration classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public ActMoodRequest moodCode {
            get {
                return this.moodCodeField;
            }
            set {
                this.moodCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201314UV02.MFMI_MT700721UV01.Subject2")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201314UV02MFMI_MT700721UV01Subject2 {
        
        private PRPA_MT201302UV02Patient patientField;
        
        private ParticipationTargetSubject typeCodeField;
        
        public PRPA_MT201302UV02Patient patient {
            get {
                return this.patientField;
            }
            set {
                this.patientField = value;
            }
        }
        
        [XmlAttribute()]
        public ParticipationTargetSubject typeCode {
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
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201302UV02.Patient")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201302UV02Patient {
        
        private PRPA_MT201302UV02Patientid[] idField;
        
        private PRPA_MT201302UV02PatientstatusCode statusCodeField;
        
        private object ItemField;
        
        private PRPA_MT201302UV02Subject4[] subjectOfField;
        
        private RoleClassPatient classCodeField;
        
        [XmlElement("id")]
        public PRPA_MT201302UV02Patientid[] id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public PRPA_MT201302UV02PatientstatusCode statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        [XmlElement("patientPerson", typeof(PRPA_MT201302UV02Person))]
        public object Item {
            get {
                return this.ItemField;
            }
            set {
                this.ItemField = value;
            }
        }
        
        [XmlElement("subjectOf")]
        public PRPA_MT201302UV02Subject4[] subjectOf {
            get {
                return this.subjectOfField;
            }
            set {
                this.subjectOfField = value;
            }
        }
        
        [XmlAttribute()]
        public RoleClassPatient classCode {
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
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201302UV02.Patient.id")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201302UV02Patientid : II {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201302UV02.Patient.statusCode")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201302UV02PatientstatusCode : CS {
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201302UV02.Person")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201302UV02Person {
        
        private PN[] nameField;
        
        private TEL[] telecomField;
        
        private CE administrativeGenderCodeField;
        
        private TS birthTimeField;
        
        private AD[] addrField;
        
        private EntityClassPerson classCodeField;
        
        private EntityDeterminerSpecific determinerCodeField;
        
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
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201302UV02.Subject4")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201302UV02Subject4 {
        
        private PRPA_MT201302UV02AdministrativeObservation administrativeObservationField;
        
        private ParticipationTargetSubject typeCodeField;
        
        public PRPA_MT201302UV02AdministrativeObservation administrativeObservation {
            get {
                return this.administrativeObservationField;
            }
            set {
                this.administrativeObservationField = value;
            }
        }
        
        [XmlAttribute()]
        public ParticipationTargetSubject typeCode {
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
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201302UV02.AdministrativeObservation")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201302UV02AdministrativeObservation {
        
        private CD codeField;
        
        private SXCM_TS[] effectiveTimeField;
        
        private ANY valueField;
        
        private ActClassObservation classCodeField;
        
        private ActMood moodCodeField;
        
        public CD code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [XmlElement("effectiveTime")]
        public SXCM_TS[] effectiveTime {
            get {
                return this.effectiveTimeField;
            }
            set {
                this.effectiveTimeField = value;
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
        
        [XmlAttribute()]
        public ActClassObservation classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public ActMood moodCode {
            get {
                return this.moodCodeField;
            }
            set {
                this.moodCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [XmlRoot(Namespace="urn:hl7-org:v3", IsNullable=false)]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201307UV02 {
        
        private II idField;
        
        private TS creationTimeField;
        
        private II interactionIdField;
        
        private CS processingCodeField;
        
        private CS processingModeCodeField;
        
        private CS acceptAckCodeField;
        
        private MCCI_MT000100UV01Receiver[] receiverField;
        
        private MCCI_MT000100UV01Sender senderField;
        
        private PRPA_IN201307UV02QUQI_MT021001UV01ControlActProcess controlActProcessField;
        
        private string ITSVersionField;
        
        public II id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public TS creationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }
        
        public II interactionId {
            get {
                return this.interactionIdField;
            }
            set {
                this.interactionIdField = value;
            }
        }
        
        public CS processingCode {
            get {
                return this.processingCodeField;
            }
            set {
                this.processingCodeField = value;
            }
        }
        
        public CS processingModeCode {
            get {
                return this.processingModeCodeField;
            }
            set {
                this.processingModeCodeField = value;
            }
        }
        
        public CS acceptAckCode {
            get {
                return this.acceptAckCodeField;
            }
            set {
                this.acceptAckCodeField = value;
            }
        }
        
        [XmlElement("receiver")]
        public MCCI_MT000100UV01Receiver[] receiver {
            get {
                return this.receiverField;
            }
            set {
                this.receiverField = value;
            }
        }
        
        public MCCI_MT000100UV01Sender sender {
            get {
                return this.senderField;
            }
            set {
                this.senderField = value;
            }
        }
        
        public PRPA_IN201307UV02QUQI_MT021001UV01ControlActProcess controlActProcess {
            get {
                return this.controlActProcessField;
            }
            set {
                this.controlActProcessField = value;
            }
        }
        
        [XmlAttribute()]
        public string ITSVersion {
            get {
                return this.ITSVersionField;
            }
            set {
                this.ITSVersionField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_IN201307UV02.QUQI_MT021001UV01.ControlActProcess")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_IN201307UV02QUQI_MT021001UV01ControlActProcess {
        
        private PRPA_MT201307UV02QueryByParameter queryByParameterField;
        
        private ActClassControlAct classCodeField;
        
        private x_ActMoodIntentEvent moodCodeField;
        
        [XmlElement(IsNullable=true)]
        public PRPA_MT201307UV02QueryByParameter queryByParameter {
            get {
                return this.queryByParameterField;
            }
            set {
                this.queryByParameterField = value;
            }
        }
        
        [XmlAttribute()]
        public ActClassControlAct classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [XmlAttribute()]
        public x_ActMoodIntentEvent moodCode {
            get {
                return this.moodCodeField;
            }
            set {
                this.moodCodeField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201307UV02.QueryByParameter")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201307UV02QueryByParameter {
        
        private II queryIdField;
        
        private CS statusCodeField;
        
        private CS responsePriorityCodeField;
        
        private PRPA_MT201307UV02ParameterList parameterListField;
        
        public II queryId {
            get {
                return this.queryIdField;
            }
            set {
                this.queryIdField = value;
            }
        }
        
        public CS statusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        public CS responsePriorityCode {
            get {
                return this.responsePriorityCodeField;
            }
            set {
                this.responsePriorityCodeField = value;
            }
        }
        
        public PRPA_MT201307UV02ParameterList parameterList {
            get {
                return this.parameterListField;
            }
            set {
                this.parameterListField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201307UV02.ParameterList")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201307UV02ParameterList {
        
        private PRPA_MT201307UV02PatientIdentifier[] patientIdentifierField;
        
        [XmlElement("patientIdentifier")]
        public PRPA_MT201307UV02PatientIdentifier[] patientIdentifier {
            get {
                return this.patientIdentifierField;
            }
            set {
                this.patientIdentifierField = value;
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3", TypeName="PRPA_MT201307UV02.PatientIdentifier")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class PRPA_MT201307UV02PatientIdentifier {
        
        private II[] valueField;
        
        private ST semanticsTextField;
        
        [XmlElement("value")]
        public II[] value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        public ST semanticsText {
            get {
                return this.semanticsTextField;
            }
            set {
                this.semanticsTextField = value;
            }
        }
    }
}
