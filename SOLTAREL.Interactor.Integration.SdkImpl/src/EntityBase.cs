using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    /// <summary>
    /// Base for XML entities, with one serializer per concrete type T shared across instances.
    /// </summary>
    public class EntityBase<T>
    {
        private static XmlSerializer SerializerField;

        private static XmlSerializer Serializer
        {
            get
            {
                // Creating an XmlSerializer is costly, so it is built on first use and cached. Two
                // threads may both build one, and the last one stored wins.
                if (EntityBase<T>.SerializerField == null)
                {
                    EntityBase<T>.SerializerField = new XmlSerializer(typeof(T));
                }
                return EntityBase<T>.SerializerField;
            }
        }

        public static T LoadFromStream(Stream stream)
        {
            return (T)EntityBase<T>.Serializer.Deserialize(stream);
        }

        public static T LoadFromFile(string filename)
        {
            // The stream is closed even when deserialization throws.
            Stream stream = File.OpenRead(filename);
            try
            {
                return EntityBase<T>.LoadFromStream(stream);
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>
        /// Returns false rather than throwing, and obj is default(T) on failure.
        /// </summary>
        public static bool LoadFromFile(string filename, out T obj, out Exception exception)
        {
            exception = null;
            obj = default(T);
            try
            {
                obj = LoadFromFile(filename);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public virtual void SaveToStream(Stream outputStream, Encoding encoding, Formatting formatting)
        {
            // The writer is not closed, so the caller keeps ownership of outputStream.
            XmlTextWriter writer = new XmlTextWriter(outputStream, encoding);
            writer.Formatting = formatting;
            EntityBase<T>.Serializer.Serialize(writer, this);
        }

        public virtual void SaveToFile(string filename, Encoding encoding, Formatting formatting)
        {
            Stream stream = File.Create(filename);
            try
            {
                this.SaveToStream(stream, encoding, formatting);
            }
            finally
            {
                stream.Close();
            }
        }

        public virtual void SaveToFile(string filename)
        {
            this.SaveToFile(filename, Encoding.UTF8, Formatting.None);
        }

        public virtual bool SaveToFile(string filename, out Exception exception)
        {
            exception = null;
            try
            {
                this.SaveToFile(filename);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Deep copy by serializing this instance and reading it back. The obj argument is not
        /// used.
        /// </summary>
        public virtual T Clone(T obj)
        {
            var ms = new MemoryStream();
            SaveToStream(ms, Encoding.UTF8, Formatting.None);
            // Rewinds the stream before reading it back.
            ms.Position = 0;
            return EntityBase<T>.LoadFromStream(ms);
        }
    }

}
