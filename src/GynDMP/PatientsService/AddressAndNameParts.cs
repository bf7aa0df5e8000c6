namespace GynDMP.PatientsService {
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "urn:hl7-org:v3")]
    [System.Xml.Serialization.XmlInclude(typeof(IVL_PQ))]
    [System.Xml.Serialization.XmlInclude(typeof(BXIT_IVL_PQ))]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    public class SXCM_PQ : PQ {
        private SetOperator operatorField;
        
        public SXCM_PQ() {
            this.operatorField = SetOperator.I;
        }
        
        [System.ComponentModel.DefaultValueAttribute(SetOperator.I)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SetOperator @operator {
            get {
                return this.operatorField;
            }
            set {
                this.operatorField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(BXIT_IVL_PQ))]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace="urn:hl7-org:v3")]
    public class IVL_PQ : SXCM_PQ {
        
        private PQ[] itemsField;
        
        private ItemsChoiceType[] itemsElementNameField;
        
        [System.Xml.Serialization.XmlElementAttribute("center", typeof(PQ))]
        [System.Xml.Serialization.XmlElementAttribute("high", typeof(IVXB_PQ))]
        [System.Xml.Serialization.XmlElementAttribute("low", typeof(IVXB_PQ))]
        [System.Xml.Serialization.XmlElementAttribute("width", typeof(PQ))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public PQ[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }

    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(TypeName="COCT_MT090003UV01.AssignedEntity", Namespace="urn:hl7-org:v3")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class COCT_MT090003UV01AssignedEntity {
        
        private CS[] realmCodeField;
        
        private II typeIdField;
        
        private II[] templateIdField;
        
        private II[] idField;
        
        private CE codeField;
        
        private AD[] addrField;
        
        private TEL[] telecomField;
        
        private object itemField;
        
        private COCT_MT150003UV03Organization representedOrganizationField;
        
        private RoleClassAssignedEntity classCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute("realmCode")]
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
        
        [System.Xml.Serialization.XmlElementAttribute("templateId")]
        public II[] templateId {
            get {
                return this.templateIdField;
            }
            set {
                this.templateIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("id")]
        public II[] id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public CE code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("addr")]
        public AD[] addr {
            get {
                return this.addrField;
            }
            set {
                this.addrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("telecom")]
        public TEL[] telecom {
            get {
                return this.telecomField;
            }
            set {
                this.telecomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("assignedDevice", typeof(COCT_MT090003UV01Device), IsNullable=true)]
        [System.Xml.Serialization.XmlElementAttribute("assignedOrganization", typeof(COCT_MT090003UV01Organization), IsNullable=true)]
        [System.Xml.Serialization.XmlElementAttribute("assignedPerson", typeof(COCT_MT090003UV01Person), IsNullable=true)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public COCT_MT150003UV03Organization representedOrganization {
            get {
                return this.representedOrganizationField;
            }
            set {
                this.representedOrganizationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RoleClassAssignedEntity classCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class AD : ANY {
        
        private ADXP[] itemsField;
        
        private SXCM_TS[] useablePeriodField;
        
        private string[] textField;
        
        private PostalAddressUse[] useField;
        
        private bool isNotOrderedField;
        
        private bool isNotOrderedFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("additionalLocator", typeof(adxpadditionalLocator))]
        [System.Xml.Serialization.XmlElementAttribute("buildingNumberSuffix", typeof(adxpbuildingNumberSuffix))]
        [System.Xml.Serialization.XmlElementAttribute("careOf", typeof(adxpcareOf))]
        [System.Xml.Serialization.XmlElementAttribute("censusTract", typeof(adxpcensusTract))]
        [System.Xml.Serialization.XmlElementAttribute("city", typeof(adxpcity))]
        [System.Xml.Serialization.XmlElementAttribute("country", typeof(adxpcountry))]
        [System.Xml.Serialization.XmlElementAttribute("county", typeof(adxpcounty))]
        [System.Xml.Serialization.XmlElementAttribute("delimiter", typeof(adxpdelimiter))]
        [System.Xml.Serialization.XmlElementAttribute("deliveryAddressLine", typeof(adxpdeliveryAddressLine))]
        [System.Xml.Serialization.XmlElementAttribute("deliveryInstallationArea", typeof(adxpdeliveryInstallationArea))]
        [System.Xml.Serialization.XmlElementAttribute("deliveryInstallationQualifier", typeof(adxpdeliveryInstallationQualifier))]
        [System.Xml.Serialization.XmlElementAttribute("deliveryInstallationType", typeof(adxpdeliveryInstallationType))]
        [System.Xml.Serialization.XmlElementAttribute("deliveryMode", typeof(adxpdeliveryMode))]
        [System.Xml.Serialization.XmlElementAttribute("deliveryModeIdentifier", typeof(adxpdeliveryModeIdentifier))]
        [System.Xml.Serialization.XmlElementAttribute("direction", typeof(adxpdirection))]
        [System.Xml.Serialization.XmlElementAttribute("houseNumber", typeof(adxphouseNumber))]
        [System.Xml.Serialization.XmlElementAttribute("houseNumberNumeric", typeof(adxphouseNumberNumeric))]
        [System.Xml.Serialization.XmlElementAttribute("postBox", typeof(adxppostBox))]
        [System.Xml.Serialization.XmlElementAttribute("postalCode", typeof(adxppostalCode))]
        [System.Xml.Serialization.XmlElementAttribute("precinct", typeof(adxpprecinct))]
        [System.Xml.Serialization.XmlElementAttribute("state", typeof(adxpstate))]
        [System.Xml.Serialization.XmlElementAttribute("streetAddressLine", typeof(adxpstreetAddressLine))]
        [System.Xml.Serialization.XmlElementAttribute("streetName", typeof(adxpstreetName))]
        [System.Xml.Serialization.XmlElementAttribute("streetNameBase", typeof(adxpstreetNameBase))]
        [System.Xml.Serialization.XmlElementAttribute("streetNameType", typeof(adxpstreetNameType))]
        [System.Xml.Serialization.XmlElementAttribute("unitID", typeof(adxpunitID))]
        [System.Xml.Serialization.XmlElementAttribute("unitType", typeof(adxpunitType))]
        public ADXP[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("useablePeriod")]
        public SXCM_TS[] useablePeriod {
            get {
                return this.useablePeriodField;
            }
            set {
                this.useablePeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PostalAddressUse[] use {
            get {
                return this.useField;
            }
            set {
                this.useField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isNotOrdered {
            get {
                return this.isNotOrderedField;
            }
            set {
                this.isNotOrderedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isNotOrderedSpecified {
            get {
                return this.isNotOrderedFieldSpecified;
            }
            set {
                this.isNotOrderedFieldSpecified = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(ADXP))]
    [System.Xml.Serialization.XmlType(Namespace="urn:hl7-org:v3")]
    [System.Xml.Serialization.XmlInclude(typeof(adxpunitType))]
    [System.Xml.Serialization.XmlInclude(typeof(ENXP))]
    [System.Xml.Serialization.XmlInclude(typeof(ensuffix))]
    [System.Xml.Serialization.XmlInclude(typeof(enprefix))]
    [System.Xml.Serialization.XmlInclude(typeof(engiven))]
    [System.Xml.Serialization.XmlInclude(typeof(enfamily))]
    [System.Xml.Serialization.XmlInclude(typeof(endelimiter))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpprecinct))]
    [System.Xml.Serialization.XmlInclude(typeof(adxppostBox))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpbuildingNumberSuffix))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryModeIdentifier))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryMode))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryInstallationQualifier))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryInstallationArea))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryInstallationType))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryAddressLine))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcensusTract))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcareOf))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstreetAddressLine))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpunitID))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpadditionalLocator))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstreetNameType))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstreetNameBase))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstreetName))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdirection))]
    [System.Xml.Serialization.XmlInclude(typeof(adxphouseNumberNumeric))]
    [System.Xml.Serialization.XmlInclude(typeof(adxphouseNumber))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcountry))]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcity))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcounty))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstate))]
    [System.Xml.Serialization.XmlInclude(typeof(adxppostalCode))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdelimiter))]
    [System.Xml.Serialization.XmlInclude(typeof(SC))]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    public class ST : ED {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcity))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdirection))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstreetNameBase))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpprecinct))]
    [System.Xml.Serialization.XmlInclude(typeof(adxppostBox))]
    [System.Xml.Serialization.XmlType(Namespace="urn:hl7-org:v3")]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryModeIdentifier))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryMode))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryInstallationQualifier))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryInstallationArea))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryInstallationType))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdeliveryAddressLine))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcensusTract))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcareOf))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpunitType))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpunitID))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpadditionalLocator))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstreetNameType))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstreetName))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpbuildingNumberSuffix))]
    [System.Xml.Serialization.XmlInclude(typeof(adxphouseNumberNumeric))]
    [System.Xml.Serialization.XmlInclude(typeof(adxphouseNumber))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstreetAddressLine))]
    [System.Xml.Serialization.XmlInclude(typeof(adxppostalCode))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcounty))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpstate))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpcountry))]
    [System.Xml.Serialization.XmlInclude(typeof(adxpdelimiter))]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class ADXP : ST {
        
        private AddressPartType partTypeField;
        
        private bool partTypeFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AddressPartType partType {
            get {
                return this.partTypeField;
            }
            set {
                this.partTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool partTypeSpecified {
            get {
                return this.partTypeFieldSpecified;
            }
            set {
                this.partTypeFieldSpecified = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.additionalLocator", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpadditionalLocator : ADXP {
    }
    
    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.Xml.Serialization.XmlInclude(typeof(enfamily))]
    [System.Xml.Serialization.XmlInclude(typeof(endelimiter))]
    [System.Xml.Serialization.XmlInclude(typeof(ensuffix))]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlInclude(typeof(engiven))]
    [System.Xml.Serialization.XmlType(Namespace="urn:hl7-org:v3")]
    [System.Xml.Serialization.XmlInclude(typeof(enprefix))]
    [System.Diagnostics.DebuggerStepThrough()]
    public class ENXP : ST {
        
        private EntityNamePartType partTypeField;
        
        private bool partTypeFieldSpecified;
        
        private EntityNamePartQualifier[] qualifierField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EntityNamePartType partType {
            get {
                return this.partTypeField;
            }
            set {
                this.partTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool partTypeSpecified {
            get {
                return this.partTypeFieldSpecified;
            }
            set {
                this.partTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EntityNamePartQualifier[] qualifier {
            get {
                return this.qualifierField;
            }
            set {
                this.qualifierField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(TypeName="en.suffix", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    public class ensuffix : ENXP {
    }
    
    [System.Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(TypeName="en.prefix", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    public class enprefix : ENXP {
    }
    
    [System.Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(TypeName="en.given", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    public class engiven : ENXP {
    }
    
    [System.Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(TypeName="en.family", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    public class enfamily : ENXP {
    }
    
    [System.Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(TypeName="en.delimiter", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    public class endelimiter : ENXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class SC : ST {
        
        private string codeField;
        
        private string codeSystemField;
        
        private string codeSystemNameField;
        
        private string codeSystemVersionField;
        
        private string displayNameField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codeSystem {
            get {
                return this.codeSystemField;
            }
            set {
                this.codeSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codeSystemName {
            get {
                return this.codeSystemNameField;
            }
            set {
                this.codeSystemNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codeSystemVersion {
            get {
                return this.codeSystemVersionField;
            }
            set {
                this.codeSystemVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.precinct", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpprecinct : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.postBox", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxppostBox : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.buildingNumberSuffix", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpbuildingNumberSuffix : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.deliveryModeIdentifier", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpdeliveryModeIdentifier : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.deliveryMode", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpdeliveryMode : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.deliveryInstallationQualifier", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpdeliveryInstallationQualifier : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.deliveryInstallationArea", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpdeliveryInstallationArea : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.deliveryInstallationType", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpdeliveryInstallationType : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.deliveryAddressLine", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpdeliveryAddressLine : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.censusTract", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpcensusTract : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.careOf", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpcareOf : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.unitType", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpunitType : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.unitID", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpunitID : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.streetNameType", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpstreetNameType : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.streetNameBase", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpstreetNameBase : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.streetName", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpstreetName : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.direction", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxpdirection : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.houseNumberNumeric", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxphouseNumberNumeric : ADXP {
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName="adxp.houseNumber", Namespace="urn:hl7-org:v3")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    public class adxphouseNumber : ADXP {
    }
}
