/*
 * Holds the single process-wide list of ITaskProvider plugins. The instance is created lazily
 * under a static lock. GetTaskProviderList loads the plugins through PluginLoader on its first
 * call and returns the same cached list afterward.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using SPACommon;

namespace SPAInternal.Objects
{
    public sealed class TaskProviderPluginManager
    {
        private static TaskProviderPluginManager instance = null;

        private static readonly object lockObject = new object();

        private List<ITaskProvider> taskProviders;

        TaskProviderPluginManager()
        {
        }

        /// <summary>
        /// Returns an instance of the TaskProviderPluginManager
        /// </summary>
        public static TaskProviderPluginManager Instance
        {
            get
            {
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new TaskProviderPluginManager();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Gets a list of task providers
        /// </summary>
        public List<ITaskProvider> GetTaskProviderList()
        {
            // The cache is tested only for null, so if the loader returns null, the next call runs
            // the load again.
            if (taskProviders == null)
            {
                // Load the plugins
                taskProviders = new List<ITaskProvider>();

                PluginManager.PluginLoader loader = new PluginManager.PluginLoader();
                taskProviders = loader.GetPluginList<ITaskProvider>(typeof(ITaskProvider));
            }

            return taskProviders;
        }
    }
}
