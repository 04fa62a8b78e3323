using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using SPACommon;
using Excel = Microsoft.Office.Interop.Excel;
using SPAInternal;
using System.Windows.Controls;
using System.Linq;
using SPACommon.Objects;


namespace Renderers
{
    /// <summary>
    /// Output renderer that copies an Excel template, fills the copy with report data through COM
    /// interop and leaves it open in Excel.
    /// </summary>
    public class ExcelGraphicsDriver : IOutputRenderer
    {
        

        /// <summary>
        /// The last error recorded for this output driver.
        /// </summary>
        public string LastError
        {
            get
            {
                return lastError;
            }
        }

        /// <summary>
        /// Shared between the settings dialog and rendering. Both ShowCustomSettingsForm and
        /// Initialize overwrite it from the settings dictionary.
        /// </summary>
        private bool createTaskSheet = false;
        private string fileName = "";
        private string outputDirectory = "";
        private string sheetName = "";
        /// <summary>
        /// Passed for optional COM parameters that are left at Excel's defaults.
        /// </summary>
        private object missing = System.Type.Missing;
        /// <summary>
        /// Boxed booleans for COM parameters typed as object.
        /// </summary>
        private object otrue = true;
        private object ofalse = false;
        private string outputFileName = "";
        /// <summary>
        /// Held during ProcessReport and DoOutputFile. A successful report sets it to null so the
        /// workbook is left open in Excel.
        /// </summary>
        private Excel._Application app = null;
        private string lastError = "";
        private ReportUtils reportUtils = new ReportUtils();

        /// <summary>
        /// The event handler for who gets called for messages from this plugin.
        /// </summary>
        public event OutputRequestDelegate OutputRequest;

        //Image displayed by SPA on the customization screen.
        public string ImageFileName
        {
            get { return @"Excel-64.png"; }
        }

        //Small image displayed in dialogs 
        public string SmallImageFileName
        {
            get { return "excel-icon.png"; }
        }

        public string RendererName
        {
            get { return "Excel"; }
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

        public String Id
        {
            get { return "{50B01824-30A3-453c-8E3B-B6A9690840F9}"; }
        }

        public void DoCopy()
        {

        }

        public void DoPrint()
        {

        }

        /// <summary>
        /// Defines that this plugin has a custom settings form to modify any properties
        /// of this plugin that will be output (the templates for example).
        /// </summary>
        public bool HasCustomSettings { get { return true; } }

        /// <summary>
        /// Fills the dialog from the current settings and writes values back only when the dialog
        /// returns true. The createTaskSheet field is updated even if the dialog is cancelled.
        /// </summary>
        public bool ShowCustomSettingsForm(ref Dictionary<string, string> settings)
        {
            
            //Get the settings we are interested in
            string currentOutputFile = "";
            string currentOutputDir = "";
            string currentSheet = "";
            string taskSheetResult = "";
            bool settingsOk = false;

            //Parse others
            settings.TryGetValue("TemplateFile", out currentOutputFile);
            settings.TryGetValue("OutputDirectory", out currentOutputDir);
            settings.TryGetValue("SheetName", out currentSheet);
            settings.TryGetValue("CreateTaskSheets", out taskSheetResult);

            if (!String.IsNullOrEmpty(taskSheetResult))
            {
                // bool.Parse accepts only "True" or "False", ignoring case. Any other stored value
                // throws FormatException.
                createTaskSheet = bool.Parse(taskSheetResult);
            }

            //Invoke settings dialog
            ExcelGraphicsDriverSettings output = new ExcelGraphicsDriverSettings();
            output.OutputDirectory = currentOutputDir;
            output.TemplateDocument = currentOutputFile;
            output.SheetName = currentSheet;
            output.CreateTaskSheets = createTaskSheet;
            bool? result = output.ShowDialog();

            //Store settings in the dictionary.
            if (result == true && result.HasValue)
            {
                //Store current desitination
                currentOutputFile = output.TemplateDocument;
                currentOutputDir = output.OutputDirectory;

                //Put the custom settings into the settings dictionary
                settings["TemplateFile"] = output.TemplateDocument;
                settings["OutputDirectory"] = output.OutputDirectory;
                settings["SheetName"] = output.SheetName;
                // bool.ToString gives "True"/"False", which bool.Parse reads back.
                settings["CreateTaskSheets"] = output.CreateTaskSheets.ToString();
          
                settingsOk = true;
            }

           
            return settingsOk;
        }

        /// <summary>
        /// Provides a way for SPA to pass what its saved settings are for this plugin into this object
        /// when the result of SPA is to output a report.
        /// </summary>
        /// <param name="settings">Dictionary of strings mapping name/value pairs.</param>
        /// <returns>True if the settings were used by this plugin; otherwise return false</returns>
        public bool Initialize(Dictionary<string, string> settings)
        {
            string taskSheetResult = "";

            // TryGetValue sets the out argument to null when a key is missing, so fileName and
            // outputDirectory can be null after this.
            settings.TryGetValue("TemplateFile", out fileName);
            settings.TryGetValue("OutputDirectory", out outputDirectory);
            settings.TryGetValue("SheetName", out sheetName);
            settings.TryGetValue("CreateTaskSheets", out taskSheetResult);

            // SheetName is the only setting with a fallback.
            if (String.IsNullOrEmpty(sheetName))
            {
                sheetName = "Sheet1";
            }
            
            if (!String.IsNullOrEmpty(taskSheetResult))
            {
                createTaskSheet = bool.Parse(taskSheetResult);
            }

            
            return true;
        }



        /// <summary>
        /// Produces one output workbook per project key and stops at the first failure.
        /// </summary>
        public bool RenderOutput(ReportOutput reportOutput, FinalReportOutputInformation finalReportInformation)
        {
     
            foreach (string projectKey in reportOutput.ProjectKeys)
            {
                bool result = ProcessReport(reportOutput, projectKey);

                if (!result)
                {
                    return false;
                }

                // Overwritten on each pass, so only the workbook for the last key is reported.
                finalReportInformation.FileName = this.outputFileName;
            }

            return true;
        }


        
        //Methods

        /// <summary>
        /// Processes and outputs the report for one project key.
        /// </summary>
        /// <param name="reportOutput">The data to be output.</param>
        /// <returns>True if processing was successful; otherwise false.</returns>
        private bool ProcessReport(ReportOutput reportOutput, string key)
        {
            // Built before the try block. Two items with the same criteria name throw
            // ArgumentException to the caller rather than setting LastError.
            Dictionary<string, ReportOutputItem> outputCriteria = reportOutput.OutputItems.ToDictionary(p => p.Criteria.Name, p => p);
            //Whether to throw an error.
            bool isError = false;

            //Ensure that we have Excel installed on this machine.
            if (!OfficeUtils.IsExcelInstalled())
            {
                lastError = "Could not find an Excel installation";
                return false;
            }

            //Get the Excel application
            app = OfficeUtils.GetExcelInstance();

            try
            {
                if (!isError)
                {
                    //Sometimes processing will receive a null app object at this point (if it is trying to
                    //affect Excel within the same thread). For now we'll just exit
                    if (app != null)
                    {
                        //If the file doesn't exist, check if it is in the SPA install folder
                        if (!File.Exists(fileName))
                        {
                            //See it filename even exists
                            if (String.IsNullOrEmpty(fileName))
                            {
                                // An empty name would otherwise be combined with the install
                                // folder below and yield a folder path.
                                lastError = "No output template file defined.";
                                return false;
                            }

                            //Check to see if filename is relative to SPA instead
                            fileName = Path.Combine(Win32Helper.GetSPALocation(), fileName);

                            //Is fileName no relative to SPA?
                            if (!File.Exists(fileName))
                            {
                                lastError = "Unable to locate template file " + fileName;
                                return false;
                            }
                        }

                        // Excel resolves relative paths against its own current folder, not this
                        // process's, so the full path is passed.
                        fileName = Path.GetFullPath(fileName);

                        // The template is opened, saved as a copy under a unique name, closed
                        // without saving, and the copy reopened. The template file itself is never
                        // changed, and the copy is the active workbook the report methods write
                        // into.
                        app.Visible = true;

                        //Open template into temp file
                        Excel.Workbook templateDoc = app.Workbooks.Open(Filename: fileName);

                        //Compute output file name.
                        outputFileName = RendererCommon.GenerateUniqueFileName(fileName, outputDirectory, null);

                        //Save the file to the name as the final output file name.
                        app.ActiveWorkbook.SaveCopyAs(Filename: this.outputFileName);

                        //Close template file
                        templateDoc.Close(SaveChanges: ofalse);

                        //Open output document
                        app.Workbooks.Open(Filename: outputFileName);

                        //Now call appropriate method for processing the file
                        bool result = false;

                        // This check runs after the output copy already exists and is open.
                        if (reportOutput.OutputItems.Count() == 0)
                        {
                            lastError = "No report items to generate";
                            return false;
                        }

                        //Cast to the type of report
                        if (ReportTypeIds.ReportType.ContainsKey(reportOutput.ReportTypeId))
                        {
                            // An id missing from the table and a known type without a case here
                            // fail with the same message.
                            InternalReportType type = ReportTypeIds.ReportType[reportOutput.ReportTypeId];
                            switch (type)
                            {
                                case InternalReportType.Matrix:
                                    result = ProcessMatrixReport(app, outputCriteria, reportOutput, key);
                                    break;
                                case InternalReportType.SimpleList:
                                    result = ProcessSimpleReport(app, outputCriteria, reportOutput, key);
                                    break;
                                case InternalReportType.Comparison:
                                    // The comparison report ignores the project key, so every key
                                    // produces the same content.
                                    result = ProcessComparisonReport(app, reportOutput);
                                    break;
                                default:
                                    lastError = "Report type ID:" + reportOutput.ReportTypeId + " is not supported by this output driver.";
                                    return false;
                            }
                        }
                        else
                        {
                            lastError = "Report type ID:" + reportOutput.ReportTypeId + " is not supported by this output driver.";
                            return false;
                        }

                        if (!result)
                        {
                            return false;
                        }

                        //Select out sheet name if possible
                        Excel.Worksheet outputSheet = app.ActiveWorkbook.Sheets[sheetName] as Excel.Worksheet;
                        if (outputSheet != null)
                            outputSheet.Select();

                        //Put Excel in the forground
                        OfficeUtils.ForceExcelToForeground(app);

                        //Set app equal to null so that the shutdown routine doesn't close the app and delete it.
                        app = null;
                    }
                    else // if app is null
                    {
                        // isError stays set so the method returns false.
                        lastError = "Error connecting to Microsoft Excel";
                        isError = true;
                    }
                }
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                isError = true;
            }
            return !isError;
        }

        /// <summary>
        /// Returns the active workbook's sheet with an exactly matching name. Otherwise it adds
        /// one, which Excel inserts before the active sheet, and renames it.
        /// </summary>
        private Excel.Worksheet GetSheetByName(Excel._Application app, string sheetName)
        {
            //Get the sheet
            Excel.Worksheet sheet = null;
            foreach (Excel.Worksheet workSheet in app.ActiveWorkbook.Worksheets)
            {
                if (workSheet.Name == sheetName)
                {
                    sheet = workSheet;
                    break;
                }
            }


            //Add the sheet if it does not exist
            if (sheet == null)
            {
                sheet = app.ActiveWorkbook.Worksheets.Add() as Excel.Worksheet;
                sheet.Name = sheetName;
            }

            return sheet;
        }

        /// <summary>
        /// Layout taken from two template tags. Column headings run rightwards from the {x-axis}
        /// cell. Row headings go in the {y-axis} column, starting one row below {x-axis}. Counts
        /// start one column right of {y-axis}. Example: {x-axis} in C2 and {y-axis} in B2 give
        /// headings in C2, D2 and so on, the first row label in B3, and its counts in C3, D3.
        /// </summary>
        private bool ProcessMatrixReport(Excel._Application app, Dictionary<string, ReportOutputItem> outputCriteria, ReportOutput reportOutput, string key)
        {
            bool isError = false;

            try
            {
                //Get the sheet
                Excel.Worksheet sheet = GetSheetByName(app, sheetName);
                char[] charsToTrim = { '{', '}' };

                int originColumn = -1;
                int originRow = -1;
                int hRow = -1;
                int vColumn = -1;

                //Find a cell tagged with {x-axis} and {y-axis}
                foreach (Excel.Range cell in sheet.UsedRange)
                {
                    if (cell.Value2 != null)
                    {
                        string cellText = cell.Value2.ToString();

                        if (cellText.StartsWith("{") && cellText.EndsWith("}"))
                        {
                            //We've found a tag
                            cellText = cellText.Trim(charsToTrim);

                            // Tags are matched ignoring case. If a tag appears more than once
                            // before both are found, the later cell wins.
                            if (cellText.ToLower() == "x-axis")
                            {
                                originColumn = cell.Column;
                                originRow = cell.Row;
                            }

                            if (cellText.ToLower() == "y-axis")
                            {
                                vColumn = cell.Column;
                                hRow = cell.Row;
                            }
                        }


                    }

                    //Check if we've found a starting point
                    if ((hRow > -1) && (originColumn > -1) && (vColumn > -1) && (originRow > -1))
                    {
                        // Scanning stops once both tags are seen.
                        break;
                    }
                }


                //Make sure program is somewhat valid
                if ((hRow == -1) || (originColumn == -1) || (vColumn == -1) || (originRow == -1))
                {
                    lastError = "For a matrix report the starting x and y axis must be defined.  The proper tags that must exist are {x-axis} and {y-axis}.";
                    
                    return false;
                }

                // Items with a positive ColumnNumber become columns and those with a positive
                // RowNumber become rows. An item can be both, and zero or negative numbers exclude
                // it.
                var columnDimensions = reportOutput.OutputItems.Where(p => p.ColumnNumber > 0).OrderBy(p => p.ColumnNumber).ToList();
                var rowDimensions = reportOutput.OutputItems.Where(p => p.RowNumber > 0).OrderBy(p => p.RowNumber).ToList();

                int rowCellColumn = originColumn;
                int rowCellRow = originRow;

                //Output the Tasks
                foreach (var columnItem in columnDimensions)
                {
                    Excel.Range rowCell = sheet.Cells[rowCellRow, rowCellColumn] as Excel.Range;
                    rowCell.Value2 = columnItem.Criteria.Name;
                    rowCell.Font.Bold = true;
                    rowCell.EntireColumn.AutoFit();

                    rowCellColumn++;
                }

                //Output criteria.
                rowCellRow++;
                foreach (var rowItem in rowDimensions)
                {
                    rowCellColumn = vColumn;
                    Excel.Range rowCell = sheet.Cells[rowCellRow, rowCellColumn] as Excel.Range;
                    rowCell.Value2 = rowItem.Criteria.Name;
                    rowCell.Font.Bold = true;
                    rowCell.EntireColumn.AutoFit();

                    rowCellColumn++;

                    foreach (var columnOutputItem in columnDimensions)
                    {
                        // Tasks matched by both criteria, joined on UniqueIdentifier. The join
                        // yields one entry per matching pair, so repeated identifiers raise the
                        // count. A criterion without a score for this key throws
                        // KeyNotFoundException, which ends the report as a failure.
                        var intersectionTasks = rowItem.Score[key].MatchedTasks.Join(columnOutputItem.Score[key].MatchedTasks,
                            t => t.UniqueIdentifier,
                            o => o.UniqueIdentifier,
                            (t, o) => t).ToList();

                        rowCell = sheet.Cells[rowCellRow, rowCellColumn] as Excel.Range;
                        // Written as text, not as a number.
                        rowCell.Value2 = intersectionTasks.Count.ToString();
                        
                        if ((intersectionTasks.Count > 0) && createTaskSheet)
                        {
                            //Add tasks & hyperlink to generate worksheet
                            Excel.Worksheet taskSheet = reportUtils.CreateExcelTaskWorksheet(app, intersectionTasks, rowItem.Criteria.Name + "-" + columnOutputItem.Criteria.Name);
                            // The sheet name is quoted in the sub-address because generated names
                            // contain "-". The empty address keeps the link inside the workbook.
                            rowCell.Hyperlinks.Add(rowCell, "", "'" + taskSheet.Name + "'!A1", intersectionTasks.Count.ToString() + " tasks", intersectionTasks.Count.ToString());
                        }

                        rowCellColumn++;
                    }


                    rowCellRow++;
                }


            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                isError = true;
            }

            return !isError;
        }

        /// <summary>
        /// Columns are the projects keyed in the first item's FullScoresByProject, and every output
        /// item is a row. Each item must hold scores for all of those projects, or the lookup
        /// throws and the report fails. Uses the same {x-axis}/{y-axis} layout as the matrix
        /// report.
        /// </summary>
        private bool ProcessComparisonReport(Excel._Application app, ReportOutput reportOutput)
        {

            try
            {
                //Get the sheet
                Excel.Worksheet sheet = GetSheetByName(app, sheetName);
                char[] charsToTrim = { '{', '}' };

                int originColumn = -1;
                int originRow = -1;
                int hRow = -1;
                int vColumn = -1;

                //Find a cell tagged with {x-axis} and {y-axis}
                foreach (Excel.Range cell in sheet.UsedRange)
                {
                    if (cell.Value2 != null)
                    {
                        string cellText = cell.Value2.ToString();

                        if (cellText.StartsWith("{") && cellText.EndsWith("}"))
                        {
                            //We've found a tag
                            cellText = cellText.Trim(charsToTrim);

                            if (cellText.ToLower() == "x-axis")
                            {
                                originColumn = cell.Column;
                                originRow = cell.Row;
                            }

                            if (cellText.ToLower() == "y-axis")
                            {
                                vColumn = cell.Column;
                                hRow = cell.Row;
                            }
                        }


                    }

                    //Check if we've found a starting point
                    if ((originRow > -1) && (originColumn > -1) && (vColumn > -1) && (hRow > -1))
                    {
                        break;
                    }
                }


                //Make sure program is somewhat valid
                if ((originRow == -1) || (originColumn == -1) || (vColumn == -1) || (hRow == -1))
                {
                    lastError = "For a comparison report the starting x and y axis must be defined.  The proper tags that must exist are {x-axis} and {y-axis}.";

                    return false;
                }

                // Checked before reading OutputItems[0] below.
                if (reportOutput.OutputItems.Count() == 0)
                {
                    lastError = "No report items to generate";
                    return false;
                }

                int rowCellColumn = originColumn;
                int rowCellRow = originRow;

                List<string> projects = new List<string>();

                //Output column titles
                foreach (var s in reportOutput.OutputItems[0].FullScoresByProject.Keys)
                {
                    projects.Add(s);

                    // Only the last path segment of each project key is shown as the heading.
                    string sName = Path.GetFileName(s);
                    Excel.Range rowCell = sheet.Cells[rowCellRow, rowCellColumn] as Excel.Range;
                    rowCell.Value2 = sName;
                    rowCell.Font.Bold = true;
                    
                    rowCellColumn++;

                }

                //Go to next row
                rowCellRow++;

                //For each criteria row...
                foreach (var item in reportOutput.OutputItems)
                {
                    //Set column to the criteria rows column
                    rowCellColumn = vColumn;
                    Excel.Range rowCell = sheet.Cells[rowCellRow, rowCellColumn] as Excel.Range;
                    rowCell.Value2 = item.Criteria.Name;
                    rowCell.Font.Bold = true;

                    //For each project...
                    foreach (var p in projects)
                    {



                        //Get all scores associated with this project
                        var scores = item.FullScoresByProject[p];
                        // The column advances before any score is written, even when no score
                        // matches. Values stay aligned under their project headings, with the
                        // first at the {y-axis} column plus one.
                        rowCellColumn++;

                        //Find the score associated with this major criteria
                        foreach (var score in scores)
                        {
                            //Select the scores corrisponding to the major criteria
                            if (score.CriteriaId != item.Criteria.FilterId)
                            {
                                // Only scores for this item's FilterId are written. If several
                                // match, the last one ends up in the cell, and each can add its
                                // own task sheet.
                                continue;
                            }

                                //Output the raw datapoint
                                rowCell = sheet.Cells[rowCellRow, rowCellColumn] as Excel.Range;
                                rowCell.Value2 = score.Raw;
                                if (score.Raw > 0 && createTaskSheet)
                                {
                                    //Add tasks & hyperlink to generate worksheet
                                    Excel.Worksheet taskSheet = reportUtils.CreateExcelTaskWorksheet(app, score.MatchedTasks, item.Criteria.Name);
                                    rowCell.Hyperlinks.Add(rowCell, "", "'" + taskSheet.Name + "'!A1", score.Raw.ToString() + " tasks", score.Raw.ToString());
                                }
                        }
                    }

                    //Go to next row
                    rowCellRow++;
                }


                //Activate the sheet
                sheet.Activate();
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return false;
            }



            return true;
        }

        /// <summary>
        /// Processes and outputs the simple report.
        /// </summary>
        /// <param name="reportOutput">The data to be output.</param>
        /// <returns>True if processing was successful; otherwise false.</returns>
        private bool ProcessSimpleReport(Excel._Application app, Dictionary<string, ReportOutputItem> outputCriteria, ReportOutput reportOutput, string key)
        {
            //Whether to throw an error.
            bool isError = false;
            // Two tag forms are handled. "{Criteria:command}" is replaced in place for that one
            // criterion. A bare "{command}" marks a template row that is expanded once for all
            // items; later bare tags are left as they are.
            bool isFirst = false;

            //Range of characters to trim off of commands
            char[] charsToTrim = { '{', '}' };

            var thread = System.Threading.Thread.CurrentThread;
            // Saved so the culture can be restored after the en-US section and in the catch block.
            var culture = thread.CurrentCulture;

            try
            {
                //Get the sheet
                Excel.Worksheet sheet = GetSheetByName(app, sheetName);

                foreach (Excel.Range cell in sheet.UsedRange)
                {
                    if (cell.Value2 != null)
                    {
                        string cellText = cell.Value2.ToString();

                        if (cellText.StartsWith("{") && cellText.EndsWith("}"))
                        {
                            //Check if cell is completely tagged to setup for replacement.
                            int index = cellText.IndexOf(":");
                            if (index > -1)
                            {
                                // Example: "{Tasks:count}" gives indexName "Tasks" and commandName
                                // "count". Trim removes every leading and trailing brace. Unknown
                                // criteria names leave the cell untouched.
                                string indexName = cellText.Substring(0, index).Trim(charsToTrim);
                                string commandName = cellText.Substring(index + 1, cellText.Length - index - 1).Trim(charsToTrim);

                                if (outputCriteria.ContainsKey(indexName))
                                {
                                    ReportOutputItem output = outputCriteria[indexName];

                                    cell.Value2 = RendererCommon.GetFieldText(commandName.ToLower(), InternalReportType.SimpleList, output, key);
                                }
                            }
                            else
                            {
                                //Method overview:
                                //No uniquification via object name given, now check for direct commands
                                bool isGood = false;

                                // Only these commands start row expansion; any other bare tag is
                                // ignored.
                                switch (cellText.Trim(charsToTrim).ToLower())
                                {
                                    case "name":
                                    case "description":
                                    case "count":
                                    case "threshold1":
                                    case "threshold2":
                                    case "gradetype":
                                    case "score":
                                        isGood = true;
                                        break;
                                }


                                //Replace all the single commands with proper text
                                if (isGood && !isFirst)
                                {
                                    isFirst = true;
                                    //Find any other tagged cells to the right of this cell and use those as the basis
                                    //for formatting
                                    
                                    List<string> commandsList = new List<string>();
                                    int firstColumn = -1;
                                    int baseRow = -1;

                                    // The Excel calls during expansion run under en-US.
                                    thread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                                    //Get the row
                                    baseRow = cell.Row;

                                    Excel.Range rowRange = sheet.Cells[baseRow, 1] as Excel.Range;
                                    // The whole template row is scanned. Commands are written to
                                    // consecutive columns from the leftmost tag, so tags must sit
                                    // side by side. Example: tags in C5, D5 and F5 are written to
                                    // C, D and E.
                                    rowRange = rowRange.EntireRow;

                    
                                    foreach (Excel.Range cell2 in rowRange.Cells)
                                    {
                                        if (cell2.Value2 == null)
                                        {
                                            continue;
                                        }

                                        if (String.IsNullOrEmpty(cell2.Value2.ToString()))
                                        {
                                            continue;
                                        }


                                        string commandText = cell2.Value2.ToString();
                                        if (commandText.StartsWith("{") && commandText.EndsWith("}"))
                                        {
                                            if (firstColumn == -1)
                                            {
                                                firstColumn = cell2.Column;
                                            }

                                            string command = commandText.Trim(charsToTrim);
                                            commandsList.Add(command);
                                        }
                                    }

                                    // Starts on the template row itself. Each item overwrites the
                                    // current row, copies its formats to the row below and moves
                                    // down. Example: template row 5 and three items write rows 5,
                                    // 6 and 7, format row 8 and then delete it. Existing content
                                    // in those rows is overwritten.
                                    Excel.Range rowCell = rowRange;
                                    //Output the results
                                    foreach (ReportOutputItem item in reportOutput.OutputItems)
                                    {
                                        //For each command, parse and write it
                                        int colIndex = firstColumn;

                                        foreach (string command in commandsList)
                                        {
                                            // rowCell is an entire row, so colIndex is the sheet
                                            // column number.
                                            Excel.Range cell2 = rowCell.Cells[1, colIndex] as Excel.Range;

                                        
                                            string commandOutput = RendererCommon.GetFieldText(command, InternalReportType.SimpleList, item, key);
                                            cell2.Value2 = commandOutput;

                                            // Only the "name" cell gets the task-sheet link,
                                            // displaying the same text.
                                            if (createTaskSheet && command.ToLower() == "name")
                                            {
                                                //Add tasks & hyperlink to generate worksheet
                                                Score score = item.Score[key];

                                                if (score.Raw > 0 && createTaskSheet)
                                                {
                                                    Excel.Worksheet taskSheet = reportUtils.CreateExcelTaskWorksheet(app, score.MatchedTasks, item.Criteria.Name);
                                                    cell2.Hyperlinks.Add(cell2, "", "'" + taskSheet.Name + "'!A1", score.Raw.ToString() + " tasks", commandOutput);
                                                }
                                            }
                                            colIndex++;
                                        }

                                        //Now move the offset and copy the row down by one.
                                        //Fill next line via copy

                                        rowCell.EntireRow.Copy(missing);
                                        rowCell = rowCell.get_Offset(1, 0);
                                        unchecked
                                        {
                                            //Copy the cell row formatting down
                                            rowCell.PasteSpecial(Excel.XlPasteType.xlPasteFormats, Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, missing, missing);
                                        }

                                    }

                                    //Delete the last row since it is a dummy now.
                                    rowCell.Delete(missing);

                                    //Revert back to original culture
                                    thread.CurrentCulture = culture;
                                }
                            }

                        }

                    }

                }
            }
            catch (Exception ex)
            {
                isError = true;
                lastError = ex.Message;
                thread.CurrentCulture = culture;
            }
            return !isError;
        }

        /// <summary>
        /// Tells SPA whether this plugin supports proving an output display.
        /// </summary>
        /// <returns>Returns null.</returns>
        public System.Windows.Controls.UserControl DoOutputDisplay()
        {

            // HasOutputDisplay is false, so there is no display control.
            return null;
        }


        /// <summary>
        /// Opens the exported report file.
        /// </summary>
        /// <param name="fileName">The report file to be opened.</param>
        /// <returns>True if opening of file was successful; otherwise false.</returns>
        public bool DoOutputFile(string fileName)
        {
            bool isError = false;

            //Make sure Excel is installed
            if (!OfficeUtils.IsExcelInstalled())
            {
                lastError = "Could not find an Excel installation";
                return false;
            }

            //Get the Excel application
            app = OfficeUtils.GetExcelInstance();

            if (app == null)
            {
                lastError = "Error connecting to Microsoft Excel";
                return false;
            }

            //Try to get the file and the sheet
            Excel.Worksheet sheet = null;
            Excel.Workbook book = null;
            // With no open workbook, reading ActiveSheet fails. The exception is swallowed and the
            // file is treated as not open.
            try
            {
                book = app.ActiveWorkbook;
                sheet = app.ActiveWorkbook.ActiveSheet as Excel.Worksheet;
            }
            catch (Exception)
            {

            }

            bool doOpen = false;

            //Does the current active sheet match the file to save?
            if (book != null && sheet != null && book.FullName.ToLower() == fileName.ToLower())
            {
                //Activate the application
                app.Visible = true;

                //The file already exists, so bring excel to the forground.
                sheet.Activate();

                //Select a single cell
                Excel.Range oCell = sheet.Cells[1, 1] as Excel.Range;
                oCell.Select();

               
                doOpen = true;
            }

            if (!doOpen)
            {
                // The third argument is ReadOnly.
                app.Workbooks.Open(fileName, missing, otrue);
            }

            app.Visible = true;

            //Put Excel in the forground
            OfficeUtils.ForceExcelToForeground(app);

            return !isError;
        }

        public bool HasDefaultSettings { get { return true; } }

        public Dictionary<string, string> GetDefaultSettings(string reportId)
        {
            

            Dictionary<string, string> settings = new Dictionary<string, string>() {
                { "TemplateFile", GetDefaultTemplate(reportId) },
                { "OutputDirectory", Win32Helper.GetSPADocumentOutputLocation()},
                {"SheetName", "Sheet1"},
                { "CreateTaskSheets", true.ToString()} 
            };

            return settings;
        }

        /// <summary>
        /// Returns the install's Templates folder joined with the file for the report type. An
        /// unrecognised id returns the folder itself, which fails the file check in ProcessReport.
        /// </summary>
        private string GetDefaultTemplate(string reportId)
        {
            //Common directory
            string tempateDir = Path.Combine(Win32Helper.GetSPALocation(), @"Templates");

            if (reportId == ReportTypeIds.SimpleListId)
            {
                tempateDir = Path.Combine(tempateDir, @"Scorecard Analysis.xls");
            }
            else if (reportId == ReportTypeIds.MatrixId)
            {
                tempateDir = Path.Combine(tempateDir, @"Template-CxC.xls");
            }
            else if (reportId == ReportTypeIds.ComparisonId)
            {
                tempateDir = Path.Combine(tempateDir, @"Template-CxP.xls");
            }

            return tempateDir;
        }
    }
}
