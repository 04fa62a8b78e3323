/*
 * Loads FieldMap lists from XML, caches the last list with an index by source field name, and
 * answers name lookups from that index. GetMapByName loads lazily on first use or on request, and
 * SaveFieldMapItems writes without refreshing either cache.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace FieldCommon
{
    /// <summary>
    /// Manages saving and loading of FieldMap objects.
    /// </summary>
    public class FieldMapManager
    {
        private List<FieldMap> fieldMapping;
        private Dictionary<string, FieldMap> fieldMapByName;

		public FieldMapManager()
		{
		}

        public List<FieldMap> LoadFieldMapItems(string fileName)
        {
            TextReader tr = null;
            try
            {
                tr = new StreamReader(fileName);
                XmlSerializer xmlSer = new XmlSerializer(typeof(List<FieldMap>));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                fieldMapping = (List<FieldMap>)xmlSer.Deserialize(XmlReader.Create(tr, settings));
            }
            catch(FileNotFoundException)
            {
                // A missing file clears both caches, so lookups return null and every later
                // GetMapByName call retries the load.
                fieldMapping = null;
                fieldMapByName = null;
            }
            finally
            {
                if (tr != null)
                    tr.Close();
            }

            BuildFieldMapByName();

            return fieldMapping;
        }

        public void SaveFieldMapItems(string fileName, List<FieldMap> fieldItems)
        {
            TextWriter tw = null;
            try
            {
                tw = new StreamWriter(fileName);
                XmlSerializer xmlSer = new XmlSerializer(typeof(List<FieldMap>));
                xmlSer.Serialize(tw, fieldItems);
            }
            finally
            {
                if (tw != null)
                    tw.Close();
            }
        }

        public FieldMap GetMapByName(string mapFile, string realWorldName)
        {
            return GetMapByName(mapFile, realWorldName, false);
        }

        public FieldMap GetMapByName(string mapFile, string realWorldName, bool forceReload)
        {
            FieldMap fieldMap = null;
            // mapFile is used only here; once a list is cached, a different file name is ignored
            // unless forceReload is true.
            if ((this.fieldMapping == null) || (forceReload))
            {
                this.fieldMapping = this.LoadFieldMapItems(mapFile);
            }

            if (fieldMapByName != null && fieldMapByName.ContainsKey(realWorldName))
                fieldMap = fieldMapByName[realWorldName];

            return fieldMap;
        }

        private void BuildFieldMapByName()
        {
            //build field name hash
            if (this.fieldMapping == null)
                return;

            // Rebuilt from scratch on each load, so entries from an earlier file never linger.
            fieldMapByName = new Dictionary<string, FieldMap>();

            foreach (FieldMap fieldMap in this.fieldMapping)
            {
                // Indexer assignment lets a later map with the same source name replace an earlier
                // one, e.g. two maps from "Cost" leave the second; a map lacking SourceField or
                // FieldName makes this throw.
                fieldMapByName[fieldMap.SourceField.FieldName] = fieldMap;
            }
        }
    }
}
