using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Xml;


namespace SOLTAREL.Interactor.Integration.SdkInterface
{
  /// <summary>
  /// This class is the factory of messages for communication with
  /// Interactor Laboratory Local Order.
  /// </summary>
  public static class RequestFactory
  {


    /// <summary>
    /// The values defines service to be satisfied by order manifest.
    /// </summary>
    public enum CommandName
    {
      /// <summary>
      /// A new order. The analysis should looks up for patient in DataCollector.
      /// </summary>
      New,

      /// <summary>
      /// An existing order. The analysis should looks up for order in DataCollector
      /// and also for patient.
      /// </summary>
      Edit,

      /// <summary>
      /// A cancel (of a sent messages) order. The analysis should looks up for 
      /// sent messages related to the order and send a cancel back.
      /// </summary>
      Cancel,

      /// <summary>
      /// A finish order.order Request.
      /// </summary>
      Finished,

      /// <summary>
      /// Save the order. If pdf is requested a preview of toplevel print document
      /// will be display, otherwise just an alert window will be shown.
      /// </summary>
      Save,

      /// <summary>
      /// Save the order and close the window.
      /// </summary>
      SaveAndClose,

      /// <summary>
      /// Save and new request.
      /// </summary>
      SaveAndNew,

      /// <summary>
      /// Specimen sampling for lab requisition.
      /// </summary>
      SpecimenSampling,

      /// <summary>
      /// Addition lab requisition to an existing order.
      /// </summary>
      Addition,

      /// <summary>
      /// Requests orders filtered by the optional TimeSpan and OrderStatus parameters that
      /// StatusOrdersRequest adds.
      /// </summary>
      Status
    }


    /// <summary>
    /// The values defines the which kind of parameters that can be optionally
    /// declared in command.
    /// 
    /// Often used to set optional parameter to IPManager command.
    /// </summary>
    public enum CommandParameter
    {

      /// <summary>
      /// Windows handle, if non zero difines the kind of PDF printout that
      /// the Lab system will generate:
      /// 
      /// Zero or missing -
      ///   Exportera bilaga for sending  
      ///   
      /// Non zero -
      ///   Preview bilaga, utskriven av systemet
      /// </summary>
      DockingWindowHwnd,
                                             
      /// <summary>
      /// Order identity of a existing order (if any)
      /// </summary>
      ExistingOrderId,

      /// <summary>
      /// Timespan for status order request
      /// </summary>
      TimeSpan,

      /// <summary>
      /// Order status to request
      /// </summary>
      OrderStatus,
                               
      /// <summary>
      /// SNPMED CT coded diagnosis identity, used for start up the SNOMED CT 
      /// browser in Lab Requisition.
      /// </summary>
      DiagnosisCode,

      /// <summary>
      /// Eventual desription is only possible for the sender program, if that
      /// is Interactor Workplace It will be show at the bottom in begining
      /// of sample instruction text
      /// </summary>
      EprNote
    }


    /// <summary>
    /// Selects which ordering application handles the command. It is written as the enum name into
    /// Command.StartMode, and it is left null for commands that only act on an already open order.
    /// </summary>
    public enum StartMode
    {
      /// <summary>
      /// Indicates a task for LIS.
      /// </summary>
      LabRequisition,

      /// <summary>
      /// Indicates a task for DocOrder.
      /// </summary>
      Referral,

      /// <summary>
      /// Indicates a task for RIS.
      /// </summary>
      ImageDiagnosticsReferral
    }


    /// <summary>
    /// The values defines format on content of messages. 
    /// </summary>
    public enum MessageFormat
    {

      /// <summary>
      /// Used for internal SPP tranfer.
      /// </summary>
      InternalSpp,

      /// <summary>
      /// Used for KIT xml content.
      /// </summary>
      KithXml,

      /// <summary>
      /// PDXML
      /// </summary>
      PdXml
    }


    /// <summary>
    /// The values defines the kind of internal state that the message
    /// are assigned to be.
    /// </summary>
    public enum MessageStatus
    {

      /// <summary>
      /// Just internal.
      /// </summary>
      Internal,

      /// <summary>
      /// Need to be saved.
      /// </summary>
      Save,

      /// <summary>
      /// Need to be save and send.
      /// </summary>
      SaveAndSend,

      /// <summary>
      /// Has been saved and sent.
      /// </summary>
      SaveAndSent
    }


    /// <summary>
    /// The values defines order status.
    /// </summary>
    public enum OrderStatus
    {
      /// <summary>
      /// The names are written as text into the OrderStatus command parameter, so renaming a member
      /// changes the message content.
      /// </summary>
      UnSent,
      Sent,
      All
    }


    /// <summary>
    /// Message version.
    /// </summary>
    private const string MANIFEST_VERSION = "1.1";

    /// <summary>
    /// Public code-page value. Callers pass it to SetPatientMainDiagnosis as diagCodePage; nothing
    /// in this class reads it.
    /// </summary>
    public const string ICPC2 = "7170";


    /// <summary>
    /// Sets the clinical information that is suitable as text at the
    /// top of the sample information.
    /// </summary>
    public static void AddClinicalInformation(OrderManifest manifest, string info)
    {
      // Clinical text travels as an EprNote command parameter, not as a message. A null or empty
      // info still adds a parameter entry.
      AddParameter(manifest, CommandParameter.EprNote, info);
    }


    /// <summary>
    /// Sets preferred windows handle for used by laboratory uporder when he 
    /// presents a preview window of print document.
    /// </summary>
    public static void AddDockingParameter(OrderManifest manifest, IntPtr windowHandle)
    {

      // ToInt64 gives the same decimal text on 32-bit and 64-bit processes. A zero handle is still
      // added, as "0".
      string value = windowHandle.ToInt64().ToString();
      AddParameter(manifest, CommandParameter.DockingWindowHwnd, value);
    }


    /// <summary>
    /// Sets the specified value to the manifest parameter.
    /// 
    /// Applies to command only.
    /// </summary>
    public static void AddParameter(
      OrderManifest manifest, CommandParameter parameter, string value)
    {
      // Parameters are appended without checking for an existing key. Adding the same parameter
      // twice gives two items with the same key.
      manifest.Command.Parameters.Add(
        new Item() { Key = parameter.ToString(), Value = value });
    }


    /// <summary>
    /// Create a new laboratory new order request message.
    /// </summary>
    public static OrderManifest AdditionLabRequisitionRequest(
      string existingOrderid, string newOrderId)
    {
      OrderManifest manifest;

      // Addition always starts in LabRequisition mode. The new order id goes in OrderId and the
      // order it joins goes in the ExistingOrderId parameter.
      manifest = CreateManifestAndFillDefaultValues(
        CommandName.Addition, StartMode.LabRequisition);

      manifest.OrderId = newOrderId;
      AddParameter(manifest, CommandParameter.ExistingOrderId, existingOrderid);

      return manifest;
    }


    /// <summary>
    /// Reserved for Interactor Workplace.
    /// </summary>
    public static IIntegrationPoint Create(string interactorInstallationPath)
    {
      return new IntegrationPoint(interactorInstallationPath);
    }


    /// <summary>
    /// Create a new new order request message.
    /// </summary>
    public static OrderManifest NewRequest(string newOrderId, StartMode? mode)
    {
      OrderManifest manifest;

      manifest = CreateManifestAndFillDefaultValues(CommandName.New, mode);
      // A null or empty id is replaced by a fresh Guid string, so a New command never goes out
      // without an OrderId.
      manifest.OrderId = string.IsNullOrEmpty(newOrderId) ? Guid.NewGuid().ToString() : newOrderId;

      return manifest;
    }

    /// <summary>
    /// Create a new laboratory new order request message.
    /// </summary>
    public static OrderManifest NewLabRequisitionRequest(string newOrderId)
    {
      return NewRequest(newOrderId, StartMode.LabRequisition);
    }


    /// <summary>
    /// Create a new order reference request message.
    /// </summary>
    public static OrderManifest NewReferralRequest(string newOrderId)
    {
      return NewRequest(newOrderId,  StartMode.Referral);
    }


    /// <summary>
    /// Creates a save and close request message.
    /// </summary>
    /// <returns>Manifest </returns>
    public static OrderManifest SaveAndCloseRequest()
    {
      // StartMode stays null, and Command.StartMode is then null as well; the command is
      // understood to apply to the order already in progress.
      return CreateManifestAndFillDefaultValues(CommandName.SaveAndClose, null);
    }


    /// <summary>
    /// Creates a save and new request.
    /// </summary>
    public static OrderManifest SaveAndNewRequest(string newOrderId)
    {
      OrderManifest manifest;

      manifest = CreateManifestAndFillDefaultValues(CommandName.SaveAndNew, null);
      // As with NewRequest, an empty id gets a Guid, so the order started after the save always
      // has an identity.
      manifest.OrderId = string.IsNullOrEmpty(newOrderId) ? Guid.NewGuid().ToString() : newOrderId;

      return manifest;
    }


    /// <summary>
    /// Creates a save request message.
    /// </summary>
    /// <returns>Manifest </returns>
    public static OrderManifest SaveRequest()
    {
      return CreateManifestAndFillDefaultValues(CommandName.Save, null);
    }


    /// <summary>
    /// Creates a finish request message.
    /// </summary>
    public static OrderManifest FinishRequest()
    {
      return CreateManifestAndFillDefaultValues(CommandName.Finished, null);
    }


    /// <summary>
    /// Creates a edit order message.
    /// </summary>
    public static OrderManifest EditRequest(string existingOrderid, StartMode? mode)
    {
      OrderManifest manifest;

      manifest = CreateManifestAndFillDefaultValues(CommandName.Edit, mode);
      // The id is used as given. A null or empty id leaves OrderId out of the XML, because
      // OrderIdSpecified is false.
      manifest.OrderId = existingOrderid;

      return manifest;
    }


    /// <summary>
    /// Create a edit lab requisition message.
    /// </summary>
    public static OrderManifest EditLabRequisitionRequest(string existingOrderid)
    {
      return EditRequest(existingOrderid, StartMode.LabRequisition);
    }


    /// <summary>
    /// Create a edit radiology transfer of order reference.
    /// </summary>
    public static OrderManifest EditRtgRequisitionRequest(
      string existingOrderid)
    {
      return EditRequest(existingOrderid, StartMode.ImageDiagnosticsReferral);
    }


    /// <summary>
    /// Create a edit transfer of order reference.
    /// </summary>
    public static OrderManifest EditReferralRequest(string existingOrderid)
    {
      return EditRequest(existingOrderid, StartMode.Referral);
    }


    /// <summary>
    /// Deduces manifest from xml stream.
    /// </summary>
    public static OrderManifest GetOrderManifest(Stream response)
    {
      return OrderManifest.LoadFromStream(response);
    }


    /// <summary>
    /// Serializes the manifest to a stream 
    /// </summary>
    public static Stream GetStream(OrderManifest order)
    {

      // The stream is not disposed here. Ownership passes to the caller, which must close it.
      MemoryStream stream = new MemoryStream();

      order.SaveToStream(stream, Encoding.UTF8, Formatting.None);
      // Rewound so the caller reads from the start. Without the rewind the caller would get zero
      // bytes, since the position sits at the end after writing.
      stream.Seek(0, SeekOrigin.Begin);

      return stream;
    }


    /// <summary>
    /// Create a specimen sampling laboratory requisition message.
    /// </summary>
    public static OrderManifest SpecimenSamplingLabRequisitionRequest(
      string existingOrderId)
    {
      OrderManifest manifest;

      manifest = CreateManifestAndFillDefaultValues(
        CommandName.SpecimenSampling, StartMode.LabRequisition);

      manifest.OrderId = existingOrderId;

      return manifest;
    }


    public static OrderManifest StatusOrdersRequest(TimeSpan? timeSpan, OrderStatus? status)
    {
      OrderManifest manifest;

      // Status applies to no single order, so no StartMode or OrderId is set.
      manifest = CreateManifestAndFillDefaultValues(CommandName.Status, null);

      if (timeSpan != null)
        AddParameter(manifest, CommandParameter.TimeSpan, timeSpan.ToString());

      if (status != null)
        AddParameter(manifest, CommandParameter.OrderStatus, status.ToString());

      return manifest;
    }


    /// <summary>
    /// Creates a normenclature order message with empty content an additional parameters.
    /// </summary>
    private static OrderManifest CreateManifestAndFillDefaultValues(CommandName command, StartMode? mode)
    {
      OrderManifest manifest;

      manifest = new OrderManifest();

      // Version is replaced even though its getter would create one, so each manifest starts with
      // fresh version data.
      manifest.Version = new Version();
      manifest.Version.Manifest = MANIFEST_VERSION;
      manifest.Version.Program =
        Assembly.GetExecutingAssembly().GetName().Name + " "
        + Assembly.GetExecutingAssembly().GetName().Version.ToString();


      manifest.Command = new Command();
      // A null mode leaves StartMode null, and the serializer then omits that element.
      manifest.Command.StartMode = mode != null ? mode.ToString() : null;
      manifest.Command.Name = command.ToString();

      return manifest;
    }


    /// <summary>
    /// Inject internally produced formatted specimen sampline problems
    /// request as pseudo SPP in response to ordered internal sampling.
    /// 
    /// Body should contain a formatted specimen sampling text in plain 
    /// format, until those informations is transfered in some resonable
    /// manner to SPP component part.
    /// </summary>
    public static void AddInternalLabSpp(
      OrderManifest request, string internalLabSpp)
    {
      // The plain text is Base64-encoded by AddMessage. An empty string adds no message at all.
      AddMessage(request, MessageFormat.InternalSpp, internalLabSpp);
    }


    /// <summary>
    /// Inject internally produced formatted specimen sampline problems
    /// request as pseudo SPP in response to ordered internal sampling.
    /// 
    /// Body should contain a formatted specimen sampling text in plain 
    /// format, until those informations is transfered in some resonable
    /// manner to SPP component part.
    /// </summary>
    public static void AddInternalLabSpp(
      OrderManifest request, LocalSPP localLabSpp)
    {
      
      StringBuilder sb = new StringBuilder();
      string id;
      string content;


      foreach (MedicalService service in localLabSpp.Services)
      {
        // Services with no id are skipped completely, so their names never reach the text.
        if (service.IdList.Count >= 1)
        {

          id = service.IdList[0].Id;

          // Left-pads the first id with spaces to at least 8 characters so names line up in a
          // column. For example "123" becomes five spaces followed by "123". Ids of 8 or more
          // characters are kept whole, so their names are not aligned. A null id throws here.
          while (id.Length < 8)
          {
            id = " " + id;
          }

          content = id + service.Name;

          // Produces one line per service, each ended with Environment.NewLine, so on Windows the
          // text contains CRLF.
          sb.Append(content);
          sb.Append(Environment.NewLine);
        }
      }

      // If no service has an id, the text is empty and no message is added.
      AddInternalLabSpp(request, sb.ToString());

    }


    /// <summary>
    /// Creates and add a messages to specified request.
    /// </summary>
    public static MetaData AddMessage(OrderManifest request, MessageFormat format, string content)
    {
      Message message;

      // An empty content adds nothing and returns null, so callers must check the result before
      // setting MetaData on it.
      if (string.IsNullOrEmpty(content))
        return null;

      message = new Message()
      {
        Content = Convert.ToBase64String(Encoding.UTF8.GetBytes(content)),
        MetaData =
        {
          Format = format.ToString()
        }
      };

      request.Messages.Add(message);

      return message.MetaData;
    }


    /// <summary>
    /// Creates a cancel request message.
    /// </summary>
    public static OrderManifest CancelRequest()
    {
      return CreateManifestAndFillDefaultValues(CommandName.Cancel, null);
    }


    /// <summary>
    /// Creates a new radiology order request.
    /// </summary>
    public static OrderManifest NewImageReferralRequest(string newOrderId)
    {
      return NewRequest(newOrderId, StartMode.ImageDiagnosticsReferral);
    }


    /// <summary>
    /// Sets the patient phone number fields within Interactor's OrderManifest.
    /// </summary>
    /// <param name="request">The request to set the value from</param>
    /// <param name="phoneNbr">The number</param>
    public static void SetPatientPhoneNbr(
      OrderManifest request, string phoneNbr)
    {
      TeleAddress teleAddress = new TeleAddress
      {
        Type = "tel",
        Value = phoneNbr
      };

      // Every call appends another entry, so calling it twice gives the patient two phone numbers.
      // Reading Patient and Address creates them when missing.
      request.Patient.Address.TeleAddress.Add(teleAddress);
    }


    /// <summary>
    /// Sets the patient mail address fields within Interactor's OrderManifest.
    /// </summary>
    /// <param name="request">The request to set the value from</param>
    /// <param name="mailAddr">The mail address</param>
    public static void SetPatientMailAddress(
      OrderManifest request, string mailAddr)
    {
      TeleAddress teleAddress = new TeleAddress
      {
        Type = "mailto",
        Value = mailAddr
      };

      // Appends a "mailto" entry; earlier entries are kept.
      request.Patient.Address.TeleAddress.Add(teleAddress);
    }


    /// <summary>
    /// Set the patient main diagnosis fields in order to be sent to Interactor.
    /// </summary>
    /// <param name="request">The request to set the value from</param>
    /// <param name="diagCode">The diagnosis code</param>
    /// <param name="diagCodePage">The diagnosis code table used</param>
    /// <param name="diagText">The diagnosis code description</param>
    /// <param name="diagWhen">The diagnosis timestamp</param>
    public static void SetPatientMainDiagnosis(OrderManifest request, 
      string diagCode, string diagCodePage, string diagText, string diagWhen)
    {
      // Each access goes through lazy getters that create Patient, MainDiagnosis and EPRParameter,
      // so this works on an empty manifest. Empty values are left out of the XML through the
      // *Specified properties.
      request.Patient.MainDiagnosis.EPRParameter.Code = diagCode;
      request.Patient.MainDiagnosis.EPRParameter.CodePage = diagCodePage;
      request.Patient.MainDiagnosis.EPRParameter.Name = diagText;
      request.Patient.MainDiagnosis.EPRParameter.DateTime = diagWhen;
    }


    /// <summary>
    /// Sets the patient postal address fields within Interactor's OrderManifest.
    /// </summary>
    /// <param name="request">The request to set the value from</param>
    /// <param name="streetAdr">The street address</param>
    /// <param name="postalCode">The postal code</param>
    /// <param name="city">The city</param>
    /// <param name="country">The country</param>
    public static void SetPatientPostalAddress(
      OrderManifest request,
      string streetAdr, string postalCode, string city, string country)
    {
      // Empty strings are accepted, but the matching *Specified checks then leave those elements
      // out.
      request.Patient.Address.StreetAdr = streetAdr;
      request.Patient.Address.PostalCode = postalCode;
      request.Patient.Address.City = city;
      request.Patient.Address.Country = country;
    }


    /// <summary>
    /// Sets the HCP postal address fields within Interactor's OrderManifest.
    /// </summary>
    /// <param name="hcp">The caregiver to set the value on</param>
    /// <param name="streetAdr">The street address</param>
    /// <param name="postalCode">The postal code</param>
    /// <param name="city">The city</param>
    /// <param name="country">The country</param>
    public static void SetHcpPostalAddress(
      Hcp hcp,
      string streetAdr, string postalCode, string city, string country)
    {
      // The Address getter creates the address on first use, so a new Hcp needs no preparation.
      hcp.Address.StreetAdr = streetAdr;
      hcp.Address.PostalCode = postalCode;
      hcp.Address.City = city;
      hcp.Address.Country = country;
    }


    /// <summary>
    /// Sets the HCP phone number fields within Interactor's OrderManifest.
    /// </summary>
    /// <param name="hcp">The caregiver to set the value on</param>
    /// <param name="phoneNbr">The number</param>
    public static void SetHcpPhoneNbr(Hcp hcp, string phoneNbr)
    {
      TeleAddress teleAddress = new TeleAddress
      {
        Type = "tel",
        Value = phoneNbr
      };

      // Appends rather than replaces, in the same way as SetPatientPhoneNbr.
      hcp.Address.TeleAddress.Add(teleAddress);
    }
  }
}
