/*
 * A report set in the set tree: a list of ReportItem entries with a name, a description and an id,
 * whose kind is always ReportSet. The id becomes a new GUID string the first time it is read while
 * empty, and the icon path depends on Singleton.
 */
using System;
using System.Collections.Generic;

namespace SPAInternal.Objects
{
    public class ReportSetItem : SetBase
    {
        List<ReportItem> reportItems = null;
        string name;
        string description;
        string id;

        public List<ReportItem> ReportItems
        {
            get
            {
                if (reportItems == null)
                {
                    reportItems = new List<ReportItem>();
                }
                return reportItems;
            }

        }

        #region ISet Members
        public override string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public override string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public override string Id
        {
            get
            {
                // Once generated, the GUID is kept, so later reads return the same id. Assigning
                // null or an empty string makes the next read generate a new one.
                if (String.IsNullOrEmpty(id))
                {
                    id = System.Guid.NewGuid().ToString();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        public override bool Singleton { get; set; }

        public override bool TopMost { get; set; }

        public override string ImageName
        {
            get
            {
                if (!this.Singleton)
                {
                    return "/assets/images/005-folder_doc.gif";
                }
                else
                {
                    return "/assets/images/055-doc_report.gif";
                }
            }
        }

        public override SetItemType SetType
        {
            get
            {
                return SetItemType.ReportSet;
            }
        }

        public override SetBase Clone()
        {
            // MemberwiseClone is shallow: the copy shares the ReportItems list if it already
            // exists and keeps the same id. Both objects therefore report the same Id, unless id
            // was still empty, in which case each generates its own.
            return (SetBase)MemberwiseClone();
        }


        #endregion
    }
}
