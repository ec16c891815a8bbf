namespace EvnoBex.Domain {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class OphthalmologyMeasureLML {
        
        private Sphare[] sphareField;
        
        private Cylinder[] cylinderField;
        
        private Axis[] axisField;
        
        private SE[] seField;
        
        private ADD[] aDDField;
        
        private ADD2[] aDD2Field;
        
        private NearSphare[] nearSphareField;
        
        private NearSphare2[] nearSphare2Field;
        
        private Prism[] prismField;
        
        private PrismBase[] prismBaseField;
        
        private PrismX[] prismXField;
        
        private PrismY[] prismYField;
        
        private UVTransmittance[] uVTransmittanceField;

        [System.Xml.Serialization.XmlElementAttribute("Sphare", IsNullable=true)]
        public Sphare[] Sphare {
            get {
                return this.sphareField;
            }
            set {
                this.sphareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Cylinder", IsNullable=true)]
        public Cylinder[] Cylinder {
            get {
                return this.cylinderField;
            }
            set {
                this.cylinderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Axis", IsNullable=true)]
        public Axis[] Axis {
            get {
                return this.axisField;
            }
            set {
                this.axisField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SE")]
        public SE[] SE {
            get {
                return this.seField;
            }
            set {
                this.seField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ADD", IsNullable=true)]
        public ADD[] ADD {
            get {
                return this.aDDField;
            }
            set {
                this.aDDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ADD2")]
        public ADD2[] ADD2 {
            get {
                return this.aDD2Field;
            }
            set {
                this.aDD2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NearSphare", IsNullable=true)]
        public NearSphare[] NearSphare {
            get {
                return this.nearSphareField;
            }
            set {
                this.nearSphareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NearSphare2")]
        public NearSphare2[] NearSphare2 {
            get {
                return this.nearSphare2Field;
            }
            set {
                this.nearSphare2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Prism", IsNullable=true)]
        public Prism[] Prism {
            get {
                return this.prismField;
            }
            set {
                this.prismField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PrismBase", IsNullable=true)]
        public PrismBase[] PrismBase {
            get {
                return this.prismBaseField;
            }
            set {
                this.prismBaseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PrismX", IsNullable=true)]
        public PrismX[] PrismX {
            get {
                return this.prismXField;
            }
            set {
                this.prismXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PrismY", IsNullable=true)]
        public PrismY[] PrismY {
            get {
                return this.prismYField;
            }
            set {
                this.prismYField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("UVTransmittance")]
        public UVTransmittance[] UVTransmittance {
            get {
                return this.uVTransmittanceField;
            }
            set {
                this.uVTransmittanceField = value;
            }
        }
    }
}
