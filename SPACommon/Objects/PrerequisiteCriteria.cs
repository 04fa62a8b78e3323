/*
 * Describes one prerequisite check through a filter id, a boolean IsEqual flag and a scorecard
 * color.
 */
using System;
using System.Xml.Serialization;

namespace SPACommon.Objects
{
    [Serializable]
    public class PrerequisiteCriteriaItem
    {
        /// <summary>
        /// FilterId stays null until it is set, while IsEqual starts false and the color starts at
        /// its enum default.
        /// </summary>
        private String filterId = null;
        private Boolean isEqual;
        private ScorecardColors scoreCardColor;

        public PrerequisiteCriteriaItem()
        {}

        public String FilterId
        {
            get { return filterId; }
            set { filterId = value; }
        }

        public Boolean IsEqual
        {
            get { return isEqual; }
            set { isEqual = value; }
        }

        public ScorecardColors ScoreCardColor
        {
            get { return scoreCardColor; }
            set { scoreCardColor = value; }
        }

    }
}
