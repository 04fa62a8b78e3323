/*
 * Turns a criterion's score into a traffic-light color and into a number. Both methods pick the
 * same value from Score according to the criterion's ScoreType: the matched task count, the raw
 * value, or the percent by default. GetScoreColor then grades that value against LeftValue,
 * MiddleValue and EndValue according to the GradingType.
 */
using System;
using SPACommon.Objects;
using SPACommon;
using System.Drawing;

namespace SPAInternal
{
    public class ScoringHelper
    {
        public static Color GetScoreColor(Criteria crit, Score score)
        {
            Color color = Color.Green;
            double scoreValue;
            // This selection is the same one GetScoringValue makes, so both must change together.
            switch (crit.ScoreType)
            {
                case ScoreType.TaskCount:
                    scoreValue = score.Matched;
                    break;
                case ScoreType.RawValue:
                    scoreValue = score.Raw;
                    break;
                default:
                    scoreValue = score.Percent;
                    break;
            }
            // Unmet prerequisites return Gray before any grading, and the two-color rule at the
            // end is skipped as well.
            if (!score.PrerequisitesSatisfied)
            {
                return Color.Gray;
            }
            else if (crit.Grading == GradingType.Ideal)
            {
                // Ideal grading: LeftValue is the target, MiddleValue a green radius around it,
                // and EndValue an extra yellow margin on each side; anything further out stays
                // Red. With target 10, radius 2 and clearance 3, green is 8 to 12, yellow is 5 up
                // to 8 and above 12 up to 15, and everything else is red.
                color = Color.Red;
                double val = crit.LeftValue;
                double radius = crit.MiddleValue;
                double clearance = crit.EndValue;

                double lowerRadius = val - radius;
                double upperRadius = val + radius;

                double lowerClearance = lowerRadius - clearance;
                double upperClearance = upperRadius + clearance;

                if (scoreValue >= lowerRadius && scoreValue <= upperRadius)
                {
                    color = Color.Green;
                }
                if (scoreValue > upperRadius && scoreValue <= upperClearance)
                {
                    color = Color.Yellow;
                }
                if (scoreValue < lowerRadius && scoreValue >= lowerClearance)
                {
                    color = Color.Yellow;
                }
            }
            else if (crit.Grading == GradingType.BooleanGrade)
            {
                // Boolean grading: zero is Green and any non-zero value is Red.
                if (scoreValue != 0.0)
                {
                    color = Color.Red;
                }
                else
                {
                    color = Color.Green;
                }
            }
            else
            {
                // For LowerIsBetter and any other grading, a value at or below LeftValue is the
                // good end for LowerIsBetter and the bad end otherwise. Below MiddleValue is
                // Yellow, and MiddleValue and above is the opposite end. With LeftValue 5,
                // MiddleValue 10 and LowerIsBetter, 5 is Green, 7 is Yellow and 10 is Red.
                if (scoreValue <= crit.LeftValue)
                {
                    color = crit.Grading == GradingType.LowerIsBetter ? Color.Green : Color.Red;
                }
                else if (scoreValue < crit.MiddleValue)
                {
                    color = Color.Yellow;
                }
                else
                {
                    color = crit.Grading == GradingType.LowerIsBetter ? Color.Red : Color.Green;
                }
            }
            // With two colors, Yellow becomes Green for LowerIsBetter and Red for every other
            // grading, Ideal included.
            if (crit.ScoreColorCount == 2 && color == Color.Yellow)
            {
                color = (crit.Grading == GradingType.LowerIsBetter ? Color.Green : Color.Red);
            }
            return color;
        }

        /// <summary>
        /// Same ScoreType selection as GetScoreColor, without grading, and the value is returned
        /// even when prerequisites are unmet.
        /// </summary>
        public static double GetScoringValue(Criteria crit, Score score)
        {
            double scoreValue =0.0;
            switch (crit.ScoreType)
            {
                case ScoreType.TaskCount:
                    scoreValue = score.Matched;
                    break;
                case ScoreType.RawValue:
                    scoreValue = score.Raw;
                    break;
                default:
                    scoreValue = score.Percent;
                    break;
            }
            return scoreValue;
        }
    }
}
