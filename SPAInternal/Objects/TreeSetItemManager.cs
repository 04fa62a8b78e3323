/*
 * Loads and saves the tree of set items as XML, using XmlSerializer over List<TreeSetItem>.
 * Loading a missing file first copies a template from the install folder into the AppData folder
 * and reads that copy instead.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace SPAInternal.Objects
{
    public class TreeSetItemManager
    {
        public TreeSetItemManager()
        {
        }

        #region Serializer methods

        public List<TreeSetItem> LoadTreeItems(string fileName)
        {
            TextReader reader = null;
            List<TreeSetItem> items = new List<TreeSetItem>();
            try
            {
                // The copy always lands at ItemSet.xml in AppData, whatever path was asked for.
                // File.Copy throws if that file already exists or the template is missing, and the
                // exception reaches the caller.
                if (!File.Exists(fileName))
                {
                    // File is missing so created a copy of it
                    string srcFilename = Path.Combine(Win32Helper.GetSPALocation(), "Copy of ItemSet.xml");
                    string destFilename = Path.Combine(Globals.AppDataFolder, "ItemSet.xml");
                    File.Copy(srcFilename, destFilename);
                    fileName = destFilename;
                }
                reader = new StreamReader(fileName);
                XmlSerializer serializer = new XmlSerializer(typeof(List<TreeSetItem>));
                items = (List<TreeSetItem>)serializer.Deserialize(reader);
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            finally
            {
                // Closes the reader whether deserialization succeeded or threw.
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return items;
        }

        public void SaveTreeItems(List<TreeSetItem> items, string fileName)
        {
            TextWriter writer = null;
            try
            {
                // Creates the file or overwrites it, so the saved list replaces any earlier
                // contents.
                writer = new StreamWriter(fileName);
                XmlSerializer serializer = new XmlSerializer(typeof(List<TreeSetItem>));
                serializer.Serialize(writer, items);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        #endregion
    }
}
