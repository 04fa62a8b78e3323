using System;

namespace Renderers
{
    /// <summary>
    /// The settings of the Statistics report: how LOE, planning package and discrete tasks are told apart (a flag field, a text
    /// field and the value it must hold, or a filter).
    /// </summary>
    public partial class StatisticsReport : RendererSettingsWindow
    {
        public StatisticsReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every MappingRelationship value, NotIdentified included, for the relationship choices.
        /// </summary>
        public Array Relationships
        {
            get { return Enum.GetValues(typeof(MappingRelationship)); }
        }

        /// <summary>
        /// Read back by the caller after ShowDialog returns true; on cancel they are ignored.
        /// </summary>
        public MappingRelationship LOEMappingRelationship { get; set; }

        public MappingRelationship PPkgMappingRelationship { get; set; }

        public MappingRelationship DiscreteMappingRelationship { get; set; }

        public string LOEFieldName { get; set; }

        public string LOETextFieldValue { get; set; }

        public string PPkgFieldName { get; set; }

        public string PPkgFieldValue { get; set; }

        public string DiscreteFieldName { get; set; }

        public string DiscreteFieldValue { get; set; }
    }
}
