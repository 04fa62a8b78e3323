/*
 * Lets a generic dictionary go through XmlSerializer by writing each entry as an item element that
 * holds a key element and a value element. Each of those wraps the output of a per-type
 * XmlSerializer. ReadXml expects exactly that shape back and adds entries as it reads them. The
 * protected constructor keeps the base dictionary's binary serialization path available.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;

namespace SPACommon
{
    [Serializable()]
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue>
        : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public SerializableDictionary() { }
        public SerializableDictionary(Dictionary<TKey, TValue> other) : base(other){ }
        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region IXmlSerializable Members
        public XmlSchema GetSchema() { return null; }
        /// <summary>
        /// First consumes the dictionary's own start tag. A self-closing, empty dictionary element
        /// is read past and the method returns with no entries added.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // Loops until the dictionary's closing tag or the end of input.
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Add throws on a repeated key, so input with duplicate keys fails partway
                // through, with the earlier entries already added.
                this.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace so that the loop test sees the next item or the closing tag.
                reader.MoveToContent();
            }
            if (reader.NodeType != XmlNodeType.None)
                reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the item elements. The enclosing element comes from the caller, such as
        /// XmlSerializer using the dictionary root name.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue value = base[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
        #endregion
    }


}
