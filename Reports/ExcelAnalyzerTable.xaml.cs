/*
 * Window that turns a ReportOutput into Excel scorecard workbooks. The Generate button checks for
 * Excel, then for each project key opens a new workbook, writes a bold header row and one row per
 * output item, and can add task sheets. Header and data columns are built by separate methods from
 * the same checkboxes, so both must add optional columns in the same order or values land under
 * the wrong heading. Plain red, yellow or green score colours from ScoringHelper are mapped to
 * softer fill and font pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Microsoft.Office.Interop.Excel;
using SPACommon.Objects;
using SPAInternal;
using Window = System.Windows.Window;
using System.Drawing;
using SPACommon;

namespace Reports
{
    /// <summary>
    ///   Interaction logic for ExcelAnalyzerTable.xaml
    /// </summary>
    public partial class ExcelAnalyzerTable : Window
    {
        #region fields

        /// <summary>
        /// Header cells of the most recent header row; SetupColumnHeaders clears and refills this
        /// list for each workbook.
        /// </summary>
        private List<CellInformation> columnInformation = new List<CellInformation>();
        private ReportOutput reportOutput;

        /// <summary>
        /// Fill and font pairs used both for score cells and for the range headers. GetRangeText
        /// compares against the background values, so these also act as keys for which band to
        /// describe.
        /// </summary>
        private Color greenForeground = Color.FromArgb(0, 97, 0);
        private Color greenBackground = Color.FromArgb(198, 239, 206);
        private Color yellowForeground = Color.FromArgb(156, 101, 0);
        private Color yellowBackground = Color.FromArgb(255, 235, 156);
        private Color redForeground = Color.FromArgb(156, 0, 6);
        private Color redBackground = Color.FromArgb(255, 199, 206);

        /// <summary>
        /// Excel instance, obtained on the first generation and reused for every later workbook
        /// made from this window.
        /// </summary>
        private _Application app;
        /// <summary>
        /// Type.Missing stands for an omitted optional COM argument, here the template in
        /// Workbooks.Add.
        /// </summary>
        private object missing = Type.Missing;
        private ReportUtils reportUtils = new ReportUtils();

        #endregion

        #region constructors

        public ExcelAnalyzerTable(ReportOutput reportOutput)
        {
            this.reportOutput = reportOutput;
        
            Owner = System.Windows.Application.Current.MainWindow;
            InitializeComponent();
        }

        #endregion

        #region event handlers

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void buttonGenerate_Click(object sender, RoutedEventArgs e)
        {
            // Returns quietly when Excel is not installed, before any workbook is made.
            if (!SPAInternal.OfficeUtils.IsExcelInstalled())
                return;

            foreach (var key in reportOutput.ProjectKeys)
            {
                // A failure for one key stops the loop, so later keys get no workbook; the error
                // has already been shown in a message box.
                if (!GenerateExcelForProjectKey(reportOutput, key))
                    return;
            }
        }

        #endregion


        #region private methods

        private bool GenerateExcelForProjectKey(ReportOutput reportOutput, string key)
        {
            try
            {
                if (app == null)
                    app = SPAInternal.OfficeUtils.GetExcelInstance();

                // Each key gets its own new workbook, and that workbook's active sheet becomes the
                // scorecard.
                app.Workbooks.Add(missing);
                var worksheet = (Worksheet)app.ActiveWorkbook.ActiveSheet;
                SetupColumnHeaders(worksheet);

                // Row 1 holds the headers, so data starts at row 2. The leading # cell is rowIndex
                // - 1, giving 1, 2, 3 for successive items.
                var rowIndex = 2;
                foreach (var reportOutputItem in reportOutput.OutputItems)
                {
                    var cells = CreateReportItemCells(reportOutputItem, key);
                    cells.Insert(0, new CellInformation { CellText = (rowIndex - 1).ToString() });

                    // Excel cells are 1-based, so column i takes list entry i - 1. Every data cell
                    // is autofitted when the checkbox is ticked.
                    for (int i = 1; i < cells.Count + 1; i++)
                        SetCell(worksheet, rowIndex, i, cells[i - 1], checkBoxAutoSizeColumns.IsChecked == true);

                    // Score[key] throws when the item has no score for this key; the catch below
                    // then shows the message and ends generation.
                    if (checkBoxCreateTaskSheets.IsChecked == true)
                        reportUtils.CreateExcelTaskWorksheet(app, reportOutputItem.Score[key].MatchedTasks, reportOutputItem.Criteria.Name);

                    rowIndex++;
                }

                // Re-activates the scorecard sheet so that it, rather than any sheet added for
                // tasks, is in front when Excel is raised.
                worksheet.Activate();
                SPAInternal.OfficeUtils.ForceExcelToForeground(app);
            }
            catch (Exception ex)
            {
                // Any failure, including COM errors from Excel, is shown under the window title
                // and reported to the caller as false.
                MessageBox.Show(ex.Message, Title);
                return false;
            }

            return true;
        }

        private List<CellInformation> CreateReportItemCells(ReportOutputItem reportOutputItem, string key)
        {
            var reportOutputCells = new List<CellInformation>();
            // ScoringHelper returns a plain named colour, which is swapped below for the matching
            // soft fill and dark font. Any other colour stays as returned and keeps the default
            // red font.
            var color = ScoringHelper.GetScoreColor(reportOutputItem.Criteria, reportOutputItem.Score[key]);
            var foreColor = redForeground;

            if (color == Color.Red)
            {
                color = redBackground;
                foreColor = redForeground;
            }

            if (color == Color.Yellow)
            {
                color = yellowBackground;
                foreColor = yellowForeground;
            }

            if (color == Color.Green)
            {
                color = greenBackground;
                foreColor = greenForeground;
            }

            //Criteria Name
            reportOutputCells.Add(new CellInformation
            {
                CellText = reportOutputItem.Criteria.Name,
                Bold = color == redBackground ? true : false
            });

            // Adds the description cell only when SetupColumnHeaders added the matching header,
            // which keeps the columns aligned.
            if (checkBoxIncludeCriteriaDescriptions.IsChecked == true)
                reportOutputCells.Add(new CellInformation { CellText = reportOutputItem.Criteria.Description, Bold = false });

            // The score is shown with two decimals, so 0.456 becomes "0.46". The fill starts as
            // null, so the cell stays uncoloured unless colouring is turned on.
            var scoreCell = new CellInformation
            {
                CellText = ScoringHelper.GetScoringValue(reportOutputItem.Criteria, reportOutputItem.Score[key]).ToString("f2"),
                BackgroundColor = null,
                ForegroundColor = foreColor,
                Bold = false
            };

            if (checkBoxColorCells.IsChecked == true)
            {
                scoreCell.BackgroundColor = color;
                // A bold red score needs both checkboxes, while the criteria name cell above is
                // bold for red regardless of them.
                if (checkBoxBoldRedTasks.IsChecked == true && color == redBackground)
                    scoreCell.Bold = true;
            }

            //Your Score
            reportOutputCells.Add(scoreCell);

            //# of Tasks
            reportOutputCells.Add(new CellInformation { CellText = reportOutputItem.Score[key].Matched.ToString() });

            //Green % Range
            reportOutputCells.Add(new CellInformation { CellText = GetRangeText(reportOutputItem.Criteria, greenBackground) });

            //Yellow % Range
            reportOutputCells.Add(new CellInformation { CellText = GetRangeText(reportOutputItem.Criteria, yellowBackground) });

            //Red % Range
            reportOutputCells.Add(new CellInformation { CellText = GetRangeText(reportOutputItem.Criteria, redBackground) });

            // Joins the matched IDs with commas, so 3, 7 and 12 give "3, 7, 12"; an empty list
            // gives an empty cell.
            if (checkBoxIncludeMatchingTaskIds.IsChecked == true)
                reportOutputCells.Add(new CellInformation { CellText = string.Join(", ", reportOutputItem.Score[key].MatchedIds.ConvertAll(p => p.ToString()).ToArray()) });

            return reportOutputCells;
        }

        /// <summary>
        /// Describes the percentage band for one colour, chosen by comparing against the background
        /// fields. Any other colour, or a grading type not handled here, gives an empty string.
        /// </summary>
        private string GetRangeText(Criteria criteria, Color color)
        {
            var text = "";

            switch (criteria.Grading)
            {
                // Boolean grading uses fixed text that does not depend on the criteria values:
                // green "0", yellow "N/A", red "> 1".
                case GradingType.BooleanGrade:

                    if (color == greenBackground)
                        text = "0";

                    if (color == yellowBackground)
                        text = "N/A";

                    if (color == redBackground)
                        text = "> 1";

                    break;
                case GradingType.HigherIsBetter:
                case GradingType.LowerIsBetter:

                    // For HigherIsBetter, green runs from MiddleValue to 100% and red from 0% to
                    // LeftValue. LowerIsBetter mirrors this, so LeftValue 20 and MiddleValue 40
                    // give green "0% - 20%" and red "40% - 100%".
                    if (color == greenBackground)
                    {
                        if (criteria.Grading == GradingType.HigherIsBetter)
                            text = GetPercentString(criteria.MiddleValue) + " - 100%";
                        else
                            text = "0% - " + GetPercentString(criteria.LeftValue);
                    }

                    if (color == yellowBackground)
                    {
                        // With only two score colours there is no yellow band, so it shows N/A;
                        // otherwise yellow spans LeftValue to MiddleValue.
                        if (criteria.ScoreColorCount == 2)
                            text = "N/A";
                        else
                            text = GetPercentString(criteria.LeftValue) + " - " + GetPercentString(criteria.MiddleValue);
                    }

                    if (color == redBackground)
                    {
                        if (criteria.Grading == GradingType.HigherIsBetter)
                            text = "0% - " + GetPercentString(criteria.LeftValue);
                        else
                            text = GetPercentString(criteria.MiddleValue) + " - 100%";
                    }

                    break;
                case GradingType.Ideal:

                    // Ideal grading centres on LeftValue, with MiddleValue as the green half-width
                    // and EndValue as the extra yellow width on each side. For example, 50, 10 and
                    // 5 give green 40%-60%, yellow 35%-40%,60%-65% and red 0%-35%,65%-100%.
                    double leftValue = criteria.LeftValue, middleValue = criteria.MiddleValue, endValue = criteria.EndValue;
                    double greenLow = leftValue - middleValue, greenHigh = leftValue + middleValue, 
                        yellowLow = greenLow - endValue, yellowHigh = greenHigh + endValue;

                    if (color == greenBackground)
                        text = GetPercentString(greenLow) + "-" + GetPercentString(greenHigh);

                    if (criteria.ScoreColorCount > 2)
                    {
                        if (color == yellowBackground)
                            text = GetPercentString(yellowLow) + "-" + GetPercentString(greenLow) + "," +
                                GetPercentString(greenHigh) + "-" + GetPercentString(yellowHigh);

                        if (color == redBackground)
                            text = "0%-" + GetPercentString(yellowLow) + "," + GetPercentString(yellowHigh) + "-100%";
                    }
                    else
                    {
                        if (color == yellowBackground)
                            text = "N/A";

                        if (color == redBackground)
                            text = "0%-" + GetPercentString(greenLow) + "," + GetPercentString(greenHigh) + "-100%";
                    }

                    break;
                case GradingType.NoGrade:
                    text = "N/A";
                    break;
            }

            return text;
        }

        /// <summary>
        /// Appends % to the number as formatted by the current culture, with no rounding, so 12.5
        /// gives "12.5%".
        /// </summary>
        private string GetPercentString(double d)
        {
            return d.ToString() + "%";
        }

        /// <summary>
        /// Builds the headers in the same order that CreateReportItemCells builds data cells, with
        /// # first and a trailing Notes column that data rows leave empty, then writes them to row
        /// 1.
        /// </summary>
        private void SetupColumnHeaders(Worksheet worksheet)
        {
            columnInformation.Clear();
            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "#", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Criteria Name", Bold = true });

            if (checkBoxIncludeCriteriaDescriptions.IsChecked == true)
                columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Description", Bold = true });

            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Your Score", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "# of Tasks", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = greenBackground, ForegroundColor = greenForeground, CellText = "Green % Range", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = yellowBackground, ForegroundColor = yellowForeground, CellText = "Yellow % Range", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = redBackground, ForegroundColor = redForeground, CellText = "Red % Range", Bold = true });

            if (checkBoxIncludeMatchingTaskIds.IsChecked == true)
                columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Tasks Affected", Bold = true });

            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Notes", Bold = true });

            for (int i = 1; i < columnInformation.Count + 1; i++)
            {
                var cell = columnInformation[i - 1];
                SetCell(worksheet, 1, i, cell);
            }
        }

        private Range SetCell(Worksheet worksheet, int rowIndex, int columnIndex, CellInformation cellInformation)
        {
            return SetCell(worksheet, rowIndex, columnIndex, cellInformation, false);
        }

        private Range SetCell(Worksheet worksheet, int rowIndex, int columnIndex, CellInformation cellInformation, bool autofit)
        {
            var range = ((Range)worksheet.Cells[rowIndex, columnIndex]);
            range.Value2 = cellInformation.CellText;

            // Colours are applied only when set, so a null colour leaves the cell's existing fill
            // or font colour alone; bold is always written explicitly.
            if (cellInformation.BackgroundColor != null)
                range.Interior.Color = ColorTranslator.ToWin32((Color)cellInformation.BackgroundColor);

            if (cellInformation.Bold)
                range.Font.Bold = true;
            else
                range.Font.Bold = false;

            // ColorTranslator.ToWin32 converts the colour to the Win32 RGB integer that Excel's
            // Color properties accept.
            if (cellInformation.ForegroundColor != null)
                range.Font.Color = ColorTranslator.ToWin32((Color)cellInformation.ForegroundColor);

            if (autofit)
                range.EntireColumn.AutoFit();

            return range;
        }

        #endregion
    }
}
