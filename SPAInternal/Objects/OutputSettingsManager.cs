/*
 * Reads and writes a list of OutputSettings as XML through one shared instance. The lazily created
 * instance holds no state of its own, so load and save act only on the path they are given.
 */
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace SPAInternal.Objects
{
    public sealed class OutputSettingsManager
    {
        private static OutputSettingsManager instance = null;

        private static readonly object lockObject = new object();

        /// <summary>
        /// Constructor made private
        /// </summary>
        private OutputSettingsManager()
        {
        }

        /// <summary>
        /// Returns an instance of the OutputSettingsManager (singleton pattern)
        /// </summary>
        public static OutputSettingsManager Instance
        {
            get
            {
                // The static lock makes concurrent first reads create a single instance; it does
                // not guard the load and save methods.
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new OutputSettingsManager();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Loads the output settings file 
        /// </summary>
        public List<OutputSettings> LoadOutputSettings(string outputSettingsFile)
        {
            List<OutputSettings> outputSettings = new List<OutputSettings>();
            // A missing file is not an error: callers get an empty list they can fill and save.
            if(!File.Exists(outputSettingsFile))
            {
                return outputSettings;
            }

            using (StreamReader sr = new StreamReader(outputSettingsFile))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(List<OutputSettings>));
                // Malformed XML throws from Deserialize and passes to the caller; there is no
                // fallback format here.
                outputSettings = (List<OutputSettings>)deserializer.Deserialize(sr);
            }

            return outputSettings;
        }

        /// <summary>
        /// Saves the active output settings
        /// </summary>
        public void SaveOutputSettings(List<OutputSettings> outputSettings, string outputSettingsFile)
        {
            // StreamWriter truncates and replaces any existing file.
            using (StreamWriter sw = new StreamWriter(outputSettingsFile))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<OutputSettings>));
                serializer.Serialize(sw, outputSettings);
            }
        }
    }
}
