using System;
using System.Xml.Serialization;

namespace SPAInternal.Objects
{
    /// <summary>
    /// Base of the project and report sets shown in the set tree.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ProjectSetItem))]
    [XmlInclude(typeof(ReportSetItem))]
    public abstract class SetBase : ISet
    {
        public abstract string Name { get; set; }

        public abstract string Description { get; set; }

        public abstract string Id { get; set; }

        public abstract bool Singleton { get; set; }

        public abstract bool TopMost { get; set; }

        public abstract SetItemType SetType { get; }

        public abstract string ImageName { get; }

        /// <summary>
        /// Returns SetBase so a set held through the base type can be copied without knowing
        /// whether it is a project or report set.
        /// </summary>
        public abstract SetBase Clone();
    }
}
