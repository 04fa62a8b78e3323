using System.Collections.Generic;

namespace SPACommon {
    /// <summary>
    /// Boolean methods report failure by returning false, with the message expected in LastError.
    /// CountByFilter instead signals an exception with -1, so callers must check for a negative
    /// count rather than treat it as zero tasks. SetActiveProject picks the project that later task
    /// updates apply to. A null or empty list passed to PerformFilterOnTasks means all tasks, not
    /// none.
    /// </summary>
    public interface ITaskProvider {
        /// <summary>
        /// Unique Id for this task provider.
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Friendly name of this task provider.
        /// </summary>
        string ProviderName { get; }
        /// <summary>
        /// Get the last error message from the task provider.
        /// </summary>
        string LastError { get; }
        /// <summary>
        /// Perform filtering on the set of tasks.
        /// </summary>
        /// <param name="tasks">List of tasks (unique IDs) to perform filtering on. If it is empty or null then perform filtering on all tasks (such as from a stored view).</param>
        /// <returns>True if no error occurred.</returns>
        bool PerformFilterOnTasks(List<string> tasks);
        /// <summary>
        /// Set the active project. This is the project that will be used for setting tasks for invoking providers or called to update changes.
        /// </summary>
        /// <param name="activeProject">Name of active project.</param>
        /// <returns>True if set successfully; otherwise, false.</returns>
        bool SetActiveProject(string activeProject);
        /// <summary>
        /// Runs the specified filter in the way of the task provider.
        /// </summary>
        /// <param name="filterName">Name of the filter to use.</param>
        /// <returns>True if no error occurred; otherwise, false.</returns>
        bool RunFilter(string filterName);
        /// <summary>
        /// Runs the custom specified filter in the way of the task provider.
        /// </summary>
        /// <param name="arguments">List of strings for filter.</param>
        /// <returns>True if no error occured; otherwise, false.</returns>
        bool RunCustomFilter(List<string> arguments);
        /// <summary>
        /// Gets a list of available filters.
        /// </summary>
        /// <param name="location">Optional parameter for task provider if it's needed (such as phasing file).</param>
        /// <returns>List of available filters.</returns>
        List<string> GetFilterList(string location);
        /// <summary>
        /// Counts the number of tasks by the specified filter.
        /// </summary>
        /// <param name="filterName">Name of filter to count.</param>
        /// <returns>Number of tasks; -1 if an exception occurred.</returns>
        int CountByFilter(string filterName);
    }
}
