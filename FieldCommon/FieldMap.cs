/*
 * Pairs a source field with a destination field under a provider id; FieldMapManager indexes maps
 * by SourceField.FieldName, so each stored map needs a named source field.
 */
namespace FieldCommon
{
    public class FieldMap
    {
        private FieldDefinition sourceField;
        private FieldDefinition destinationField;
        private string providerId;

        public FieldDefinition SourceField
        {
            get { return sourceField; }
            set { sourceField = value; }
        }

        public FieldDefinition DestinationField
        {
            get { return destinationField; }
            set { destinationField = value; }
        }

        public string ProviderId
        {
            get { return providerId; }
            set { providerId = value; }
        }
    }
}
