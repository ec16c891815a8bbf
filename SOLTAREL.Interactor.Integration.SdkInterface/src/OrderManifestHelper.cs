using System;
using System.Xml;
using System.IO;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    public static class OrderManifestHelper
    {
        /// <summary>
        /// Returns the decoded Base64 content, or null when the message or its content is null.
        /// </summary>
        public static byte[] GetMessageContent(Message message)
        {
            if (message != null && message.Content != null)
            {
                return Convert.FromBase64String(message.Content);
            }

            return null;
        }

        /// <summary>
        /// Returns null when the message has no content.
        /// </summary>
        public static XmlDocument GetMessageContentAsXmlDocument(Message message)
        {
            var content = OrderManifestHelper.GetMessageContent(message);

            if(content != null)
            {
                var doc = new XmlDocument();
                // With the resolver set to null, the XML cannot pull in external entities or DTDs
                // while it is loading.
                doc.XmlResolver = null;
                using (var s = new MemoryStream(content))
                {
                    doc.Load(s);
                    return doc;
                }
            }
            return null;
        }
    }
}
