/*
 * Holds a grading type, three thresholds (Left, Middle and Right), the bounds of a scale and the
 * number of colors used to grade a score. A new instance starts with a scale from 0 to 100 and
 * three colors. makeBoolean turns it into a two-color boolean grade.
 */
namespace SPACommon
{
    public class ScoringStructure
    {
        private GradingType gradeType;
        private double left;
        private double middle;
        private double right;
        private double scaleLeft;
        /// <summary>
        /// The scale bounds default to 0 and 100 and the color count to 3; the three thresholds
        /// start at 0.
        /// </summary>
        private double scaleRight = 100;
        private int colorCount = 3;

        public GradingType GradeType
        {
            get { return gradeType; }
            set { gradeType = value; }
        }

        public double Left
        {
            get { return left; }
            set { left = value; }
        }

        public double Middle
        {
            get { return middle; }
            set { middle = value; }
        }

        public double Right
        {
            get { return right; }
            set { right = value; }
        }

        public double ScaleLeft
        {
            get { return scaleLeft; }
            set { scaleLeft = value; }
        }

        public double ScaleRight
        {
            get { return scaleRight; }
            set { scaleRight = value; }
        }

        public int ColorCount
        {
            get { return colorCount; }
            set { colorCount = value; }
        }

        /// <summary>
        /// Sets the grade type to BooleanGrade, the thresholds to 0, 1 and 0, and the color count
        /// to 2. ScaleLeft and ScaleRight keep whatever values they had.
        /// </summary>
        public void makeBoolean()
        {
            gradeType = GradingType.BooleanGrade;
            left = 0;
            middle = 1;
            right = 0;
            colorCount = 2;
        }
    }
}
