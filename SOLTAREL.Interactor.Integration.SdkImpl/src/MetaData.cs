/*
 * Holds the header of a Message: ids, format, message type, status, receiver and narrative. String
 * members with a Specified flag treat null and empty alike. MsgType and Receiver are created on
 * first read, and their flags test only whether the field is null. MsgId and Format have no flag
 * and are written whenever they are not null. Reading MsgType or Receiver before serializing
 * therefore makes them count as specified, and their elements are written even when empty.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MetaData", AnonymousType=true)]
    public class MetaData : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.MetaData>  {
        
        private string msgIdField;
        
        private string documentIdField;
        
        private string formatField;
        
        /// <summary>
        /// This is the MsgType class, which carries V and DN attributes, not a plain string.
        /// </summary>
        private MsgType msgTypeField;
        
        private string statusField;

	    private Receiver receiverField;

		private string msgNarrativeField;
        
        public string MsgId {
            get {
                return this.msgIdField;
            }
            set {
                this.msgIdField = value;
            }
        }
        
        public string DocumentId {
            get {
                return this.documentIdField;
            }
            set {
                this.documentIdField = value;
            }
        }
        
        public string Format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        /// <summary>
        /// Because this getter creates the object, MsgTypeSpecified, which checks the field,
        /// becomes true after the first access here.
        /// </summary>
        public MsgType MsgType {
            get {
                if ((this.msgTypeField == null)) {
                    this.MsgType = new MsgType();
                }
                return this.msgTypeField;
            }
            set {
                this.msgTypeField = value;
            }
        }
        
		public string Status {
			get {
				return this.statusField;
			}
			set {
				this.statusField = value;
			}
		}

	    public Receiver Receiver {
		    get {
			    if ((this.receiverField == null)) {
				    this.Receiver = new Receiver();
			    }
			    return this.receiverField;
		    }
		    set {
			    this.receiverField = value;
		    }
	    }

		public string MsgNarrative {
			get {
				return this.msgNarrativeField;
			}
			set {
				this.msgNarrativeField = value;
			}
		}
        
        /// <summary>
        /// Setting DocumentId to "" leaves the element out, just as null does.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool DocumentIdSpecified {
            get {
                return !string.IsNullOrEmpty(this.DocumentId);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool MsgTypeSpecified {
            get {
                return !(this.msgTypeField == null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool StatusSpecified {
            get {
                return !string.IsNullOrEmpty(this.Status);
            }
        }
        
        /// <summary>
        /// Reading Receiver first sets the field and makes this true. The result is an empty
        /// Receiver element with an empty Hcp inside it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ReceiverSpecified {
            get {
                return !(this.receiverField == null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool MsgNarrativeSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.MsgNarrative);
            }
        }
    }
}
