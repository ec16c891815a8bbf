/*
 * Pairs the text content of a message with its MetaData header.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Message", AnonymousType=true)]
    public class Message : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Message>  {
        
        private string contentField;
        
        private MetaData metaDataField;
        
		/// <summary>
		/// Content has no Specified flag, so an empty string is still written as an empty Content
		/// element; only null leaves it out.
		/// </summary>
		public string Content {
			get {
				return this.contentField;
			}
			set {
				this.contentField = value;
			}
		}
        
        /// <summary>
        /// With no MetaDataSpecified flag, any read, including by the serializer, fills in an empty
        /// MetaData, so a Message always writes a MetaData element.
        /// </summary>
        public MetaData MetaData {
            get {
                if ((this.metaDataField == null)) {
                    this.MetaData = new MetaData();
                }
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
    }
}
