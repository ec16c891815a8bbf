namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    using System.Xml.Serialization;
    using System;
    using System.Collections.Generic;
    using SOLTAREL.Interactor.Integration.SdkImpl;

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="OrderManifest", Namespace="", IsNullable=false)]
    public class OrderManifest : EntityBase<OrderManifest> {
        
        private Version versionField;
        
        private string orderIdField;
        
        private User userField;
        
        private Patient patientField;
        
        private Requester requesterField;
        
        private ResponsibleHcp responsibleHcpField;
        
        private System.Collections.Generic.List<CopyDest> copyDestField;
        
        private Command commandField;
        
        private Response responseField;
        
        private System.Collections.Generic.List<Message> messagesField;
        
        private System.Collections.Generic.List<Query> queryField;
        
        /// <remarks/>
        public Version Version {
            // Reading any getter like this one stores a new object, so reading it also makes the
            // matching ...Specified property true.
            get {
                if ((this.versionField == null)) {
                    this.Version = new Version();
                }
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string OrderId {
            get {
                return this.orderIdField;
            }
            set {
                this.orderIdField = value;
            }
        }
        
        /// <remarks/>
        public User User {
            get {
                if ((this.userField == null)) {
                    this.User = new User();
                }
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        public Patient Patient {
            get {
                if ((this.patientField == null)) {
                    this.Patient = new Patient();
                }
                return this.patientField;
            }
            set {
                this.patientField = value;
            }
        }
        
        /// <remarks/>
        public Requester Requester {
            get {
                if ((this.requesterField == null)) {
                    this.Requester = new Requester();
                }
                return this.requesterField;
            }
            set {
                this.requesterField = value;
            }
        }
        
        /// <remarks/>
        public ResponsibleHcp ResponsibleHcp {
            get {
                if ((this.responsibleHcpField == null)) {
                    this.ResponsibleHcp = new ResponsibleHcp();
                }
                return this.responsibleHcpField;
            }
            set {
                this.responsibleHcpField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CopyDest")]
        public System.Collections.Generic.List<CopyDest> CopyDest {
            get {
                if ((this.copyDestField == null)) {
                    // Lists are created on demand, and the ...Specified properties treat an empty
                    // list as absent.
                    this.CopyDest = new System.Collections.Generic.List<CopyDest>();;
                }
                return this.copyDestField;
            }
            set {
                this.copyDestField = value;
            }
        }
        
        /// <remarks/>
        public Command Command {
            get {
                if ((this.commandField == null)) {
                    this.Command = new Command();
                }
                return this.commandField;
            }
            set {
                this.commandField = value;
            }
        }
        
        /// <remarks/>
        public Response Response {
            get {
                if ((this.responseField == null)) {
                    this.Response = new Response();
                }
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Message", IsNullable=false)]
        public System.Collections.Generic.List<Message> Messages {
            get {
                if (this.messagesField == null)
                { 
                    Messages = new System.Collections.Generic.List<Message>();
                }
                return this.messagesField;
            }
            set {
                this.messagesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Query")]
        public System.Collections.Generic.List<Query> Query {
            get {
                if ((this.queryField == null)) {
                    this.Query = new System.Collections.Generic.List<Query>();
                }
                return this.queryField;
            }
            set {
                this.queryField = value;
            }
        }

        /// <summary>
        /// XmlSerializer reads a ...Specified property to decide whether to write the member. These
        /// properties have no setter.
        /// </summary>
        [XmlIgnore]
        public virtual bool OrderIdSpecified
        {
            get
            {
                // Checks the string content, so an empty OrderId is left out of the XML.
                return !String.IsNullOrEmpty(OrderId);
            }
        }

        [XmlIgnore]
        public virtual bool UserSpecified
        {
            get
            {
                // Checks the field rather than the getter, so checking does not create a User.
                return null != userField;
            }
        }

        [XmlIgnore]
        public virtual bool PatientSpecified
        {
            get
            {
                return null != patientField;
            }
        }

        [XmlIgnore]
        public virtual bool RequesterSpecified
        {
            get
            {
                return null != requesterField;
            }
        }

        [XmlIgnore]
        public virtual bool ResponsibleHcpSpecified
        {
            get
            {
                return null != responsibleHcpField;
            }
        }

        [XmlIgnore]
        public virtual bool CopyDestSpecified
        {
            get
            {
                // A null list and an empty list are both not written.
                if (null == copyDestField)
                {
                    return false;   
                }
                return copyDestField.Count > 0;
            }
        }

        [XmlIgnore]
        public virtual bool ResponseSpecified
        {
            get
            {
                return null != responseField;
            }
        }

        [XmlIgnore]
        public virtual bool MessagesSpecified
        {
            get
            {
                if (null == messagesField)
                {
                   return false;
                }
               return messagesField.Count > 0;
                
            }
        }

        [XmlIgnore]
        public virtual bool QuerySpecified
        {
            get
            {
                if (null == queryField)
                {
                    return false;
                }
                return queryField.Count > 0;

            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Version", AnonymousType=true)]
    public class Version : EntityBase<Version>
    {

        private string manifestField;

        private string programField;

        /// <remarks/>
        public string Manifest {
            get {
                return this.manifestField;
            }
            set {
                this.manifestField = value;
            }
        }

        /// <remarks/>
        public string Program {
            get {
                return this.programField;
            }
            set {
                this.programField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="User", AnonymousType=true)]
    public class User : EntityBase<User> {
        
        private string nameField;
        
        private string roleField;
        
        private Id idField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Role {
            get {
                return this.roleField;
            }
            set {
                this.roleField = value;
            }
        }
        
        /// <remarks/>
        public Id Id {
            get {
                if ((this.idField == null)) {
                    this.Id = new Id();
                }
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [XmlIgnore]
        public virtual bool NameSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(Name);
            }
        }

        [XmlIgnore]
        public virtual bool RoleSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(Role);
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Id", Namespace="", IsNullable=false)]
    public class Id : EntityBase<Id> {
        
        private string valueField;
        
        private string typeField;
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [XmlIgnore]
        public virtual bool TypeSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(Type);
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Patient", AnonymousType=true)]
    public class Patient : EntityBase<Patient> {
        
        private Id idField;
        
        private string nameField;
        
        private Address addressField;
        
        private MainDiagnosis mainDiagnosisField;
        
        /// <remarks/>
        public Id Id {
            get {
                if ((this.idField == null)) {
                    this.Id = new Id();
                }
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public Address Address {
            get {
                if ((this.addressField == null)) {
                    this.Address = new Address();
                }
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public MainDiagnosis MainDiagnosis {
            get {
                if ((this.mainDiagnosisField == null)) {
                    this.MainDiagnosis = new MainDiagnosis();
                }
                return this.mainDiagnosisField;
            }
            set {
                this.mainDiagnosisField = value;
            }
        }

        [XmlIgnore]
        public virtual bool NameSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(Name);
            }
        }

        [XmlIgnore]
        public virtual bool AddressSpecified
        {
            get
            {
                return null != addressField;
            }
        }

        [XmlIgnore]
        public virtual bool MainDiagnosisSpecified
        {
            get
            {
                return null != mainDiagnosisField;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Address", Namespace="", IsNullable=false)]
    public class Address : EntityBase<Address> {
        
        private string streetAdrField;
        
        private string postalCodeField;
        
        private string cityField;
        
        private string countryField;
        
        private System.Collections.Generic.List<TeleAddress> teleAddressField;
        
        /// <remarks/>
        public string StreetAdr {
            get {
                return this.streetAdrField;
            }
            set {
                this.streetAdrField = value;
            }
        }
        
        /// <remarks/>
        public string PostalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
            }
        }
        
        /// <remarks/>
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        /// <remarks/>
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TeleAddress")]
        public System.Collections.Generic.List<TeleAddress> TeleAddress {
            get {
                if ((this.teleAddressField == null)) {
                    this.TeleAddress = new System.Collections.Generic.List<TeleAddress>();;
                }
                return this.teleAddressField;
            }
            set {
                this.teleAddressField = value;
            }
        }

        [XmlIgnore]
        public virtual bool StreetAdrSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(StreetAdr);
            }
        }

        [XmlIgnore]
        public virtual bool PostalCodeSpecified
        {
            get
            {
                return !String.IsNullOrEmpty(PostalCode);
            }
        }

        [XmlIgnore]
        public virtual bool CitySpecified
        {
            get
            {
                return !String.IsNullOrEmpty(City);
            }
        }

        [XmlIgnore]
        public virtual bool CountrySpecified
        {
            get
            {
                return !String.IsNullOrEmpty(Country);
            }
        }

        [XmlIgnore]
        public virtual bool TeleAddressSpecified
        {
            get
            {
                if (null == teleAddressField)
                {
                    return false;
                }
                return teleAddressField.Count > 0;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="TeleAddress", AnonymousType=true)]
    public class TeleAddress : EntityBase<TeleAddress> {
        
        private string typeField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [XmlText]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MainDiagnosis", AnonymousType=true)]
    public class MainDiagnosis : EntityBase<MainDiagnosis> {
        
        private EPRParameter ePRParameterField;
        
        /// <remarks/>
        public EPRParameter EPRParameter {
            get {
                if ((this.ePRParameterField == null)) {
                    this.EPRParameter = new EPRParameter();
                }
                return this.ePRParameterField;
            }
            set {
                this.ePRParameterField = value;
            }
        }
    }

}
