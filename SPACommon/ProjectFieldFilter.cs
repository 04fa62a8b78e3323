/*
 * Field selection options; every value except AllFields (zero) occupies its own bit.
 */
namespace SPACommon {
    public enum ProjectFieldFilter {
        AllFields = 0,
        ProjectFields = 1,
        UserFields = 2,
        DoubleFields = 4,
        IntegerFields = 8,
        BoolFields = 16,
        StringFields = 32
    }
}
