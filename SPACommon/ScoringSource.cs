/*
 * Where scoring comes from: the project file (0) or BelrovelLibrary (1).
 */
namespace SPACommon {
    public enum ScoringSource {
        ProjectFile = 0,
        BelrovelLibrary = 1
    }
}
