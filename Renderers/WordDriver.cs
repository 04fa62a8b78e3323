/*
 * Fills Word templates with report data through Office interop. The settings give a template path,
 * an output directory and a flag that turns on task sheets, and they are read by Initialize or the
 * settings dialog before RenderOutput runs. RenderOutput makes one document per project key
 * through ProcessReport. ProcessReport attaches to Word, finds the template, creates a document
 * from it, saves the document under a new .doc name, and passes it to the simple-list, matrix or
 * comparison filler for the report type. Each filler walks the document's MERGEFIELD fields and
 * replaces them with text or tables. The fields app, fileName, outputFileName and lastError carry
 * state between these calls, and DoOutputFile later reopens the saved file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using System.Reflection;
using System.Windows;
using Microsoft.Office.Interop.Word;
using System.IO;
using System.Drawing;
using Microsoft.Win32;

namespace Renderers
{
    public class WordDriver : IOutputRenderer
    {
        /// <summary>
        /// Template path from the "TemplateFile" setting. ProcessReport may overwrite it with the
        /// path resolved against the install location, so later renders use the resolved path.
        /// </summary>
        string fileName = "";
        string outputDirectory = "";
        /// <summary>
        /// When true, cells with matched tasks become hyperlinks to task tables added at the end of
        /// the document. It keeps its last value when a settings dictionary lacks the key.
        /// </summary>
        private bool createTaskSheet = false;
        /// <summary>
        /// Interop methods take optional arguments by ref object, so this boxed value stands in for
        /// every argument left out.
        /// </summary>
        private object missing = System.Type.Missing;
        /// <summary>
        /// Boxed booleans so they can be passed by ref to AutoFormat and Documents.Open.
        /// </summary>
        private object otrue = true;
        private object ofalse = false;
        /// <summary>
        /// Path of the most recently saved document. It is overwritten for each project key, so
        /// after RenderOutput it names the last document.
        /// </summary>
        private string outputFileName = "";
        private string lastError = "";
        /// <summary>
        /// Word instance set in ProcessReport and reused by DoSimpleReport through app.Selection
        /// and by DoOutputFile.
        /// </summary>
        private _Application app;
        private ReportUtils reportUtils = new ReportUtils();

        public string LastError { get { return lastError; } }

        public event OutputRequestDelegate OutputRequest;

        public string RendererName { get { return "Microsoft Word"; } }
        public string Author { get { return Globals.Author; } }
        public string Company { get { return Globals.Author; } }
        public string Version { get { return Globals.Version; } }

        public string ImageFileName { get { return "Word-64.png"; } }

        public string SmallImageFileName { get { return "word-icon.png"; } }

        public bool RequiresOutput { get { return false; } }

        public bool CanCopy { get { return false; } }

        public bool CanPrint { get { return false; } }

        public bool HasOutputDisplay { get { return false; } }

        public bool HasOutputFile { get { return true; } }

        public string Id { get { return "{6C818566-AED2-43eb-B7ED-43518425623C}"; } }

        /// <summary>
        /// Does nothing, which matches CanCopy being false.
        /// </summary>
        public void DoCopy()
        {
            return;
        }

        /// <summary>
        /// Does nothing, which matches CanPrint being false.
        /// </summary>
        public void DoPrint()
        {
            return;
        }

        public bool HasCustomSettings { get { return true; } }

        /// <summary>
        /// Fills the settings dialog from the dictionary and writes the three values back only if
        /// the user clicks OK. It returns true only in that case, so on cancel the dictionary is
        /// left unchanged. The createTaskSheet field is also updated as a side effect, both when
        /// the settings are read and on OK.
        /// </summary>
        public bool ShowCustomSettingsForm(ref Dictionary<string, string> settings)
        {
            string templateFile = "";
            string outputDir = "";
            string createSheets = "";
            bool change = false;

            // TryGetValue sets the out variable to null when the key is absent, so the dialog can
            // receive null paths.
            settings.TryGetValue("TemplateFile", out templateFile);
            settings.TryGetValue("OutputDirectory", out outputDir);
            settings.TryGetValue("CreateTaskSheets", out createSheets);

            if (!string.IsNullOrEmpty(createSheets))
            {
                // Boolean.Parse accepts only "True" or "False", in any case and with surrounding
                // white space. Any other non-empty text throws here.
                createTaskSheet = Boolean.Parse(createSheets);
            }

            WordDriverSettings sf = new WordDriverSettings();

            sf.OutputDirectory = outputDir;
            sf.TemplateDocument = templateFile;
            sf.CreateTaskSheets = createTaskSheet;
            if (sf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                templateFile = sf.TemplateDocument;
                outputDir = sf.OutputDirectory;
                createTaskSheet = sf.CreateTaskSheets;

                settings["TemplateFile"] = sf.TemplateDocument;
                settings["OutputDirectory"] = sf.OutputDirectory;
                // bool.ToString writes "True" or "False", which Boolean.Parse in Initialize reads
                // back.
                settings["CreateTaskSheets"] = sf.CreateTaskSheets.ToString();
                change = true;
            }
            return change;
        }

        /// <summary>
        /// Copies the settings into fields for ProcessReport and always returns true. A missing
        /// TemplateFile key leaves fileName null, which ProcessReport later reports as no template
        /// being defined.
        /// </summary>
        public bool Initialize(Dictionary<string, string> settings)
        {
            string createSheets = "";
            settings.TryGetValue("TemplateFile", out fileName);
            settings.TryGetValue("OutputDirectory", out outputDirectory);
            settings.TryGetValue("CreateTaskSheets", out createSheets);
            if (!string.IsNullOrEmpty(createSheets))
            {
                createTaskSheet = Boolean.Parse(createSheets);
            }
            return true;
        }

        /// <summary>
        /// Checks that Word is installed and that there are output items, then renders one document
        /// per project key. It stops at the first failed key, with the reason left in LastError. If
        /// ProjectKeys is empty it returns true without setting a file name.
        /// </summary>
        public bool RenderOutput(ReportOutput reportOutput, FinalReportOutputInformation finalOutputInfo)
        {
            // check to see if Word is installed
            if (!OfficeUtils.IsWordInstalled())
            {
                lastError = "Could not find a Microsoft Word installation";
                return false;
            }

            // verify that we have output items to work with
            if (reportOutput.OutputItems.Count() == 0)
            {
                this.lastError = "No report items to generate";
                return false;
            }

            foreach (string projectKey in reportOutput.ProjectKeys)
            {
                if (!ProcessReport(reportOutput, projectKey))
                {
                    return false;
                }
                // Set after each successful key, so the final value is the file from the last key.
                finalOutputInfo.FileName = outputFileName;
            }

            return true;
        }

        /// <summary>
        /// Renders one document for a single project key and returns false on any failure. Every
        /// error path and any thrown exception, such as a COM error from Word, sets lastError and
        /// does not throw to the caller. A document already created stays open in Word when a later
        /// step fails.
        /// </summary>
        private bool ProcessReport(ReportOutput reportOutput, string key)
        {
            bool didError = false;

            try
            {
                // get access to Word using our helper method in case it's already open
                app = OfficeUtils.GetWordInstance();
                // Stops here if no Word instance could be obtained, before anything is created.
                if (app == null)
                {
                    lastError = "Error connecting to Microsoft Word";
                    return false;
                }

                // check to see if the report ID is in the list of supported reports
                if (!ReportTypeIds.ReportType.ContainsKey(reportOutput.ReportTypeId))
                {
                    lastError = "Unsupported report type of ID: " + reportOutput.ReportTypeId;
                    return false;
                }

                // check to see if the template file exists
                if (!File.Exists(fileName))
                {
                    // A path that does not exist as given is tried again relative to the install
                    // location. For example, "Templates\Style 1\ScorecardTemplate.dot" is joined
                    // to that folder. An empty or null name fails at once.
                    if (string.IsNullOrEmpty(fileName))
                    {
                        lastError = "No output template file defined.";
                        return false;
                    }
                    // Path.Combine returns the second argument unchanged when it is rooted, so an
                    // absolute path that does not exist fails the next check.
                    fileName = Path.Combine(Win32Helper.GetSPALocation(), fileName);
                    if (!File.Exists(fileName))
                    {
                        lastError = "Unable to locate template file " + fileName;
                        return false;
                    }
                }

                // Safe to index directly because ContainsKey was checked above.
                InternalReportType reportType = ReportTypeIds.ReportType[reportOutput.ReportTypeId];

                // show Word while we are working
                app.Visible = true;

                // create our output file name from the template name and the 
                // unique ID in the scoring analysis
                object template = fileName;
                // Documents.Add with a template argument creates a new document based on the
                // template and leaves the template file itself untouched.
                Microsoft.Office.Interop.Word.Document doc = app.Documents.Add(ref template, ref missing, ref missing, ref missing);

                //save it in our new file
                 outputFileName = RendererCommon.GenerateUniqueFileName(fileName, outputDirectory, ".doc");
                object outputFile = outputFileName;
                doc.SaveAs(ref outputFile, ref missing, ref missing, ref missing, ref missing, ref missing, 
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, 
                    ref missing, ref missing, ref missing);

                bool mergeResult = false;
                // Picks the filler by internal report type. Only the simple list and matrix
                // fillers receive the project key.
                switch (reportType)
                {
                    // handle the scorecard report
                    case InternalReportType.SimpleList:
                        mergeResult = DoSimpleReport(doc, reportOutput, key);
                        break;

                        // handle the scorecard matrix
                    case InternalReportType.Matrix:
                        mergeResult = DoMatrixReport(doc, reportOutput, key);
                        break;

                    // handle the comparison scorecard report
                    case InternalReportType.Comparison:
                        mergeResult = DoComparisonReport(doc, reportOutput);
                        break;

                    default:
                        // Reached when the ID maps to an internal type other than the three
                        // handled above.
                        lastError = "Report type " + reportOutput.ReportTypeId + " is not supported by this output driver.";
                        return false;
                }

                // A failed merge leaves the document unsaved after SaveAs, so the file holds only
                // the template content.
                if (mergeResult == false)
                {
                    didError = true;
                }
                else
                {
                    // force this thing to save
                    doc.Save();

                    // make word visible
                    app.Visible = true;
                }
            }
            catch (Exception e)
            {
                didError = true;
                lastError = e.Message;
            }
            return !didError;
        }

        #region Report Methods
        /// <summary>
        /// Replaces each MERGEFIELD named "scoringmatrix" (in any case) with a grid. Rows are items
        /// with RowNumber &gt; 0 and columns are items with ColumnNumber &gt; 0, each sorted by
        /// that number, so one item can appear as both. Each cell shows how many matched IDs the
        /// row item and the column item share for this project key. Other fields are left as they
        /// are, and the method returns true once all fields have been visited.
        /// </summary>
        private bool DoMatrixReport(Document doc, ReportOutput reportOutput, string key)
        {
            foreach (Field field in doc.Fields)
            {
                Range range = field.Code;

                string code = range.Text;
                // A new map is made for each field, and it pairs each task table's bookmark name
                // with its header text.
                Dictionary<string, string> tableHeaderMap = new Dictionary<string, string>();

                // see if this is the type of field we need to replace
                if (code.StartsWith(" MERGEFIELD"))
                {
                    // A field's code looks like ' MERGEFIELD "ScoringMatrix" \* MERGEFORMAT '. The
                    // name runs from character 11, just after the 11-character " MERGEFIELD"
                    // prefix, up to the first backslash switch or the end. Trimming spaces and
                    // then quotes leaves ScoringMatrix.
                    int pos2 = code.Contains("\\") ? code.IndexOf("\\") : code.Length;

                    string fieldText = code.Substring(11, pos2 - 11);   // get the field name
                    fieldText = fieldText.Trim();
                    fieldText = fieldText.Trim(new char[] { '"' });

                    if (fieldText.ToLower() == "scoringmatrix")
                    {

                        // Numbers the bookmark names table1, table2 and so on within this one
                        // field.
                        int tableCount = 1;
                        Dictionary<string, List<TaskInformation>> tables = new Dictionary<string, List<TaskInformation>>();

                        List<ReportOutputItem> columnItems = reportOutput.OutputItems.Where(p => p.ColumnNumber > 0).OrderBy(p => p.ColumnNumber).ToList();
                        List<ReportOutputItem> rowItems = reportOutput.OutputItems.Where(p => p.RowNumber > 0).OrderBy(p => p.RowNumber).ToList();

                        // create our matrix table
                        object autoFit = WdAutoFitBehavior.wdAutoFitWindow;

                        // create the table
                        field.Select();
                        // One extra row and one extra column hold the headers. For example, 3 row
                        // items and 2 column items give a 4 by 3 table placed at the field's
                        // selection.
                        Table table = doc.Tables.Add(doc.ActiveWindow.Selection.Range, rowItems.Count + 1, columnItems.Count + 1, ref missing, ref autoFit);
                        object style = WdTableFormat.wdTableFormatProfessional;

                        // format the table
                        table.AutoFormat(ref style, ref otrue, ref otrue, ref otrue, ref otrue, ref otrue,
                          ref ofalse, ref ofalse, ref ofalse, ref otrue);

                        // fill in the column headers
                        for (int x = 2; x < table.Rows[1].Cells.Count + 1; x++)
                        {
                            Cell cell = table.Rows[1].Cells[x];
                            cell.Range.Text = columnItems[x-2].Criteria.Name;
                            cell.Range.Font.Bold = 1;
                        }

                        // create the row headers and fill them in
                        int rowCounter = 2;
                        foreach (ReportOutputItem rowOutputItem in rowItems)
                        {
                            int colCounter = 1;
                            Cell cell = table.Rows[rowCounter].Cells[colCounter];
                            cell.Range.Text = rowOutputItem.Criteria.Name;
                            cell.Range.Font.Bold = 1;

                            foreach (var columnOutputItem in columnItems)
                            {
                                colCounter++;
                                // The row item's matched IDs that the column item also has, kept
                                // in the row item's order. A duplicate in the row list is counted
                                // again.
                                List<string> rowOutputItemMatchingIds = rowOutputItem.Score[key].MatchedIds;
                                List<string> matchingIds = rowOutputItemMatchingIds.Where(v => columnOutputItem.Score[key].MatchedIds.Contains(v)).ToList();
                               
                                // An inner join on UniqueIdentifier that keeps the row item's task
                                // objects, giving the tasks both items share.
                                List<TaskInformation> matchingTasks = rowOutputItem.Score[key].MatchedTasks.Join(columnOutputItem.Score[key].MatchedTasks, t => t.UniqueIdentifier,
                                    o => o.UniqueIdentifier,
                                    (t, o) => t).ToList();

                                cell = table.Rows[rowCounter].Cells[colCounter];
                                // Only shared tasks trigger a link. The shown number is still the
                                // count of shared IDs, which can differ from the number of tasks
                                // listed in the linked table.
                                if (matchingTasks.Count > 0 && createTaskSheet)
                                {
                                    string tableRef = "table" + tableCount.ToString();
                                    tableCount++;
                                    object itemText = matchingIds.Count.ToString();
                                    tables.Add(tableRef, matchingTasks);
                                    // Header text for the task table, in the form
                                    // "RowCriteria/ColumnCriteria".
                                    tableHeaderMap.Add(tableRef, rowOutputItem.Criteria.Name + "/" + columnOutputItem.Criteria.Name);
                                    object bookmark = tableRef;
                                    // The hyperlink points to a bookmark named after tableRef, and
                                    // the same name is passed to CreateWordTaskTable below. The
                                    // count becomes the link's display text in place of plain cell
                                    // text.
                                    doc.Hyperlinks.Add(table.Rows[rowCounter].Cells[colCounter].Range, ref missing, ref bookmark,
                                        ref missing, ref itemText, ref missing);
                                }
                                else
                                {
                                    cell.Range.Text = matchingIds.Count.ToString();
                                }
                            }
                            rowCounter++;
                        }

                        // if we have any hyperlinks to tables lets render the tables
                        if (tables.Count > 0)
                        {
                            //See: http://msdn.microsoft.com/en-us/library/bb238195.aspx
                            // use the Goto to bring us to the end of the document
                            object n = WdGoToDirection.wdGoToLast;
                            object what = WdGoToItem.wdGoToPage;
                            doc.GoTo(ref what, ref n, ref missing, ref missing);

                            // insert a page break
                            object pageBreak = WdBreakType.wdPageBreak;
                            // move to the end of the document
                            object unit = WdUnits.wdStory;
                            // EndKey with wdStory moves the selection to the very end of the
                            // document, where the break is inserted.
                            doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
                            doc.ActiveWindow.Selection.Range.InsertBreak(ref pageBreak);

                            // start making each table
                            unit = WdUnits.wdStory;
                            doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
                            foreach (string tableName in tables.Keys)
                            {
                                // create a task table
                                reportUtils.CreateWordTaskTable(doc, tables[tableName], tableName, tableHeaderMap[tableName]);
                                // The selection is moved back to the end after each table, so the
                                // break and the next table follow the table just made.
                                doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
                                doc.ActiveWindow.Selection.Range.InsertBreak(ref pageBreak);
                                doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces each "scoringmatrix" MERGEFIELD with one row per output item and one column per
        /// project. The columns come from the keys of the first item's FullScoresByProject, and
        /// every other item is looked up with those same keys. The project key is not used. The
        /// method returns true once all fields have been visited.
        /// </summary>
        bool DoComparisonReport(Document doc, ReportOutput reportOutput)
        {
            foreach (Field field in doc.Fields)
            {
                Range range = field.Code;

                string code = range.Text;
                // see if this is the type of field we need to replace
                if (code.StartsWith(" MERGEFIELD"))
                {
                    int pos2 = code.Contains("\\") ? code.IndexOf("\\") : code.Length;

                    string fieldText = code.Substring(11, pos2 - 11);   // get the field name
                    fieldText = fieldText.Trim();
                    fieldText = fieldText.Trim(new char[] { '"' });

                    // start the table generation

                    if (fieldText.ToLower() == "scoringmatrix")
                    {
                        List<string> columnHeaders = new List<string>();
                        // Safe to index item 0 because RenderOutput refuses an empty OutputItems
                        // list.
                        foreach (string projectPath in reportOutput.OutputItems[0].FullScoresByProject.Keys)
                        {
                            columnHeaders.Add(projectPath);
                        }
                        object autoFit = WdAutoFitBehavior.wdAutoFitWindow;

                        // create the table
                        field.Select();
                        // Rows are output items plus a header row, and columns are projects plus a
                        // criteria-name column.
                        Table table = doc.Tables.Add(doc.ActiveWindow.Selection.Range, reportOutput.OutputItems.Count + 1, columnHeaders.Count + 1, ref missing, ref autoFit);
                        object style = WdTableFormat.wdTableFormatProfessional;

                        // format the table
                        table.AutoFormat(ref style, ref otrue, ref otrue, ref otrue, ref otrue, ref otrue,
                          ref ofalse, ref ofalse, ref ofalse, ref otrue);

                        // fill in the column headers
                        for (int x = 2; x < table.Rows[1].Cells.Count + 1; x++)
                        {
                            Cell cell = table.Rows[1].Cells[x];
                            // Only the file name of each project path is shown, so "dir\Alpha.mpp"
                            // appears as "Alpha.mpp".
                            cell.Range.Text = System.IO.Path.GetFileName(columnHeaders[x - 2]);
                            cell.Range.Font.Bold = 1;
                        }

                        // create the row headers
                        int rowCounter = 2;
                        foreach (ReportOutputItem item in reportOutput.OutputItems)
                        {
                            int colCounter = 1;
                            table.Rows[rowCounter].Cells[colCounter].Range.Text = item.Criteria.Name;

                            colCounter = 2;

                            foreach (var column in columnHeaders)
                            {
                                // All scores recorded for this item in this project.
                                List<Score> originalScores = item.FullScoresByProject[column];

                                // Every score whose CriteriaId equals the item's FilterId is
                                // written to the same cell, so if several match, the last one
                                // stays. A cell with no match stays empty.
                                foreach (Score score in originalScores)
                                {
                                    // make sure this is actually one of our scores
                                    if (score.CriteriaId != item.Criteria.FilterId) continue;

                                    // Written with one decimal place, so a raw score of 4.56 shows
                                    // as "4.6".
                                    table.Rows[rowCounter].Cells[colCounter].Range.Text = score.Raw.ToString("f1");
                                }
                                colCounter++;
                            }
                            rowCounter++;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Handles two kinds of fields. A field named "Item:field" is filled in place with text for
        /// the output item whose criteria name is "Item". The first unprefixed field with a known
        /// column name starts one pass over every table in the document. That pass repeats each
        /// table's template row once per output item and can also add linked task tables. The
        /// method returns true once all fields have been visited.
        /// </summary>
        bool DoSimpleReport(Document doc, ReportOutput reportOutput, string key)
        {
            bool forceFirstTableOnly = false;
            // Lookup by criteria name for prefixed fields. Two items with the same name make
            // ToDictionary throw, which ProcessReport turns into lastError.
            Dictionary<string, ReportOutputItem> outputItemDictionary = reportOutput.OutputItems.ToDictionary(p => p.Criteria.Name, p => p);

            // foreach field
            foreach (Field field in doc.Fields)
            {
                Range range = field.Code;
                string code = range.Text;

                // see if this is the type of field we need to replace
                if (code.StartsWith(" MERGEFIELD"))
                {
                    int pos2 = code.Contains("\\") ? code.IndexOf("\\") : code.Length;
                    string fieldText = code.Substring(11, pos2 - 11);   // get the field name
                    fieldText = fieldText.Trim();
                    fieldText = fieldText.Trim(new char[] { '"' });

                    // for this, we prepend the area name and then the rest of the field name
                    // so we split this out in order to use it here
                    int pos = fieldText.IndexOf(":");

                    // print any fields can be used both inside and outside tables
                    if (pos != -1)
                    {
                        string containerItemName = fieldText.Substring(0, pos);
                        string fieldName = fieldText.Substring(pos + 1, fieldText.Length - pos - 1);

                        // A prefix that matches no item's criteria name leaves the field in the
                        // document unchanged.
                        if (outputItemDictionary.ContainsKey(containerItemName))
                        {
                            ReportOutputItem repOut = outputItemDictionary[containerItemName];
                            string output = RendererCommon.GetFieldText(fieldName, InternalReportType.SimpleList, repOut, key);

                            // select the merge field and type the text
                            // we do this instead of using replace, since we may need to add hyperlinks
                            // to the spreadsheet
                            field.Select();
                            // Uses the Word instance stored by ProcessReport, which is the one
                            // holding this document.
                            app.Selection.TypeText(output);
                        }
                    }
                    // this is inside a table
                    else
                    {
                        // The table pass has already covered every table, so later unprefixed
                        // fields are skipped.
                        if (forceFirstTableOnly == true) continue;

                        // list of fields that are in this table block
                        bool fieldUsed = false;

                        // Only these seven names start the table pass. Any other unprefixed field
                        // is left as it is.
                        switch (fieldText.ToLower())
                        {
                            case "name":
                            case "description":
                            case "count":
                            case "threshold1":
                            case "threshold2":
                            case "gradetype":
                            case "score":
                                fieldUsed = true;
                                break;
                        }
                        if (fieldUsed)
                        {
                            int tableCounter = 1;
                            Dictionary<string, List<TaskInformation>> tables = new Dictionary<string, List<TaskInformation>>();
                            Dictionary<string, string> tableHeaderMap = new Dictionary<string, string>();
                            // Set before the pass so that the fields inside the tables, met later
                            // in this loop, do not start it again.
                            forceFirstTableOnly = true;

                            // Every table in the document is processed, not just the one that
                            // holds this field.
                            foreach (Table table in doc.Tables)
                            {
                                // Field names in document order. The nth name fills the nth cell
                                // of each new row, so a template row with fields "name" and
                                // "score" maps to cells 1 and 2.
                                List<string> tableFields = new List<string>();
                                foreach (Field f in table.Range.Fields)
                                {
                                    if (f.Code.Text.StartsWith(" MERGEFIELD"))
                                    {
                                        // Same name parsing as above: the text after the
                                        // 11-character prefix, up to any switch, with spaces and
                                        // quotes trimmed.
                                        int pos3 = f.Code.Text.Contains("\\") ? f.Code.Text.IndexOf("\\") : f.Code.Text.Length;

                                        string fieldText2 = f.Code.Text.Substring(11, pos3 - 11);   // get the field name
                                        fieldText2 = fieldText2.Trim();
                                        fieldText2 = fieldText2.Trim(new char[] { '"' });
                                        tableFields.Add(fieldText2);
                                    }
                                }

                                // we need to save this here so that we can delete it once we are done
                                // and remove it from the table.
                                Row lastRow = null;
                                // The outer loop does not stop at the first match, so lastRow ends
                                // up as the last row in the table that holds a merge field.
                                foreach (Row row in table.Rows)
                                {
                                    foreach (Field fieldInRow in row.Range.Fields)
                                    {
                                        if (fieldInRow.Code.Text.StartsWith(" MERGEFIELD"))
                                        {
                                            lastRow = row;
                                            break;
                                        }
                                    }
                                }

                                // tables without merge fields are left untouched
                                if (lastRow == null) continue;

                                // Select the last row of the template table
                                lastRow.Select();

                                // add a new row below the selected row to hold the new scorecard values
                                object rng = lastRow.Range;
                                // Rows.Add inserts the new row before the row passed to it, so
                                // filled rows build up above the template row in item order.
                                Row newRow = table.Rows.Add(ref rng);

                                // iterate over output items and copy them into the new table's rows
                                foreach (ReportOutputItem repOut in reportOutput.OutputItems)
                                {
                                    // retrieves cells from template table's new row and replaces 
                                    // template text with scorecard items...
                                    int cellCounter = 1;
                                    // Only one link is made per item, on the first field cell. The
                                    // item's other cells get plain text.
                                    bool addedHyperLink = false;
                                    foreach (string field2 in tableFields)
                                    {
                                        Cell cell = newRow.Cells[cellCounter];
                                        string output = RendererCommon.GetFieldText(field2, InternalReportType.SimpleList, repOut, key);
                                        // With task sheets on, the first cell of an item that has
                                        // matched tasks becomes a link to bookmark tableN, showing
                                        // the field text. tableCounter is shared across all
                                        // tables, so bookmark names stay unique in the document.
                                        if (repOut.Score[key].MatchedTasks.Count > 0 && createTaskSheet && !addedHyperLink)
                                        {
                                            addedHyperLink = true;
                                            string tableName = "table" + tableCounter.ToString();
                                            tableCounter++;
                                            object itemText = output;
                                            tables.Add(tableName, repOut.Score[key].MatchedTasks);
                                            tableHeaderMap.Add(tableName, repOut.Criteria.Name);
                                            object bookmark = tableName;
                                            doc.Hyperlinks.Add(cell.Range, ref missing, ref bookmark,
                                                ref missing, ref itemText, ref missing);
                                        }
                                        else
                                        {
                                            // Text is added after whatever the new row's cell
                                            // already holds.
                                            cell.Range.InsertAfter(output);
                                        }
                                        cellCounter++;
                                    }
                                    // select and add a new row for the next output item
                                    rng = lastRow.Range;
                                    // An empty row is always added for the next item, so one spare
                                    // row remains after the loop. For 3 items, 4 rows are added
                                    // and 3 are filled.
                                    newRow = table.Rows.Add(ref rng);
                                }

                                // finally, delete the row added after the last item and the template row
                                // that holds the merge fields from the Word document table
                                newRow.Delete();
                                // Removing the spare row and the template row leaves only the
                                // filled rows.
                                lastRow.Delete();
                            }
                            // if we have any hyperlinks to tables lets render the tables
                            if (tables.Count > 0)
                            {
                                //See: http://msdn.microsoft.com/en-us/library/bb238195.aspx
                                // use the Goto to bring us to the end of the document
                                object n = WdGoToDirection.wdGoToLast;
                                object what = WdGoToItem.wdGoToPage;
                                doc.GoTo(ref what, ref n, ref missing, ref missing);

                                // insert a page break
                                object pageBreak = WdBreakType.wdPageBreak;
                                // move to the end of the document
                                object unit = WdUnits.wdStory;
                                doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
                                doc.ActiveWindow.Selection.Range.InsertBreak(ref pageBreak);

                                // start making each table
                                unit = WdUnits.wdStory;
                                doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
                                foreach (string tableName in tables.Keys)
                                {
                                    // create a task table
                                    reportUtils.CreateWordTaskTable(doc, tables[tableName], tableName, tableHeaderMap[tableName]);
                                    doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
                                    doc.ActiveWindow.Selection.Range.InsertBreak(ref pageBreak);
                                    doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null, which matches HasOutputDisplay being false.
        /// </summary>
        public System.Windows.Controls.UserControl DoOutputDisplay()
        {
            return null;
        }

        /// <summary>
        /// Opens a rendered file in Word and brings Word to the front. The arguments open the file
        /// read-only and keep it off the recent-files list. It reuses the stored instance or gets a
        /// new one. If none can be obtained, the null reference throws and is caught, so the
        /// failure is reported through lastError and a false result.
        /// </summary>
        public bool DoOutputFile(string fullFileName)
        {
            bool success = true;

            try
            {
                if (app == null)
                {
                    app = OfficeUtils.GetWordInstance();
                }

                object activateFile = fullFileName;
                app.Documents.Open(ref activateFile, ref missing, ref otrue, ref ofalse, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

                OfficeUtils.ForceWordToForeground(app);
            }
            catch (Exception e)
            {
                lastError = e.Message;
                success = false;
            }

            return success;
        }
        #endregion

        public bool HasDefaultSettings { get { return true; } }

        /// <summary>
        /// Defaults: the style template for the report ID, the program's document output folder,
        /// and task sheets turned on.
        /// </summary>
        public Dictionary<string, string> GetDefaultSettings(string reportId)
        {
            return new Dictionary<string, string>
            {
                { "TemplateFile", GetDefaultTemplate(reportId) },
                { "OutputDirectory", Win32Helper.GetSPADocumentOutputLocation() },
                { "CreateTaskSheets", Boolean.TrueString }
            };
        }

        /// <summary>
        /// The simple-list ID gets ScorecardTemplate.dot under "Templates\Style 1". Every other ID,
        /// including comparison reports, gets the matrix template.
        /// </summary>
        private string GetDefaultTemplate(string reportId)
        {
            string template = Path.Combine(Win32Helper.GetSPALocation(), "Templates", "Style 1");
            if (reportId == ReportTypeIds.SimpleListId)
            {
                template = Path.Combine(template, "ScorecardTemplate.dot");
            }
            else
            {
                template = Path.Combine(template, "ScorecardTemplate_Matrix.dot");
            }
            return template;
        }

    }
}
