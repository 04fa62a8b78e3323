using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace SPAInternal.Objects
{
    # region Project Set Item

    /// <summary>
    /// Set that contains a project reference
    /// </summary>
    [Serializable]
    public class ProjectSetItem : SetBase
    {
        private List<ProjectFileSet> projectFiles;

        private ProjectSetType projectSetType;

        private string name;

        private string description;

        private string id;

        public ProjectSetItem()
        {
            // New sets default to MicrosoftProject until the setter or deserialization assigns
            // another type.
            projectSetType = ProjectSetType.MicrosoftProject;
        }

        public bool Enabled { get; set; }

        public List<ProjectFileSet> ProjectFiles 
        { 
            get 
            {
                // The list is created on first read, so callers can add files without a null
                // check.
                if (projectFiles == null)
                {
                    projectFiles = new List<ProjectFileSet>();
                }
                return projectFiles;
            }
            set { projectFiles = value; }
        }

        public ProjectSetType ProjectSetType
        {
            get { return projectSetType; }
            set { projectSetType = value; }
        }

        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override string Description
        {
            get { return description; }
            set { description = value; }
        }

        public override string Id
        {
            get 
            {
                // An empty or null id becomes a new GUID on first read and is then kept. Every
                // later read, including serialization, returns the same value.
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString();
                }
                return id; 
            }
            set { id = value; }
        }

        /// <summary>
        /// Indicated if there is a one to one relationship between the set
        /// and the project file.
        /// </summary>
        public override bool Singleton { get; set; }

        /// <summary>
        /// Indicates whether the set is always top most.
        /// </summary>
        public override bool TopMost { get; set; }

        public override SetItemType SetType
        {
            get { return SetItemType.ProjectSet; }
        }

        /// <summary>
        /// Create a copy of the object
        /// </summary>
        /// <returns>A shallow copy of the set</returns>
        public override SetBase Clone()
        {
            // This is a shallow copy. The clone keeps the same Id and shares the ProjectFiles list
            // once it exists, so edits to that list show in both.
            return (SetBase)this.MemberwiseClone();
        }

        public override string ImageName
        {
            get
            {
                // Singleton sets show a single-project icon, and all others show a folder icon.
                if (Singleton)
                {
                    return "/assets/images/project-icon.png";
                }
                return "/assets/images/005-folder_doc.gif";
            }
        }
    }
    #endregion

    # region Project File Set

    /// <summary>
    /// Description of a project file in a set
    /// </summary>
    [Serializable]
    public class ProjectFileSet
    {
        public string FileName { get; set; }

        public bool UsingPrefilter { get; set; }

        public bool UseQuickFilter { get; set; }

        public string CustomFilterName { get; set; }

        public string QuickFilterName { get; set; }

        public string QuickFilterValue { get; set; }

        public string OperatorType { get; set; }
    }
    #endregion
}
