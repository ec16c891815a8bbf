/*
 * Pairs an Hcp with a role string, each serialized as a child element.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ResponsibleHcp", AnonymousType=true)]
    public class ResponsibleHcp : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.ResponsibleHcp> {
        
        private Hcp hcpField;

        private string roleField;

        /// <summary>
        /// There is no HcpSpecified flag, so reading this creates an empty Hcp, and the Hcp element
        /// is always written.
        /// </summary>
        public Hcp Hcp {
            get {
                if ((this.hcpField == null)) {
                    this.Hcp = new Hcp();
                }
                return this.hcpField;
            }
            set {
                this.hcpField = value;
            }
        }

	    public string Role {
            get {
                return this.roleField;
            }
            set {
                this.roleField = value;
            }
        }
        
        /// <summary>
        /// A null or empty role leaves out the Role element, while the Hcp is written regardless.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool RoleSpecified {
            get {
                return !string.IsNullOrEmpty(this.Role);
            }
        }
    }
}
