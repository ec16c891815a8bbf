/*
 * Pairs a Query with its list of EPRParameter entries. It appears as repeated QueryResult elements
 * inside Response.
 */
namespace SOLTAREL.Interactor.Integration.SdkImpl {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="QueryResult", AnonymousType=true)]
    public class QueryResult : EntityBase<SOLTAREL.Interactor.Integration.SdkImpl.QueryResult> {
        
        private Query queryField;
        
        private List<EPRParameter> ePRParameterField;
        
        /// <summary>
        /// There is no QuerySpecified flag, so reading this property, including during
        /// serialization, creates an empty Query, and a Query element is always written.
        /// </summary>
        public Query Query {
            get {
                if ((this.queryField == null)) {
                    this.Query = new Query();
                }
                return this.queryField;
            }
            set {
                this.queryField = value;
            }
        }
        
        /// <summary>
        /// Entries are written as repeated EPRParameter children without a wrapper. An empty list
        /// writes none, and the getter never returns null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("EPRParameter")]
        public List<EPRParameter> EPRParameter {
            get {
                if ((this.ePRParameterField == null)) {
                    this.EPRParameter = new List<EPRParameter>();
                }
                return this.ePRParameterField;
            }
            set {
                this.ePRParameterField = value;
            }
        }
    }
}
