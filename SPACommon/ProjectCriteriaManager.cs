/*
 * Builds one fixed table of criteria field definitions when the manager is constructed. Each
 * definition pairs a CriteriaFieldType with the kind of value it takes (Double, DateTime, Boolean,
 * Integer or String) and a designation of ProjectFile or UserDefined. The constructor fills a
 * single shared list through InitializeProjectFields. Every query method then walks that same list
 * in registration order and copies the matches into a fresh list, filtering by designation, by
 * input type, by both, or by a prefix of the field type's text. The lazy CriteriaFields property
 * hands out the live list itself, so changes made through it show up in every later query.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;

namespace SPACommon
{
    /// <summary>
    /// After construction an instance holds 239 definitions: 140 UserDefined and 99 ProjectFile.
    /// Nothing here reads outside data, so the table is identical for every instance. Each instance
    /// builds its own list of newly created definition objects.
    /// </summary>
    public class ProjectCriteriaManager
    {
        /// <summary>
        /// Backing list for the whole table. It is null only until CriteriaFields is first read.
        /// The query methods read this field directly rather than through the property, so they
        /// rely on the constructor having already created it.
        /// </summary>
        private List<CriteriaFieldDefinition> criteriaFields;

        /// <summary>
        /// Returns the manager's own list, not a copy. A caller that adds, removes or clears
        /// entries through it changes what GetUserFields, GetProjectFields and the other queries
        /// return afterwards. There is no setter, so once created the list object is never
        /// replaced.
        /// </summary>
        public List<CriteriaFieldDefinition> CriteriaFields
        {
            get
            {
                // Lazy creation: the first read makes an empty list, and later reads return that
                // same instance. InitializeProjectFields depends on this, because its first
                // statement goes through this property to bring the field into existence before
                // anything is added.
                if(criteriaFields == null)
                {
                    criteriaFields = new List<CriteriaFieldDefinition>();
                }
                return criteriaFields;
            }
        }

        /// <summary>
        /// Leaves the manager fully populated, so every query works straight after construction
        /// without a separate load or initialize call.
        /// </summary>
        public ProjectCriteriaManager()
        {
            // Must run here. The query methods dereference criteriaFields directly, and without
            // this call the field would stay null until something read CriteriaFields, so the
            // first query would throw a NullReferenceException.
            InitializeProjectFields();
        }

        /// <summary>
        /// Collects every UserDefined entry in registration order. With the table built below that
        /// is 140 fields: Cost1–Cost10, Date1–Date10, Duration1–Duration10,
        /// DurationEstimated1–DurationEstimated10, Finish1–Finish10, Flag1–Flag20,
        /// Number1–Number20, OutlineCode1–OutlineCode10, Start1–Start10 and Text1–Text30.
        /// </summary>
        public List<CriteriaFieldDefinition> GetUserFields()
        {
            // A new list is built on every call, so a caller may keep, sort or alter the result
            // without touching the manager's table. The same holds for every query method below.
            List<CriteriaFieldDefinition> userFields = new List<CriteriaFieldDefinition>();

            // Iterates the field directly. If a caller has cleared the table through
            // CriteriaFields, the loop finds nothing and an empty list comes back rather than
            // null.
            foreach (CriteriaFieldDefinition field in criteriaFields)
            {
                // The designation is compared by enum value alone, so ProjectFile entries are
                // skipped whatever their input type.
                if (field.Designation == CriteriaFieldDesignation.UserDefined)
                {
                    userFields.Add(field);
                }
            }

            return userFields;
        }

        /// <summary>
        /// Both conditions must hold, so the result is the intersection of UserDefined and the
        /// given input type. Traced against the table: Double gives the 40 Cost, Duration and
        /// Number fields; DateTime the 30 Date, Finish and Start fields; Boolean the 30
        /// DurationEstimated and Flag fields; String the 40 OutlineCode and Text fields. Integer
        /// gives an empty list, because every Integer entry is ProjectFile.
        /// </summary>
        public List<CriteriaFieldDefinition> GetUserFieldsOfType(CriteriaInputType inputType)
        {
            List<CriteriaFieldDefinition> userFields = new List<CriteriaFieldDefinition>();

            foreach (CriteriaFieldDefinition field in criteriaFields)
            {
                // Because && short-circuits, the input type is only checked for UserDefined
                // entries. ProjectFile entries with a matching type, such as Cost or Duration for
                // Double, are dropped at the first test.
                if (field.Designation == CriteriaFieldDesignation.UserDefined
                    && field.InputType == inputType)
                {
                    userFields.Add(field);
                }
            }

            // Order inside the result follows the table. For Double that is Cost1 to Cost10, then
            // Duration1 to Duration10, then Number1 to Number20.
            return userFields;
        }

        /// <summary>
        /// Selects UserDefined entries whose field type, turned into text, begins with fieldType.
        /// When that text is the CriteriaFieldType member name, "Text" returns all 30 Text fields.
        /// "Text1" returns 11: Text1 and Text10 through Text19, because those names also begin with
        /// "Text1". "Duration" returns 20, because DurationEstimated1–DurationEstimated10 begin
        /// with "Duration" too.
        /// </summary>
        public List<CriteriaFieldDefinition> GetUserFieldsOfFieldType(string fieldType)
        {
            List<CriteriaFieldDefinition> findFields = new List<CriteriaFieldDefinition>();

            foreach (CriteriaFieldDefinition field in criteriaFields)
            {
                // string.StartsWith(string) compares case-sensitively under the current culture,
                // so "text" matches nothing. An empty fieldType matches every entry and returns
                // all 140 user fields. A null fieldType makes StartsWith throw
                // ArgumentNullException as soon as the first UserDefined entry is tested.
                if (field.Designation == CriteriaFieldDesignation.UserDefined
                    && field.FieldType.ToString().StartsWith(fieldType))
                {
                    // Matches keep table order, so a "Text" query lists Text1 through Text30 in
                    // numeric order rather than in string order.
                    findFields.Add(field);
                }
            }

            return findFields;
        }

        /// <summary>
        /// The ProjectFile counterpart of GetUserFields. It returns the 99 ProjectFile entries,
        /// from ACWP through WorkVariance, in registration order.
        /// </summary>
        public List<CriteriaFieldDefinition> GetProjectFields()
        {
            List<CriteriaFieldDefinition> userFields = new List<CriteriaFieldDefinition>();

            foreach (CriteriaFieldDefinition field in criteriaFields)
            {
                // Only the designation is compared and the input type is ignored, so the result
                // mixes Double, DateTime, Boolean, Integer and String fields.
                if (field.Designation == CriteriaFieldDesignation.ProjectFile)
                {
                    userFields.Add(field);
                }
            }

            // The result is empty, not null, if the table has been emptied through CriteriaFields.
            return userFields;
        }

        /// <summary>
        /// The same two-condition filter as GetUserFieldsOfType, applied to ProjectFile entries.
        /// Integer is the one input type found only on this side: it yields ConstraintType,
        /// FixedCostAccrual, OutlineLevel and Priority, in that order.
        /// </summary>
        public List<CriteriaFieldDefinition> GetProjectFieldsOfType(CriteriaInputType inputType)
        {
            List<CriteriaFieldDefinition> projectFields = new List<CriteriaFieldDefinition>();

            foreach (CriteriaFieldDefinition field in criteriaFields)
            {
                // Both tests are exact enum comparisons, so an entry is kept only when its
                // registered input type equals the requested one.
                if (field.Designation == CriteriaFieldDesignation.ProjectFile &&
                    field.InputType == inputType)
                {
                    projectFields.Add(field);
                }
            }

            return projectFields;
        }

        /// <summary>
        /// Filters on input type alone, so user and project entries come back together, interleaved
        /// in table order. For Boolean the result starts with BaselineDurationEstimated, Confirmed
        /// and Critical, then DurationEstimated1 through DurationEstimated10. Later it holds Flag1
        /// through Flag20 alongside project flags such as Milestone and Summary.
        /// </summary>
        public List<CriteriaFieldDefinition> GetFieldsOfType(CriteriaInputType inputType)
        {
            List<CriteriaFieldDefinition> allFields = new List<CriteriaFieldDefinition>();

            foreach (CriteriaFieldDefinition field in criteriaFields)
            {
                // There is no designation check here. Calling this with Integer therefore returns
                // exactly what GetProjectFieldsOfType(Integer) returns, since no UserDefined entry
                // is Integer.
                if (field.InputType == inputType)
                {
                    allFields.Add(field);
                }
            }

            return allFields;
        }

        /// <summary>
        /// Defines the whole table in one place. Each line pairs a field type with its input type
        /// and designation, and the order set here is the order every query returns. A new field
        /// needs one line here; its input type and designation decide which query methods will
        /// include it.
        /// </summary>
        private void InitializeProjectFields()
        {
            // Goes through the property rather than the field, so the list is created if it is
            // still null; otherwise the direct criteriaFields.Add calls below would throw.
            // Clearing first makes a rerun rebuild the table instead of appending a second copy of
            // every entry.
            CriteriaFields.Clear();

            // Entries run roughly alphabetically by field type. Each numbered user-defined family
            // sits as a block next to its ProjectFile namesake, for example Cost followed by Cost1
            // through Cost10.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ACWP, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualDuration, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualOvertimeCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualOvertimeWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineDuration, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            // BaselineDurationEstimated is ProjectFile, so it never appears in a "Duration" prefix
            // query even though the text appears in its name. Prefix matching only looks at the
            // start of the name, and only for UserDefined entries.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineDurationEstimated, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BCWP, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BCWS, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Confirmed, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ConstraintDate, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            // ConstraintType is one of only four Integer entries, all ProjectFile; the others are
            // FixedCostAccrual, OutlineLevel and Priority.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ConstraintType, CriteriaInputType.Integer, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Contact, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            // Ten UserDefined Double slots. A "Cost" prefix query returns just these 10, because
            // the ProjectFile Cost and CostVariance are excluded by designation. "Cost1" returns 2
            // of them: Cost1 and Cost10.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost1, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost2, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost3, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost4, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost5, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost6, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost7, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost8, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost9, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost10, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.CostVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Created, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Critical, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.CV, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            // Date1 to Date10 are UserDefined DateTime slots. Together with Finish1–Finish10 and
            // Start1–Start10 they make up the 30 results of GetUserFieldsOfType(DateTime).
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date1, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date2, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date3, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date4, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date5, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date6, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date7, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date8, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date9, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date10, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Deadline, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            // Duration1 to Duration10 are Double while the following DurationEstimated block is
            // Boolean, yet both begin with "Duration". GetUserFieldsOfFieldType("Duration")
            // therefore returns all 20, mixing two input types; combine the result with an
            // input-type check when only one kind is wanted.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration1, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration2, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration3, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration4, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration5, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration6, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration7, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration8, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration9, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration10, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            // A "DurationEstimated" prefix returns only these 10 Boolean slots, whereas the
            // shorter "Duration" also pulls in the Double block above.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated1, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated2, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated3, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated4, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated5, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated6, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated7, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated8, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated9, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated10, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.EarlyFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.EarlyStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.EffortDriven, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Estimated, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            // Finish1 to Finish10 sit between Finish and FinishSlack. Because the designation is
            // checked first, a "Finish" prefix yields only these 10, not Finish, FinishSlack or
            // FinishVariance.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish1, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish2, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish3, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish4, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish5, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish6, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish7, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish8, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish9, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish10, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.FinishSlack, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.FinishVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.FixedCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.FixedCostAccrual, CriteriaInputType.Integer, CriteriaFieldDesignation.ProjectFile));
            // Twenty UserDefined Boolean flags, the largest Boolean block. As a prefix, "Flag1"
            // matches 11 of them (Flag1 and Flag10–Flag19), while "Flag2" matches 2 (Flag2 and
            // Flag20).
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag1, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag2, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag3, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag4, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag5, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag6, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag7, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag8, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag9, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag10, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag11, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag12, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag13, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag14, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag15, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag16, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag17, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag18, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag19, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag20, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.FreeSlack, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.GroupBySummary, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Hyperlink, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.HyperlinkAddress, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.HyperlinkHREF, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.HyperlinkSubAddress, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            // ID and UniqueID are registered with the String input type, so they are returned by
            // String queries and not by Integer ones.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ID, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.IgnoreResourceCalendar, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LateFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LateStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LevelIndividualAssignments, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LevelingCanSplit, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LevelingDelay, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LinkedFields, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Marked, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Milestone, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Name, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Notes, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            // Twenty UserDefined Double slots. With Cost1–Cost10 and Duration1–Duration10 they
            // give GetUserFieldsOfType(Double) its 40 results. "Number1" matches 11 of them, and
            // "Number2" matches Number2 and Number20.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number1, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number2, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number3, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number4, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number5, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number6, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number7, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number8, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number9, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number10, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number11, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number12, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number13, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number14, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number15, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number16, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number17, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number18, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number19, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number20, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined));
            // OutlineLevel is placed before the OutlineCode block, so the table is not strictly
            // alphabetical, and every query result keeps this placement.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineLevel, CriteriaInputType.Integer, CriteriaFieldDesignation.ProjectFile));
            // OutlineCode1 to OutlineCode10 are UserDefined String slots. An "Outline" prefix
            // returns only these 10, since OutlineLevel and OutlineNumber are ProjectFile.
            // "OutlineCode1" matches OutlineCode1 and OutlineCode10.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode1, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode2, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode3, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode4, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode5, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode6, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode7, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode8, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode9, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode10, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineNumber, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Overallocated, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OvertimeCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OvertimeWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Predecessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.PreleveledFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.PreleveledStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Priority, CriteriaInputType.Integer, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Project, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Recurring, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RegularWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingDuration, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingOvertimeCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingOvertimeWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ResourceGroup, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ResourceInitials, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ResourceNames, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ResponsePending, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Resume, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Rollup, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            // Start1 to Start10 are the last UserDefined DateTime block. A "Start" prefix query
            // returns just these 10 and leaves out the ProjectFile Start, StartSlack and
            // StartVariance.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start1, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start2, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start3, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start4, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start5, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start6, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start7, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start8, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start9, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start10, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.StartSlack, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.StartVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Stop, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Subproject, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.SubprojectReadOnly, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Successors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Summary, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.SV, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.TeamStatusPending, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            // Thirty UserDefined String slots, the largest block in the table. With
            // OutlineCode1–OutlineCode10 they form the 40 results of GetUserFieldsOfType(String).
            // Under prefix matching, "Text2" returns 11 (Text2 and Text20–Text29) and "Text3"
            // returns 2 (Text3 and Text30).
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text1, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text2, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text3, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text4, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text5, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text6, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text7, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text8, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text9, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text10, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text11, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text12, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text13, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text14, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text15, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text16, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text17, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text18, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text19, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text20, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text21, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text22, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text23, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text24, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text25, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text26, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text27, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text28, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text29, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text30, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined));
            // From here to the end every entry is ProjectFile; Text30 above is the final
            // UserDefined entry.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.TotalSlack, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.UniqueID, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.UniqueIDPredecessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.UniqueIDSuccessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.UpdateNeeded, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.VAC, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.WBS, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.WBSPredecessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.WBSSuccessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Work, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
            // WorkVariance is the last entry, so it is also the last element returned by
            // GetProjectFields and by GetFieldsOfType(Double).
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.WorkVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile));
        }
    }
}
