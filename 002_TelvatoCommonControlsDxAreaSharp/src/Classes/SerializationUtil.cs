/*
 * Converts objects of type T to and from XDocument with XmlSerializer. Deserialize reads from the
 * document's root. Serialize writes into a new document, which holds the content once the writer
 * is disposed at the end of the using block.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public static class SerializationUtil
    {
        public static T Deserialize<T>(XDocument doc)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = doc.Root.CreateReader())
            {
                return (T)serializer.Deserialize(reader);
            }

        }

        public static XDocument Serialize<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));

            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
            {
                serializer.Serialize(writer, value);
            }

            return doc;
        }
    }
}
