/*
 * Fills a PowerPoint template with report data through Office automation and saves the result as a
 * new presentation. The host first builds a settings dictionary through GetDefaultSettings or
 * ShowCustomSettingsForm. Initialize stores its template path and output directory in fields.
 * RenderOutput then calls ProcessReport once per project key. ProcessReport opens the template
 * read-only and picks the matrix, simple-list or comparison filler from the report type. It then
 * saves a copy under a generated name and quits PowerPoint. Every step reports failure through the
 * shared lastError field, and DoOutputFile later reopens a saved file for viewing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;

namespace Renderers
{
    /// <summary>
    /// Output renderer for PowerPoint; one instance keeps the template path, the output directory,
    /// the last generated file name and the last error between calls, so calls on one instance
    /// depend on each other's results.
    /// </summary>
    public class PowerPointDriver : IOutputRenderer
    {
        /// <summary>
        /// Template path read from the "TemplateFile" setting; ProcessReport may replace it with a
        /// path combined with the SPA location, and later calls then use that resolved path.
        /// </summary>
        string fileName = "";
        string outputDirectory = "";

        Object missing = System.Type.Missing;
        Object otrue = true;
        Object ofalse = false;

        // This instance contains the reference to the PowerPoint Application
        _Application app = null;
        /// <summary>
        /// Used as a set of tables already expanded by ReplaceTextRange, with each table stored as
        /// both key and value; it is only added to here, never cleared.
        /// </summary>
        Dictionary<Microsoft.Office.Interop.PowerPoint.Table, Microsoft.Office.Interop.PowerPoint.Table> processedTables = new Dictionary<Microsoft.Office.Interop.PowerPoint.Table, Microsoft.Office.Interop.PowerPoint.Table>();
        // This holds the name of the generated output file
        string outputFileName = "";
        /// <summary>
        /// Holds the message of the most recent failure; methods set it before returning false, so
        /// callers read it only after a false result.
        /// </summary>
        string lastError = "";

        #region IOutputRenderer Members
        public event OutputRequestDelegate OutputRequest;
        public string LastError
        {
            get { return lastError; }
        }
        public string ImageFileName
        {
            get { return "PowerPnt-64.png"; }
        }
        public string SmallImageFileName
        {
            get { return "powerpoint-icon.png"; }
        }
        public string RendererName
        {
            get { return "PowerPoint"; }
        }
        public string Author
        {
            get { return Globals.Author; }
        }
        public string Company
        {
            get { return Globals.Author; }
        }
        public string Version
        {
            get { return Globals.Version; }
        }
        public bool RequiresOutput
        {
            get { return false; }
        }
        public bool CanCopy
        {
            get { return false; }
        }
        public bool CanPrint
        {
            get { return false; }
        }
        public bool HasOutputDisplay
        {
            get { return false; }
        }
        public bool HasOutputFile
        {
            get { return true; }
        }
        public string Id
        {
            // Fixed identifier returned for this renderer.
            get { return "{92E010F0-5618-4c00-B5B4-39D58A4E1894}"; }
        }
        public void DoCopy()
        {
        }
        public void DoPrint()
        {
        }
        public bool HasCustomSettings
        {
            get { return true; }
        }
        /// <summary>
        /// Shows the settings dialog, prefilled from the "TemplateFile" and "OutputDirectory"
        /// entries; a missing entry leaves the local value null, and the control receives null.
        /// </summary>
        public bool ShowCustomSettingsForm(ref Dictionary<string, string> settings)
        {
            string templateFile = "", outputDirectory = "";
            bool requestedReport = false;
            settings.TryGetValue("TemplateFile", out templateFile);
            settings.TryGetValue("OutputDirectory", out outputDirectory);

            PowerPointDriverSettings control = new PowerPointDriverSettings();
            control.OutputDirectory = outputDirectory;
            control.TemplateDocument = templateFile;

            bool? v = control.ShowDialog();
            // Only an explicit OK result (true) writes the chosen values back into the dictionary;
            // a false or null result leaves the settings untouched and returns false.
            if ((v.GetValueOrDefault()) && (v.HasValue))
            {
                templateFile = control.TemplateDocument;
                outputDirectory = control.OutputDirectory;
                settings["TemplateFile"] = control.TemplateDocument;
                settings["OutputDirectory"] = control.OutputDirectory;
                requestedReport = true;
            }

            return requestedReport;
        }
        /// <summary>
        /// Copies the two settings into fields without checking them; if a key is absent,
        /// TryGetValue sets the field to null, and ProcessReport later reports the template as
        /// undefined.
        /// </summary>
        public bool Initialize(Dictionary<string, string> settings)
        {
            settings.TryGetValue("TemplateFile", out fileName);
            settings.TryGetValue("OutputDirectory", out outputDirectory);
            return true;
        }

        /// <summary>
        /// Renders the report output
        /// </summary>
        /// <param name="reportOutput">The report output object</param>
        /// <param name="finalReportInformation">Returns the filename generated</param>
        /// <returns></returns>
        public bool RenderOutput(ReportOutput reportOutput, FinalReportOutputInformation finalReportInformation)
        {
            bool success = true;

            // An empty item list fails early, before PowerPoint is looked for;
            // ProcessComparisonReport relies on this, since it reads OutputItems[0].
            if (reportOutput.OutputItems.Count() == 0)
            {
                lastError = "No report items to generate";
                return false;
            }

            if (!OfficeUtils.IsPowerPointInstalled())
            {
                lastError = "Could not find a Microsoft PowerPoint installation";
                return false;
            }

            try
            {
                // Each project key produces its own presentation; the first key whose
                // ProcessReport fails stops the loop and returns false with lastError already set.
                // With no keys the loop does nothing and the method returns true without setting
                // FileName.
                foreach (string key in reportOutput.ProjectKeys)
                {
                    if (!ProcessReport(reportOutput, key))
                        return false;

                    // Return information about the generate report to the program.  This is useful for users who need
                    // to know the name of the file that was created, so it can be copied to the web server for viewing
                    finalReportInformation.FileName = outputFileName;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the automation calls, such as COM errors, turn into a false
                // result carrying the exception message.
                lastError = ex.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Resolves the template, opens it in PowerPoint, fills it with the filler chosen by report
        /// type, and saves it as outputFileName. Returns false with lastError set if the template
        /// cannot be found, PowerPoint is not reachable, the report type is unknown or the filler
        /// fails.
        /// </summary>
        private bool ProcessReport(ReportOutput reportOutput, string key)
        {
            bool error = false;

            // If the template file doesn't exist, try prefixing the SPA location
            // This way users can specify just a relative path and still get the right template.
            if (!File.Exists(fileName))
            {
				// The emptiness check sits inside the existence branch because File.Exists also
				// returns false for a null or empty path; without it such a value would be
				// combined with the SPA location.
				if (string.IsNullOrEmpty(fileName))
				{
					lastError = "No output template file defined.";
					return false;
				}
                // Combining overwrites the field, so a template such as "Templates\\a.ppt" becomes
                // an absolute path under the SPA location and is found directly on the next
                // project key.
                fileName = Path.Combine(Win32Helper.GetSPALocation(), fileName);
                if (!File.Exists(fileName))
                {
                    lastError = "Unable to locate template file " + fileName;
                    return false;
                }
            }

            // GET AN INSTANCE OF POWERPOINT
            // Get an instance of PowerPoint before starting to load the document.  This allows better
            // error reporting when an error occurs.
            app = OfficeUtils.GetPowerPointInstance();
            // error is still false here, so only a null application reference leads to the else
            // branch.
            if (!error && app != null)
            {
                app.Visible = MsoTriState.msoTrue;

                // The arguments are ReadOnly true, Untitled false and WithWindow false: the
                // template is opened read-only and hidden, and the filled copy is written
                // elsewhere by SaveAs.
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = app.Presentations.Open(fileName, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
                // The output name comes from RendererCommon.GenerateUniqueFileName, built from the
                // template path, the configured output directory and the template's own extension.
                // It is computed before the null check and stays in the field even if opening
                // fails.
                outputFileName = RendererCommon.GenerateUniqueFileName(fileName, this.outputDirectory,System.IO.Path.GetExtension(fileName));


                if (presentation == null)
                {
                    lastError = "Error opening presentation template: " + fileName;
                    // Each early exit after PowerPoint has started closes what it opened and quits
                    // the application, so no hidden instance is left holding the template.
                    app.Quit();
                    return false;
                }

                bool success = false;

                // The report type id is looked up rather than indexed directly, because indexing a
                // missing key would throw instead of giving a clear message.
                if (!ReportTypeIds.ReportType.ContainsKey(reportOutput.ReportTypeId))
                {
                    lastError = "Unsupported report type of ID: " + reportOutput.ReportTypeId;
                    presentation.Close();
                    app.Quit();
                    return false;
                }
                InternalReportType reportType = ReportTypeIds.ReportType[reportOutput.ReportTypeId];
                switch (reportType)
                {
                    case InternalReportType.Matrix:
                        // Matrix and simple-list fillers receive the project key to pick
                        // per-project scores; the comparison filler reads scores for all projects
                        // and gets no key.
                        success = ProcessMatrixReport(presentation, reportOutput, key);
                        break;
                    case InternalReportType.SimpleList:
                        success = ProcessSimpleReport(presentation, reportOutput, key);
                        break;
                    case InternalReportType.Comparison:
                        success = ProcessComparisonReport(presentation, reportOutput);
                        break;
                    default:
                        lastError = "Report type " + reportOutput.ReportTypeId + " is not supported by this output driver.";
                        presentation.Close();
                        app.Quit();
                        return false;
                }

                // Save the document as a presentation file
                presentation.SaveAs(outputFileName, PpSaveAsFileType.ppSaveAsPresentation, MsoTriState.msoTrue);
                presentation.Close();
                app.Quit();
                // Clearing the field stops later calls from using an application that has already
                // quit.
                app = null;
                if (!success)
                    return false;
            }
            else
            {
                // Problem obtaining Application reference
                error = true;
                lastError = "Unable to connect to PowerPoint instance";
            }

            return !error;
        }

        /// <summary>
        /// Finds any table cell whose whole text is "{scoringmatrix}" (case-insensitive) and grows
        /// that table into a cross-tab. Items with ColumnNumber above 0 become columns, and items
        /// with RowNumber above 0 become rows. Each crossing cell holds how many matched ids the
        /// row and column items share for this key.
        /// </summary>
        private bool ProcessMatrixReport(Microsoft.Office.Interop.PowerPoint.Presentation presentation, ReportOutput reportOutput, string key)
        {
            bool success = true;

            try
            {
                // Scan through all tables in the document looking for any that contain {}
                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in presentation.Slides)
                {
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in slide.Shapes)
                    {
                        if (shape.HasTable == MsoTriState.msoTrue)
                        {
                            foreach (Microsoft.Office.Interop.PowerPoint.Row row in shape.Table.Rows)
                            {
                                foreach (Microsoft.Office.Interop.PowerPoint.Cell cell in row.Cells)
                                {
                                    if (cell.Shape.HasTextFrame == MsoTriState.msoTrue)
                                    {
                                        char[] trimChars = { '{', '}' };
                                        TextRange textRange = cell.Shape.TextFrame.TextRange;
                                        // A cell counts as a placeholder only if its entire text
                                        // starts with "{" and ends with "}"; placeholders inside
                                        // longer text are ignored.
                                        if (cell.Shape.TextFrame.TextRange.Text != null && cell.Shape.TextFrame.TextRange.Text.StartsWith("{") && cell.Shape.TextFrame.TextRange.Text.EndsWith("}"))
                                        {
                                            textRange = cell.Shape.TextFrame.TextRange;
                                            // Trim removes every leading and trailing brace, so
                                            // "{{ScoringMatrix}}" also matches after lowering.
                                            string text = textRange.Text.Trim(trimChars).ToLower();
                                            if (text == "scoringmatrix")
                                            {
                                                Microsoft.Office.Interop.PowerPoint.Table table = shape.Table;

                                                // Need to sort the two groups, one for columns and another for rows
                                                List<ReportOutputItem> columnOutputItems = reportOutput.OutputItems.Where(p => p.ColumnNumber > 0).OrderBy(p => p.ColumnNumber).ToList();
                                                List<ReportOutputItem> rowOutputItems = reportOutput.OutputItems.Where(p => p.RowNumber > 0).OrderBy(p => p.RowNumber).ToList();

                                                // Clear the contents of the cells that are going to be populated
                                                cell.Shape.TextFrame.TextRange.Text = "";

                                                // Create table columns from criteria names
                                                foreach (ReportOutputItem columnOutputItem in columnOutputItems)
                                                {
                                                    // Passing -1 appends the column at the right end;
                                                    // row 1 of the new column receives the criterion
                                                    // name as its heading.
                                                    Microsoft.Office.Interop.PowerPoint.Column column = table.Columns.Add(-1);
                                                    column.Cells[1].Shape.TextFrame.TextRange.Text = columnOutputItem.Criteria.Name;
                                                }

                                                // Create table rows from criteria names
                                                foreach (ReportOutputItem rowOutputItem in rowOutputItems)
                                                {
                                                    // Cell 1 of each new row holds the row's criterion
                                                    // name, so the counts start at cell 2, in the same
                                                    // order as columnOutputItems.
                                                    int ptr = 1;
                                                    // New rows are appended at the bottom of the table,
                                                    // after any rows the template already has.
                                                    Microsoft.Office.Interop.PowerPoint.Row newRow = table.Rows.Add(-1);
                                                    newRow.Cells[1].Shape.TextFrame.TextRange.Text = rowOutputItem.Criteria.Name;

                                                    // Process each row, counting the number of items that match each column
                                                    foreach (ReportOutputItem columnOutputItem in columnOutputItems)
                                                    {
                                                        ptr++;
                                                        List<string> rowMatchedIds = rowOutputItem.Score[key].MatchedIds;
                                                        // Counts row ids that also appear in the column
                                                        // item's list; for example row ids {a, b, c} and
                                                        // column ids {b, c, d} give "2". A row id listed
                                                        // twice is counted twice, and a missing key in Score
                                                        // throws and ends the fill with that message.
                                                        List<string> matchedIds = rowMatchedIds.Where(v => columnOutputItem.Score[key].MatchedIds.Contains(v)).ToList();

                                                        newRow.Cells[ptr].Shape.TextFrame.TextRange.Text = matchedIds.Count().ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                success = false;
                lastError = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Finds the "{scoringmatrix}" placeholder the same way as the matrix report, but builds
        /// one column per project and one row per output item. Each cell shows the item's raw score
        /// in that project.
        /// </summary>
        private bool ProcessComparisonReport(Microsoft.Office.Interop.PowerPoint.Presentation presentation, ReportOutput reportOutput)
        {
            bool success = true;

            try
            {

                // Scan through all tables in the document looking for any that contain {}
                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in presentation.Slides)
                {
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in slide.Shapes)
                    {
                        if (shape.HasTable == MsoTriState.msoTrue)
                        {
                            foreach (Microsoft.Office.Interop.PowerPoint.Row row in shape.Table.Rows)
                            {
                                foreach (Microsoft.Office.Interop.PowerPoint.Cell cell in row.Cells)
                                {
                                    if (cell.Shape.HasTextFrame == MsoTriState.msoTrue)
                                    {
                                        char[] trimChars = { '{', '}' };
                                        TextRange textRange = cell.Shape.TextFrame.TextRange;
                                        if (cell.Shape.TextFrame.TextRange.Text != null && cell.Shape.TextFrame.TextRange.Text.StartsWith("{") && cell.Shape.TextFrame.TextRange.Text.EndsWith("}"))
                                        {
                                            textRange = cell.Shape.TextFrame.TextRange;
                                            string text = textRange.Text.Trim(trimChars).ToLower();
                                            if (text == "scoringmatrix")
                                            {
                                                Microsoft.Office.Interop.PowerPoint.Table table = shape.Table;

                                                // Clear the contents of the cells that are going to be populated
                                                cell.Shape.TextFrame.TextRange.Text = "";

                                                // Create a list of all column score titles
                                                List<string> scoreTitles = new List<string>();
                                                // The column set comes from the first item's
                                                // FullScoresByProject keys; any later item that
                                                // lacks one of those keys throws a
                                                // KeyNotFoundException, which the catch below turns
                                                // into a failure.
                                                foreach (string projectKey in reportOutput.OutputItems[0].FullScoresByProject.Keys)
                                                {
                                                    scoreTitles.Add(projectKey);
                                                }

                                                // Create table columns from project file names
                                                foreach (string title in scoreTitles)
                                                {
                                                    Microsoft.Office.Interop.PowerPoint.Column column = table.Columns.Add(-1);
                                                    // Only the file-name part of each project key is
                                                    // shown as the column heading, so a full path such
                                                    // as "C:\\p\\alpha.xml" appears as "alpha.xml".
                                                    column.Cells[1].Shape.TextFrame.TextRange.Text = System.IO.Path.GetFileName(title);
                                                }

                                                // Create table rows from criteria names
                                                foreach (ReportOutputItem outputItem in reportOutput.OutputItems)
                                                {
                                                    int ptr = 1;
                                                    Microsoft.Office.Interop.PowerPoint.Row rowItem = table.Rows.Add(-1);
                                                    rowItem.Cells[1].Shape.TextFrame.TextRange.Text = outputItem.Criteria.Name;

                                                    // The increment skips cell 1, which holds the
                                                    // criterion name, so the first project's score lands
                                                    // in cell 2.
                                                    ptr++;

                                                    // Process each row, counting the number of items that match each column
                                                    foreach (string title in scoreTitles)
                                                    {
                                                        List<Score> scores = outputItem.FullScoresByProject[title];
                                                        foreach (Score score in scores)
                                                            if (score.CriteriaId == outputItem.Criteria.FilterId)
                                                            {
                                                                // The "f1" format gives one decimal place, so a raw
                                                                // score of 7 is written as "7.0".
                                                                rowItem.Cells[ptr].Shape.TextFrame.TextRange.Text = score.Raw.ToString("f1");
                                                            }
                                                        // The pointer advances for every project, even one
                                                        // without a matching score, so each column stays
                                                        // aligned with its heading.
                                                        ptr++;
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                lastError = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Walks every shape on every slide and sends the text of each table cell and each text
        /// frame to ReplaceTextRange, which does the actual substitution.
        /// </summary>
        private bool ProcessSimpleReport(Microsoft.Office.Interop.PowerPoint.Presentation presentation, ReportOutput reportOutput, string key)
        {
            try
            {
                // Dictionary for quick access to the criteria version
                Dictionary<string, ReportOutputItem> outputCriteria = reportOutput.OutputItems.ToDictionary(p => p.Criteria.Name, p => p);

                // Scan through all tables in the document looking for any that contain {}
                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in presentation.Slides)
                {
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in slide.Shapes)
                    {
                        if (shape.HasTable == MsoTriState.msoTrue)
                        {
                            foreach (Microsoft.Office.Interop.PowerPoint.Row row in shape.Table.Rows)
                            {
                                foreach (Microsoft.Office.Interop.PowerPoint.Cell cell in row.Cells)
                                {
                                    if (cell.Shape.HasTextFrame == MsoTriState.msoTrue)
                                    {
                                        TextRange textRange = cell.Shape.TextFrame.TextRange;
                                        ReplaceTextRange(textRange, reportOutput, outputCriteria, shape, key);
                                    }
                                }
                            }
                        }

                        // Checked separately from the table branch, so that a plain text box
                        // holding a placeholder is also handled.
                        if (shape.HasTextFrame == MsoTriState.msoTrue)
                        {
                            TextRange textRange = shape.TextFrame.TextRange;
                            ReplaceTextRange(textRange, reportOutput, outputCriteria, shape, key);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces one placeholder, either in the "{Criterion:Field}" form, whose text becomes
        /// that criterion's field value, or in the "{Field}" form. The "{Field}" form marks the
        /// heading of a dynamic table, which is then filled with one row per output item. Text that
        /// is not wholly enclosed in braces is left as it is.
        /// </summary>
        private void ReplaceTextRange(TextRange textRange, ReportOutput reportOutput, Dictionary<string, ReportOutputItem> outputCriteria, Microsoft.Office.Interop.PowerPoint.Shape shape, string key)
        {
            if (textRange == null || textRange.Text == null || textRange.Text.Length == 0)
                return;

            // This check repeats the one in ProcessReport because the method is called per text
            // range; a failure here only sets lastError and skips the range, so the fill still
            // reports success.
            if (!ReportTypeIds.ReportType.ContainsKey(reportOutput.ReportTypeId))
            {
                lastError = "Unsupported report type of ID: " + reportOutput.ReportTypeId;
                return;
            }
            InternalReportType reportType = ReportTypeIds.ReportType[reportOutput.ReportTypeId];
            char[] trimChars = { '{', '}' };
            string text = textRange.Text;
            if (text.StartsWith("{") && text.EndsWith("}"))
            {
                // Splitting on the first colon turns "{Cost:Weighted}" into the heading "Cost" and
                // the field "Weighted"; any later colons stay in the field part.
                int epos = text.IndexOf(":");
                if (epos > -1)
                {
                    string headerText = text.Substring(0, epos).Trim(trimChars);
                    string fieldText = text.Substring(epos + 1, text.Length - epos - 1).Trim(trimChars);
                    // A heading that names no known criterion leaves the placeholder text
                    // unchanged in the output.
                    if (outputCriteria.ContainsKey(headerText))
                    {
                        ReportOutputItem criteria = outputCriteria[headerText];
                        textRange.Text = RendererCommon.GetFieldText(fieldText, reportType, criteria,key);
                    }
                }
                else
                {
                    // This is a dynamic table.  All of the rows will follow
                    List<string> fieldNames = new List<string>();

                    // Determine the "header row" identified by a text field as the first text item containing value {}
                    if (shape.HasTable == MsoTriState.msoTrue)
                    {
                        // Avoid processing the same table more than once.
                        if (processedTables.ContainsKey(shape.Table))
                            return;
                        processedTables.Add(shape.Table, shape.Table);
                        foreach (Microsoft.Office.Interop.PowerPoint.Row row in shape.Table.Rows)
                        {
                            foreach (Microsoft.Office.Interop.PowerPoint.Cell cell in row.Cells)
                            {
                                if (cell.Shape.HasTextFrame == MsoTriState.msoTrue
                                    && cell.Shape.TextFrame.TextRange.Text != null
                                    && cell.Shape.TextFrame.TextRange.Text.StartsWith("{")
                                    && cell.Shape.TextFrame.TextRange.Text.EndsWith("}"))
                                {
                                    // Field names are gathered from every placeholder cell in the
                                    // table, in row-then-column order; each name's position in
                                    // this list decides which column (from 1) it fills, e.g.
                                    // "{Name}" then "{Score}" fill cells 1 and 2.
                                    fieldNames.Add(cell.Shape.TextFrame.TextRange.Text.Trim(trimChars));
                                }
                            }
                        }
                    }
                    else
                        // Not in a table, so ignore
                        return;

                    // Determine which row the header appears in.  All following rows will be filled in with the values from theDD.
                    int headerRow = 1;
                    bool headerFound = false;
                    foreach (Microsoft.Office.Interop.PowerPoint.Row row in shape.Table.Rows)
                    {
                        foreach (Microsoft.Office.Interop.PowerPoint.Cell cell in row.Cells)
                        {
                            if (cell.Shape.HasTextFrame == MsoTriState.msoTrue && cell.Shape.TextFrame.HasText == MsoTriState.msoTrue && cell.Shape.TextFrame.TextRange.Text == textRange.Text)
                            {
                                headerFound = true;
                                break;
                            }
                        }
                        if (!headerFound)
                            headerRow++;
                    }
                    // Ends without changes if no cell holds exactly the text of this range.
                    if (!headerFound)
                        return;

                    // Data rows will be copied from the header row.  This will ensure they have the same style
                    bool isFirstRow = true;
                    foreach (ReportOutputItem outputItem in reportOutput.OutputItems)
                    {
                        Microsoft.Office.Interop.PowerPoint.Row newTableRow = null;
                        // The first item overwrites the heading row in place, so its placeholders
                        // are replaced by the first item's values; each later item gets a new row
                        // appended at the end of the table.
                        if (isFirstRow)
                        {
                            newTableRow = shape.Table.Rows[headerRow];
                            isFirstRow = false;
                        }
                        else
                            newTableRow = shape.Table.Rows.Add(-1);

                        int ptr = 1;
                        foreach (string field in fieldNames)
                        {
                            // Indexing by position assumes the table has at least as many columns
                            // as there are field names; an extra name throws, and
                            // ProcessSimpleReport turns that into a failure.
                            Microsoft.Office.Interop.PowerPoint.Cell cell = newTableRow.Cells[ptr];

                            // The field text, report type, item and project key go to
                            // RendererCommon.GetFieldText, which produces the value shown in the
                            // cell.
                            cell.Shape.TextFrame.TextRange.Text = RendererCommon.GetFieldText(field, reportType, outputItem,key);

                            ptr++;
                        }

                    }

                }

            }

        }
        /// <summary>
        /// Null is returned, in line with HasOutputDisplay being false.
        /// </summary>
        public UserControl DoOutputDisplay()
        {
            return null;
        }

        /// <summary>
        /// Called after report has been rendered to output file
        /// </summary>
        /// <param name="fileName">The output file name</param>
        /// <returns></returns>
        public bool DoOutputFile(string fileName)
        {
            // The result is true whenever PowerPoint is reachable, whether or not the file opens.
            bool success = true;

            app = OfficeUtils.GetPowerPointInstance();
            if (app == null)
            {
                lastError = "Error connecting to PowerPoint";
                return false;
            }

            app.Visible = MsoTriState.msoTrue;

            // Unlike the template, the generated file is opened with ReadOnly false, and NewWindow
            // then shows it since it was opened without a window.
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = app.Presentations.Open(fileName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
            if (presentation != null)
            {
                presentation.NewWindow();
            }

            return success;
        }

        public bool HasDefaultSettings
        {
            get { return true; }
        }

        /// <summary>
        /// Provides the two settings Initialize reads: a template chosen by report id and the SPA
        /// document output location.
        /// </summary>
        public Dictionary<string, string> GetDefaultSettings(string reportId)
        {
            return new Dictionary<string, string>
            {
                {"TemplateFile", GetDefaultTemplate(reportId)},
                {"OutputDirectory", Win32Helper.GetSPADocumentOutputLocation() }
            };
        }

        private string GetDefaultTemplate(string reportId)
        {
            string templatePath = System.IO.Path.Combine(Win32Helper.GetSPALocation(), "Templates", "Style 1");
            // The simple-list id gets the scorecard template; every other id, comparison reports
            // included, gets the matrix template.
            if (reportId == ReportTypeIds.SimpleListId)
                templatePath = System.IO.Path.Combine(templatePath, "ScorecardTemplate.ppt");
            else
                templatePath = System.IO.Path.Combine(templatePath, "ScorecardTemplate_Matrix.ppt");
            return templatePath;
        }
        #endregion
    }

}
