/*
 * Three scorecard colour levels; the enum is marked serializable.
 */
using System;

namespace SPACommon.Objects {
    [Serializable]
    public enum ScorecardColors {
        ScorecardGreen,
        ScorecardYellow,
        ScorecardRed
    }
}
