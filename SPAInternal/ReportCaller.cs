/*
 * Extracts the tasks once, then runs the reports one after another, and collects the failures in
 * the shared error list rather than stopping. For each report item, the report plugin is found, a
 * ReportOutput is built from all the tasks, and each criteria plugin named by the item is scored
 * against each file's task list. The report's RunReport receives those scores; after that, each
 * target renderer writes output, and the report is displayed. A missing plugin or a failing step
 * skips only its own part, so the later criteria, renderers and reports still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PluginManager;
using SPACommon;
using SPACommon.Objects;
using SPAInternal.Objects;

namespace SPAInternal
{
    /// <summary>
    /// Runs the reports of an analysis set: extracts the tasks of its project sets, scores each file with the criteria a report
    /// names, builds the report output, runs the report and its renderers, then displays it.
    /// </summary>
    public class ReportCaller
    {
        /// <summary>
        /// All the private methods append to this list. Run clears it on entry, so afterwards it
        /// holds only that call's messages.
        /// </summary>
        private List<string> errorList = new List<string>();

        public List<string> ErrorList
        {
            get { return errorList; }
        }

        /// <summary>
        /// Returns false if the project files cannot be imported or a report, criteria or renderer fails; ErrorList says why.
        /// </summary>
        public bool Run(AnalysisSetItem analysisSet)
        {
            errorList.Clear();
            List<IBelrovelTask> tasks = new List<IBelrovelTask>();
            Dictionary<string, List<IBelrovelTask>> tasksByFile = new Dictionary<string, List<IBelrovelTask>>();
            TaskAbstracter taskAbstracter = new TaskAbstracter();
            // Only an extraction failure stops the run before any report. tasks receives every
            // task, and tasksByFile groups them under the file keys that label scores and output.
            if (!taskAbstracter.ExtractTasks(ref tasks, ref tasksByFile, analysisSet.ProjectSets))
            {
                errorList.AddRange(taskAbstracter.ErrorList);
                return false;
            }

            foreach (ReportSetItem reportSet in analysisSet.ReportItems)
            {
                foreach (ReportItem reportItem in reportSet.ReportItems)
                {
                    RunReport(reportItem, analysisSet, tasks, tasksByFile);
                }
            }
            // The result is true only when no report, criteria, score, renderer or display step
            // added a message.
            return errorList.Count == 0;
        }

        private void RunReport(ReportItem reportItem, AnalysisSetItem analysisSet, List<IBelrovelTask> tasks, Dictionary<string, List<IBelrovelTask>> tasksByFile)
        {
            ISPAReport report = ReportPluginManager.Instance.GetReport(reportItem.ReportId);
            if (report == null)
            {
                errorList.Add("The report " + reportItem.ReportName + " is not installed.");
                return;
            }
            // The resolved plugin is stored on the item so that code holding the ReportItem can
            // reach the running report.
            reportItem.ReportInterface = report;

            // Tasks keeps only the BelrovelTaskBase instances, through OfType, while TotalTasks
            // counts every task, so the two can differ.
            ReportOutput reportOutput = new ReportOutput
            {
                ReportTypeId = report.Id,
                ReportName = report.ReportName,
                RunDate = DateTime.Now,
                ProjectSets = tasksByFile.Keys.ToList(),
                ProjectKeys = tasksByFile.Keys.ToList(),
                Tasks = tasks.OfType<BelrovelTaskBase>().ToList(),
                TotalTasks = tasks.Count
            };
            // With no tasks, StatusDate and the first and last task names keep their defaults.
            if (tasks.Count > 0)
            {
                reportOutput.StatusDate = tasks[0].StatusDate;
                reportOutput.FirstTaskName = tasks[0].Name;
                reportOutput.LastTaskName = tasks[tasks.Count - 1].Name;
            }

            // There is one list per file key, appended in the order the criteria are found.
            // Uninstalled criteria are skipped, so scores[key][i] is the i-th criteria found, not
            // the i-th entry of ReportItems.
            Dictionary<string, List<Score>> scores = tasksByFile.Keys.ToDictionary(key => key, key => new List<Score>());
            List<ISPACriteria> criteriaPlugins = new PluginLoader().GetPluginList<ISPACriteria>(typeof(ISPACriteria));
            foreach (ReportItemInformation itemInformation in reportItem.ReportItems)
            {
                // When several plugins share an id, the first one wins.
                ISPACriteria plugin = criteriaPlugins.FirstOrDefault(c => c.id() == itemInformation.CriteriaId);
                if (plugin == null)
                {
                    errorList.Add("The criteria " + itemInformation.CriteriaId + " is not installed.");
                    continue;
                }
                ReportOutputItem outputItem = new ReportOutputItem
                {
                    Criteria = CreateCriteria(plugin),
                    RowNumber = itemInformation.RowNumber,
                    ColumnNumber = itemInformation.ColumnNumber,
                    Score = new SerializableDictionary<string, Score>()
                };
                foreach (string key in tasksByFile.Keys)
                {
                    // The same plugin instance is reused for each file, so CalculateScore reads
                    // its results right after that file's calculation, before the next file
                    // overwrites them.
                    Score score = CalculateScore(plugin, outputItem.Criteria, tasksByFile[key]);
                    outputItem.Score.Add(key, score);
                    scores[key].Add(score);
                }
                reportOutput.OutputItems.Add(outputItem);
            }
            // This step runs only after every criteria is scored, so each output item gets the
            // complete per-file lists. These are the same list objects held in scores.
            foreach (ReportOutputItem outputItem in reportOutput.OutputItems)
            {
                foreach (string key in scores.Keys)
                {
                    outputItem.FullScoresByProject.Add(key, scores[key]);
                }
            }

            // A failed report skips its renderers and its display, but later report items still
            // run.
            if (!report.RunReport(tasksByFile, scores, tasksByFile.Keys.ToList(), reportOutput))
            {
                errorList.Add(report.ReportName + ": " + report.LastError);
                return;
            }
            foreach (TargetOutputItem target in reportItem.TargetOutputs)
            {
                Render(target, reportOutput);
            }
            // Display runs after all the renderers, even if one of them added an error.
            if (!report.DisplayReport())
            {
                errorList.Add(report.ReportName + ": " + report.LastError);
            }
        }

        private Criteria CreateCriteria(ISPACriteria plugin)
        {
            ScoringStructure scoring = plugin.GetDefaultScoring();
            return new Criteria
            {
                Name = plugin.CriteriaName(),
                Description = plugin.Description(),
                CriteriaId = plugin.id(),
                Grading = scoring.GradeType,
                LeftValue = scoring.Left,
                MiddleValue = scoring.Middle,
                EndValue = scoring.Right,
                ScaleLeft = scoring.ScaleLeft,
                ScaleRight = scoring.ScaleRight,
                ScoreColorCount = scoring.ColorCount,
                ScoreType = plugin.CriteriaScoreType()
            };
        }

        private Score CalculateScore(ISPACriteria plugin, Criteria criteria, List<IBelrovelTask> tasks)
        {
            Score score = new Score { CriteriaId = criteria.FilterId };
            // A failed calculation is recorded, but the plugin's results are still read, so the
            // Score carries both ErrorText and whatever values the plugin reports.
            if (!plugin.PerformCalculation(tasks))
            {
                score.ErrorText = plugin.LastError();
                errorList.Add(criteria.Name + ": " + score.ErrorText);
            }
            score.Raw = plugin.GetScore();
            score.Percent = plugin.GetScore();
            score.Matched = plugin.GetMatched();
            score.Total = plugin.GetTotal();
            score.AdditionalInformation = plugin.AdditionalInformation();
            score.MatchedIds = new List<string>(plugin.GetMarkedTasks());
            // Tasks are picked from this file's list in list order by UniqueID. Marked ids that
            // match no task here are dropped.
            score.MatchedTasks = tasks.Where(t => score.MatchedIds.Contains(t.UniqueID)).Select(t => new TaskInformation
            {
                UniqueIdentifier = t.UniqueID,
                TaskId = t.ID,
                TaskName = t.Name,
                Duration = t.Duration,
                StartDate = t.Start,
                FinishDate = t.Finish,
                Predecessors = t.Predecessors,
                ResourceNames = t.ResourceNames
            }).ToList();
            return score;
        }

        private void Render(TargetOutputItem target, ReportOutput reportOutput)
        {
            IOutputRenderer renderer = OutputRendererPluginManager.Instance.GetOutputRenderer(target.RendererId);
            if (renderer == null)
            {
                errorList.Add("The renderer " + target.TargetName + " is not installed.");
                return;
            }
            // Settings are taken from the target's own settings first, then the renderer's
            // defaults for this report type, then an empty set.
            Dictionary<string, string> settings = target.RendererSettings ?? renderer.GetDefaultSettings(reportOutput.ReportTypeId) ?? new Dictionary<string, string>();
            FinalReportOutputInformation outputInformation = new FinalReportOutputInformation { ReportData = reportOutput };
            // The || chain stops at the first failing step. DoOutputFile is called only for
            // renderers with HasOutputFile, and gets the FileName found in outputInformation after
            // RenderOutput.
            if (!renderer.Initialize(settings) || !renderer.RenderOutput(reportOutput, outputInformation)
                || (renderer.HasOutputFile && !renderer.DoOutputFile(outputInformation.FileName)))
            {
                errorList.Add(renderer.RendererName + ": " + renderer.LastError);
            }
        }
    }
}
