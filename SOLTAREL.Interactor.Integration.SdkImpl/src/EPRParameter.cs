/*
 * Carries one named parameter value, with an optional code, code page, timestamp, value type, unit
 * and description. It can be the root of its own unqualified EPRParameter XML document. Every
 * member is a plain field-backed property, serialized as a child element in declaration order.
 * String members with a Specified flag count as present only when they are neither null nor empty.
 * The object-typed ValueType counts as present whenever it is not null. Name has no flag, so it is
 * written whenever it is not null.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("EPRParameter", Namespace="", IsNullable=false)]
    public class EPRParameter : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.EPRParameter>  {
        
        private string nameField;
        
        private string codeField;
        
        private string codePageField;
        
        /// <summary>
        /// The timestamp is kept as text with no parsing or format check, so whatever string is set
        /// is written back unchanged.
        /// </summary>
        private string dateTimeField;
        
        private string valueField;
        
        /// <summary>
        /// Typed as object rather than string, so its presence test is a null check instead of the
        /// emptiness test used by the string members.
        /// </summary>
        private object valueTypeField;
        
        private string unitField;
        
        private string descriptionField;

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
        
        public string DateTime {
            get {
                return this.dateTimeField;
            }
            set {
                this.dateTimeField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        public object ValueType {
            get {
                return this.valueTypeField;
            }
            set {
                this.valueTypeField = value;
            }
        }
        
        public string Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <summary>
        /// As with the other string flags, setting Code to "" and setting it to null both suppress
        /// the Code element.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool CodeSpecified {
            get {
                return !string.IsNullOrEmpty(this.Code);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool CodePageSpecified {
            get {
                return !string.IsNullOrEmpty(this.CodePage);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool DateTimeSpecified {
            get {
                return !string.IsNullOrEmpty(this.DateTime);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ValueSpecified {
            get {
                return !string.IsNullOrEmpty(this.Value);
            }
        }
        
        /// <summary>
        /// Checks the field directly for null, so an empty string assigned here still counts as
        /// specified, unlike the string members.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ValueTypeSpecified {
            get {
                return !(this.valueTypeField == null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool UnitSpecified {
            get {
                return !string.IsNullOrEmpty(this.Unit);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool DescriptionSpecified {
            get {
                return !string.IsNullOrEmpty(this.Description);
            }
        }
    }
}
