/*
 * Holds two strings, V and DN, written as attributes on the MsgType element rather than as child
 * elements.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MsgType", AnonymousType=true)]
    public class MsgType : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.MsgType> {
        
        private string vField;
        
        private string dnField;

        /// <summary>
        /// Neither attribute has a Specified flag. A null value leaves the attribute off, while an
        /// empty string writes it with an empty value.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string V {
            get {
                return this.vField;
            }
            set {
                this.vField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
		public string DN {
			get {
				return this.dnField;
			}
			set {
				this.dnField = value;
			}
		}
    }
}
