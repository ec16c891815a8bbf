/*
 * Wraps a single OrderInfo for use in the NewOrders list of PlannedOrders.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="NewOrders", AnonymousType=true)]
    public class NewOrders : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.NewOrders> {
        
        private OrderInfo orderInfoField;
        
        /// <summary>
        /// The getter never returns null. An unset OrderInfo becomes a new empty one, which the
        /// serializer then writes as an OrderInfo element.
        /// </summary>
        public OrderInfo OrderInfo {
            get {
                if ((this.orderInfoField == null)) {
                    this.OrderInfo = new OrderInfo();
                }
                return this.orderInfoField;
            }
            set {
                this.orderInfoField = value;
            }
        }
    }
}
