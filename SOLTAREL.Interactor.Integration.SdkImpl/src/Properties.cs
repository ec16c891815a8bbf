/*
 * Holds a flat list of Item key/value entries and can be the root of its own unqualified
 * Properties document. It has the same shape as Configuration and Parameters.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("Properties", Namespace="", IsNullable=false)]
    public class Properties : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Properties> {
        
        private List<Item> itemField;
        
        /// <summary>
        /// Entries appear as repeated Item children directly under Properties. The getter creates
        /// the list on first read, so it never returns null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Item")]
        public List<Item> Item {
            get {
                if ((this.itemField == null)) {
                    this.Item = new List<Item>();
                }
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <summary>
        /// False for a null list and for an empty one (Count 0), so no Item element is written in
        /// either case.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ItemSpecified {
            get {
                if ((this.itemField == null)) {
                    return false;
                }
                return (this.itemField.Count > 0);
            }
        }
    }
}
