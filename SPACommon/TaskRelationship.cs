/*
 * Four task dependency links joining a start or finish to another's, valued 0–3.
 */
namespace SPACommon {
    public enum TaskRelationship {
        StartToStart = 0,
        StartToFinish = 1,
        FinishToStart = 2,
        FinishToFinish = 3
    }
}
