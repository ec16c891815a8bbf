// Stand-in for the Interactor application (wisc.exe), the host program the SDK plug-in starts.
// Usage: wisc.exe -int2app NAME -app2int NAME. It serves the app2int pipe, reads each whole message
// (the client closes its end) and answers through the int2app pipe. A request other than Shutdown
// first gets a GetInformation copy sent back, whose answer is awaited for about 2 s; then the request
// comes back with a Response. Shutdown is answered, then the program exits.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Xml;
using SOLTAREL.Interactor.Integration.SdkImpl;

namespace Wisc
{
    internal static class Program
    {
        private static readonly BlockingCollection<Stream> Incoming = new BlockingCollection<Stream>();

        private static int Main(string[] args)
        {
            string int2App = ArgumentValue(args, "-int2app");
            string app2Int = ArgumentValue(args, "-app2int");
            if (int2App == null || app2Int == null)
            {
                Console.Error.WriteLine("Usage: wisc.exe -int2app NAME -app2int NAME");
                return 1;
            }

            var listener = new NamedPipesListener(app2Int) { ResponseCallBack = Incoming.Add };
            listener.Start();
            try
            {
                while (true)
                {
                    OrderManifest request = OrderManifest.LoadFromStream(Incoming.Take());
                    if (IsShutdown(request))
                    {
                        Answer(int2App, request, false);
                        return 0;
                    }

                    var question = request.Clone(request);
                    question.Command.Name = "GetInformation";
                    Send(int2App, question);
                    Stream answer;
                    bool answered = false;
                    if (Incoming.TryTake(out answer, 2000))
                    {
                        OrderManifest information = OrderManifest.LoadFromStream(answer);
                        if (IsShutdown(information))
                        {
                            Answer(int2App, information, false);
                            return 0;
                        }
                        answered = true;
                    }
                    Answer(int2App, request, answered);
                }
            }
            finally
            {
                listener.Dispose();
            }
        }

        private static bool IsShutdown(OrderManifest manifest)
        {
            return string.Equals(manifest.Command.Name, "Shutdown", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Sends the request back with a Response: the order as planned, and a narrative naming the command
        /// (and whether the information question was answered).
        /// </summary>
        private static void Answer(string int2App, OrderManifest request, bool informationAnswered)
        {
            string command = request.Command.Name;
            var orderInfo = new OrderInfo { OrderId = request.OrderId, OrderType = request.Command.StartMode, PlannedDateTime = DateTime.Now.ToString("s") };
            switch (command)
            {
                case "New":
                case "Addition":
                    request.Response.PlannedOrders.NewOrders.Add(new NewOrders { OrderInfo = orderInfo });
                    break;
                case "Edit":
                case "SpecimenSampling":
                    request.Response.PlannedOrders.MovedOrders.Add(new MovedOrders { OrderInfo = orderInfo });
                    break;
            }
            request.Response.Narrative = "Interactor stand-in handled " + command + (informationAnswered ? ", information answered" : "");
            Send(int2App, request);
        }

        /// <summary>Writes one whole message and closes the pipe, as the SDK's NamedPipesSender does.</summary>
        private static void Send(string pipeName, OrderManifest manifest)
        {
            var buffer = new MemoryStream();
            manifest.SaveToStream(buffer, Encoding.UTF8, Formatting.None);
            using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                pipe.Connect(15000);
                pipe.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
                pipe.Flush();
            }
        }

        private static string ArgumentValue(string[] args, string name)
        {
            int index = Array.IndexOf(args, name);
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
        }
    }
}
