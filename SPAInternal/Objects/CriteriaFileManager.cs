/*
 * Loads and saves a list of Criteria as XML, accepting both the XmlSerializer layout and an older
 * attribute-based layout that is parsed node by node. Open fills the caller's list and, on
 * success, marks the manager open, clean, and read-only when the file carries the read-only
 * attribute. Save writes the list back in the serializer layout and clears the dirty flag. Both
 * methods hold the same per-instance lock around file access, so calls on one manager do not read
 * and write the file at once.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SPACommon;
using SPACommon.Objects;
using System.Xml.Serialization;

namespace SPAInternal.Objects
{
    public class CriteriaFileManager
    {
        /// <summary>
        /// Set only by a successful Open; Save does not change it.
        /// </summary>
        private bool isFileOpen;
        private bool isReadOnly;
        /// <summary>
        /// Cleared after a successful Open and after every Save.
        /// </summary>
        public bool isDirty;

        /// <summary>
        /// Recorded at the start of Open, even when the load then fails.
        /// </summary>
        private string openCriteriaFileName = "";

        /// <summary>
        /// Per-instance, so it serializes file access only among calls on this manager, not across
        /// managers.
        /// </summary>
        private readonly object lockObject = new object();

        public CriteriaFileManager()
        {
            isFileOpen = false;
            isReadOnly = false;
        }

        public bool isOpen()
        {
            return isFileOpen;
        }

        /// <summary>
        /// Open overwrites this from the file's attribute, so a value set before a successful Open
        /// does not survive it.
        /// </summary>
        public bool IsReadOnly
        {
            get { return this.isReadOnly; }
            set { this.isReadOnly = value; }
        }

        /// <summary>
        /// Returns false on any exception and then leaves the open, dirty and read-only flags
        /// untouched. The new-format path replaces criteriaList with the deserialized list. The
        /// old-format path appends to the list the caller passed, so that list must be non-null
        /// there, or the Add throws and Open returns false.
        /// </summary>
        public bool Open(ref List<Criteria> criteriaList, string criteriaFilename)
        {
            Criteria criteria = null;
            try
            {
                openCriteriaFileName = criteriaFilename;
                bool oldFormat = false;

                try
                {
                    lock (lockObject)
                    {
                        using (TextReader textReader = new StreamReader(criteriaFilename))
                        {
                            XmlSerializer deserializer = new XmlSerializer(typeof(List<Criteria>));
                            criteriaList = (List<Criteria>)deserializer.Deserialize(textReader);
                        }
                    }
                }
                catch (System.InvalidOperationException)
                {

                    // XmlSerializer reports a root or content mismatch as
                    // InvalidOperationException, so only this type switches to the old-format
                    // parser; other errors, such as a missing file, reach the outer catch.
                    oldFormat = true;
                }

                if (oldFormat)
                {
                    lock (lockObject)
                    {
                        using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(criteriaFilename))
                        {
                            // With no resolver, DTDs and external entities named in the file are
                            // not fetched.
                            reader.XmlResolver = null;
                            while (reader.Read())
                            {
                                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                                {
                                    if (reader.Name.Equals("Criteria"))
                                    {
                                        // Each Criteria element starts a new object; the Filter,
                                        // AllFilter and Grading elements that follow write into it
                                        // until the matching end tag adds it to the list.
                                        criteria = new Criteria();
                                        criteria.Name = reader.GetAttribute("name");
                                        criteria.Description = reader.GetAttribute("description");

                                        if (reader.MoveToAttribute("criteriaId"))
                                        {
                                            criteria.CriteriaId = reader.GetAttribute("criteriaId");
                                        }
                                        else
                                        {
                                            // Files without an id get a fresh GUID, so reloading
                                            // the same old file yields different ids each time.
                                            criteria.CriteriaId = Guid.NewGuid().ToString();
                                        }

                                        // CountOnly true maps to TaskCount and false to
                                        // Percentage; when the attribute is absent, ScoreType
                                        // keeps whatever value a new Criteria has.
                                        if (reader.MoveToAttribute("CountOnly"))
                                        {
                                            // Convert.ToBoolean throws FormatException on text
                                            // other than true or false, which fails the whole
                                            // Open.
                                            bool countOnly = Convert.ToBoolean(reader.GetAttribute("CountOnly"));
                                            if (countOnly)
                                            {
                                                criteria.ScoreType = ScoreType.TaskCount;
                                            }
                                            else
                                            {
                                                criteria.ScoreType = ScoreType.Percentage;
                                            }
                                        }

                                        if (reader.MoveToAttribute("FilterId"))
                                        {
                                            criteria.FilterId = reader.GetAttribute("FilterId");
                                        }
                                        else
                                        {
                                            criteria.FilterId = Guid.NewGuid().ToString();
                                        }
                                    }
                                    else if (reader.Name.Equals("Filter"))
                                    {
                                        criteria.FilterName = reader.GetAttribute("name");
                                    }
                                    else if (reader.Name.Equals("AllFilter"))
                                    {
                                        criteria.AllFilterName = reader.GetAttribute("name");
                                    }
                                    else if (reader.Name.Equals("Grading"))
                                    {
                                        string strValue = reader.GetAttribute("type");

                                        // Enum.Parse is case-sensitive here and throws on an
                                        // unknown name, and int.Parse throws on a missing left or
                                        // middle; either failure makes Open return false.
                                        criteria.Grading = (GradingType)Enum.Parse(typeof(GradingType), strValue);

                                        strValue = reader.GetAttribute("left");
                                        criteria.LeftValue = int.Parse(strValue);
                                        strValue = reader.GetAttribute("middle");
                                        criteria.MiddleValue = int.Parse(strValue);

                                        if (reader.MoveToAttribute("scoringSource"))
                                        {
                                            strValue = reader.GetAttribute("scoringSource");
                                        }

                                        if (reader.MoveToAttribute("end"))
                                        {
                                            strValue = reader.GetAttribute("end");
                                            // end is optional; when it is absent, EndValue keeps
                                            // its previous value.
                                            criteria.EndValue = Convert.ToInt32(strValue, 10);
                                        }

                                        // A CriteriaId on Grading overrides the id taken from, or
                                        // generated for, the Criteria element.
                                        if (reader.MoveToAttribute("CriteriaId"))
                                        {
                                            criteria.CriteriaId = reader.GetAttribute("CriteriaId");
                                        }
                                    }
                                }
                                else if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                                {
                                    // Adding on the end tag means a Criteria is kept only once its
                                    // closing tag is reached.
                                    if (reader.Name.Equals("Criteria"))
                                    {
                                        // End of criteria
                                        criteriaList.Add(criteria);
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            isFileOpen = true;
            isDirty = false;
            isReadOnly = false;
            FileInfo info = new FileInfo(criteriaFilename);
            // Masks the file's attributes with the ReadOnly bit; any non-zero result marks the
            // manager read-only.
            if (((int)(info.Attributes) & (int)(FileAttributes.ReadOnly)) > 0)
            {
                isReadOnly = true;
            }
            return true;
        }

        /// <summary>
        /// Overwrites fileName in the serializer layout, so a file loaded from the old layout is
        /// upgraded on its first save. Exceptions are not caught and pass to the caller; when the
        /// method does return, it returns true.
        /// </summary>
        public bool Save(List<Criteria> criteriaList, string fileName)
        {
            TextWriter textWriter = null;
            XmlSerializer serializer;
            lock (lockObject)
            {
                using (textWriter = new StreamWriter(fileName))
                {
                    serializer = new XmlSerializer(typeof(List<Criteria>));
                    serializer.Serialize(textWriter, criteriaList);
                }
            }
            isDirty = false;
            return true;
        }
    }
}
