namespace GynDMP.PatientsService {
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlInclude(typeof(IVL_MO))]
    [XmlType(Namespace="urn:hl7-org:v3")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public class SXCM_MO : MO {
        
        private SetOperator operatorField;
        
        public SXCM_MO() {
            this.operatorField = SetOperator.I;
        }
        
        [XmlAttribute()]
        [DefaultValue(SetOperator.I)]
        public SetOperator @operator {
            get {
                return this.operatorField;
            }
            set {
                this.operatorField = value;
            }
        }
    }
}
