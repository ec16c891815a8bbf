/*
 * Wraps a single Hcp under a Requester element, with the same shape as Receiver.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Requester", AnonymousType=true)]
    public class Requester : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Requester> {
        
        private Hcp hcpField;
        
        /// <summary>
        /// With no HcpSpecified flag, reading this creates an empty Hcp, so serialization always
        /// writes an Hcp element.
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
    }
}
