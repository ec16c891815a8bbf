/*
 * Carries query results, an error code and message, a narrative, planned orders and a selected
 * function. The list member counts as specified only when it holds entries, and strings only when
 * they are neither null nor empty. PlannedOrders and SelectedFunction count as specified whenever
 * their fields are not null. Because those two getters create empty objects on read, touching them
 * before serialization adds empty PlannedOrders or SelectedFunction elements. Test presence
 * through the Specified flags instead.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Response", AnonymousType=true)]
    public class Response : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.Response>  {
        
        private List<QueryResult> queryResultField;
        
        private string errorCodeField;
        
        private string errorMessageField;
        
        private string narrativeField;
        
        private PlannedOrders plannedOrdersField;
        
        private SelectedFunction selectedFunctionField;
        
        /// <summary>
        /// Results are written as repeated QueryResult children directly under Response. The getter
        /// creates the list on first read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("QueryResult")]
        public List<QueryResult> QueryResult {
            get {
                if ((this.queryResultField == null)) {
                    this.QueryResult = new List<QueryResult>();
                }
                return this.queryResultField;
            }
            set {
                this.queryResultField = value;
            }
        }
        
		/// <summary>
		/// ErrorCode and ErrorMessage are independent strings, each with its own Specified flag, so
		/// either one can be written without the other.
		/// </summary>
		public string ErrorCode {
			get {
				return this.errorCodeField;
			}
			set {
				this.errorCodeField = value;
			}
		}
        
		public string ErrorMessage {
			get {
				return this.errorMessageField;
			}
			set {
				this.errorMessageField = value;
			}
		}
        
		public string Narrative {
			get {
				return this.narrativeField;
			}
			set {
				this.narrativeField = value;
			}
		}
        
        /// <summary>
        /// Lazy creation here sets the field, which makes PlannedOrdersSpecified true even though
        /// the new PlannedOrders has all three of its lists empty.
        /// </summary>
        public PlannedOrders PlannedOrders {
            get {
                if ((this.plannedOrdersField == null)) {
                    this.PlannedOrders = new PlannedOrders();
                }
                return this.plannedOrdersField;
            }
            set {
                this.plannedOrdersField = value;
            }
        }
        
        public SelectedFunction SelectedFunction {
            get {
                if ((this.selectedFunctionField == null)) {
                    this.SelectedFunction = new SelectedFunction();
                }
                return this.selectedFunctionField;
            }
            set {
                this.selectedFunctionField = value;
            }
        }
        
        /// <summary>
        /// A list that has been read but still has 0 entries returns false, so reading QueryResult
        /// alone has no effect on the output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool QueryResultSpecified {
            get {
                if ((this.queryResultField == null)) {
                    return false;
                }
                return (this.queryResultField.Count > 0);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ErrorCodeSpecified {
            get {
                return !string.IsNullOrEmpty(this.ErrorCode);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool ErrorMessageSpecified {
            get {
                return !string.IsNullOrEmpty(this.ErrorMessage);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool NarrativeSpecified {
            get {
                return !string.IsNullOrEmpty(this.Narrative);
            }
        }
        
        /// <summary>
        /// Tests the field, so the check has no side effect. Unlike QueryResultSpecified, it does
        /// not require any content.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool PlannedOrdersSpecified {
            get {
                return !(this.plannedOrdersField == null);
            }
        }
        
        /// <summary>
        /// A SelectedFunction created only by reading the getter has no name and no parameters, yet
        /// it counts as specified here.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual bool SelectedFunctionSpecified {
            get {
                return !(this.selectedFunctionField == null);
            }
        }
    }
}
