/*
 * Reads and writes a list of FieldDefinition objects as XML with XmlSerializer and keeps the most
 * recently loaded list for lookups by FieldId. LoadFieldItems must run before GetFieldItemById can
 * find anything, and SaveFieldItems writes the file but leaves the cached list untouched.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace FieldCommon
{
    /// <summary>
    /// Manages saving and loading of FieldDefinition objects.
    /// </summary>
    public class FieldItemManager
    {
        /// <summary>
        /// Set only by LoadFieldItems; null before the first load or after a load whose file was
        /// missing.
        /// </summary>
        private List<FieldDefinition> fieldDefinitions;

        public FieldItemManager()
        {
        }

        public List<FieldDefinition> LoadFieldItems(string fileName)
        {
            TextReader tr = null;
            try
            {
                tr = new StreamReader(fileName);
                XmlSerializer xmlSer = new XmlSerializer(typeof(List<FieldDefinition>));
                XmlReaderSettings settings = new XmlReaderSettings();
                // Prohibiting DTDs and clearing the resolver makes a document that carries a DTD
                // fail to load, instead of having its entities expanded or fetched.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                fieldDefinitions = (List<FieldDefinition>)xmlSer.Deserialize(XmlReader.Create(tr, settings));
            }
            catch (FileNotFoundException)
            {
                // Only a missing file is absorbed and returned as null; any other failure
                // propagates and leaves the previously cached list in place.
                fieldDefinitions = null;
            }
            finally
            {
                if (tr != null)
                    tr.Close();
            }

            return fieldDefinitions;
        }

        public void SaveFieldItems(string fileName, List<FieldDefinition> fieldItems)
        {
            TextWriter tw = null;
            try
            {
                tw = new StreamWriter(fileName);
                XmlSerializer xmlSer = new XmlSerializer(typeof(List<FieldDefinition>));
                xmlSer.Serialize(tw, fieldItems);
            }
            finally
            {
                if (tw != null)
                    tw.Close();
            }
        }

        public FieldDefinition GetFieldItemById(string id)
        {
            FieldDefinition fieldItem = null;

            if (this.fieldDefinitions != null)
            {
                foreach (FieldDefinition field in this.fieldDefinitions)
                {
                    if (field.FieldId == id)
                    {
                        fieldItem = field;
                        break;
                    }
                }
            }
            return fieldItem;
        }
    }
}
