/*
 * Describes a copy destination: a message type, a communication method and an Hcp, all serialized
 * as child elements. The two strings have Specified flags so blank values are left out. Hcp has no
 * flag, and its getter creates an empty Hcp when none is set.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CopyDest", AnonymousType=true)]
    public class CopyDest : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.CopyDest> {
        
        private string msgTypeField;
        
        private string comMethodField;
        
        private Hcp hcpField;

		public string MsgType {
			get {
				return this.msgTypeField;
			}
			set {
				this.msgTypeField = value;
			}
		}

	    public string ComMethod {
            get {
                return this.comMethodField;
            }
            set {
                this.comMethodField = value;
            }
        }
        
        /// <summary>
        /// With no HcpSpecified flag, any read of this property, including by the serializer, turns
        /// a missing Hcp into an empty one, so an empty Hcp element is written.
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
        
        /// <summary>
        /// Both flags treat null and the empty string alike: setting MsgType to "" leaves the
        /// MsgType element out entirely.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool MsgTypeSpecified {
            get {
                return !string.IsNullOrEmpty(this.MsgType);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ComMethodSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.ComMethod);
            }
        }
    }
}
