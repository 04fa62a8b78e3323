/*
 * Kinds of internal report, each carrying a display description through EnumDescription.
 */
namespace SPACommon.Objects {
    public enum InternalReportType {
        [EnumDescription("Simple List")]
        SimpleList = 0,

        [EnumDescription("Matrix")]
        Matrix = 1,

        [EnumDescription("Comparison")]
        Comparison = 2
    }
}
