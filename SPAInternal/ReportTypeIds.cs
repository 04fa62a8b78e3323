/*
 * Fixed GUID strings that identify the three built-in report types, plus a lookup from each string
 * to its InternalReportType value.
 */
using System;
using System.Collections.Generic;
using SPACommon.Objects;

namespace SPAInternal
{
    public class ReportTypeIds
    {
        public ReportTypeIds()
        {
            
        }

        public static string SimpleListId = "{E0056F69-7182-4ade-9290-67CFDDE3D06C}";
        public static string MatrixId = "{0A2E54A3-FB7E-479d-BCBB-7EC8601F5CCE}";
        public static string ComparisonId = "{112F4583-51DF-418e-B1F6-073AAEC4AA4D}";

        /// <summary>
        /// Keys must match the strings above exactly, braces and letter case included, because the
        /// dictionary uses the default ordinal string comparison.
        /// </summary>
        public static Dictionary<string, InternalReportType> ReportType = new Dictionary<string, InternalReportType>()
        {
            {SimpleListId, InternalReportType.SimpleList},
            {MatrixId, InternalReportType.Matrix},
            {ComparisonId, InternalReportType.Comparison}
        };
    }
}
