/*
 * Plain settable record pairing a criteria set name with its file and an enabled flag.
 */
using SPAInternal.Objects;

namespace SPAInternal.Objects
{
    public class CriteriaSetItem 
    {

        public string CriteriaSetName { get; set; }
        public string CriteriaFile { get; set; }
        public bool Enabled { get; set; }
    }
}
