/*
 * Holds the three enum settings that describe one criteria field: its field type, its input type
 * and its designation. The constructor sets all three at once, and each property can later replace
 * its value with no checks.
 */
namespace SPACommon
{
    public class CriteriaFieldDefinition
    {
        private CriteriaFieldType fieldType;
        private CriteriaInputType inputType;
        private CriteriaFieldDesignation designation;

        public CriteriaFieldType FieldType
        {
            get { return fieldType; }
            set { fieldType = value; }
        }

        public CriteriaInputType InputType
        {
            get { return inputType; }
            set { inputType = value; }
        }

        public CriteriaFieldDesignation Designation
        {
            get { return designation; }
            set { designation = value; }
        }

        /// <summary>
        /// Takes every setting up front, so a new definition never carries default enum values by
        /// accident.
        /// </summary>
        public CriteriaFieldDefinition(CriteriaFieldType fieldType, CriteriaInputType inputType, CriteriaFieldDesignation designation)
        {
            this.fieldType = fieldType;
            this.inputType = inputType;
            this.designation = designation;
        }
    }
}
