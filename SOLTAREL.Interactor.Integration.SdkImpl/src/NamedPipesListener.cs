using System;
using System.Threading;
using System.IO;
using System.IO.Pipes;


namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    /// <summary>
    /// Accepts one client at a time on a background thread and passes each complete message to
    /// ResponseCallBack.
    /// </summary>
    public class NamedPipesListener: IDisposable
    {
        readonly string channelName;
        private Thread listener;
        private NamedPipeServerStream pipeServerStream;
        public Action<Stream> ResponseCallBack { get; set; }
        /// <summary>
        /// Starts true so that Start runs once and Dispose does nothing before Start.
        /// </summary>
        private bool closed=true;
        
        public NamedPipesListener(string ChannelName)
        {
            closed = true; 
            channelName = ChannelName;
        }
        
        public void Start()
        {
            // A second Start while running is ignored, because the pipe allows only one server
            // instance.
            if (!closed)
            {
                return;
            }
            pipeServerStream = new NamedPipeServerStream(channelName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            closed = false;
            listener = new Thread(ServerThread);
            listener.Name = "NimedPipeListener";
            listener.Start();
        }

        private void ServerThread(object data)
        {
            while (!closed)
            {
                try
                {
                    pipeServerStream.WaitForConnection();
                    // Dispose may set closed while this thread waits, so a connection made after
                    // closing is not read.
                    if (!closed)
                    {
                        var xml = ReadAllBytesFromStream(pipeServerStream);
                        // Disconnect comes before the callback so the next client can connect
                        // while the callback runs.
                        pipeServerStream.Disconnect();
                        if (ResponseCallBack != null)
                            ResponseCallBack(xml);
                    }
                }
                catch (ObjectDisposedException)
                {
                    // Dispose on the server stream unblocks WaitForConnection with this exception,
                    // which ends the thread.
                    break;
                }
                catch (IOException)
                {
                    // A client that breaks off, or a callback that fails, ends only that message;
                    // the listener goes on with the next client until it is closed.
                    if (closed)
                    {
                        break;
                    }
                    if (pipeServerStream.IsConnected)
                    {
                        pipeServerStream.Disconnect();
                    }
                }
            }
        }

        public void Dispose()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            // Under Mono, disposing the server stream does not end a pending WaitForConnection, so a
            // client connects once to wake the thread, which then sees closed and ends.
            try
            {
                using (var wakeUp = new NamedPipeClientStream(".", channelName, PipeDirection.InOut))
                {
                    wakeUp.Connect(100);
                }
            }
            catch (Exception)
            {
            }
            if (pipeServerStream != null)
            {
                pipeServerStream.Dispose();
            }
        }

        /// <summary>
        /// Reads until the client closes its end, and a read of 0 bytes marks the end of the
        /// message.
        /// </summary>
        private Stream ReadAllBytesFromStream(PipeStream stream)
        {
            var bytes= new MemoryStream();
            var buffer = new byte[4096];
            var read = 0;
            do
            {
                read = stream.Read(buffer, 0, 4096);
                bytes.Write(buffer, 0, read);
            } while (read>0);
            // Rewinds so the callback reads from the first byte.
            bytes.Seek(0, SeekOrigin.Begin);
            return bytes;
        }
    }
}
