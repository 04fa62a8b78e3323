/*
 * Mutable value type bundling left, middle and right numbers with a grading type, a score type and
 * a score color count.
 */
using SPACommon;

namespace SPAInternal.Objects
{
    public struct GradingValues
    {
        public double LeftValue;
        public double MiddleValue;
        public double RightValue;
        public GradingType GradingType;
        public int ScoreColorCount;
        public ScoreType ScoreType;
    }
}
