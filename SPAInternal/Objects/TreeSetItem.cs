/*
 * Serializable tree node around a SetBase, keeping its children in an ObservableCollection and a
 * back-reference to its parent. Parent and Selected are excluded from XML serialization, which
 * also keeps the child-to-parent cycle away from XmlSerializer. After deserialization, every node
 * therefore has a null Parent and Selected set to false until code sets them.
 */
using System;
using System.Windows;
using SPACommon.Objects;
using System.Collections.ObjectModel;
using System.Xml.Serialization;


namespace SPAInternal.Objects
{
    [Serializable()]
    public class TreeSetItem
    {
        private SetBase setItem;
        private ObservableCollection<TreeSetItem> children;

        #region Public Properties

        public SetBase SetItem
        {
            get { return setItem; }
            set
            {
                this.setItem = value;
            }
        }
        [XmlIgnore]
        public TreeSetItem Parent { get; set; }

        [XmlIgnore]
        public bool Selected { get; set; }

        /// <summary>
        /// Created on first read, so callers and the serializer can add children without a null
        /// check; storing null here is undone by the next get, which returns a fresh empty
        /// collection.
        /// </summary>
        public ObservableCollection<TreeSetItem> Children
        {
            get
            {
                if (children == null)
                {
                    children = new ObservableCollection<TreeSetItem>();
                }
                return children;
            }
            set
            {
                this.children = value;
            }
        }

        #endregion Public Properties

        #region Constructor
        /// <summary>
        /// The parameterless constructor lets XmlSerializer create nodes.
        /// </summary>
        public TreeSetItem()
        {
            
        }

        /// <summary>
        /// Does not add the node to parentItem.Children; the caller must do that to link both ways.
        /// </summary>
        public TreeSetItem(SetBase setItem, TreeSetItem parentItem)
        {
            this.setItem = setItem;
            this.Parent = parentItem;
        }

        #endregion Constructor
       
    }
}
