/*
 * Stores the scores for one report cell, located by its row and column numbers. Score maps a key
 * to a single score, FullScoresByProject maps a project key to a list of scores, and Criteria is
 * kept beside them.
 */
using System.Xml.Serialization;

using SPACommon;

namespace SPACommon.Objects
{
    [System.Serializable()]
    public class ReportOutputItem
    {
        private SerializableDictionary<string, System.Collections.Generic.List<Score>> fullScoresByProject;

        public int RowNumber { get; set; }
        public int ColumnNumber { get; set; }
        public SerializableDictionary<string, Score> Score { get; set; }

        public SerializableDictionary<string, System.Collections.Generic.List<Score>> FullScoresByProject
        {
            get
            {
                // Created on first read, so callers can add entries without a null check; even
                // after a null is assigned, the next read returns a new empty dictionary.
                if (this.fullScoresByProject == null)
                {
                    this.fullScoresByProject = new SerializableDictionary<string, System.Collections.Generic.List<Score>>();
                }

                return this.fullScoresByProject;
            }
            set { this.fullScoresByProject = value; }
        }
        public Criteria Criteria { get; set; } 
    }
}
