/*
 * Describes one order by its id, type and planned time, all kept as strings. It can be the root of
 * its own unqualified OrderInfo document. NewOrders, MovedOrders and DeletedOrders each wrap one.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("OrderInfo", Namespace="", IsNullable=false)]
    public class OrderInfo : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.OrderInfo> {
        
        private string plannedDateTimeField;
        
        private string orderIdField;
        
        private string orderTypeField;
        
		/// <summary>
		/// Stored as text with no parsing, so any date format set here is written back unchanged.
		/// </summary>
		public string PlannedDateTime {
			get {
				return this.plannedDateTimeField;
			}
			set {
				this.plannedDateTimeField = value;
			}
		}
        
		public string OrderId {
			get {
				return this.orderIdField;
			}
			set {
				this.orderIdField = value;
			}
		}
        
		public string OrderType {
			get {
				return this.orderTypeField;
			}
			set {
				this.orderTypeField = value;
			}
		}
        
        /// <summary>
        /// Only the planned time has a Specified flag. OrderId and OrderType are written whenever
        /// they are not null, even when empty.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool PlannedDateTimeSpecified {
            get {
                return !string.IsNullOrEmpty(this.PlannedDateTime);
            }
        }
    }
}
