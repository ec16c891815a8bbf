/*
 * Identifies a department by a list of Id elements and an optional name. It is used as the Dept
 * part of Hcp and has the same shape as Inst and Person.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Dept", AnonymousType=true)]
    public class Dept : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Dept> {
        
        private List<Id> idField;
        
        private string nameField;
        
        /// <summary>
        /// Ids are written as repeated Id children with no wrapper. The list has no Specified flag,
        /// but an empty list still yields no Id elements, since one element is written per entry.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Id")]
        public List<Id> Id {
            get {
                if ((this.idField == null)) {
                    this.Id = new List<Id>();
                }
                return this.idField;
            }
            set {
                this.idField = value;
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
        
        /// <summary>
        /// Leaves the Name element out when the name is null or empty.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool NameSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.Name);
            }
        }
    }
}
