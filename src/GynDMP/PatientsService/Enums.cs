namespace GynDMP.PatientsService {
    using System.Xml.Serialization;
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.CodeDom.Compiler;

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum AcknowledgementType {
        
        AA,
        
        AE,
        
        AR,
        
        CA,
        
        CE,
        
        CR,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActClassControlAct {
        
        CACT,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActClassObservation {
        
        OBS,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActClassRegistration {
        
        REG,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActMood {
        
        EVN,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActMoodRequest {
        
        RQO,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActRelationshipHasSubject {
        
        SUBJ,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum CommunicationFunctionType {
        
        RCV,
        
        SND,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EntityClassDevice {
        
        DEV,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EntityClassOrganization {
        
        ORG,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EntityClassPerson {
        
        PSN,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EntityDeterminerSpecific {
        
        INSTANCE,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EntityNamePartQualifier {
        
        BR,
        
        SP,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ParticipationAuthorOriginator {
        
        AUT,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ParticipationTargetSubject {
        
        SBJ,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum RoleClassAssignedEntity {
        
        ASSIGNED,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum RoleClassContact {
        
        CON,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum RoleClassPatient {
        
        PAT,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum SetOperator {
        
        I,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum TelecommunicationAddressUse {
        
        HP,
        
        MC,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum x_ActMoodIntentEvent {
        
        EVN,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ItemsChoiceType {
        
        center,
        
        high,
        
        low,
        
        width,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ItemsChoiceType6 {
        
        center,
        
        high,
        
        low,
        
        width,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum AddressPartType {
        
        CNT,
        
        CPA,
        
        CTY,
        
        DEL,
        
        SAL,
        
        STA,
        
        ZIP,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EntityNamePartType {
        
        DEL,
        
        FAM,
        
        GIV,
        
        PFX,
        
        SFX,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum PostalAddressUse {
        
        H,
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActClassCoverage {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActClassInvoiceElement {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActMoodDefinition {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActMoodEventOccurrence {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActRelationshipInstantiatesMaster {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActRelationshipLimitedBy {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ActRelationshipReplaces {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum NullFlavor {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ParticipationPrimaryPerformer {
    }

    [Serializable()]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum RoleLinkHasDirectAuthorityOver {
    }
}
