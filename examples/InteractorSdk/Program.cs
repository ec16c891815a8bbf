// Example: a record system sends a new lab requisition through the Interactor SDK.
// Run from the project root: MONO_IOMAP=all mono examples/InteractorSdk/bin/Debug/net48/InteractorSdkExample.exe stubs/Interactor
using System;
using System.IO;
using System.Threading;
using SOLTAREL.Interactor.Integration.SdkInterface;

internal static class Program
{
    private static int Main(string[] args)
    {
        string installFolder = args.Length > 0 ? args[0] : "stubs/Interactor";
        var replied = new ManualResetEvent(false);

        using (IIntegrationPoint interactor = RequestFactory.Create(installFolder))
        {
            interactor.ValidateInstallation();
            interactor.Configuration = new Configuration { Item = { new Item { Key = "Department", Value = "Lab" } } };
            interactor.SetInformationRequestCallback(request =>
            {
                // The Interactor asks for more about the order; answer with the manifest as it stands.
                OrderManifest asked = RequestFactory.GetOrderManifest(request);
                Console.WriteLine("Information asked: " + asked.Command.Name);
                return RequestFactory.GetStream(asked);
            });
            interactor.SetResponseCallback(response =>
            {
                OrderManifest reply = RequestFactory.GetOrderManifest(response);
                Console.WriteLine("Reply: " + reply.Response.Narrative);
                foreach (OrderInfo order in ResponseHelper.GetAllNewInPlannedOrders(reply))
                {
                    Console.WriteLine("Planned new order: " + order.OrderId);
                }
                replied.Set();
            });

            OrderManifest requisition = RequestFactory.NewLabRequisitionRequest("order-1");
            requisition.Patient.Id.Type = "FNR";
            requisition.Patient.Id.Value = "12345678901";
            requisition.Patient.Name = "Kari Nordmann";
            interactor.SendRequest(requisition);

            if (!replied.WaitOne(TimeSpan.FromSeconds(20)))
            {
                Console.WriteLine("No reply from the Interactor");
                return 1;
            }
        }
        return 0;
    }
}
