using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using SPACommon;
using SPAInternal;
using BorderStyle = Microsoft.Office.Interop.Excel.XlBordersIndex;
using LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle;

namespace Reports
{
    public partial class FloatDistribution
    {
        /// <summary>
        /// Writes one row per total slack range (in days of 480 minutes) of the non-summary tasks to a new Excel worksheet.
        /// </summary>
        private bool RenderReport(List<IBelrovelTask> tasks)
        {
            // The status date is taken from the first task only. An empty list throws here and is
            // reported through lastError.
            try
            {
                var statusDate = tasks[0].StatusDate;
                totalTasks = tasks.Where(t => !t.Summary).ToList();
                // DateTime.MinValue marks a task with no actual start or finish.
                startedTasks = totalTasks.Where(t => t.ActualStart != DateTime.MinValue).ToList();
                notFinishedTasks = totalTasks.Where(t => t.ActualFinish == DateTime.MinValue).ToList();
                // A start exactly 90 days after the status date counts as within 90 days. The two
                // lists split the unstarted tasks without overlap.
                startingIn90Days = totalTasks.Where(t => t.ActualStart == DateTime.MinValue && t.Start <= statusDate.AddDays(90)).ToList();
                startingAfter90Days = totalTasks.Where(t => t.ActualStart == DateTime.MinValue && t.Start > statusDate.AddDays(90)).ToList();

                // TotalSlack is in minutes at 480 per day, so 10 days is 4800. The ranges cover
                // every value once: a slack of 1 minute falls in "1 - 10 days" and 21120 in "21 -
                // 44 days".
                var ranges = new List<FloatDistributionDetailItem>
                {
                    CreateDetailItem(totalTasks.Where(t => t.TotalSlack < 0).ToList(), "Negative"),
                    CreateDetailItem(totalTasks.Where(t => t.TotalSlack == 0).ToList(), "0 days"),
                    CreateDetailItem(totalTasks.Where(t => t.TotalSlack > 0 && t.TotalSlack <= 10 * 480).ToList(), "1 - 10 days"),
                    CreateDetailItem(totalTasks.Where(t => t.TotalSlack > 10 * 480 && t.TotalSlack <= 20 * 480).ToList(), "11 - 20 days"),
                    CreateDetailItem(totalTasks.Where(t => t.TotalSlack > 20 * 480 && t.TotalSlack <= 44 * 480).ToList(), "21 - 44 days"),
                    CreateDetailItem(totalTasks.Where(t => t.TotalSlack > 44 * 480).ToList(), "Over 44 days")
                };
                // The table starts at row 5, below the title, status date and total lines and one
                // blank row.
                var rows = new List<string[]>
                {
                    new[] { "Total Slack", "Started", "% Started", "Not Finished", "% Not Finished", "Starting in 90 Days",
                        "% Starting in 90 Days", "Starting after 90 Days", "% Starting after 90 Days" }
                };
                rows.AddRange(ranges.Select(r => new[] { r.RangeName, r.Started.ToString(), r.StartedPct.ToString("f1"),
                    r.NotFinished.ToString(), r.NotFinishedPct.ToString("f1"), r.Starting.ToString(), r.StartingPct.ToString("f1"),
                    r.StartingAfter.ToString(), r.StartingAfterPct.ToString("f1") }));

                // A workbook is created only when none is open. Later inputs add sheets to the
                // same workbook.
                app = OfficeUtils.GetExcelInstance();
                if (app.ActiveWorkbook == null)
                {
                    app.Workbooks.Add(missing);
                }
                var worksheet = (Worksheet)app.ActiveWorkbook.Sheets.Add(missing, missing, missing, missing);
                SetCellText(worksheet, 1, 1, "Float Distribution Report", true);
                SetCellText(worksheet, 2, 1, "Status Date: " + statusDate.ToShortDateString());
                SetCellText(worksheet, 3, 1, "Total Tasks: " + totalTasks.Count);
                for (var row = 0; row < rows.Count; row++)
                {
                    for (var column = 0; column < rows[row].Length; column++)
                    {
                        // The first table row is bold as a header, and every cell gets all four
                        // borders.
                        SetCellText(worksheet, row + 5, column + 1, rows[row][column], row == 0);
                        var borders = ((Range)worksheet.Cells[row + 5, column + 1]).Borders;
                        foreach (var edge in new[] { BorderStyle.xlEdgeLeft, BorderStyle.xlEdgeTop, BorderStyle.xlEdgeBottom, BorderStyle.xlEdgeRight })
                        {
                            borders[edge].LineStyle = LineStyle.xlContinuous;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                hadError = true;
                return false;
            }

            return true;
        }
    }
}
