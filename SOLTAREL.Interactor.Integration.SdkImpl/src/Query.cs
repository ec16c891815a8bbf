/*
 * Describes a search by context id, term, name, code, code page, result size and a date range. It
 * can be the root of its own unqualified Query document, and QueryResult holds one alongside its
 * parameters. String flags treat null and empty alike. Term, Name and Code have no flag and are
 * written whenever they are not null. ResultSize differs from the rest: it is a value type, so its
 * flag is a stored field that the caller must set, not a computed check.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("Query", Namespace="", IsNullable=false)]
    public class Query : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Query> {
        
        private string contextIdField;
        
        private string termField;
        
        private string nameField;
        
        private string codeField;
        
        private string codePageField;
        
        /// <summary>
        /// An int cannot be null, so a 0 here looks the same as an unset value.
        /// resultSizeFieldSpecified records whether the value should be written.
        /// </summary>
        private int resultSizeField;
        
        private bool resultSizeFieldSpecified;
        
        private string fromDateField;
        
        private object toDateTimeField;
        
		public string ContextId {
			get {
				return this.contextIdField;
			}
			set {
				this.contextIdField = value;
			}
		}
        
		public string Term {
			get {
				return this.termField;
			}
			set {
				this.termField = value;
			}
		}
        
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
        
		public string Code {
			get {
				return this.codeField;
			}
			set {
				this.codeField = value;
			}
		}
        
		public string CodePage {
			get {
				return this.codePageField;
			}
			set {
				this.codePageField = value;
			}
		}
        
		/// <summary>
		/// Setting ResultSize does not set ResultSizeSpecified. For example, ResultSize = 50 on its
		/// own is not serialized until ResultSizeSpecified is also set to true.
		/// </summary>
		public int ResultSize {
			get {
				return this.resultSizeField;
			}
			set {
				this.resultSizeField = value;
			}
		}

        /// <summary>
        /// Unlike the computed flags, this one has a setter, so the serializer can mark it true
        /// when it reads a ResultSize element.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultSizeSpecified {
            get {
                return this.resultSizeFieldSpecified;
            }
            set {
                this.resultSizeFieldSpecified = value;
            }
        }
        
		public string FromDate {
			get {
				return this.fromDateField;
			}
			set {
				this.fromDateField = value;
			}
		}
        
		/// <summary>
		/// Typed as object, and ToDateTimeSpecified tests it only for null, whereas FromDate is a
		/// string tested for emptiness.
		/// </summary>
		public object ToDateTime {
			get {
				return this.toDateTimeField;
			}
			set {
				this.toDateTimeField = value;
			}
		}
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ContextIdSpecified {
            get {
                return !string.IsNullOrEmpty(this.ContextId);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool CodePageSpecified {
            get {
                return !string.IsNullOrEmpty(this.CodePage);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool FromDateSpecified {
            get {
                return !string.IsNullOrEmpty(this.FromDate);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ToDateTimeSpecified {
            get {
                return !(this.toDateTimeField == null);
            }
        }
    }
}
