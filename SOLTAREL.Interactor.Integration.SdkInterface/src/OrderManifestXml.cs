namespace SOLTAREL.Interactor.Integration.SdkInterface
{
  using System.Xml.Serialization;


  using System;
  using System.Diagnostics;
  using System.ComponentModel;
  using System.Collections.Generic;

  // 
  // Dette kildekodeavsnittet ble generert av xsd, Version=2.0.50727.42.
  // 


  [XmlRootAttribute(Namespace="", IsNullable=false)]
  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(AnonymousType=true)]
  public class OrderManifest : EntityBase<OrderManifest> 
	{

    private Version versionField;

    private string orderIdField;

    private User userField;

    private Patient patientField;

    private Requester requesterField;

    private ResponsibleHcp responsibleHcpField;

    private List<CopyDest> copyDestField;

    private Command commandField;

    private Response responseField;

    private List<Message> messagesField;

    private List<Query> queryField;

		public Version Version
		{
			get
			{
				// Through the setter, the getter creates the child on first read. Merely reading a
				// property therefore makes VersionSpecified-style checks true and makes the
				// element appear in the XML.
				return this.versionField ?? (this.Version = new Version());
			}
			set
			{
				this.versionField = value;
			}
		}


    public string OrderId
    {
      get
      {
        return this.orderIdField;
      }
      set
      {
        this.orderIdField = value;
      }
    }


    public User User
    {
      get
      {
        return this.userField ?? (this.User = new User());
      }
      set
      {
        this.userField = value;
      }
    }


    public Patient Patient
    {
      get
      {
        return this.patientField ?? (this.Patient = new Patient());
      }
      set
      {
        this.patientField = value;
      }
    }


    public Requester Requester
    {
      get
      {
        return this.requesterField ?? (this.Requester = new Requester());
      }
      set
      {
        this.requesterField = value;
      }
    }


    public ResponsibleHcp ResponsibleHcp
    {
      get
      {
        return this.responsibleHcpField ?? (this.ResponsibleHcp = new ResponsibleHcp());
      }
      set
      {
        this.responsibleHcpField = value;
      }
    }


    [XmlElementAttribute("CopyDest")]
    public List<CopyDest> CopyDest
    {
      get
      {
        return this.copyDestField ?? (this.CopyDest = new List<CopyDest>());
      }
      set
      {
        this.copyDestField = value;
      }
    }


    public Command Command
    {
      get
      {
        return this.commandField ?? (this.Command = new Command());
      }
      set
      {
        this.commandField = value;
      }
    }


    public Response Response
    {
      get
      {
        return this.responseField ?? (this.Response = new Response());
      }
      set
      {
        this.responseField = value;
      }
    }


    [XmlArrayItemAttribute("Message", IsNullable=false)]
    public List<Message> Messages
    {
      get
      {
        // As with the other lists, reading this property never returns null. The element is still
        // left out while the list is empty (see MessagesSpecified).
        return this.messagesField ?? (Messages = new List<Message>());
      }
      set
      {
        this.messagesField = value;
      }
    }


    [XmlElementAttribute("Query")]
    public List<Query> Query
    {
      get
      {
        return this.queryField ?? (this.Query = new List<Query>());
      }
      set
      {
        this.queryField = value;
      }
    }


    /// <summary>
    /// The XmlSerializer reads the &lt;Name&gt;Specified property to decide whether to write Name.
    /// Because it is read-only, it is not set during deserialization.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool OrderIdSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(OrderId);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool UserSpecified
    {
      get 
      {
        // Checks the field, not the property, because reading User would create it and always give
        // true.
        return (this.userField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool PatientSpecified
    {
      get 
      {
        return (this.patientField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool RequesterSpecified
    {
      get 
      {
        return (this.requesterField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool ResponsibleHcpSpecified
    {
      get 
      {
        return (this.responsibleHcpField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool CopyDestSpecified
    {
      get 
      {
        // A list is written only when it holds at least one item, so an empty list and a null list
        // produce the same XML.
        return copyDestField == null ? false : (copyDestField.Count > 0);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool ResponseSpecified
    {
      get 
      {
        return (this.responseField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool MessagesSpecified
    {
      get 
      {
        return (messagesField == null ? false : (messagesField.Count > 0));
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool QuerySpecified
    {
      get 
      {
        return (queryField == null ? false : (queryField.Count > 0));
      }
    }
  }


  /// <summary>
  /// Names the Version type explicitly. Within this namespace, Version means this class, not
  /// System.Version.
  /// </summary>
  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(TypeName="Version", AnonymousType=true)]
  public class Version : EntityBase<Version>
  {

    private string manifestField;

    private string programField;

    public string Manifest
    {
      get
      {
        return this.manifestField;
      }
      set
      {
        this.manifestField = value;
      }
    }


    public string Program
    {
      get
      {
        return this.programField;
      }
      set
      {
        this.programField = value;
      }
    }
  }


  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(TypeName="User", AnonymousType=true)]
  public class User : EntityBase<User>
  {

    private string nameField;

    private string roleField;

    private Id idField;

    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }


    public string Role
    {
      get
      {
        return this.roleField;
      }
      set
      {
        this.roleField = value;
      }
    }


    public Id Id
    {
      get
      {
        // Has no Specified check, so reading User writes an Id element even when it is empty.
        return this.idField ?? (this.Id = new Id());
      }
      set
      {
        this.idField = value;
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool NameSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Name);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool RoleSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Role);
      }
    }
  }


  [XmlRootAttribute(Namespace="", IsNullable=false)]
  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(AnonymousType=true)]
  public class Id : EntityBase<Id>
  {

    /// <summary>
    /// Has no ValueSpecified check, so Value is written even when empty. Only Type is optional.
    /// </summary>
    private string valueField;

    private string typeField;

    public string Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }


    public string Type
    {
      get
      {
        return this.typeField;
      }
      set
      {
        this.typeField = value;
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool TypeSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Type);
      }
    }
  }


  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(TypeName="Patient", AnonymousType=true)]
  public class Patient : EntityBase<Patient>
  {

    private Id idField;

    private string nameField;

    private Address addressField;

    private MainDiagnosis mainDiagnosisField;

    public Id Id
    {
      get
      {
        return this.idField ?? (this.Id = new Id());
      }
      set
      {
        this.idField = value;
      }
    }


    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }


    public Address Address
    {
      get
      {
        return this.addressField ?? (this.Address = new Address());
      }
      set
      {
        this.addressField = value;
      }
    }


    public MainDiagnosis MainDiagnosis
    {
      get
      {
        return this.mainDiagnosisField ?? (this.MainDiagnosis = new MainDiagnosis());
      }
      set
      {
        this.mainDiagnosisField = value;
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool NameSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Name);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool AddressSpecified
    {
      get 
      {
        // False until Address is read or assigned. SetPatientPhoneNbr and the address setters
        // always make it true.
        return (this.addressField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool MainDiagnosisSpecified
    {
      get 
      {
        return (this.mainDiagnosisField != null);
      }
    }
  }


  [XmlRootAttribute(Namespace="", IsNullable=false)]
  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(AnonymousType=true)]
  public class Address : EntityBase<Address>
  {

    private string streetAdrField;

    private string postalCodeField;

    private string cityField;

    private string countryField;

    private List<TeleAddress> teleAddressField;

    public string StreetAdr
    {
      get
      {
        return this.streetAdrField;
      }
      set
      {
        this.streetAdrField = value;
      }
    }


    public string PostalCode
    {
      get
      {
        return this.postalCodeField;
      }
      set
      {
        this.postalCodeField = value;
      }
    }


    public string City
    {
      get
      {
        return this.cityField;
      }
      set
      {
        this.cityField = value;
      }
    }


    public string Country
    {
      get
      {
        return this.countryField;
      }
      set
      {
        this.countryField = value;
      }
    }


    [XmlElementAttribute("TeleAddress")]
    public List<TeleAddress> TeleAddress
    {
      get
      {
        return this.teleAddressField ?? (this.TeleAddress = new List<TeleAddress>());
      }
      set
      {
        this.teleAddressField = value;
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool StreetAdrSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(StreetAdr);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool PostalCodeSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(PostalCode);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool CitySpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(City);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool CountrySpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Country);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool TeleAddressSpecified
    {
      get 
      {
        return teleAddressField == null ? false : (teleAddressField.Count > 0);
      }
    }
  }


  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(TypeName="TeleAddress", AnonymousType=true)]
  public class TeleAddress : EntityBase<TeleAddress>
  {

    private string typeField;

    private string valueField;

    /// <summary>
    /// Written as the attribute type="…" on the TeleAddress element. Its value is the element text,
    /// for example &lt;TeleAddress type="tel"&gt;…&lt;/TeleAddress&gt;.
    /// </summary>
    [XmlAttributeAttribute()]
    public string Type
    {
      get
      {
        return this.typeField;
      }
      set
      {
        this.typeField = value;
      }
    }


    [XmlTextAttribute()]
    public string Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }
  }


	[Serializable()]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[XmlType(TypeName="MainDiagnosis", AnonymousType=true)]
	public class MainDiagnosis : EntityBase<MainDiagnosis>
	{

		private EPRParameter ePRParameterField;

		public EPRParameter EPRParameter
		{
			get
			{
				// MainDiagnosis has no Specified checks, so EPRParameter is written whenever
				// MainDiagnosis exists.
				return this.ePRParameterField ?? (this.EPRParameter = new EPRParameter());
			}
			set
			{
				this.ePRParameterField = value;
			}
		}
	}


  [XmlRootAttribute(Namespace="", IsNullable=false)]
  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(AnonymousType=true)]
  public class EPRParameter : EntityBase<EPRParameter>
  {

    private string nameField;

    private string codeField;

    private string codePageField;

    private string dateTimeField;

    private string valueField;

    /// <summary>
    /// Typed object, so the serializer writes its runtime type as xsi:type. Only types it knows can
    /// round-trip.
    /// </summary>
    private object valueTypeField;

    private string unitField;

    private string descriptionField;

    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }


    public string Code
    {
      get
      {
        return this.codeField;
      }
      set
      {
        this.codeField = value;
      }
    }


    public string CodePage
    {
      get
      {
        return this.codePageField;
      }
      set
      {
        this.codePageField = value;
      }
    }


    /// <summary>
    /// Held as a string with no format check. The text is passed through exactly as given.
    /// </summary>
    public string DateTime
    {
      get
      {
        return this.dateTimeField;
      }
      set
      {
        this.dateTimeField = value;
      }
    }


    public string Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }


    public object ValueType
    {
      get
      {
        return this.valueTypeField;
      }
      set
      {
        this.valueTypeField = value;
      }
    }


    public string Unit
    {
      get
      {
        return this.unitField;
      }
      set
      {
        this.unitField = value;
      }
    }


    public string Description
    {
      get
      {
        return this.descriptionField;
      }
      set
      {
        this.descriptionField = value;
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool CodeSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Code);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool CodePageSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(CodePage);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool DateTimeSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(DateTime);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool ValueSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Value);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool ValueTypeSpecified
    {
      get 
      {
        return (this.valueTypeField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool UnitSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Unit);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool DescriptionSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Description);
      }
    }
  }


  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(TypeName="Requester", AnonymousType=true)]
  public class Requester : EntityBase<Requester>
  {

    private Hcp hcpField;

    public Hcp Hcp
    {
      get
      {
        // Reading Requester.Hcp creates both Hcp and Requester, and both then appear in the XML.
        return this.hcpField ?? (this.Hcp = new Hcp());
      }
      set
      {
        this.hcpField = value;
      }
    }
  }


  [XmlRootAttribute(Namespace="", IsNullable=false)]
  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(AnonymousType=true)]
  public class Hcp : EntityBase<Hcp>
  {

    private Inst instField;

    private Dept deptField;

    private Person personField;

    private Address addressField;

    public Inst Inst
    {
      get
      {
        return this.instField ?? (this.Inst = new Inst());
      }
      set
      {
        this.instField = value;
      }
    }


    public Dept Dept
    {
      get
      {
        return this.deptField ?? (this.Dept = new Dept());
      }
      set
      {
        this.deptField = value;
      }
    }


    public Person Person
    {
      get
      {
        return this.personField ?? (this.Person = new Person());
      }
      set
      {
        this.personField = value;
      }
    }


    public Address Address
    {
      get
      {
        return this.addressField ?? (this.Address = new Address());
      }
      set
      {
        this.addressField = value;
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool InstSpecified
    {
      get 
      {
        return (this.instField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool DeptSpecified
    {
      get 
      {
        return (this.deptField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool PersonSpecified
    {
      get 
      {
        return (this.personField != null);
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool AddressSpecified
    {
      get 
      {
        return (this.addressField != null);
      }
    }
  }


  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(TypeName="Inst", AnonymousType=true)]
  public class Inst : EntityBase<Inst>
  {

    private List<Id> idField;

    private string nameField;

    /// <summary>
    /// Multiple Id elements repeat directly under Inst without a wrapper element. This list has no
    /// Specified check, so an empty list writes nothing.
    /// </summary>
    [XmlElementAttribute("Id")]
    public List<Id> Id
    {
      get
      {
        return this.idField ?? (this.Id = new List<Id>());
      }
      set
      {
        this.idField = value;
      }
    }


    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool NameSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Name);
      }
    }
  }


  [Serializable()]
  [DebuggerStepThrough()]
  [DesignerCategory("code")]
  [XmlType(TypeName="Dept", AnonymousType=true)]
  public class Dept : EntityBase<Dept>
  {

    private List<Id> idField;

    private string nameField;

    /// <summary>
    /// Written the same way as Inst.Id: repeated Id elements and no wrapper.
    /// </summary>
    [XmlElementAttribute("Id")]
    public List<Id> Id
    {
      get
      {
        return idField ?? (this.Id = new List<Id>());
      }
      set
      {
        this.idField = value;
      }
    }


    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }


    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public virtual bool NameSpecified
    {
      get 
      {
        return !string.IsNullOrEmpty(Name);
      }
    }
  }
}
