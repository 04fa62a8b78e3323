using System;
using System.Collections.Generic;
using SPACommon;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace SPAInternal
{
    /// <summary>
    /// A resource of a Microsoft Project task: each member is read from the same-named field of the MS Project resource.
    /// </summary>
    public class ProjectResource : IResource
    {
        /// <summary>
        /// Indexed by the integer that ParseProjectInt reads from AccrueAt: 0 Unknown, 1 Start, 2
        /// End, 3 Prorated. Reordering changes every mapping. A value outside 0 to 3 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static readonly AccrueAt[] AccrueAtValues = { AccrueAt.Unknown, AccrueAt.Start, AccrueAt.End, AccrueAt.Prorated };

        /// <summary>
        /// Set only by Convert. An instance made with the parameterless constructor has no
        /// resource, and every member then throws NullReferenceException. Nothing is cached: each
        /// member reads the COM object anew, so two reads can differ if the project changed in
        /// between.
        /// </summary>
        private MSProject.Resource resource;

        /// <summary>
        /// Convert casts without checking the type, so call CanConvert first. A non-Resource
        /// argument throws InvalidCastException.
        /// </summary>
        public bool CanConvert(object o)
        {
            return o is MSProject.Resource;
        }

        /// <summary>
        /// Acts as a factory: returns a new wrapper and leaves this instance unchanged.
        /// </summary>
        public IResource Convert(object o)
        {
            return new ProjectResource { resource = (MSProject.Resource)o };
        }

        /// <summary>
        /// Builds a new list on every read, with one new wrapper per pay rate in the order
        /// resource.PayRates enumerates them. An empty collection yields an empty list, never null.
        /// </summary>
        public List<IPayRate> PayRates
        {
            get
            {
                List<IPayRate> payRates = new List<IPayRate>();
                foreach (MSProject.PayRate payRate in resource.PayRates)
                {
                    payRates.Add(new ProjectPayRate().Convert(payRate));
                }
                return payRates;
            }
        }

        public AccrueAt AccrueAt
        {
            // A value that ParseProjectInt turns into 3 yields Prorated; one that becomes 0 yields
            // Unknown.
            get { return AccrueAtValues[ProjectUtils.ParseProjectInt(resource.AccrueAt)]; }
        }

        /// <summary>
        /// Numeric members go through ParseProjectDouble, dates through ParseProjectDate and flags
        /// through ParseProjectBool. String members return the COM value without any parsing.
        /// </summary>
        public double ActualCost
        {
            get { return ProjectUtils.ParseProjectDouble(resource.ActualCost); }
        }

        public double ActualOvertimeCost
        {
            get { return ProjectUtils.ParseProjectDouble(resource.ActualOvertimeCost); }
        }

        public double ActualOvertimeWork
        {
            get { return ProjectUtils.ParseProjectDouble(resource.ActualOvertimeWork); }
        }

        public double ActualWork
        {
            get { return ProjectUtils.ParseProjectDouble(resource.ActualWork); }
        }

        public double ACWP
        {
            get { return ProjectUtils.ParseProjectDouble(resource.ACWP); }
        }

        public DateTime AvailableFrom
        {
            get { return ProjectUtils.ParseProjectDate(resource.AvailableFrom); }
        }

        public DateTime AvailableTo
        {
            get { return ProjectUtils.ParseProjectDate(resource.AvailableTo); }
        }

        public double BaselineCost
        {
            get { return ProjectUtils.ParseProjectDouble(resource.BaselineCost); }
        }

        public double BaselineWork
        {
            get { return ProjectUtils.ParseProjectDouble(resource.BaselineWork); }
        }

        public double BCWP
        {
            get { return ProjectUtils.ParseProjectDouble(resource.BCWP); }
        }

        public double BCWS
        {
            get { return ProjectUtils.ParseProjectDouble(resource.BCWS); }
        }

        public bool CanLevel
        {
            get { return ProjectUtils.ParseProjectBool(resource.CanLevel); }
        }

        public string Code
        {
            get { return resource.Code; }
        }

        public bool Confirmed
        {
            get { return ProjectUtils.ParseProjectBool(resource.Confirmed); }
        }

        public double Cost
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost); }
        }

        /// <summary>
        /// Cost1 to Cost10 each go through ParseProjectDouble. Members are in alphabetical order,
        /// so Cost10 sits between Cost1 and Cost2. The other numbered groups follow the same order,
        /// which matters when adding one.
        /// </summary>
        public double Cost1
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost1); }
        }

        public double Cost10
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost10); }
        }

        public double Cost2
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost2); }
        }

        public double Cost3
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost3); }
        }

        public double Cost4
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost4); }
        }

        public double Cost5
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost5); }
        }

        public double Cost6
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost6); }
        }

        public double Cost7
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost7); }
        }

        public double Cost8
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost8); }
        }

        public double Cost9
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Cost9); }
        }

        public double CostPerUse
        {
            get { return ProjectUtils.ParseProjectDouble(resource.CostPerUse); }
        }

        public double CostVariance
        {
            get { return ProjectUtils.ParseProjectDouble(resource.CostVariance); }
        }

        public double CV
        {
            get { return ProjectUtils.ParseProjectDouble(resource.CV); }
        }

        /// <summary>
        /// Date1 to Date10 map by number to the same-named fields, each through ParseProjectDate.
        /// </summary>
        public DateTime Date1
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date1); }
        }

        public DateTime Date10
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date10); }
        }

        public DateTime Date2
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date2); }
        }

        public DateTime Date3
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date3); }
        }

        public DateTime Date4
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date4); }
        }

        public DateTime Date5
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date5); }
        }

        public DateTime Date6
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date6); }
        }

        public DateTime Date7
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date7); }
        }

        public DateTime Date8
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date8); }
        }

        public DateTime Date9
        {
            get { return ProjectUtils.ParseProjectDate(resource.Date9); }
        }

        /// <summary>
        /// Duration1 to Duration10 become doubles through ParseProjectDouble, not dates or time
        /// spans.
        /// </summary>
        public double Duration1
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration1); }
        }

        public double Duration10
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration10); }
        }

        public double Duration2
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration2); }
        }

        public double Duration3
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration3); }
        }

        public double Duration4
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration4); }
        }

        public double Duration5
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration5); }
        }

        public double Duration6
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration6); }
        }

        public double Duration7
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration7); }
        }

        public double Duration8
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration8); }
        }

        public double Duration9
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Duration9); }
        }

        public string EMailAddress
        {
            get { return resource.EMailAddress; }
        }

        /// <summary>
        /// Finish1 to Finish10 go through ParseProjectDate, like Start1 to Start10 further down.
        /// </summary>
        public DateTime Finish1
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish1); }
        }

        public DateTime Finish10
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish10); }
        }

        public DateTime Finish2
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish2); }
        }

        public DateTime Finish3
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish3); }
        }

        public DateTime Finish4
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish4); }
        }

        public DateTime Finish5
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish5); }
        }

        public DateTime Finish6
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish6); }
        }

        public DateTime Finish7
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish7); }
        }

        public DateTime Finish8
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish8); }
        }

        public DateTime Finish9
        {
            get { return ProjectUtils.ParseProjectDate(resource.Finish9); }
        }

        /// <summary>
        /// Flag1 to Flag20 go through ParseProjectBool. Because of the alphabetical order, Flag11
        /// to Flag19 sit between Flag10 and Flag2.
        /// </summary>
        public bool Flag1
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag1); }
        }

        public bool Flag10
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag10); }
        }

        public bool Flag11
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag11); }
        }

        public bool Flag12
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag12); }
        }

        public bool Flag13
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag13); }
        }

        public bool Flag14
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag14); }
        }

        public bool Flag15
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag15); }
        }

        public bool Flag16
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag16); }
        }

        public bool Flag17
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag17); }
        }

        public bool Flag18
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag18); }
        }

        public bool Flag19
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag19); }
        }

        public bool Flag2
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag2); }
        }

        public bool Flag20
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag20); }
        }

        public bool Flag3
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag3); }
        }

        public bool Flag4
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag4); }
        }

        public bool Flag5
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag5); }
        }

        public bool Flag6
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag6); }
        }

        public bool Flag7
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag7); }
        }

        public bool Flag8
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag8); }
        }

        public bool Flag9
        {
            get { return ProjectUtils.ParseProjectBool(resource.Flag9); }
        }

        public string Group
        {
            get { return resource.Group; }
        }

        public bool GroupBySummary
        {
            get { return ProjectUtils.ParseProjectBool(resource.GroupBySummary); }
        }

        /// <summary>
        /// The four hyperlink members pass the COM strings through unchanged.
        /// </summary>
        public string Hyperlink
        {
            get { return resource.Hyperlink; }
        }

        public string HyperlinkAddress
        {
            get { return resource.HyperlinkAddress; }
        }

        public string HyperlinkHREF
        {
            get { return resource.HyperlinkHREF; }
        }

        public string HyperlinkSubAddress
        {
            get { return resource.HyperlinkSubAddress; }
        }

        public string Initials
        {
            get { return resource.Initials; }
        }

        public string MaterialLabel
        {
            get { return resource.MaterialLabel; }
        }

        public double MaxUnits
        {
            get { return ProjectUtils.ParseProjectDouble(resource.MaxUnits); }
        }

        public string Name
        {
            get { return resource.Name; }
        }

        public string Notes
        {
            get { return resource.Notes; }
        }

        /// <summary>
        /// Number1 to Number20 each go through ParseProjectDouble. Number11 to Number19 come before
        /// Number2 in the alphabetical order.
        /// </summary>
        public double Number1
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number1); }
        }

        public double Number10
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number10); }
        }

        public double Number11
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number11); }
        }

        public double Number12
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number12); }
        }

        public double Number13
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number13); }
        }

        public double Number14
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number14); }
        }

        public double Number15
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number15); }
        }

        public double Number16
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number16); }
        }

        public double Number17
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number17); }
        }

        public double Number18
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number18); }
        }

        public double Number19
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number19); }
        }

        public double Number2
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number2); }
        }

        public double Number20
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number20); }
        }

        public double Number3
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number3); }
        }

        public double Number4
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number4); }
        }

        public double Number5
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number5); }
        }

        public double Number6
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number6); }
        }

        public double Number7
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number7); }
        }

        public double Number8
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number8); }
        }

        public double Number9
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Number9); }
        }

        /// <summary>
        /// Outline codes stay strings and are not parsed, unlike the numbered Cost and Number
        /// fields.
        /// </summary>
        public string OutlineCode1
        {
            get { return resource.OutlineCode1; }
        }

        public string OutlineCode10
        {
            get { return resource.OutlineCode10; }
        }

        public string OutlineCode2
        {
            get { return resource.OutlineCode2; }
        }

        public string OutlineCode3
        {
            get { return resource.OutlineCode3; }
        }

        public string OutlineCode4
        {
            get { return resource.OutlineCode4; }
        }

        public string OutlineCode5
        {
            get { return resource.OutlineCode5; }
        }

        public string OutlineCode6
        {
            get { return resource.OutlineCode6; }
        }

        public string OutlineCode7
        {
            get { return resource.OutlineCode7; }
        }

        public string OutlineCode8
        {
            get { return resource.OutlineCode8; }
        }

        public string OutlineCode9
        {
            get { return resource.OutlineCode9; }
        }

        public bool Overallocated
        {
            get { return ProjectUtils.ParseProjectBool(resource.Overallocated); }
        }

        public double OvertimeCost
        {
            get { return ProjectUtils.ParseProjectDouble(resource.OvertimeCost); }
        }

        public double OvertimeRate
        {
            get { return ProjectUtils.ParseProjectDouble(resource.OvertimeRate); }
        }

        public double OvertimeWork
        {
            get { return ProjectUtils.ParseProjectDouble(resource.OvertimeWork); }
        }

        public double PeakUnits
        {
            get { return ProjectUtils.ParseProjectDouble(resource.PeakUnits); }
        }

        public double PercentWorkComplete
        {
            get { return ProjectUtils.ParseProjectDouble(resource.PercentWorkComplete); }
        }

        public double RegularWork
        {
            get { return ProjectUtils.ParseProjectDouble(resource.RegularWork); }
        }

        public double RemainingCost
        {
            get { return ProjectUtils.ParseProjectDouble(resource.RemainingCost); }
        }

        public double RemainingOvertimeCost
        {
            get { return ProjectUtils.ParseProjectDouble(resource.RemainingOvertimeCost); }
        }

        public double RemainingOvertimeWork
        {
            get { return ProjectUtils.ParseProjectDouble(resource.RemainingOvertimeWork); }
        }

        public double RemainingWork
        {
            get { return ProjectUtils.ParseProjectDouble(resource.RemainingWork); }
        }

        public bool ResponsePending
        {
            get { return ProjectUtils.ParseProjectBool(resource.ResponsePending); }
        }

        public double StandardRate
        {
            get { return ProjectUtils.ParseProjectDouble(resource.StandardRate); }
        }

        public DateTime Start1
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start1); }
        }

        public DateTime Start10
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start10); }
        }

        public DateTime Start2
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start2); }
        }

        public DateTime Start3
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start3); }
        }

        public DateTime Start4
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start4); }
        }

        public DateTime Start5
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start5); }
        }

        public DateTime Start6
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start6); }
        }

        public DateTime Start7
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start7); }
        }

        public DateTime Start8
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start8); }
        }

        public DateTime Start9
        {
            get { return ProjectUtils.ParseProjectDate(resource.Start9); }
        }

        /// <summary>
        /// SV is returned as the COM string without parsing, unlike CV, which goes through
        /// ParseProjectDouble. VAC below is handled the same way as SV.
        /// </summary>
        public string SV
        {
            get { return resource.SV; }
        }

        public bool TeamStatusPending
        {
            get { return ProjectUtils.ParseProjectBool(resource.TeamStatusPending); }
        }

        /// <summary>
        /// Text1 to Text30 pass through as strings. At 30 members, this is the largest numbered
        /// group here.
        /// </summary>
        public string Text1
        {
            get { return resource.Text1; }
        }

        public string Text10
        {
            get { return resource.Text10; }
        }

        public string Text11
        {
            get { return resource.Text11; }
        }

        public string Text12
        {
            get { return resource.Text12; }
        }

        public string Text13
        {
            get { return resource.Text13; }
        }

        public string Text14
        {
            get { return resource.Text14; }
        }

        public string Text15
        {
            get { return resource.Text15; }
        }

        public string Text16
        {
            get { return resource.Text16; }
        }

        public string Text17
        {
            get { return resource.Text17; }
        }

        public string Text18
        {
            get { return resource.Text18; }
        }

        public string Text19
        {
            get { return resource.Text19; }
        }

        public string Text2
        {
            get { return resource.Text2; }
        }

        public string Text20
        {
            get { return resource.Text20; }
        }

        public string Text21
        {
            get { return resource.Text21; }
        }

        public string Text22
        {
            get { return resource.Text22; }
        }

        public string Text23
        {
            get { return resource.Text23; }
        }

        public string Text24
        {
            get { return resource.Text24; }
        }

        public string Text25
        {
            get { return resource.Text25; }
        }

        public string Text26
        {
            get { return resource.Text26; }
        }

        public string Text27
        {
            get { return resource.Text27; }
        }

        public string Text28
        {
            get { return resource.Text28; }
        }

        public string Text29
        {
            get { return resource.Text29; }
        }

        public string Text3
        {
            get { return resource.Text3; }
        }

        public string Text30
        {
            get { return resource.Text30; }
        }

        public string Text4
        {
            get { return resource.Text4; }
        }

        public string Text5
        {
            get { return resource.Text5; }
        }

        public string Text6
        {
            get { return resource.Text6; }
        }

        public string Text7
        {
            get { return resource.Text7; }
        }

        public string Text8
        {
            get { return resource.Text8; }
        }

        public string Text9
        {
            get { return resource.Text9; }
        }

        /// <summary>
        /// UniqueID is returned without parsing. Callers that need a number must convert it
        /// themselves.
        /// </summary>
        public string UniqueID
        {
            get { return resource.UniqueID; }
        }

        public bool UpdateNeeded
        {
            get { return ProjectUtils.ParseProjectBool(resource.UpdateNeeded); }
        }

        public string VAC
        {
            get { return resource.VAC; }
        }

        public double Work
        {
            get { return ProjectUtils.ParseProjectDouble(resource.Work); }
        }

        public double WorkVariance
        {
            get { return ProjectUtils.ParseProjectDouble(resource.WorkVariance); }
        }
    }

    /// <summary>
    /// A row of a Microsoft Project resource's cost rate table.
    /// </summary>
    public class ProjectPayRate : IPayRate
    {
        /// <summary>
        /// Set only by Convert. An instance from the parameterless constructor has no pay rate, and
        /// each member then throws NullReferenceException.
        /// </summary>
        private MSProject.PayRate payRate;

        public bool CanConvert(object o)
        {
            return o is MSProject.PayRate;
        }

        /// <summary>
        /// Casts without checking the type, so call CanConvert first. Returns a new wrapper and
        /// leaves this one unchanged.
        /// </summary>
        public IPayRate Convert(object o)
        {
            return new ProjectPayRate { payRate = (MSProject.PayRate)o };
        }

        public double StandardRate
        {
            get { return ProjectUtils.ParseProjectDouble(payRate.StandardRate); }
        }

        public double OvertimeRate
        {
            get { return ProjectUtils.ParseProjectDouble(payRate.OvertimeRate); }
        }

        public DateTime EffectiveDate
        {
            // Read through ParseProjectDate on every access, like the rates; nothing is cached.
            get { return ProjectUtils.ParseProjectDate(payRate.EffectiveDate); }
        }

        public double CostPerUse
        {
            get { return ProjectUtils.ParseProjectDouble(payRate.CostPerUse); }
        }
    }
}
