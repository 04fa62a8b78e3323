/*
 * Describes one field by name, identifier and value type; the parameterless constructor and public
 * setters let XmlSerializer rebuild instances when FieldItemManager reads them from XML.
 */
namespace FieldCommon
{
    public class FieldDefinition
    {
        private string fieldName;
        private FieldMapType fieldType;
        private string fieldId;

        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public FieldMapType FieldType
        {
            get { return fieldType; }
            set { fieldType = value; }
        }

        /// <summary>
        /// Lookup key for FieldItemManager.GetFieldItemById, compared with plain string equality,
        /// so case matters.
        /// </summary>
        public string FieldId
        {
            get { return fieldId; }
            set { fieldId = value; }
        }

        public FieldDefinition()
        { }

        public FieldDefinition(string fieldName, FieldMapType fieldType, string fieldId)
        {
            this.fieldName = fieldName;
            this.fieldType = fieldType;
            this.fieldId = fieldId;
        }
    }

    public enum FieldMapType
    {
        StringField,
        DoubleField,
        IntegerField,
        DateTimeField,
        BoolField
    }
}
