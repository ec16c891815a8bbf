using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    /// <summary>
    /// Writes one whole stream to a named pipe on the local machine and returns before the write
    /// finishes.
    /// </summary>
    public class NamedPipesSender : IDisposable
    {
        private readonly string m_channelName;
        public NamedPipesSender(string channelName)
        {
            m_channelName = channelName;
        }

        public void Send(Stream stream)
        {
            var pipeClient = new NamedPipeClientStream(".", m_channelName, PipeDirection.InOut);
            try
            {
                PipeStreamConnect(pipeClient);
            }
            catch
            {
                pipeClient.Dispose();
                throw;
            }
            // Reads the whole input from its current position in one call, so the stream must be
            // seekable and positioned at the start.
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            // The write completes in AsyncSend, which also closes the pipe.
            pipeClient.BeginWrite(buffer, 0, buffer.Length, AsyncSend, pipeClient);
        }

        private void PipeStreamConnect(NamedPipeClientStream pipeClient)
        {
            // 30 tries with 500 ms sleeps give about 15 seconds before the last TimeoutException
            // is rethrown.
            var nTries = 30;
            // 15 seconds
            
            do
            {
                try
                {
                    // A zero timeout makes each try fail at once if the server is not listening.
                    pipeClient.Connect(0);
                    break;
                }
                catch (TimeoutException)
                {
                    nTries--;
                    if (nTries <= 0)
                    {
                        throw;
                    }
                    Thread.Sleep(500);
                }
            } while (nTries >= 0);
        }

        /// <summary>
        /// Exceptions here are swallowed, so a failed delivery never reaches the caller of Send;
        /// the pipe is closed either way.
        /// </summary>
        private void AsyncSend(IAsyncResult iar)
        {
            var pipeClient = (NamedPipeClientStream)iar.AsyncState;
            try
            {
                pipeClient.EndWrite(iar);
                pipeClient.Flush();
            }
            catch (Exception)
            {
            }
            finally
            {
                pipeClient.Dispose();
            }
        }

        public void Dispose()
        {
        }
    }
}
