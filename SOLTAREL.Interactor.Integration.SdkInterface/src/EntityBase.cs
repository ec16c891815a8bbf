using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
  /// <summary>
  /// A generic and base clas for xml entities.
  /// The heart is serializing and deserializing xml stream 
  /// with the XmlSerializer.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class EntityBase<T>
  {

    /// <summary>
    /// There is one serializer per closed generic type, created lazily. Building an XmlSerializer
    /// is costly, so it is reused for every call.
    /// </summary>
    private static XmlSerializer serializerField;

    private static XmlSerializer Serializer
    {
      get
      {
        // This check is not locked, so two threads may each build a serializer. The second one
        // simply replaces the first.
        if (serializerField == null)
          serializerField = new XmlSerializer(typeof(T));

        return serializerField;
      }
    }


    /// <summary>
    /// Deserialize an entity from a xml stream.
    /// </summary>
    public static T LoadFromStream(Stream stream)
    {
      // The stream is neither closed nor rewound. Reading starts at the current position.
      return (T) Serializer.Deserialize(stream);
    }


    /// <summary>
    /// A convenient method to read a entity from a xml stored in a file.
    /// </summary>
    public static T LoadFromFile(string filename)
    {
      Stream stream = File.OpenRead(filename);

      try
      {
        return LoadFromStream(stream);
      }
      finally
      {
        // Closed in finally, so a deserialization error does not leave the file locked.
        stream.Close();
      }
    }


    /// <summary>
    /// A convenient method to read a entity from a xml stored in a file.
    /// </summary>
    public static bool LoadFromFile(string filename, out T obj, out Exception exception)
    {
      // Any failure, whether I/O or XML, is returned through exception together with false. obj
      // keeps the type's default value in that case.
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


    /// <summary>
    /// Serializes this instance to an xml stream.
    /// </summary>
    /// <exception cref="InvalidOperationException" />
    /// <exception cref="ArgumentException" />
    public virtual void SaveToStream(
      Stream outputStream, Encoding encoding, Formatting formatting)
    {
      XmlTextWriter writer;

      // The writer is not flushed or disposed here. When the serializer returns, the data is
      // expected to be in the stream.
      writer = new XmlTextWriter(outputStream, encoding);
      writer.Formatting = formatting;
      // The serializer is typeof(T), so this must be an instance of T exactly. A derived instance
      // of T would need XmlInclude.
      Serializer.Serialize(writer, this);
    }


    /// <summary>
    /// Serializes this instance to an xml file.
    /// </summary>
    public virtual void SaveToFile(
      string filename, Encoding encoding, Formatting formatting)
    {

      // Create truncates an existing file, so no bytes of a longer earlier document remain.
      Stream stream = File.Create(filename);

      try
      {
        SaveToStream(stream, encoding, formatting);
      }
      finally
      {
        stream.Close();
      }
    }

    /// <summary>
    /// Serializes this instance to an xml file.
    /// </summary>
    public virtual void SaveToFile( string filename)
    {
      SaveToFile(filename, Encoding.UTF8, Formatting.None);
    }


    /// <summary>
    /// Serializes this instance to an xml file and assign any exception to
    /// an output parameter.
    /// </summary>
    public virtual bool SaveToFile(string filename, out Exception exception)
    {
      exception = null;

      try
      {
        SaveToFile(filename);
        return true;
      }
      catch (Exception ex)
      {
        exception = ex;
        return false;
      }
    }


    /// <summary>
    /// Clones itself using serialization and deseralization to and from 
    /// </summary>
    public virtual T Clone(T obj)
    {
      // Makes a deep copy through XML, so only serialized members survive. The obj argument is not
      // used; the copy is made of this instance.
      MemoryStream stream = new MemoryStream();

      SaveToStream(stream, Encoding.UTF8, Formatting.None);
      // Rewound so that deserialization reads from the first byte.
      stream.Position = 0;

      return LoadFromStream(stream);
    }

  }
}
