/*
 * Plain data classes that XmlSerializer writes to and reads from the XML of requests, responses,
 * messages and settings. Every member typed as one of these classes or as a list has a getter that
 * creates an empty instance on first read and stores it through the setter, so such a read never
 * returns null. Optional members are governed by read-only [XmlIgnore] XxxSpecified properties,
 * which the serializer consults before writing the matching member. String members count as
 * present only when non-empty, lists only when they hold at least one entry, and object members
 * only when their backing field is set. These checks read fields rather than the creating getters,
 * so that testing for presence does not itself create a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(TypeName = "Person", AnonymousType = true)]
    public class Person : EntityBase<Person>
    {
        private List<Id> idField;
        private string nameField;

        /// <summary>
        /// This list is flattened: each entry becomes its own Id element directly inside Person,
        /// with no wrapping element. There is no IdSpecified, but an empty list writes no elements,
        /// so an untouched list leaves nothing in the XML.
        /// </summary>
        [XmlElement("Id")]
        public List<Id> Id
        {
            get
            {
                // Creating the list on first read lets callers add entries without a null check
                // and gives the deserializer a list to fill. Assigning through the setter stores
                // it in idField, so later reads return the same instance.
                if (idField == null)
                {
                    Id = new List<Id>();
                }
                return idField;
            }
            set { idField = value; }
        }

        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        /// <summary>
        /// Name is written only when non-empty, so both null and "" leave the element out. A string
        /// member without such a check still writes an empty element for "".
        /// </summary>
        [XmlIgnore]
        public virtual bool NameSpecified
        {
            get { return !string.IsNullOrEmpty(Name); }
        }
    }

    [Serializable]
    [XmlType(TypeName = "CopyDest", AnonymousType = true)]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class CopyDest : EntityBase<CopyDest>
    {
        private string msgTypeField;
        private string comMethodField;
        private Hcp hcpField;

        public string MsgType
        {
            get { return msgTypeField; }
            set { msgTypeField = value; }
        }

        public string ComMethod
        {
            get { return comMethodField; }
            set { comMethodField = value; }
        }

        /// <summary>
        /// There is no HcpSpecified, and the serializer reads this getter when writing. If no Hcp
        /// was assigned, one is created empty here, so an Hcp element is still written for the
        /// CopyDest.
        /// </summary>
        public Hcp Hcp
        {
            get
            {
                if (hcpField == null)
                {
                    Hcp = new Hcp();
                }
                return hcpField;
            }
            set { hcpField = value; }
        }

        /// <summary>
        /// MsgType and ComMethod are checked independently, so a destination may carry either one,
        /// both or neither.
        /// </summary>
        [XmlIgnore]
        public virtual bool MsgTypeSpecified
        {
            get { return !string.IsNullOrEmpty(MsgType); }
        }

        [XmlIgnore]
        public virtual bool ComMethodSpecified
        {
            get { return !string.IsNullOrEmpty(ComMethod); }
        }
    }

    [Serializable]
    [XmlType(TypeName = "Command", AnonymousType = true)]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class Command : EntityBase<Command>
    {
        private List<Item> parametersField;
        private string nameField;
        private string startModeField;

        /// <summary>
        /// Unlike the Properties, Parameters and Configuration classes below, these items are
        /// wrapped: the output is a Parameters element holding one Item element per entry.
        /// </summary>
        [XmlArrayItem("Item", IsNullable = false)]
        public List<Item> Parameters
        {
            get
            {
                if (parametersField == null)
                {
                    Parameters = new List<Item>();
                }
                return parametersField;
            }
            set { parametersField = value; }
        }

        /// <summary>
        /// Name and StartMode are attributes of the Command element rather than child elements; a
        /// null value writes no attribute.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute]
        public string StartMode
        {
            get { return startModeField; }
            set { startModeField = value; }
        }

        /// <summary>
        /// This check reads the field, because reading Parameters would create an empty list. With
        /// it, an empty or unassigned list writes no Parameters wrapper at all, rather than an
        /// empty wrapper element.
        /// </summary>
        [XmlIgnore]
        public virtual bool ParametersSpecified
        {
            get { return parametersField != null && parametersField.Count > 0; }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(ElementName = "Item", Namespace = "", IsNullable = false)]
    public class Item : EntityBase<Item>
    {
        private string keyField;
        private object valueField;

        public string Key
        {
            get { return keyField; }
            set { keyField = value; }
        }

        /// <summary>
        /// Because this member is typed as object, the serializer records the runtime type of a set
        /// value in an xsi:type attribute. Key has no presence check and is written whenever it is
        /// non-null.
        /// </summary>
        public object Value
        {
            get { return valueField; }
            set { valueField = value; }
        }

        /// <summary>
        /// Value has no creating getter, so reading it never changes this result; a null Value
        /// writes no element.
        /// </summary>
        [XmlIgnore]
        public virtual bool ValueSpecified
        {
            get { return valueField != null; }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(TypeName = "Response", AnonymousType = true)]
    public class Response : EntityBase<Response>
    {
        private List<QueryResult> queryResultField;
        private string errorCodeField;
        private string errorMessageField;
        private string narrativeField;
        private PlannedOrders plannedOrdersField;
        private SelectedFunction selectedFunctionField;

        /// <summary>
        /// Repeated QueryResult elements sit directly under Response, and the list is written only
        /// when it has entries.
        /// </summary>
        [XmlElement("QueryResult")]
        public List<QueryResult> QueryResult
        {
            get
            {
                if (queryResultField == null)
                {
                    QueryResult = new List<QueryResult>();
                }
                return queryResultField;
            }
            set { queryResultField = value; }
        }

        public string ErrorCode
        {
            get { return errorCodeField; }
            set { errorCodeField = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessageField; }
            set { errorMessageField = value; }
        }

        public string Narrative
        {
            get { return narrativeField; }
            set { narrativeField = value; }
        }

        /// <summary>
        /// Reading this property, even only to inspect it, stores a new empty PlannedOrders, and
        /// from then on PlannedOrdersSpecified is true, so the element is written. To test for
        /// planned orders without creating them, check PlannedOrdersSpecified first.
        /// </summary>
        public PlannedOrders PlannedOrders
        {
            get
            {
                if (plannedOrdersField == null)
                {
                    PlannedOrders = new PlannedOrders();
                }
                return plannedOrdersField;
            }
            set { plannedOrdersField = value; }
        }

        public SelectedFunction SelectedFunction
        {
            get
            {
                if (selectedFunctionField == null)
                {
                    SelectedFunction = new SelectedFunction();
                }
                return selectedFunctionField;
            }
            set { selectedFunctionField = value; }
        }

        [XmlIgnore]
        public virtual bool QueryResultSpecified
        {
            get { return queryResultField != null && queryResultField.Count > 0; }
        }

        /// <summary>
        /// ErrorCode, ErrorMessage and Narrative are each left out when null or empty.
        /// </summary>
        [XmlIgnore]
        public virtual bool ErrorCodeSpecified
        {
            get { return !string.IsNullOrEmpty(ErrorCode); }
        }

        [XmlIgnore]
        public virtual bool ErrorMessageSpecified
        {
            get { return !string.IsNullOrEmpty(ErrorMessage); }
        }

        [XmlIgnore]
        public virtual bool NarrativeSpecified
        {
            get { return !string.IsNullOrEmpty(Narrative); }
        }

        /// <summary>
        /// This check reads the field so that the check itself does not create the object. It is
        /// true once the property has been assigned, or merely read.
        /// </summary>
        [XmlIgnore]
        public virtual bool PlannedOrdersSpecified
        {
            get { return plannedOrdersField != null; }
        }

        /// <summary>
        /// The same rule applies as for PlannedOrdersSpecified: it becomes true by assignment or by
        /// any earlier read of SelectedFunction.
        /// </summary>
        [XmlIgnore]
        public virtual bool SelectedFunctionSpecified
        {
            get { return selectedFunctionField != null; }
        }
    }

    [Serializable]
    [XmlType(TypeName = "QueryResult", AnonymousType = true)]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class QueryResult : EntityBase<QueryResult>
    {
        private Query queryField;
        private List<EPRParameter> ePRParameterField;

        /// <summary>
        /// There is no QuerySpecified, so serializing a QueryResult reads this getter. A Query
        /// element is therefore written even when none was assigned, using an empty Query.
        /// </summary>
        public Query Query
        {
            get
            {
                if (queryField == null)
                {
                    Query = new Query();
                }
                return queryField;
            }
            set { queryField = value; }
        }

        /// <summary>
        /// Each entry becomes its own EPRParameter element directly under QueryResult; an empty
        /// list writes none.
        /// </summary>
        [XmlElement("EPRParameter")]
        public List<EPRParameter> EPRParameter
        {
            get
            {
                if (ePRParameterField == null)
                {
                    EPRParameter = new List<EPRParameter>();
                }
                return ePRParameterField;
            }
            set { ePRParameterField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlRoot(ElementName = "Query", Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [XmlType(AnonymousType = true)]
    public class Query : EntityBase<Query>
    {
        private string contextIdField;
        private string termField;
        private string nameField;
        private string codeField;
        private string codePageField;
        private int resultSizeField;
        /// <summary>
        /// An int cannot be null, so this flag is what tells a real 0 apart from no value. The
        /// caller sets it, or the serializer sets it when a ResultSize element is read.
        /// </summary>
        private bool resultSizeFieldSpecified;
        private string fromDateField;
        private object toDateTimeField;

        public string ContextId
        {
            get { return contextIdField; }
            set { contextIdField = value; }
        }

        public string Term
        {
            get { return termField; }
            set { termField = value; }
        }

        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        public string Code
        {
            get { return codeField; }
            set { codeField = value; }
        }

        public string CodePage
        {
            get { return codePageField; }
            set { codePageField = value; }
        }

        public int ResultSize
        {
            get { return resultSizeField; }
            set { resultSizeField = value; }
        }

        /// <summary>
        /// Unlike the other Specified members, this one is stored, not derived. For example,
        /// setting ResultSize = 50 alone writes nothing; ResultSizeSpecified must also be true for
        /// the element to appear.
        /// </summary>
        [XmlIgnore]
        public bool ResultSizeSpecified
        {
            get { return resultSizeFieldSpecified; }
            set { resultSizeFieldSpecified = value; }
        }

        public string FromDate
        {
            get { return fromDateField; }
            set { fromDateField = value; }
        }

        /// <summary>
        /// Typed as object, so an assigned value is written with an xsi:type naming its runtime
        /// type. FromDate, by contrast, is a plain string.
        /// </summary>
        public object ToDateTime
        {
            get { return toDateTimeField; }
            set { toDateTimeField = value; }
        }

        /// <summary>
        /// Only ContextId, CodePage and FromDate have an empty-string check. So ContextId = "" is
        /// omitted, while Term = "" still writes an empty Term element, since Term, Name and Code
        /// are written whenever non-null.
        /// </summary>
        [XmlIgnore]
        public virtual bool ContextIdSpecified
        {
            get { return !string.IsNullOrEmpty(ContextId); }
        }

        [XmlIgnore]
        public virtual bool CodePageSpecified
        {
            get { return !string.IsNullOrEmpty(CodePage); }
        }

        [XmlIgnore]
        public virtual bool FromDateSpecified
        {
            get { return !string.IsNullOrEmpty(FromDate); }
        }

        [XmlIgnore]
        public virtual bool ToDateTimeSpecified
        {
            get { return toDateTimeField != null; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(TypeName = "PlannedOrders", AnonymousType = true)]
    [DebuggerStepThrough]
    public class PlannedOrders : EntityBase<PlannedOrders>
    {
        private List<NewOrders> newOrdersField;
        private List<MovedOrders> movedOrdersField;
        private List<DeletedOrders> deletedOrdersField;

        /// <summary>
        /// The three lists are flattened: each entry is its own NewOrders, MovedOrders or
        /// DeletedOrders element directly under PlannedOrders. Each list is written only when it
        /// holds at least one entry.
        /// </summary>
        [XmlElement("NewOrders")]
        public List<NewOrders> NewOrders
        {
            get
            {
                if (newOrdersField == null)
                {
                    NewOrders = new List<NewOrders>();
                }
                return newOrdersField;
            }
            set { newOrdersField = value; }
        }

        [XmlElement("MovedOrders")]
        public List<MovedOrders> MovedOrders
        {
            get
            {
                if (movedOrdersField == null)
                {
                    MovedOrders = new List<MovedOrders>();
                }
                return movedOrdersField;
            }
            set { movedOrdersField = value; }
        }

        [XmlElement("DeletedOrders")]
        public List<DeletedOrders> DeletedOrders
        {
            get
            {
                if (deletedOrdersField == null)
                {
                    DeletedOrders = new List<DeletedOrders>();
                }
                return deletedOrdersField;
            }
            set { deletedOrdersField = value; }
        }

        [XmlIgnore]
        public virtual bool NewOrdersSpecified
        {
            get { return newOrdersField != null && newOrdersField.Count > 0; }
        }

        [XmlIgnore]
        public virtual bool MovedOrdersSpecified
        {
            get { return movedOrdersField != null && movedOrdersField.Count > 0; }
        }

        [XmlIgnore]
        public virtual bool DeletedOrdersSpecified
        {
            get { return deletedOrdersField != null && deletedOrdersField.Count > 0; }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(TypeName = "NewOrders", AnonymousType = true)]
    public class NewOrders : EntityBase<NewOrders>
    {
        private OrderInfo orderInfoField;

        /// <summary>
        /// OrderInfo has no presence check, so every serialized NewOrders entry carries an
        /// OrderInfo element, created empty here if none was assigned. MovedOrders and
        /// DeletedOrders follow the same pattern.
        /// </summary>
        public OrderInfo OrderInfo
        {
            get
            {
                if (orderInfoField == null)
                {
                    OrderInfo = new OrderInfo();
                }
                return orderInfoField;
            }
            set { orderInfoField = value; }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlRoot(ElementName = "OrderInfo", Namespace = "", IsNullable = false)]
    [XmlType(AnonymousType = true)]
    public class OrderInfo : EntityBase<OrderInfo>
    {
        private string plannedDateTimeField;
        private string orderIdField;
        private string orderTypeField;

        public string PlannedDateTime
        {
            get { return plannedDateTimeField; }
            set { plannedDateTimeField = value; }
        }

        public string OrderId
        {
            get { return orderIdField; }
            set { orderIdField = value; }
        }

        public string OrderType
        {
            get { return orderTypeField; }
            set { orderTypeField = value; }
        }

        /// <summary>
        /// Only PlannedDateTime is dropped when empty. OrderId and OrderType are written whenever
        /// non-null, including as empty elements for "".
        /// </summary>
        [XmlIgnore]
        public virtual bool PlannedDateTimeSpecified
        {
            get { return !string.IsNullOrEmpty(PlannedDateTime); }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [XmlType(TypeName = "MovedOrders", AnonymousType = true)]
    [DesignerCategory("code")]
    public class MovedOrders : EntityBase<MovedOrders>
    {
        private OrderInfo orderInfoField;

        public OrderInfo OrderInfo
        {
            get
            {
                if (orderInfoField == null)
                {
                    OrderInfo = new OrderInfo();
                }
                return orderInfoField;
            }
            set { orderInfoField = value; }
        }
    }

    [Serializable]
    [XmlType(TypeName = "DeletedOrders", AnonymousType = true)]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class DeletedOrders : EntityBase<DeletedOrders>
    {
        private OrderInfo orderInfoField;

        public OrderInfo OrderInfo
        {
            get
            {
                if (orderInfoField == null)
                {
                    OrderInfo = new OrderInfo();
                }
                return orderInfoField;
            }
            set { orderInfoField = value; }
        }
    }

    [Serializable]
    [XmlType(TypeName = "SelectedFunction", AnonymousType = true)]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class SelectedFunction : EntityBase<SelectedFunction>
    {
        private List<Item> parametersField;
        private string nameField;

        /// <summary>
        /// This is a wrapped list like Command.Parameters, but with no ParametersSpecified. The
        /// serializer reads this getter, so a Parameters wrapper element is written even when the
        /// list is empty or was never filled.
        /// </summary>
        [XmlArrayItem("Item", IsNullable = false)]
        public List<Item> Parameters
        {
            get
            {
                if (parametersField == null)
                {
                    Parameters = new List<Item>();
                }
                return parametersField;
            }
            set { parametersField = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }
    }

    [Serializable]
    [XmlType(TypeName = "Message", AnonymousType = true)]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class Message : EntityBase<Message>
    {
        private string contentField;
        private MetaData metaDataField;

        public string Content
        {
            get { return contentField; }
            set { contentField = value; }
        }

        /// <summary>
        /// MetaData has no presence check, so every serialized Message carries a MetaData element,
        /// created empty if none was assigned. Content is written whenever it is non-null.
        /// </summary>
        public MetaData MetaData
        {
            get
            {
                if (metaDataField == null)
                {
                    MetaData = new MetaData();
                }
                return metaDataField;
            }
            set { metaDataField = value; }
        }
    }

    [Serializable]
    [XmlType(TypeName = "MetaData", AnonymousType = true)]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class MetaData : EntityBase<MetaData>
    {
        private string msgIdField;
        private string documentIdField;
        private string formatField;
        private MsgType msgTypeField;
        private string statusField;
        private Receiver receiverField;
        private string msgNarrativeField;

        /// <summary>
        /// MsgId and Format have no presence check and are written whenever non-null. DocumentId,
        /// Status and MsgNarrative are left out when null or empty.
        /// </summary>
        public string MsgId
        {
            get { return msgIdField; }
            set { msgIdField = value; }
        }

        public string DocumentId
        {
            get { return documentIdField; }
            set { documentIdField = value; }
        }

        public string Format
        {
            get { return formatField; }
            set { formatField = value; }
        }

        public MsgType MsgType
        {
            get
            {
                if (msgTypeField == null)
                {
                    MsgType = new MsgType();
                }
                return msgTypeField;
            }
            set { msgTypeField = value; }
        }

        public string Status
        {
            get { return statusField; }
            set { statusField = value; }
        }

        public Receiver Receiver
        {
            get
            {
                if (receiverField == null)
                {
                    Receiver = new Receiver();
                }
                return receiverField;
            }
            set { receiverField = value; }
        }

        public string MsgNarrative
        {
            get { return msgNarrativeField; }
            set { msgNarrativeField = value; }
        }

        [XmlIgnore]
        public virtual bool DocumentIdSpecified
        {
            get { return !string.IsNullOrEmpty(DocumentId); }
        }

        /// <summary>
        /// This check reads the field, so it is true after assignment or after any read of MsgType,
        /// even if V and DN were then left null.
        /// </summary>
        [XmlIgnore]
        public virtual bool MsgTypeSpecified
        {
            get { return msgTypeField != null; }
        }

        [XmlIgnore]
        public virtual bool StatusSpecified
        {
            get { return !string.IsNullOrEmpty(Status); }
        }

        /// <summary>
        /// The same field-based rule applies as for MsgTypeSpecified: any read of Receiver creates
        /// one and makes this true.
        /// </summary>
        [XmlIgnore]
        public virtual bool ReceiverSpecified
        {
            get { return receiverField != null; }
        }

        [XmlIgnore]
        public virtual bool MsgNarrativeSpecified
        {
            get { return !string.IsNullOrEmpty(MsgNarrative); }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(TypeName = "MsgType", AnonymousType = true)]
    [DebuggerStepThrough]
    public class MsgType : EntityBase<MsgType>
    {
        private string vField;
        private string dnField;

        /// <summary>
        /// V and DN are attributes of the MsgType element; a null value writes no attribute.
        /// </summary>
        [XmlAttribute]
        public string V
        {
            get { return vField; }
            set { vField = value; }
        }

        [XmlAttribute]
        public string DN
        {
            get { return dnField; }
            set { dnField = value; }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [XmlType(TypeName = "Receiver", AnonymousType = true)]
    [DesignerCategory("code")]
    public class Receiver : EntityBase<Receiver>
    {
        private Hcp hcpField;

        /// <summary>
        /// There is no HcpSpecified, so every serialized Receiver carries an Hcp element, which is
        /// empty if none was assigned.
        /// </summary>
        public Hcp Hcp
        {
            get
            {
                if (hcpField == null)
                {
                    Hcp = new Hcp();
                }
                return hcpField;
            }
            set { hcpField = value; }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [XmlRoot(ElementName = "Properties", Namespace = "", IsNullable = false)]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class Properties : EntityBase<Properties>
    {
        private List<Item> itemField;

        /// <summary>
        /// Items appear directly under the Properties root element with no wrapper. The Parameters
        /// and Configuration classes below use the same layout under their own root names.
        /// </summary>
        [XmlElement("Item")]
        public List<Item> Item
        {
            get
            {
                if (itemField == null)
                {
                    Item = new List<Item>();
                }
                return itemField;
            }
            set { itemField = value; }
        }

        /// <summary>
        /// An empty or unassigned list writes no Item elements. Checking the field keeps the test
        /// from creating the list.
        /// </summary>
        [XmlIgnore]
        public virtual bool ItemSpecified
        {
            get { return itemField != null && itemField.Count > 0; }
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(ElementName = "Parameters", Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class Parameters : EntityBase<Parameters>
    {
        private List<Item> itemField;

        /// <summary>
        /// As a top-level document this yields a Parameters element with Item children, the same
        /// shape that Command.Parameters writes inline through XmlArrayItem.
        /// </summary>
        [XmlElement("Item")]
        public List<Item> Item
        {
            get
            {
                if (itemField == null)
                {
                    Item = new List<Item>();
                }
                return itemField;
            }
            set { itemField = value; }
        }

        [XmlIgnore]
        public virtual bool ItemSpecified
        {
            get { return itemField != null && itemField.Count > 0; }
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(ElementName = "Configuration", Namespace = "", IsNullable = false)]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class Configuration : EntityBase<Configuration>
    {
        private List<Item> itemField;

        /// <summary>
        /// This is the type IIntegrationPoint exposes as its Configuration property. Its settings
        /// are Key/Value Item entries written directly under a Configuration root.
        /// </summary>
        [XmlElement("Item")]
        public List<Item> Item
        {
            get
            {
                if (itemField == null)
                {
                    Item = new List<Item>();
                }
                return itemField;
            }
            set { itemField = value; }
        }

        [XmlIgnore]
        public virtual bool ItemSpecified
        {
            get { return itemField != null && itemField.Count > 0; }
        }
    }
}
