/*
 * Holds the settings of one scoring criterion: its name, grading direction, threshold values,
 * score type, scale range, filter id, and lists of filters, inputs and prerequisites. A new
 * instance starts with fixed default thresholds and a freshly generated filter id, and the copy
 * constructor duplicates another instance field by field. Equality compares only the scalar
 * scoring settings, and the == and != operators go through Equals after handling null and
 * identical references.
 */
using System;
using System.Collections.Generic;

namespace SPACommon.Objects
{
    [Serializable()]
    public class Criteria
    {
        public enum FilterType
        {
            Subset,
            All
        }

        public const int UNIT_PERCENT = 0;
        public const string DefaultFilterName = "SPA: Effort Tasks";

        #region public members
        private String name = "";
        private String description = "";
        private double leftValue;
        private double middleValue;
        private double endValue;
        private GradingType grading;
        private ScoringSource scoringSource;
        private String criteriaId; // Don't need GUID
        private string filterId;
        private List<PrerequisiteCriteriaItem> prerequisiteCriteria;
        private ScoreType scoreType;
        private int scoreColorCount;
        private double scaleLeft;
        private double scaleRight;

        private List<Filter> filters;
        private List<CriteriaInput> criteriaInputs;

        private bool countOnly;

        public string FilterName;
        public string AllFilterName;
        #endregion
        #region constructors
        /// <summary>
        /// Defaults give thresholds of 25 and 75 on a 0 to 100 percentage scale with three score
        /// colors. endValue stays at its default of 0, and each new instance gets its own newly
        /// generated Guid string as its filter id.
        /// </summary>
        public Criteria()
        {
            grading = GradingType.HigherIsBetter;
            this.leftValue = 25;
            this.middleValue = 75;
            scoringSource = ScoringSource.BelrovelLibrary;
            criteriaId = "";
            filterId = Guid.NewGuid().ToString();
            prerequisiteCriteria = new List<PrerequisiteCriteriaItem>();
            scoreColorCount = 3;
            scoreType = ScoreType.Percentage;
            scaleLeft = 0;
            scaleRight = 100;
            countOnly = false;
        }

        /// <summary>
        /// Each of the three lists is a new List holding the same element references as the source,
        /// so adding to or removing from the copy's lists leaves the source's lists alone, but the
        /// elements themselves are shared. filterId is copied rather than regenerated, so the copy
        /// keeps the source's filter id.
        /// </summary>
        public Criteria(Criteria x)
        {
            this.Name = x.Name;
            this.Description = x.Description;
            this.FilterName = x.FilterName;
            this.AllFilterName = x.AllFilterName;
            this.grading = x.grading;
            this.leftValue = x.leftValue;
            this.middleValue = x.middleValue;
            this.endValue = x.endValue;
            this.scoringSource = x.scoringSource;
            this.criteriaId = x.criteriaId;
            this.filterId = x.filterId;
            this.prerequisiteCriteria = new List<PrerequisiteCriteriaItem>(x.prerequisiteCriteria);
            // Filters and CriteriaInputs are read through their properties, which create empty
            // lists on a source whose lists were never set.
            this.filters = new List<Filter>(x.Filters);
            this.criteriaInputs = new List<CriteriaInput>(x.CriteriaInputs);
            this.scoreColorCount = x.scoreColorCount;
            this.scoreType = x.scoreType;
            this.scaleLeft = x.scaleLeft;
            this.scaleRight = x.scaleRight;
            this.countOnly = x.countOnly;
        }
        #endregion
        #region properties
        /// <summary>
        /// The list is created on first read, including after null was assigned, so this getter
        /// never returns null.
        /// </summary>
        public List<CriteriaInput> CriteriaInputs
        {
            get
            {
                if (criteriaInputs == null)
                {
                    criteriaInputs = new List<CriteriaInput>();
                }
                return criteriaInputs;
            }
            set
            {
                criteriaInputs = value;
            }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        public String Description
        {
            get { return description; }
            set { description = value; }
        }
        public GradingType Grading
        {
            get { return grading; }
            set { grading = value; }
        }
        /// <summary>
        /// Assigning true switches ScoreType to TaskCount. Assigning false changes neither field.
        /// </summary>
        public bool CountOnly
        {
            // HACK: cant have a task count with two different scoring types...
            get
            {
                return countOnly;
            }
            set
            {
                if (value)
                {
                    countOnly = false;
                    scoreType = ScoreType.TaskCount;
                }
            }
        }
        public String CriteriaId
        {
            get { return criteriaId; }
            set { criteriaId = value; }
        }

        public string FilterId
        {
            get { return filterId; }
            set { filterId = value; }
        }
        public ScoringSource ScoringSource
        {
            get { return scoringSource; }
            set { scoringSource = value; }
        }
        public ScoreType ScoreType
        {
            get { return scoreType; }
            set { scoreType = value; }
        }
        public List<PrerequisiteCriteriaItem> PrerequisiteCriteria
        {
            get { return prerequisiteCriteria; }
            set { prerequisiteCriteria = value; }
        }
        public int ScoreColorCount
        {
            get { return scoreColorCount; }
            set { scoreColorCount = value; }
        }
        /// <summary>
        /// This list has no setter and is created on first access, so callers change the filters by
        /// editing the returned list.
        /// </summary>
        public List<Filter> Filters
        {
            get
            {
                if (filters == null)
                {
                    filters = new List<Filter>();
                }
                return filters;
            }
        }
        public double LeftValue
        {
            get { return this.leftValue; }
            set { this.leftValue = value; }
        }
        public double MiddleValue
        {
            get { return this.middleValue; }
            set { this.middleValue = value; }
        }

        public double EndValue
        {
            get { return this.endValue; }
            set { this.endValue = value; }
        }
        public double ScaleLeft
        {
            get { return this.scaleLeft; }
            set { this.scaleLeft = value; }
        }
        public double ScaleRight
        {
            get { return this.scaleRight; }
            set { this.scaleRight = value; }
        }
        #endregion
        /// <summary>
        /// Only name, description, the three threshold values, grading, scoring source, criteria
        /// id, score type, color count and both scale ends are compared. Filter id, filters,
        /// inputs, prerequisites, the two filter name fields and countOnly play no part, so two
        /// criteria that differ only in those count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Criteria)
            {
                Criteria c = obj as Criteria;
                if (c.name.Equals(name) && c.description.Equals(description) &&
                    c.leftValue.Equals(leftValue) && c.middleValue.Equals(middleValue) &&
                    c.endValue.Equals(endValue) && c.grading.Equals(grading) &&
                    c.scoringSource.Equals(scoringSource) && c.criteriaId.Equals(criteriaId) &&
                    c.scoreType.Equals(scoreType) && c.scoreColorCount.Equals(scoreColorCount) &&
                    c.scaleLeft.Equals(scaleLeft) && c.scaleRight.Equals(scaleRight))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Casting to object before the null checks keeps the comparison from calling this operator
        /// again recursively.
        /// </summary>
        public static bool operator ==(Criteria c1, Criteria c2)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(c1, c2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)c1 == null) || ((object)c2 == null))
            {
                return false;
            }
            return c1.Equals(c2);
        }

        /// <summary>
        /// Defined as the negation of ==, so it has the same null handling, where two nulls are
        /// equal and a single null is not.
        /// </summary>
        public static bool operator !=(Criteria c1, Criteria c2)
        {
            return !(c1 == c2);

        }
    }
}
