/*
 * Holds a single key/value pair, used by Configuration, Parameters, Properties, Command and
 * SelectedFunction. It can be the root of its own unqualified Item document.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("Item", Namespace="", IsNullable=false)]
    public class Item : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Item> {
        
        private string keyField;
        
        private object valueField;
        
		/// <summary>
		/// Key has no Specified flag, so it is written whenever it is not null.
		/// </summary>
		public string Key {
			get {
				return this.keyField;
			}
			set {
				this.keyField = value;
			}
		}
        
		/// <summary>
		/// Typed as object, so the flag below only checks for null; any non-null value, even an
		/// empty string, is written as a Value element.
		/// </summary>
		public object Value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ValueSpecified
        {
            get
            {
                return !(this.valueField == null);
            }
        }
    }
}
