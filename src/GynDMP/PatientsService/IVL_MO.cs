namespace GynDMP.PatientsService {
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class IVL_MO : SXCM_MO {
        
        private MO[] itemsField;
        
        private ItemsChoiceType6[] itemsElementNameField;
        
        [XmlElement("width", typeof(MO))]
        [XmlElement("low", typeof(IVXB_MO))]
        [XmlElement("center", typeof(MO))]
        [XmlElement("high", typeof(IVXB_MO))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public MO[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [XmlIgnore()]
        [XmlElement("ItemsElementName")]
        public ItemsChoiceType6[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
}
