using System.Collections.Generic;
using SPACommon;
using SPACommon.Objects;
using SPAInternal.Objects;

namespace SPAInternal
{
    public class TaskHelpers
    {
        /// <summary>
        /// Loads the providers as plugins
        /// </summary>
        public static List<ITaskProvider> LoadProviderPlugins()
        {
            // Returns the manager's list as it is.
            return TaskProviderPluginManager.Instance.GetTaskProviderList();            
            
        }

        /// <summary>
        /// Loads a list of filters known to the task provider Project
        /// </summary>
        /// <param name="projectFile">The project file to read the filters from</param>
        /// <returns>The filter names</returns>
        public static List<string> LoadProjectCustomFilters(string projectFile)
        {
            List<ITaskProvider> providers = TaskProviderPluginManager.Instance.GetTaskProviderList();
            List<string> filterNames = new List<string>();
            foreach (ITaskProvider provider in providers)
            {
                if (provider.ProviderName == ProjectTaskProvider.Name)
                {
                    filterNames = provider.GetFilterList(projectFile);
                }
            }

            return filterNames;
        } 
    }
}
