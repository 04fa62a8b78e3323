/*
 * How a score is expressed, with explicit values fixed from zero to two.
 */
namespace SPACommon {
    public enum ScoreType {
        TaskCount = 0,
        Percentage = 1,
        RawValue = 2
    }
}
