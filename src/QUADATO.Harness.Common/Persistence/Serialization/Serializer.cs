/*
 * Writes an object graph as indented UTF-8 XML to a stream the caller owns, and reads such XML
 * back as a requested type. Both directions first check the stream and format. The XML tree itself
 * is built by SerializationWriter and turned back into objects by SerializationReader. This class
 * holds only the text settings and the names of the format's elements and attributes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace QUADATO.Harness.Common.Persistence.Serialization
{
    /// <summary>
    /// Saves an object graph as XML text and loads it back (see <see cref="SerializedType"/> for what is saved of a type).
    /// </summary>
    public static class Serializer
    {
        internal const string RootElement = "serialized";
        internal const string NullElement = "null";
        internal const string ValueElement = "value";
        internal const string ObjectElement = "object";
        internal const string RefElement = "ref";
        internal const string EntryElement = "entry";
        internal const string KeyAttribute = "key";
        internal const string TypeAttribute = "type";
        internal const string IdAttribute = "id";

        public static void Serialize(object value, Stream stream)
        {
            Serialize(value, stream, SerializeFormat.Serializer);
        }

        public static void Serialize(object value, Stream stream, SerializeFormat format)
        {
            CheckArguments(stream, format);

            var document = new XDocument(new SerializationWriter().Write(value));
            // No byte order mark is written. Entitize writes line breaks inside text as character
            // references, so the parser does not normalize them on load. CloseOutput false leaves
            // the caller's stream open after the writer is disposed.
            var settings = new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false),
                Indent = true,
                NewLineHandling = NewLineHandling.Entitize,
                CloseOutput = false
            };
            // Disposing the writer flushes the XML into the stream before the method returns.
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                document.Save(writer);
            }
        }

        public static T Deserialize<T>(Stream stream)
        {
            return Deserialize<T>(stream, SerializeFormat.Serializer);
        }

        public static T Deserialize<T>(Stream stream, SerializeFormat format)
        {
            CheckArguments(stream, format);

            // Whitespace-only text is kept, so a value made only of spaces or line breaks loads
            // unchanged.
            XDocument document = XDocument.Load(stream, LoadOptions.PreserveWhitespace);
            return (T)new SerializationReader().Read(document.Root, typeof(T));
        }

        private static void CheckArguments(Stream stream, SerializeFormat format)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // SerializeFormat.Serializer is the only accepted format, and any other value throws
            // before the stream is read or written.
            if (format != SerializeFormat.Serializer)
            {
                throw new ArgumentOutOfRangeException(nameof(format), format, "Unknown serialize format.");
            }
        }
    }
}
