/*
 * Defines a serializable record tying an output target to a renderer id and its settings, plus a
 * process-wide manager for IOutputRenderer plugins. The manager loads the plugins once through
 * PluginLoader on the first call to GetOutputRendererList or GetOutputRenderer, reuses that list
 * afterwards, and looks renderers up by their Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPACommon;
using SPACommon.Objects;
using PluginManager;

namespace SPAInternal.Objects
{
    [Serializable()]
    public class TargetOutputItem
    {
        public string TargetName { get; set; }
        public string RendererId { get; set; }
        public string TargetNameId { get; set; }
        public SerializableDictionary<string, string> RendererSettings { get; set; }
    }
    public sealed class OutputRendererPluginManager
    {
        /// <summary>
        /// The constructor is public, so Instance is not the only way to get a manager; a
        /// separately constructed one loads and caches its own renderer list.
        /// </summary>
        public OutputRendererPluginManager()
        {
        }
        static OutputRendererPluginManager instance = null;
        static readonly object lockObject = new object();
        private List<IOutputRenderer> outputRendererList;
 
        /// <summary>
        /// The lock makes concurrent first reads create a single shared instance; every read takes
        /// the lock.
        /// </summary>
        public static OutputRendererPluginManager Instance
        {
            get
            {
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new OutputRendererPluginManager();
                    }
                    return instance;
                }
            }
        }
        public List<IOutputRenderer> GetOutputRendererList()
        {
            if (outputRendererList == null)
            {
                outputRendererList = new List<IOutputRenderer>();

                PluginLoader loader = new PluginLoader();
                // Kept after the first load, so renderers added later are not seen by this
                // manager.
                outputRendererList = loader.GetPluginList<IOutputRenderer>(typeof(IOutputRenderer));
            }
            return outputRendererList;
        }
        public IOutputRenderer GetOutputRenderer(string id)
        {
            if (outputRendererList == null)
            {
                this.GetOutputRendererList();
            }
            // The map is rebuilt on every call. ToDictionary throws ArgumentException if two
            // renderers share an Id, and a null id throws from ContainsKey; an unknown id returns
            // null.
            Dictionary<string, IOutputRenderer> dictionary = outputRendererList.ToDictionary(p => p.Id, p => p);
            if (dictionary.ContainsKey(id))
            {
                return dictionary[id];
            }
            return null;
        }
    }
}
