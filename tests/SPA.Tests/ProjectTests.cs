using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPACriteria;
using SPAInternal;
using Xunit;

namespace SPA.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void FiltersOfAnOpenedProjectAreListedAndAllTasksIsApplied()
        {
            string file = ProjectFiles.Write(ProjectFiles.Task(1, "Design"), ProjectFiles.Task(2, "Release", "<Milestone>1</Milestone>"));
            List<string> filters = new ProjectUtils().GetFilterList(file);
            Application app = new PCUtil().LaunchProject();

            Assert.Contains("All Tasks", filters);
            Assert.True(ProjectUtils.FilterExists(app, "Milestones"));
            Assert.False(ProjectUtils.FilterExists(app, "milestones"));

            app.FilterApply("Milestones");
            app.SelectAll();
            Assert.Equal(1, app.ActiveSelection.Tasks.Count);
            ProjectUtils.ApplyAllTasksFilter(null);
            app.SelectAll();
            Assert.Equal(2, app.ActiveSelection.Tasks.Count);
        }

        [Fact]
        public void NegativeLagCountsTasksWithALead()
        {
            Project project = Open(ProjectFiles.Task(1, "A"), ProjectFiles.Task(2, "B", ProjectFiles.Link(1, -4800)), ProjectFiles.Task(3, "C", ProjectFiles.Link(2, 4800)));
            NegativeLag criteria = new NegativeLag();

            Assert.True(criteria.PerformCalculation(project, project.Tasks.Cast<Task>().ToList()));
            Assert.Equal(1, criteria.GetMatched());
            Assert.Equal(new List<int> { 2 }, criteria.GetMarkedTasks());
        }

        [Fact]
        public void HaveCircularPathFindsTheLoopAndOnlyTheLoop()
        {
            Project loop = Open(ProjectFiles.Task(1, "A"), ProjectFiles.Task(2, "B", ProjectFiles.Link(1) + ProjectFiles.Link(3)), ProjectFiles.Task(3, "C", ProjectFiles.Link(2)));
            HaveCircularPath criteria = new HaveCircularPath();
            criteria.PerformCalculation(loop, null);
            Assert.Equal(new List<int> { 2, 3, 2 }, criteria.GetMarkedTasks());

            Project chain = Open(ProjectFiles.Task(1, "A"), ProjectFiles.Task(2, "B", ProjectFiles.Link(1)), ProjectFiles.Task(3, "C", ProjectFiles.Link(2)));
            criteria.PerformCalculation(chain, null);
            Assert.Equal(0, criteria.GetMatched());

            // a loop of links with a type and a lag ("1SS", "2FS+1 day") that no task without predecessors leads to
            Project typedLoop = Open(ProjectFiles.Task(1, "A", ProjectFiles.Link(2, 0, 3)), ProjectFiles.Task(2, "B", ProjectFiles.Link(1, 4800)));
            criteria.PerformCalculation(typedLoop, null);
            Assert.Equal(new List<int> { 1, 2, 1 }, criteria.GetMarkedTasks());
        }

        internal static Project Open(params string[] tasks)
        {
            Application app = new PCUtil().LaunchProject();
            app.FileOpen(ProjectFiles.Write(tasks));
            return app.ActiveProject;
        }
    }
}
