/*
 * Lists the kinds of mapping relationship; NotIdentified is zero, so it is the default value.
 */
namespace Renderers
{
    public enum MappingRelationship
    {
        NotIdentified,
        FlagField,
        TextField,
        Filter
    }

  
}
