/*
 * Groups order changes into three lists, NewOrders, MovedOrders and DeletedOrders, where each
 * entry wraps one OrderInfo. Every list getter creates an empty list on first read, so callers can
 * add entries without null checks. Each Specified flag is true only for a non-null list with at
 * least one entry, so reading a list does not by itself change the output, and an empty list
 * writes nothing. The three lists are serialized in declaration order, as repeated elements
 * without wrappers.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PlannedOrders", AnonymousType=true)]
    public class PlannedOrders : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.PlannedOrders> {
        
        private List<NewOrders> newOrdersField;
        
        private List<MovedOrders> movedOrdersField;
        
        private List<DeletedOrders> deletedOrdersField;
        
        /// <summary>
        /// Each entry becomes its own NewOrders element directly under PlannedOrders. Two new
        /// orders produce two sibling NewOrders elements, each holding one OrderInfo.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("NewOrders")]
        public List<NewOrders> NewOrders {
            get {
                if ((this.newOrdersField == null)) {
                    this.NewOrders = new List<NewOrders>();
                }
                return this.newOrdersField;
            }
            set {
                this.newOrdersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MovedOrders")]
        public List<MovedOrders> MovedOrders {
            get {
                if ((this.movedOrdersField == null)) {
                    this.MovedOrders = new List<MovedOrders>();
                }
                return this.movedOrdersField;
            }
            set {
                this.movedOrdersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DeletedOrders")]
        public List<DeletedOrders> DeletedOrders {
            get {
                if ((this.deletedOrdersField == null)) {
                    this.DeletedOrders = new List<DeletedOrders>();
                }
                return this.deletedOrdersField;
            }
            set {
                this.deletedOrdersField = value;
            }
        }
        
        /// <summary>
        /// Example: a list that has been read but still has 0 entries returns false here, and
        /// adding one entry makes it true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool NewOrdersSpecified {
            get {
                if ((this.newOrdersField == null)) {
                    return false;
                }
                return (this.newOrdersField.Count > 0);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool MovedOrdersSpecified {
            get {
                if ((this.movedOrdersField == null)) {
                    return false;
                }
                return (this.movedOrdersField.Count > 0);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool DeletedOrdersSpecified {
            get {
                if ((this.deletedOrdersField == null)) {
                    return false;
                }
                return (this.deletedOrdersField.Count > 0);
            }
        }
    }
}
