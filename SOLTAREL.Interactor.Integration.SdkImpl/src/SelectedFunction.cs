/*
 * Names a function and its Item parameters. It has the same Parameters and Name shape as Command,
 * but no StartMode and no ParametersSpecified flag.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SelectedFunction", AnonymousType=true)]
    public class SelectedFunction : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.SelectedFunction>
    {
        
        private List<Item> parametersField;
        
        private string nameField;
        
        /// <summary>
        /// Written as a Parameters wrapper holding Item children. With no Specified flag, and a
        /// getter that always returns a list, an empty list still produces an empty Parameters
        /// wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable=false)]
        public List<Item> Parameters {
            get {
                if ((this.parametersField == null)) {
                    this.Parameters = new List<Item>();
                }
                return this.parametersField;
            }
            set {
                this.parametersField = value;
            }
        }
        
        /// <summary>
        /// Name is written as an attribute of SelectedFunction and is left off when null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
    }
}
