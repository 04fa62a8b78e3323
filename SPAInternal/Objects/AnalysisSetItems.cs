/*
 * Wraps the list of analysis sets; the getter creates an empty list on first read, so callers and
 * deserializers never see null unless null is assigned.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace SPAInternal.Objects
{
    public class AnalysisSetItems
    {
        private List<AnalysisSetItem> analysisSetItems;

        public List<AnalysisSetItem> AnalysisSets
        {
            get
            {
                if (analysisSetItems == null)
                {
                    analysisSetItems = new List<AnalysisSetItem>();
                }
                return analysisSetItems;
            }
            set { analysisSetItems = value; }
        }
    }
}
