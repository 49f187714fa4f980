/*
 * Converts objects to and from XML strings with XmlSerializer for type T. Serialization writes
 * through a string writer whose reported encoding sets the XML declaration, and deserialization
 * reads from the string through an XmlReader.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace App.Calendar
{
    internal class XmlHelper
    {
        public static string SerializeToXml<T>(T dataToSerial)
        {
            // A null object serializes to an empty string rather than an element.
            if (dataToSerial == null)
                return string.Empty;

            var serializer = new XmlSerializer(typeof(T));
            // With a TextWriter target, XmlWriter ignores this Encoding setting, and the
            // declaration takes the writer's encoding instead.
            var settings = new XmlWriterSettings()
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = false,
                OmitXmlDeclaration = false
            };

            using (var textWriter = new Utf8StringWriter())
            {
                // Disposing the XmlWriter flushes it before the buffered text is read.
                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    serializer.Serialize(xmlWriter, dataToSerial);
                }
                return textWriter.ToString();
            }
        }

        public static T DeserializeFromXml<T>(string serializedXml)
        {
            // Null or empty input gives default(T), which is null for reference types.
            if (string.IsNullOrEmpty(serializedXml))
                return default(T);

            var xmlSerializer = new XmlSerializer(typeof(T));
            var settings = new XmlReaderSettings();

            using (var textReader = new StringReader(serializedXml))
            {
                using (var xmlReader = XmlReader.Create(textReader, settings))
                {
                    return (T)xmlSerializer.Deserialize(xmlReader);
                }
            }
        }

        /// <summary>
        /// StringWriter reports UTF-16, so this override makes the emitted declaration say UTF-8.
        /// </summary>
        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }
    }
}
