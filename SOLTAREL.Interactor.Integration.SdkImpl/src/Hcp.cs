/*
 * Groups the institution, department, person and address that make up an Hcp entry. It can be the
 * root of its own unqualified Hcp XML document. Each child getter creates an empty instance when
 * none is set, and each Specified flag tests only whether the backing field is null, not whether
 * it has content. Because of that pairing, merely reading a child property marks it as specified,
 * and an empty element for it will be written. Test presence through the Specified flags, not the
 * properties, to avoid that side effect.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("Hcp", Namespace="", IsNullable=false)]
    public class Hcp : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Hcp> {
        
        private Inst instField;

		private Dept deptField;

		private Person personField;

        private Address addressField;

		/// <summary>
		/// Lazy creation goes through the setter, so after a single read of Inst, InstSpecified is
		/// true even if nothing was set on the new Inst.
		/// </summary>
		public Inst Inst {
            get {
                if ((this.instField == null)) {
                    this.Inst = new Inst();
                }
                return this.instField;
            }
            set {
                this.instField = value;
            }
        }
        
        public Dept Dept {
            get {
                if ((this.deptField == null)) {
                    this.Dept = new Dept();
                }
                return this.deptField;
            }
            set {
                this.deptField = value;
            }
        }
        
        public Person Person {
            get {
                if ((this.personField == null)) {
                    this.Person = new Person();
                }
                return this.personField;
            }
            set {
                this.personField = value;
            }
        }
        
        public Address Address {
            get {
                if ((this.addressField == null)) {
                    this.Address = new Address();
                }
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <summary>
        /// Tests the field rather than the Inst property, so this check never creates an Inst
        /// itself.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool InstSpecified {
            get {
                return !(this.instField == null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool DeptSpecified {
            get {
                return !(this.deptField == null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool PersonSpecified {
            get {
                return !(this.personField == null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool AddressSpecified
        {
            get
            {
                return !(this.addressField == null);
            }
        }
    }
}
