/*
 * Serializable named filter whose name starts empty; Criteria keeps a list of these.
 */
using System;

namespace SPACommon.Objects
{
    [Serializable()]
    public class Filter
    {
        private String name = "";

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public Filter()
        {
        }
    }
}
