/*
 * Value type carrying a task id, project and task name; id and project are fixed at construction,
 * while the name can be changed later.
 */
namespace SPAInternal.Objects
{
    public struct ErrorTasks
    {
        int taskID;
        string project;
        string taskName;

        public ErrorTasks(int taskID, string project, string taskName)
        {
            this.taskID = taskID;
            this.project = project;
            this.taskName = taskName;
        }
        public int TaskID
        {
            get
            {
                return taskID;
            }
        }
        public string Project
        {
            get
            {
                return project;
            }
        }
        public string TaskName
        {
            get
            {
                return taskName;
            }
            // ErrorTasks is a struct, so setting TaskName on a copy, such as one read from a list
            // indexer, changes only that copy.
            set
            {
                this.taskName = value;
            }
        }
    }
}
