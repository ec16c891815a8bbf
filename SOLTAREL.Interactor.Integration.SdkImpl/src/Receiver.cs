/*
 * Wraps a single Hcp, and MetaData holds one as its Receiver.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Receiver", AnonymousType=true)]
    public class Receiver : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Receiver> {
        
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
