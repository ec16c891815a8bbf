/*
 * Carries out file operations on the agent's side through the same shared-directory exchange. Each
 * request is a serialized RemoteFileOperation at RemoteDirctory\<guid> plus an operation suffix,
 * and the agent answers at that path plus "res". File content never travels in the JSON: WriteFile
 * leaves the text in RemoteDirctory under the bare file name, ReadFile takes it from there, and
 * PayloadReference names that file. When redirection maps a path to just its file name, reads and
 * writes use the exchange directory directly without a request. The exists, directory-exists and
 * delete checks return the reply's IsSuccess, while write and read throw on failure.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Valdenex.Integrations.Legacy.Common.Constants;
using Valdenex.Integrations.Legacy.Common.Entities;
using Newtonsoft.Json;

namespace Valdenex.Integrations.Legacy.Common.Services
{
    public class RemoteFileOperationService
    {
        private readonly IPathRedirector m_PathRedirector;
        private readonly IRemoteExecutionSettings m_RemoteExecutionSettings;

        public RemoteFileOperationService(IPathRedirector pathRedirector, IRemoteExecutionSettings remoteExecutionSettings)
        {
            m_PathRedirector = pathRedirector;
            m_RemoteExecutionSettings = remoteExecutionSettings;
        }

        public void WriteFile(string fileName, string fileContent, int? codePage = null, CancellationToken cancellationToken = new CancellationToken())
        {
            // FilePath is where the agent should put the file, and PayloadReference is the bare
            // name of the staged copy, e.g. C:\Data\out.txt gives out.txt.
            RemoteFileOperation writeRequest = new RemoteFileOperation
                             {
                                 FilePath = m_PathRedirector.Redirect(fileName),
                                 PayloadReference = new FileInfo(fileName).Name,
                             };

            // Content is staged before any request exists, so it is already in place when the
            // agent reads the request; an earlier file of the same name is replaced.
            WriteTextFile(Path.Combine(m_RemoteExecutionSettings.RemoteDirctory, writeRequest.PayloadReference), fileContent, codePage);

            // A case-insensitive match, e.g. out.txt redirected to OUT.TXT, means the staged file
            // is already the target, so no request is sent.
            if (string.Compare(writeRequest.FilePath, writeRequest.PayloadReference, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return;
            }

            // The request is named <guid>.fwr.json in the exchange directory.
            string remoteExecutionPath = Path.Combine(m_RemoteExecutionSettings.RemoteDirctory,
                writeRequest.Id + MarkerFileExtensions.WRITE_OPERATION.TrimStart('*'));

            WriteRemoteFileOperation(remoteExecutionPath, writeRequest);

            // The agent must confirm within 500 ms.
            WaitUntilReady(remoteExecutionPath, RemoteOperationTimeouts.WRITE_TIMEOUT, cancellationToken, "write file");

            var result = JsonConvert.DeserializeObject<RemoteFileOperation>(File.ReadAllText(remoteExecutionPath + "res"));

            // ErrorMessage is used only to build the exception text on failure.
            if (result.Result.IsSuccess)
            {
                return;
            }

            throw new RemoteExecutionException("WriteFile on: " + m_RemoteExecutionSettings.AgentName + " - " +
                                               m_RemoteExecutionSettings.AgentVersion +
                                               " failed. Details: " +
                                               result.Result.ErrorMessage);
        }

        /// <summary>
        /// Returns the file text decoded with codePage when one is given, otherwise with
        /// File.ReadAllText's default detection.
        /// </summary>
        public string ReadFile(string fileName, int? codePage = null, CancellationToken cancellationToken = new CancellationToken())
        {
            RemoteFileOperation readRequest = new RemoteFileOperation
                                              {
                                                  FilePath = m_PathRedirector.Redirect(fileName),
                                                  PayloadReference = new FileInfo(fileName).Name,
                                              };
            
            // Same shortcut as WriteFile: no request is sent, and the file is read from the
            // exchange directory.
            if (string.Compare(readRequest.FilePath, readRequest.PayloadReference, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Tries the bare name first, then the idsystem\ subfolder; if the fallback is
                // missing too, File.ReadAllText throws FileNotFoundException.
                if (File.Exists(Path.Combine(m_RemoteExecutionSettings.RemoteDirctory, readRequest.PayloadReference)))
                {                
                    return ReadTextFile(Path.Combine(m_RemoteExecutionSettings.RemoteDirctory, readRequest.PayloadReference), codePage);
                }
                
                return ReadTextFile(Path.Combine(m_RemoteExecutionSettings.RemoteDirctory, "idsystem\\" + readRequest.PayloadReference), codePage);
            }

            // The request is named <guid>.frd.json, and on success the content is read from the
            // bare name, the same place WriteFile stages it.
            string remoteExecutionPath = Path.Combine(m_RemoteExecutionSettings.RemoteDirctory,
                readRequest.Id + MarkerFileExtensions.READ_OPERATION.TrimStart('*'));

            WriteRemoteFileOperation(remoteExecutionPath, readRequest);

            // The agent must confirm within 500 ms.
            WaitUntilReady(remoteExecutionPath, RemoteOperationTimeouts.READ_TIMEOUT, cancellationToken, "read file");

            var result = JsonConvert.DeserializeObject<RemoteFileOperation>(File.ReadAllText(remoteExecutionPath + "res"));

            if (!result.Result.IsSuccess)
            {
                throw new RemoteExecutionException("ReadFile on: " + m_RemoteExecutionSettings.AgentName + " - " +
                                                   m_RemoteExecutionSettings.AgentVersion +
                                                   " failed. Details: " + 
                                                   result.Result.ErrorMessage);
            }

            // The content is read only after a successful reply, from RemoteDirctory\<bare name>.
            return ReadTextFile(Path.Combine(m_RemoteExecutionSettings.RemoteDirctory, readRequest.PayloadReference), codePage);
        }

        /// <summary>
        /// PayloadReference stays null because only a yes or no answer comes back.
        /// </summary>
        public bool FileExists(string fileName, CancellationToken cancellationToken = new CancellationToken())
        {
            RemoteFileOperation existsRequest = new RemoteFileOperation
                                              {
                                                  FilePath = m_PathRedirector.Redirect(fileName),
                                              };

            string remoteExecutionPath = Path.Combine(m_RemoteExecutionSettings.RemoteDirctory,
                existsRequest.Id + MarkerFileExtensions.EXISTS_OPERATION.TrimStart('*'));

            WriteRemoteFileOperation(remoteExecutionPath, existsRequest);

            WaitUntilReady(remoteExecutionPath, RemoteOperationTimeouts.DEFAULT_TIMEOUT, cancellationToken, "file exists");

            var result = JsonConvert.DeserializeObject<RemoteFileOperation>(File.ReadAllText(remoteExecutionPath + "res"));

            // ErrorMessage is not examined, so any reply with IsSuccess false reads as false, and
            // a missing reply throws TimeoutException after 400 ms.
            return result.Result.IsSuccess;
        }

        /// <summary>
        /// Same exchange as FileExists, with a .dex.json request and a 400 ms limit.
        /// </summary>
        public bool DirectoryExists(string directoryName, CancellationToken cancellationToken = new CancellationToken())
        {
            RemoteFileOperation existsRequest = new RemoteFileOperation
                                              {
                                                  FilePath = m_PathRedirector.Redirect(directoryName),
                                              };

            string remoteExecutionPath = Path.Combine(m_RemoteExecutionSettings.RemoteDirctory,
                existsRequest.Id + MarkerFileExtensions.DIRECTORY_EXISTS_OPERATION.TrimStart('*'));

            WriteRemoteFileOperation(remoteExecutionPath, existsRequest);

            WaitUntilReady(remoteExecutionPath, RemoteOperationTimeouts.DEFAULT_TIMEOUT, cancellationToken,
                "directory exsits");

            var result =
                JsonConvert.DeserializeObject<RemoteFileOperation>(
                    File.ReadAllText(remoteExecutionPath + "res"));

            return result.Result.IsSuccess;
        }

        /// <summary>
        /// Uses a .frm.json request; the reply's IsSuccess is returned as is, and no reply within
        /// 400 ms throws TimeoutException.
        /// </summary>
        public bool DeleteFile(string fileName, CancellationToken cancellationToken = new CancellationToken())
        {
            RemoteFileOperation deleteRequest = new RemoteFileOperation
                                              {
                                                  FilePath = m_PathRedirector.Redirect(fileName),
                                              };

            string remoteExecutionPath = Path.Combine(m_RemoteExecutionSettings.RemoteDirctory,
                deleteRequest.Id + MarkerFileExtensions.DELETE_OPERATION.TrimStart('*'));

            WriteRemoteFileOperation(remoteExecutionPath, deleteRequest);

            WaitUntilReady(remoteExecutionPath, RemoteOperationTimeouts.DEFAULT_TIMEOUT, cancellationToken, "delete");

            var result = JsonConvert.DeserializeObject<RemoteFileOperation>(File.ReadAllText(remoteExecutionPath + "res"));

            return result.Result.IsSuccess;
        }

        /// <summary>
        /// Polls every 20 ms for the request path plus "res", so the 400 ms default allows about 20
        /// checks before TimeoutException; a cancelled token throws OperationCanceledException.
        /// </summary>
        private void WaitUntilReady(string remoteExecutionPath, int timeout, CancellationToken cancellationToken, string operation)
        {
            DateTime timeoutDateTime = DateTime.Now.AddMilliseconds(timeout);
            while (timeoutDateTime > DateTime.Now)
            {
                Task.Delay(20, cancellationToken).Wait(cancellationToken);

                if (File.Exists(remoteExecutionPath + "res"))
                {
                    return;
                }
            }

            throw new TimeoutException("The " + operation + " operation was not verified by the agent within the given timeout.");
        }

        /// <summary>
        /// Encoding.GetEncoding throws for a code page number it does not know, so a bad codePage
        /// fails here.
        /// </summary>
        private static string ReadTextFile(string fileName, int? codePage)
        {
            if (!codePage.HasValue)
            {
                return File.ReadAllText(fileName);
            }

            return File.ReadAllText(fileName, Encoding.GetEncoding(codePage.Value));
        }

        /// <summary>
        /// Serializes with default Newtonsoft settings, so the JSON property names match the C#
        /// names, and it replaces any file already at that path.
        /// </summary>
        private static void WriteRemoteFileOperation(string remoteExecutionPath, RemoteFileOperation remoteFileOperation)
        {
            StringBuilder sb = new StringBuilder();
            using (StringWriter writer = new StringWriter(sb))
            {
                JsonSerializer serializer = JsonSerializer.Create();
                serializer.Serialize(writer, remoteFileOperation);
            }

            File.WriteAllText(remoteExecutionPath, sb.ToString());
        }

        /// <summary>
        /// Mirrors ReadTextFile: passing the same code page to both round-trips the text, and
        /// without one, File.WriteAllText writes UTF-8.
        /// </summary>
        private static void WriteTextFile(string fileName, string fileContent, int? codePage)
        {
            if (codePage.HasValue)
            {
                File.WriteAllText(fileName, fileContent, Encoding.GetEncoding(codePage.Value));
                return;
            }

            File.WriteAllText(fileName, fileContent);
        }
    }
}
