/*
 * Wraps an ISPACriteria so its method results (name, author, description, version, id and inputs)
 * can be read as properties. Each property calls the wrapped object again on every read, and
 * nothing is cached here.
 */
using System;
using System.Collections.Generic;
using SPACommon;

namespace SPAInternal
{
    public class SPACriteriaWrapper
    {
        private ISPACriteria spaCriteria;

        /// <summary>
        /// The argument is stored without a null check, so a null criteria only fails when a
        /// property is first read.
        /// </summary>
        public SPACriteriaWrapper(ISPACriteria spaCriteria)
        {
            this.spaCriteria = spaCriteria;
        }

        public ISPACriteria SPACriteria
        {
            get
            {
                return spaCriteria;
            }
        }
        public string CriteriaName
        {
            get
            {
                return spaCriteria.CriteriaName();
            }
        }
        public string Author
        {
            get
            {
                return spaCriteria.Author();
            }
        }
        public string Description
        {
            get
            {
                return spaCriteria.Description();
            }
        }
        public string Version
        {
            get
            {
                return spaCriteria.Version();
            }
        }
        public string id
        {
            get
            {
                return spaCriteria.id();
            }
        }
        public bool HasInputs
        {
            get
            {
                return spaCriteria.HasInputs();
            }
        }
        /// <summary>
        /// Despite the Get prefix this is a property, and each read calls GetInputs() on the
        /// wrapped criteria again.
        /// </summary>
        public List<SPACommon.CriteriaInput> GetInputs
        {
            get
            {
                return spaCriteria.GetInputs();
            }
        }
    }
}
