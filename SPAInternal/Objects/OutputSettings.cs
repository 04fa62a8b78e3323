/*
 * Holds a driver id and a string-to-string dictionary of custom settings. The dictionary getter
 * creates an empty dictionary when none is held, so reads never return null, even after null is
 * assigned.
 */
using SPACommon;

namespace SPAInternal.Objects
{
    public class OutputSettings
    {
        private SerializableDictionary<string, string> customSettings = null;

        public string DriverId { get; set; }

        public SerializableDictionary<string, string> CustomSettings
        {
            get
            {
                if (customSettings == null)
                {
                    customSettings = new SerializableDictionary<string, string>();
                }
                return customSettings;
            }
            set
            {
                customSettings = value;
            }
        }

    }
}
