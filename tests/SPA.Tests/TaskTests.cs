using System;
using System.Collections.Generic;
using System.Linq;
using SPACommon;
using SPAInternal;
using SPAInternal.Objects;
using Xunit;

namespace SPA.Tests
{
    /// <summary>
    /// Tasks come from project files written by ProjectFiles and are read through TaskAbstracter,
    /// as Extract shows.
    /// </summary>
    public class TaskTests
    {
        [Fact]
        public void TheTaskDriverReadsSummaryMilestoneBaselineAndLinkedTasks()
        {
            // PT16H is 960 minutes. Link lag 9600 is in tenths of a minute, so it is 960 minutes,
            // two 8-hour days, shown as "2FS+2 days". ConstraintType 2 maps to MSO.
            Dictionary<string, IBelrovelTask> tasks = Extract(new ProjectFileSet { FileName = ProjectFiles.Write(
                ProjectFiles.Task(1, "Build", "<Summary>1</Summary>"),
                "<Task><UID>2</UID><ID>2</ID><Name>Design</Name><OutlineLevel>2</OutlineLevel><Start>2024-01-08T08:00:00</Start><Finish>2024-01-09T17:00:00</Finish>" +
                "<Duration>PT16H0M0S</Duration><ConstraintType>2</ConstraintType><Baseline><Number>0</Number><Start>2024-01-08T08:00:00</Start>" +
                "<Finish>2024-01-09T17:00:00</Finish></Baseline></Task>",
                ProjectFiles.Task(3, "Ship", "<Milestone>1</Milestone>" + ProjectFiles.Link(2, 9600))) }).ToDictionary(t => t.Name);

            IBelrovelTask build = tasks["Build"], design = tasks["Design"], ship = tasks["Ship"];
            Assert.True(build.Summary);
            Assert.Same(design, build.OutlineChildren.Single());
            // UniqueID carries a prefix before the pipe, so only the UID after it is checked.
            Assert.EndsWith("|2", design.UniqueID);
            Assert.Equal(960, design.Duration);
            Assert.Equal(ConstraintType.MSO, design.ConstraintType);
            Assert.Equal(new DateTime(2024, 1, 8, 8, 0, 0), design.BaselineStart);
            // A task with no Baseline element reads DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, ship.BaselineStart);
            Assert.True(ship.Milestone);
            Assert.Equal("2FS+2 days", ship.Predecessors);
            Assert.Equal(new DateTime(2024, 1, 12, 17, 0, 0), ship.StatusDate);
        }

        [Fact]
        public void AQuickPrefilterKeepsTheMatchingTasks()
        {
            // The <> operator drops the task whose Text1 equals "Phase A", which leaves Build.
            string file = ProjectFiles.Write(ProjectFiles.Task(1, "Design", ProjectFiles.Text1("Phase A")), ProjectFiles.Task(2, "Build", ProjectFiles.Text1("Phase B")));

            List<IBelrovelTask> tasks = Extract(new ProjectFileSet
            {
                FileName = file, UsingPrefilter = true, UseQuickFilter = true, QuickFilterName = "Text1", OperatorType = "<>", QuickFilterValue = "Phase A"
            });

            Assert.Equal("Build", tasks.Single().Name);
        }

        [Fact]
        public void ACustomPrefilterAppliesTheNamedFilter()
        {
            string file = ProjectFiles.Write(ProjectFiles.Task(1, "Design"), ProjectFiles.Task(2, "Ship", "<Milestone>1</Milestone>"));

            // Only the milestone passes the "Milestones" filter.
            List<IBelrovelTask> tasks = Extract(new ProjectFileSet { FileName = file, UsingPrefilter = true, CustomFilterName = "Milestones" });

            Assert.Equal("Ship", tasks.Single().Name);
        }

        [Fact]
        public void CriteriaRulesReadTheTaskFields()
        {
            // Ann is assigned to Build and Design only. Design alone has a WBS and an actual
            // finish. Code's one link comes from Design, and nothing follows Code.
            Dictionary<string, IBelrovelTask> tasks = Extract(new ProjectFileSet { FileName = ProjectFiles.WriteProject(
                "<Resources><Resource><UID>1</UID><Name>Ann</Name></Resource></Resources>" +
                "<Assignments><Assignment><TaskUID>1</TaskUID><ResourceUID>1</ResourceUID></Assignment><Assignment><TaskUID>2</TaskUID><ResourceUID>1</ResourceUID></Assignment></Assignments>",
                ProjectFiles.Task(1, "Build", "<Summary>1</Summary>"),
                ProjectFiles.Task(2, "Design", "<OutlineLevel>2</OutlineLevel><WBS>1.1</WBS><ActualFinish>2024-01-09T17:00:00</ActualFinish>"),
                ProjectFiles.Task(3, "Code", "<OutlineLevel>2</OutlineLevel>" + ProjectFiles.Link(2))) }).ToDictionary(t => t.Name);
            CriteriaUtils rules = new CriteriaUtils();
            IBelrovelTask build = tasks["Build"], design = tasks["Design"], code = tasks["Code"];

            // Build is a summary with an assignment, which is the case this rule flags.
            Assert.True(rules.IsSummariesWithResources(build));
            Assert.False(rules.IsMissingWBS(design));
            Assert.True(rules.IsMissingWBS(code));
            Assert.True(rules.IsCompleteTask(design));
            Assert.True(rules.IsIncompleteTask(code));
            Assert.False(rules.IsEffortTask(build));
            Assert.False(rules.IsMissingPredecessors(code));
            Assert.True(rules.IsMissingSuccessors(code));
            Assert.True(rules.IsNoAssignedResourceTask(code));
            Assert.False(rules.IsNoAssignedResourceTask(design));
        }

        [Fact]
        public void DependencyHelperParsesLinkStrings()
        {
            List<IBelrovelTask> tasks = Extract(new ProjectFileSet { FileName = ProjectFiles.Write(ProjectFiles.Task(1, "Design"),
                ProjectFiles.Task(2, "Build", ProjectFiles.Link(1)),
                ProjectFiles.Task(3, "Test", "<PredecessorLink><PredecessorUID>1</PredecessorUID><Type>3</Type><LinkLag>4800</LinkLag></PredecessorLink>")) });
            TaskDependencyHelper helper = new TaskDependencyHelper(tasks);

            Assert.Equal(new List<string> { tasks[1].UniqueID, tasks[2].UniqueID }, helper.Successors[tasks[0].UniqueID]);
            // Link type keys join the predecessor and successor UniqueIDs with a backslash.
            Assert.Equal(TaskRelationship.StartToStart, helper.TaskLinkTypes[tasks[0].UniqueID + "\\" + tasks[2].UniqueID]);
            Assert.False(helper.TaskLinkTypes.ContainsKey(tasks[0].UniqueID + "\\" + tasks[1].UniqueID));
            Assert.Equal(new List<string> { tasks[0].UniqueID }, helper.Predecessors[tasks[2].UniqueID]);
        }

        /// <summary>
        /// Wraps one file in its own project set. If extraction fails, the test fails with the
        /// abstracter's ErrorList as the message.
        /// </summary>
        internal static List<IBelrovelTask> Extract(ProjectFileSet file)
        {
            ProjectSetItem projectSet = new ProjectSetItem();
            projectSet.ProjectFiles.Add(file);
            List<IBelrovelTask> tasks = new List<IBelrovelTask>();
            Dictionary<string, List<IBelrovelTask>> tasksByFile = new Dictionary<string, List<IBelrovelTask>>();
            TaskAbstracter abstracter = new TaskAbstracter();

            Assert.True(abstracter.ExtractTasks(ref tasks, ref tasksByFile, new List<ProjectSetItem> { projectSet }), string.Join("\n", abstracter.ErrorList));
            return tasks;
        }
    }
}
