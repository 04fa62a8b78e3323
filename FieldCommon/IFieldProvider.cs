/*
 * Contract for field providers: identity strings, offered fields, and reading a field's value from
 * a task object.
 */
using System.Collections.Generic;

namespace FieldCommon
{
    public interface IFieldProvider
    {
        string Name();
        string Description();
        string Id();
        string Company();

        object RetrieveField(FieldDefinition fieldDefinition, object taskObject);

        List<FieldDefinition> GetAvailableFields();
    }
}
