using System;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Xml;
using SOLTAREL.Interactor.Integration.SdkImpl;
using Xunit;

namespace Sdk.Tests
{
    public class SdkImplTests
    {
        /// <summary>
        /// The stream is rewound so readers start at the first byte.
        /// </summary>
        private static MemoryStream ToStream(OrderManifest manifest)
        {
            var stream = new MemoryStream();
            manifest.SaveToStream(stream, Encoding.UTF8, Formatting.None);
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        private static OrderManifest NewOrder(string orderId)
        {
            return new OrderManifest { OrderId = orderId, Command = new Command { Name = "New", StartMode = "LabRequisition" } };
        }

        // Initialize reads WISCBoot.ini, starts wisc with both pipe names and logs while the marker is fresh.
        [Fact]
        public void Initialize_StartsWiscFromBootIni_AndLogs()
        {
            // The ini names wisc.exe by absolute path inside the Loader folder.
            string install = Install.WithBootIni("CurrentWISCLoader=" + Path.Combine(Install.Loader, "wisc.exe") + "\n");
            Directory.CreateDirectory(Path.Combine(install, "data", "config"));
            // A freshly created empty marker file switches SDK logging on.
            File.WriteAllText(Path.Combine(install, "data", "config", "sdklogenabled.file"), "");
            var point = new IntegrationPoint();
            point.Initialize(install);
            int pid = point.WiscRunner.Process.Id;
            // False checks once; a running wisc must already be up.
            Assert.True(Install.IsRunning(pid, false));

            point.Dispose();
            // Dispose must end wisc. IsRunning allows it up to 5 s.
            Assert.False(Install.IsRunning(pid));
            string log = File.ReadAllText(Path.Combine(install, "logs", "sdklog.log"));
            Assert.Contains("Wisc started. Pid: " + pid, log);
            Assert.Contains("listenPipe: " + point.ListenerCommunicationChannelName, log);
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData(6, true)]
        [InlineData(8, false)]
        public void Logger_IsEnabledOnlyWhileMarkerIsUnderSevenDaysOld(int? markerAgeDays, bool enabled)
        {
            string install = Install.NewFolder();
            if (markerAgeDays.HasValue)
            {
                string marker = Path.Combine(install, "data", "config", "sdklogenabled.file");
                Directory.CreateDirectory(Path.GetDirectoryName(marker));
                File.WriteAllText(marker, "");
                File.SetLastWriteTime(marker, DateTime.Now.AddDays(-markerAgeDays.Value));
            }
            var logger = new Logger();
            logger.Initialize(install);
            logger.Log("hello");

            Assert.Equal(enabled, logger.LogEnabled);
            // The log file is created only while logging is enabled.
            Assert.Equal(enabled, File.Exists(Path.Combine(install, "logs", "sdklog.log")));
        }

        [Theory]
        [InlineData("[WISC]\r\nCurrentWISCLoader=Loader\\wisc.exe\r\nOther=x\r\n", "Loader\\wisc.exe")]
        [InlineData("CurrentWISCLoader = Loader/wisc.exe", null)]
        [InlineData("CurrentWISCLoader=a=b", "a=b")]
        public void WiscBootIni_KeepsOnlyExactCurrentWiscLoader(string ini, string expected)
        {
            var values = WiscBootIniReader.ReadString(ini);
            string value;
            values.TryGetValue("CurrentWISCLoader", out value);
            Assert.Equal(expected, value);
            // Nothing but CurrentWISCLoader is ever kept.
            Assert.True(values.Count <= 1);
        }

        [Fact]
        public void Initialize_WithoutBootIni_Throws()
        {
            // Without bin/WISCBoot.ini, Initialize throws before starting anything.
            Assert.Throws<FileNotFoundException>(() => new IntegrationPoint().Initialize(Install.NewFolder()));
        }

        [Fact]
        public void SendRequest_BeforeInitialize_ThrowsIOException()
        {
            var point = new IntegrationPoint();
            // Without Initialize there is no pipe to write to, so sending fails with IOException.
            Assert.Throws<IOException>(() => point.SendRequest(ToStream(NewOrder("o1"))));
        }

        [Fact]
        public void Configuration_RoundTripsAsSerializedStream()
        {
            var configuration = new Configuration();
            configuration.Item.Add(new Item { Key = "Department", Value = "Lab" });
            var stream = new MemoryStream();
            configuration.SaveToStream(stream, Encoding.UTF8, Formatting.None);
            stream.Seek(0, SeekOrigin.Begin);

            // The configuration passes through the property as a serialized stream, unchanged.
            var point = new IntegrationPoint { Configuration = stream };
            var back = Configuration.LoadFromStream(point.Configuration);

            Assert.Equal("Lab", Assert.Single(back.Item).Value);
        }

        // With a reply missing, Dispose sends Shutdown, gets its answer, ends wisc and closes the pipes.
        [Fact]
        public void Dispose_WithReplyMissing_SendsShutdownAndEndsWisc()
        {
            var point = new IntegrationPoint();
            OrderManifest reply = null;
            // The callback is set before Initialize so it is in place when the reply arrives.
            point.SetResponseCallback(s => reply = OrderManifest.LoadFromStream(s));
            point.Initialize(Install.StandIn);
            int pid = point.WiscRunner.Process.Id;
            point.SendRequest(ToStream(NewOrder("o5")));
            // The private field names are read by reflection and must match the implementation.
            var listener = typeof(IntegrationPoint).GetField("m_namedPipesListener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(point);
            var thread = (Thread)typeof(NamedPipesListener).GetField("listener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(listener);

            point.Dispose();

            Assert.True(thread.Join(3000), "the listener thread must end, or the process using the SDK cannot exit");

            // The Shutdown reply carries the id of the order that was still open.
            Assert.Equal("Shutdown", reply.Command.Name);
            Assert.Equal("o5", reply.OrderId);
            Assert.False(Install.IsRunning(pid));
            using (var client = new NamedPipeClientStream(".", point.ListenerCommunicationChannelName, PipeDirection.InOut))
            {
                // After Dispose nothing listens on the channel, so connecting fails within 200 ms.
                Assert.ThrowsAny<Exception>(() => client.Connect(200));
            }
        }

        // A callback that fails ends only its own message; the listener takes the next one.
        [Fact]
        public void Listener_GoesOnAfterAFailedMessage()
        {
            // A fresh channel name keeps leftover pipes from earlier runs out of the way.
            string channel = Guid.NewGuid().ToString();
            var second = new ManualResetEvent(false);
            int messages = 0;
            var listener = new NamedPipesListener(channel);
            // The first message throws, and only the second sets the event.
            listener.ResponseCallBack = s => { if (messages++ == 0) throw new IOException("disk full"); second.Set(); };
            listener.Start();
            try
            {
                new NamedPipesSender(channel).Send(ToStream(NewOrder("a")));
                new NamedPipesSender(channel).Send(ToStream(NewOrder("b")));
                Assert.True(second.WaitOne(5000));
            }
            finally
            {
                // Disposing here keeps the listener thread from outliving a failed assertion.
                listener.Dispose();
            }
        }

        [Fact]
        public void XmlSigner_SignsEnvelopedWithP12Certificate()
        {
            string p12 = Install.MakeP12();
            // Loading from bytes and loading from the path must give the same certificate.
            var certificate = CertificateLoader.LoadFromByteArray(File.ReadAllBytes(p12));
            Assert.Equal(certificate.Thumbprint, CertificateLoader.LoadFromP12(p12).Thumbprint);

            byte[] signed = new XmlSigner().Sign(ToStream(NewOrder("o6")), certificate);

            var document = new XmlDocument { PreserveWhitespace = true };
            // The signed bytes are UTF-16 with a byte order mark. Whitespace is preserved because
            // the signature covers the exact text.
            document.LoadXml(Encoding.Unicode.GetString(signed).TrimStart('\uFEFF'));
            var signature = new SignedXml(document);
            signature.LoadXml((XmlElement)document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            // True checks only the signature, not the chain, since the certificate is self-signed.
            Assert.True(signature.CheckSignature(certificate, true));

            // The enveloped signature covers the whole document, so changing any element
            // invalidates it.
            document.DocumentElement["OrderId"].InnerText = "changed";
            Assert.False(signature.CheckSignature(certificate, true));
        }
    }
}
