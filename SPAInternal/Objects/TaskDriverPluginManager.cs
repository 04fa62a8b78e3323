/*
 * Process-wide singleton that loads IBelrovelTask driver plugins through PluginLoader on the first
 * request and then returns the same cached list. TaskAbstracter.ConvertTask walks this list to
 * turn Project tasks into IBelrovelTask objects.
 */
using System.Collections.Generic;
using SPACommon;
using PluginManager;

namespace SPAInternal.Objects
{
    public sealed class TaskDriverPluginManager
    {
        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain the manager.
        /// </summary>
        TaskDriverPluginManager()
        {
        }
        static TaskDriverPluginManager instance = null;
        static readonly object lockObject = new object();
        private List<IBelrovelTask> taskDriverList;
 
        public static TaskDriverPluginManager Instance
        {
            get
            {
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new TaskDriverPluginManager();
                    }
                    return instance;
                }
            }
        }
        public List<IBelrovelTask> GetTaskDriverList()
        {
            if (taskDriverList == null)
            {
                taskDriverList = new List<IBelrovelTask>();

                PluginLoader loader = new PluginLoader();
                // Callers receive this cached list object itself, so any change a caller makes to
                // it is seen by all later callers.
                taskDriverList = loader.GetPluginList<IBelrovelTask>(typeof(IBelrovelTask));
            }
            return taskDriverList;
        }
    }
}
