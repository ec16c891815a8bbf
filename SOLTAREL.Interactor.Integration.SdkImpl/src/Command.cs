/*
 * Models a named command that carries a list of key/value Item parameters and a start mode, shaped
 * for XmlSerializer. Name and StartMode are written as attributes, and the parameters as a nested
 * list. The Parameters getter never returns null, and ParametersSpecified decides whether the list
 * is written at all.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Command", AnonymousType=true)]
    public class Command : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Command> {
        
        private List<Item> parametersField;
        
        private string nameField;
        
        private string startModeField;
        
        /// <summary>
        /// The list is written as a Parameters wrapper element holding one Item child per entry,
        /// and null entries are not allowed in it.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable=false)]
        public List<Item> Parameters {
            get {
                // Creating the list on first read lets callers add items without a null check. It
                // goes through the setter, so the field is filled from then on.
                if ((this.parametersField == null)) {
                    this.Parameters = new List<Item>();
                }
                return this.parametersField;
            }
            set {
                this.parametersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
		public string StartMode {
			get {
				return this.startModeField;
			}
			set {
				this.startModeField = value;
			}
		}
        
        /// <summary>
        /// Follows the XmlSerializer Specified pattern: the Parameters element is written only when
        /// this is true, so a null list or an empty one (Count 0) produces no element. Reading
        /// Parameters alone does not flip it, because the new list is empty.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ParametersSpecified
        {
            get
            {
                if ((this.parametersField == null)) {
                    return false;
                }
                return (this.parametersField.Count > 0);
            }
        }
    }
}
