/*
 * Fills an HTML template with report data by loading it into a hidden WPF WebBrowser, editing its
 * MSHTML document and saving the result. GenerateHTMLFile stores its arguments in fields. For each
 * project key it creates a browser, waits for its Initialized event and navigates to the template.
 * It then pumps messages until HandleReportOutput has run, either from LoadCompleted or directly
 * after ten one-second polls. HandleReportOutput picks a generator by report type that replaces
 * brace placeholders in table cells, writes the document to a new file and copies companion files
 * beside it. Failures are recorded in LastError rather than thrown.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SPACommon.Objects;
using System.IO;
using SPACommon;
using SPAInternal;
using System.Threading;
using mshtml;

namespace Renderers
{
    /// <summary>
    /// Interaction logic for HTMLUserControl.xaml
    /// </summary>
    public partial class HTMLUserControl : Window
    {
        /// <summary>
        /// Empty means no failure so far. The handlers and generators set it instead of throwing,
        /// and the polling loop in GenerateHTMLFile checks it. It is not cleared between project
        /// keys, so after a failure later keys leave their wait on the first pass.
        /// </summary>
        public string LastError { get; set; }
        /// <summary>
        /// Path written by HandleReportOutput. A non-empty value is the signal that ends the
        /// polling loop, and it is reset at the start of each project key.
        /// </summary>
        private string outputFile = "";
        /// <summary>
        /// Project key currently being rendered; the generators use it to select per-project scores
        /// and field text.
        /// </summary>
        private string key = "";
        public HTMLUserControl()
        {
            this.LastError = "";
            InitializeComponent();
        }

        /// <summary>
        /// Arguments of GenerateHTMLFile are kept in fields so that HandleReportOutput, which can
        /// run from a browser event, can reach them.
        /// </summary>
        ReportOutput reportOutput;
        string templateFile;
        string outputDirectory;
        List<string> accompanyingFiles;
        WebBrowser browser;
        /// <summary>
        /// htmlLoadDone is released by browser_Initialized; htmlParseDone is set when a generation
        /// attempt ends, on success or failure.
        /// </summary>
        ManualResetEvent htmlParseDone;
        ManualResetEvent htmlLoadDone;
        /// <summary>
        /// Renders one HTML file per project key and returns the outputFile field, which holds the
        /// last key's file, or is empty if that key wrote none; callers check LastError for
        /// failures. Each key adds a fresh browser to stackPanelBrowser, and earlier browsers are
        /// not removed from it.
        /// </summary>
        public string GenerateHTMLFile(ReportOutput reportOutput, string templateFile, string outputDirectory, List<string> accompanyingFiles)
        {
            try
            {
                this.reportOutput = reportOutput;
                this.templateFile = templateFile;
                this.outputDirectory = outputDirectory;
                this.accompanyingFiles = accompanyingFiles;

                foreach (string key in reportOutput.ProjectKeys)
                {
                    this.key = key;
                    outputFile = "";
                    // New events are made per key so that a signal from the previous browser
                    // cannot release this iteration.
                    htmlLoadDone = new ManualResetEvent(false);
                    htmlParseDone = new ManualResetEvent(false);

                    browser = new WebBrowser();
                    Visibility = Visibility.Hidden;
                    browser.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(browser_LoadCompleted);
                    browser.Initialized += new EventHandler(browser_Initialized);
                    browser.Navigating += new System.Windows.Navigation.NavigatingCancelEventHandler(browser_Navigating);
                    stackPanelBrowser.Children.Add(browser);
                    // Blocks until browser_Initialized sets htmlLoadDone, so navigation only
                    // starts after the browser has raised Initialized.
                    htmlLoadDone.WaitOne();

                    // The template path must be absolute; a relative path makes the Uri
                    // constructor throw, which lands in the catch below.
                    Uri url = new Uri(templateFile, UriKind.Absolute);
                    browser.Navigate(url);
                    
                    bool outerExit = false;
                    // Waits at most about ten seconds. Each pass pumps pending Windows messages,
                    // sleeps one second and stops as soon as a file path or an error has appeared.
                    for (int i = 0; i < 10; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(1000);
                        if (!string.IsNullOrEmpty(outputFile))
                        {
                            outerExit = true;
                            break;
                        }
                        if (!string.IsNullOrEmpty(LastError))
                        {
                            outerExit = true;
                            break;
                        }
                    }

                    // If neither a file nor an error appears after ten passes, LoadCompleted is
                    // detached so it cannot run a second time later, and the document is processed
                    // as it stands.
                    if (!outerExit)
                    {
                        browser.LoadCompleted -= browser_LoadCompleted;
                        HandleReportOutput();
                    }
                }
            }
            catch (Exception e)
            {
                // Records only the message, without a stack trace; the return value is then
                // whatever outputFile holds at that point.
                htmlParseDone.Set();
                this.LastError = e.Message;
            }
            return outputFile;
        }

        private void browser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {

        }

        /// <summary>
        /// Event path into HandleReportOutput once the template has loaded.
        /// </summary>
        private void browser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            HandleReportOutput();
        }

        /// <summary>
        /// Dispatches to the generator for the report type, serializes the edited document, writes
        /// it to a new file in outputDirectory and then copies accompanyingFiles there. Generator
        /// return values are ignored; problems come back through LastError. The finally block sets
        /// htmlParseDone in every case, including the early return for an unknown type.
        /// </summary>
        private void HandleReportOutput()
        {
            try
            {
                HTMLDocument doc = browser.Document as HTMLDocument;

                // Unknown type ids stop here without writing any file.
                if (!ReportTypeIds.ReportType.ContainsKey(reportOutput.ReportTypeId))
                {
                    LastError = "Unsupported report type of ID: " + reportOutput.ReportTypeId;
                    return;
                }
                InternalReportType type = ReportTypeIds.ReportType[reportOutput.ReportTypeId];
                // A type without a case leaves the template unchanged, but it is still written
                // out.
                switch (type)
                {
                    case InternalReportType.SimpleList:
                        GenerateSimpleReport(doc);
                        break;
                    case InternalReportType.Matrix:
                        GenerateMatrixReport(doc);
                        break;
                    case InternalReportType.Comparison:
                        GenerateComparisonReport(doc);
                        break;
                }
                // innerHTML of the document element holds the head and body but not the enclosing
                // html tag, so the saved file lacks that outer element.
                string html =((DispHTMLDocument)doc).documentElement.innerHTML;

                // The name comes from RendererCommon.GenerateUniqueFileName, given the template
                // path and output directory. Once outputFile is non-empty, the polling loop in
                // GenerateHTMLFile ends.
                outputFile = RendererCommon.GenerateUniqueFileName(templateFile, outputDirectory, "");
                File.WriteAllText(outputFile, html);

                if (accompanyingFiles != null)
                {
                    foreach (var file in accompanyingFiles)
                    {
                        // Companion files are copied flat by file name, so two sources with the
                        // same name overwrite each other, and copies already present are replaced.
                        string outfile = Path.Combine(outputDirectory, Path.GetFileName(file));
                        File.Copy(file, outfile, overwrite: true);
                    }
                }
            }
            catch (Exception ex2)
            {
                // Unlike the generators, this keeps the stack trace as well.
                LastError = ex2.Message + Environment.NewLine + ex2.StackTrace;
            }
            finally
            {
                htmlParseDone.Set();
            }
        }

     

        /// <summary>
        /// Replaces each cell whose whole text is {scoringmatrix}, in any letter case, with a
        /// nested table. The header row lists the column criteria names. Each row criterion then
        /// gets a row that holds, per column, how many of its matched ids for the current key also
        /// appear in that column's matched ids. Returns false and sets LastError if anything
        /// throws.
        /// </summary>
        bool GenerateMatrixReport(HTMLDocument doc)
        {
            bool result = true;
            HTMLBody b;
            b = (doc as DispHTMLDocument).body as HTMLBody;
            IHTMLElementCollection rows = (b as DispHTMLBody).getElementsByTagName("tr");

            // find row that contains scoring matrix
            HTMLTable matrixTable = null;
            // Placeholder cells are recognised by text starting with { and ending with }; trimming
            // these gives the field name, e.g. {ScoringMatrix} becomes scoringmatrix.
            char[] trimChars = new char[] { '{', '}' };
            try
            {
                foreach (IHTMLElement rowElement in rows)
                {
                    if (rowElement is HTMLTableRow)
                    {
                        HTMLTableRow row = rowElement as HTMLTableRow;
                        foreach (IHTMLElement cellElement in (row as DispHTMLTableRow).cells)
                        {
                            if (cellElement is HTMLTableCell)
                            {
                                HTMLTableCell cell = cellElement as HTMLTableCell;
                                if (!string.IsNullOrEmpty((cell as DispHTMLTableCell).innerText) &&
                                    (cell as DispHTMLTableCell).innerText.StartsWith("{") &&
                                    (cell as DispHTMLTableCell).innerText.EndsWith("}"))
                                {
                                    string fieldName = (cell as DispHTMLTableCell).innerText.Trim(trimChars).ToLower();
                                    if (fieldName == "scoringmatrix")
                                    {
                                        (cell as DispHTMLTableCell).innerText = "";
                                        // Items with a ColumnNumber or RowNumber of zero or less
                                        // are left off that axis; one item may appear on both
                                        // axes.
                                        var columnItems = reportOutput.OutputItems.Where(p => p.ColumnNumber > 0).OrderBy(p => p.ColumnNumber).ToList();
                                        var rowItems = reportOutput.OutputItems.Where(p => p.RowNumber > 0).OrderBy(p => p.RowNumber).ToList();
                                        var matrix = (doc as DispHTMLDocument).createElement("table");
                                        (cell as DispHTMLTableCell).appendChild(matrix as IHTMLDOMNode);
                                        matrixTable = matrix as HTMLTable;

                                        IHTMLElement headerRowElement = (doc as DispHTMLDocument).createElement("tr");
                                        var headerRow = headerRowElement as HTMLTableRow;
                                        // Empty top-left cell above the row-name column.
                                        IHTMLElement cornerElem = (doc as DispHTMLDocument).createElement("td");
                                        (headerRow as DispHTMLTableRow).appendChild(cornerElem as IHTMLDOMNode);
 
                                        foreach (var column in columnItems)
                                        {
                                            IHTMLDOMNode cell1 = (doc as DispHTMLDocument).createElement("td") as IHTMLDOMNode;
                                            (headerRow as DispHTMLTableRow).appendChild(cell1);
                                            // Names are assigned as innerHTML, so any markup in a
                                            // criterion name is parsed rather than shown
                                            // literally.
                                            HTMLTableCell dataCell1 = cell1 as HTMLTableCell;
                                            (dataCell1 as DispHTMLTableCell).innerHTML = column.Criteria.Name;
                                        }
                                     
                                        (matrixTable as DispHTMLTable).appendChild(headerRowElement as IHTMLDOMNode);
                                        foreach (var rowItem in rowItems)
                                        {
                                            IHTMLDOMNode row1 = (doc as DispHTMLDocument).createElement("tr") as IHTMLDOMNode;
                                            IHTMLDOMNode cell1 = (doc as DispHTMLDocument).createElement("td") as IHTMLDOMNode;
                                            row1.appendChild(cell1);
                                            HTMLTableCell dataCell1 = cell1 as HTMLTableCell;
                                            (dataCell1 as DispHTMLTableCell).innerHTML = rowItem.Criteria.Name;
                                            foreach (var columnOutputItem in columnItems)
                                            {
                                                IHTMLDOMNode cell2 = (doc as DispHTMLDocument).createElement("td") as IHTMLDOMNode;
                                                row1.appendChild(cell2);
                                                HTMLTableCell dataCell2 = cell2 as HTMLTableCell;
                                                // Example: row ids [a, b, c] and column ids [b, c,
                                                // d] give 2. The count walks the row's list, so an
                                                // id repeated there is counted once per occurrence.
                                                List<string> rowMatchedIds = rowItem.Score[key].MatchedIds;
                                                var matchedIds = rowMatchedIds.Where(v => columnOutputItem.Score[key].MatchedIds.Contains(v)).ToList();
                                                (dataCell2 as DispHTMLTableCell).innerHTML = matchedIds.Count.ToString();
                                            }
                                            (matrixTable as DispHTMLTable).appendChild(row1);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                LastError = ex.Message;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds the same kind of nested table in place of {scoringmatrix}, but with one column
        /// per project. The headers are the keys of the first output item's FullScoresByProject,
        /// shown as file names only. Each item's row holds its raw score for each project. An empty
        /// OutputItems makes the index throw, which is caught into LastError with a false result.
        /// </summary>
        bool GenerateComparisonReport(HTMLDocument doc)
        {
            bool result = true;
            HTMLBody b;
            b = (doc as DispHTMLDocument).body as HTMLBody;
            IHTMLElementCollection rows = (b as DispHTMLBody).getElementsByTagName("tr");
            char[] trimChars = new char[] { '{', '}' };
            // find row that contains scoring matrix
            HTMLTable matrixTable = null;
            try
            {
                foreach (IHTMLElement rowElement in rows)
                {
                    if (rowElement is HTMLTableRow)
                    {
                        HTMLTableRow row = rowElement as HTMLTableRow;
                        foreach (IHTMLElement cellElement in (row as DispHTMLTableRow).cells)
                        {
                            if (cellElement is HTMLTableCell)
                            {
                                HTMLTableCell cell = cellElement as HTMLTableCell;
                                if (!string.IsNullOrEmpty((cell as DispHTMLTableCell).innerText) &&
                                    (cell as DispHTMLTableCell).innerText.StartsWith("{") &&
                                    (cell as DispHTMLTableCell).innerText.EndsWith("}"))
                                {
                                    string fieldName = (cell as DispHTMLTableCell).innerText.Trim(trimChars).ToLower();
                                    if (fieldName == "scoringmatrix")
                                    {
                                        (cell as DispHTMLTableCell).innerText = "";
                                        var matrix = (doc as DispHTMLDocument).createElement("table");
                                        (cell as DispHTMLTableCell).appendChild(matrix as IHTMLDOMNode);
                                        matrixTable = matrix as HTMLTable;
                                        IHTMLElement headerRowElement = (doc as DispHTMLDocument).createElement("tr");
                                        var headerRow = headerRowElement as HTMLTableRow;
                                        IHTMLElement cornerElem = (doc as DispHTMLDocument).createElement("td");
                                        (headerRow as DispHTMLTableRow).appendChild(cornerElem as IHTMLDOMNode);
                                        // Project order is taken from the first item, and every
                                        // item is looked up with these same keys.
                                        List<string> projectNames = new List<string>();
                                        foreach (var fileName in reportOutput.OutputItems[0].FullScoresByProject.Keys)
                                        {
                                            projectNames.Add(fileName);
                                        }
                                        foreach (var projectName in projectNames)
                                        {
                                            IHTMLDOMNode cell1 = (doc as DispHTMLDocument).createElement("td") as IHTMLDOMNode;
                                            (headerRow as DispHTMLTableRow).appendChild(cell1);
                                            // Path.GetFileName drops the directory part, so
                                            // dir\a.xml shows as a.xml.
                                            HTMLTableCell dataCell1 = cell1 as HTMLTableCell;
                                            (dataCell1 as DispHTMLTableCell).innerHTML = System.IO.Path.GetFileName(projectName);
                                        }
                                        (matrixTable as DispHTMLTable).appendChild(headerRowElement as IHTMLDOMNode);

                                        foreach (var item in reportOutput.OutputItems)
                                        {
                                            IHTMLDOMNode row1 = (doc as DispHTMLDocument).createElement("tr") as IHTMLDOMNode;
                                            IHTMLDOMNode cell1 = (doc as DispHTMLDocument).createElement("td") as IHTMLDOMNode;
                                            row1.appendChild(cell1);
                                            HTMLTableCell dataCell1 = cell1 as HTMLTableCell;
                                            (dataCell1 as DispHTMLTableCell).innerHTML = item.Criteria.Name;

                                            // row1 is appended to the table inside this loop, once
                                            // per project; appending a node that is already a
                                            // child moves it to the end, so the row still appears
                                            // once.
                                            foreach (var projectName in projectNames)
                                            {
                                                // The cell shows the Raw value of the score whose
                                                // CriteriaId equals the item's FilterId, with one
                                                // decimal in the current culture, so 3.46 gives 3.5.
                                                // With no match the cell stays empty; with several
                                                // matches the last one wins.
                                                var fileScores = item.FullScoresByProject[projectName];
                                                IHTMLDOMNode cell2 = (doc as DispHTMLDocument).createElement("td") as IHTMLDOMNode;
                                                row1.appendChild(cell2);
                                                HTMLTableCell dataCell2 = cell2 as HTMLTableCell;
                                                foreach (var fileScore in fileScores)
                                                {
                                                    if (fileScore.CriteriaId == item.Criteria.FilterId)
                                                    {
                                                        (dataCell2 as DispHTMLTableCell).innerHTML = fileScore.Raw.ToString("f1");
                                                    }
                                                }
                                                (matrixTable as DispHTMLTable).appendChild(row1);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                LastError = ex.Message;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Fills SimpleList templates in two ways. A cell of the form {ItemName:field} gets that
        /// field of the named item. The first row with a bare field placeholder serves as a
        /// template: it is filled for the first output item and repeated as new rows for the rest.
        /// Returns false and sets LastError on failure.
        /// </summary>
        bool GenerateSimpleReport(HTMLDocument doc)
        {
            HTMLBody b;
            b = (doc as DispHTMLDocument).body as HTMLBody;
            IHTMLElementCollection rows = (b as DispHTMLBody).getElementsByTagName("tr");
            char[] trimChars = new char[] { '{', '}' };
            bool templateRowFound = false;
            bool templateFound = false;
            bool result = true;
            // Built outside the try block, so duplicate criteria names throw here and are caught
            // by HandleReportOutput instead of by this method's catch.
            Dictionary<string,ReportOutputItem> itemIndices = reportOutput.OutputItems.ToDictionary(p=>p.Criteria.Name, p=>p);
            try
            {
                foreach (IHTMLElement rowElement in rows)
                {
                    if (rowElement is HTMLTableRow)
                    {
                        HTMLTableRow row = rowElement as HTMLTableRow;
                        foreach (IHTMLElement cellElement in (row as DispHTMLTableRow).cells)
                        {
                            if (cellElement is HTMLTableCell)
                            {
                                HTMLTableCell cell = cellElement as HTMLTableCell;
                                if (!string.IsNullOrEmpty((cell as DispHTMLTableCell).innerText) && (cell as DispHTMLTableCell).innerText.StartsWith("{") && (cell as DispHTMLTableCell).innerText.EndsWith("}"))
                                {
                                    // Splits at the first colon: {Total:score} gives name Total
                                    // and field score. The name lookup is case-sensitive, and an
                                    // unknown name throws into the catch below.
                                    int pos = (cell as DispHTMLTableCell).innerText.IndexOf(":");
                                    if (pos > -1)
                                    {
                                        string name = (cell as DispHTMLTableCell).innerText.Substring(0, pos).Trim(trimChars);
                                        string fieldName = (cell as DispHTMLTableCell).innerText.Substring(pos + 1, (cell as DispHTMLTableCell).innerText.Length - pos - 1).Trim(trimChars);
                                        ReportOutputItem columnOutputItem = itemIndices[name];

                                        (cell as DispHTMLTableCell).innerText = RendererCommon.GetFieldText(fieldName.ToLower(), InternalReportType.SimpleList, columnOutputItem, key);
                                    }
                                    else
                                    {
                                        string fieldName = (cell as DispHTMLTableCell).innerText.Trim(trimChars).ToLower();
                                        // Only these bare field names mark a template row; other
                                        // bare placeholders are left as they are.
                                        switch(fieldName)
                                        {
                                            case "name":
                                            case "description":
                                            case "count":
                                            case "threshold1":
                                            case "threshold2":
                                            case "gradetype":
                                            case "score":
                                                templateFound = true;
                                                break;
                                        }
                                        // templateRowFound stops any later row from being
                                        // expanded, so only the first template row found is used.
                                        if (templateFound && !templateRowFound)
                                        {
                                            templateRowFound = true;
                                            // we have the template row. We need to fill it and clone it for every further item
                                            List<string> fieldNames = new List<string>();
                                            // Field names are read from every td in the row,
                                            // including cells that are not placeholders, whose
                                            // lowercased text then serves as their field name;
                                            // list position matches the cell index used when
                                            // filling.
                                            IHTMLElementCollection cells = (row as DispHTMLTableRow).getElementsByTagName("td");
                                            foreach (IHTMLElement fcell in cells)
                                            {
                                                if (fcell is HTMLTableCell)
                                                {
                                                    HTMLTableCell columnCell = fcell as HTMLTableCell;
                                                    fieldNames.Add(((columnCell as DispHTMLTableCell).innerText ?? "").Trim(trimChars).ToLower());
                                                }
                                            }
                                            // the first item is rendered into the matched template row itself
                                            bool first = true;
                                            IHTMLElementCollection clone = null;
                                            foreach (ReportOutputItem columnOutputItem in reportOutput.OutputItems)
                                            {
                                                if (first)
                                                {
                                                    first = false;
                                                    clone = (row as DispHTMLTableRow).getElementsByTagName("td");
                                                }
                                                else
                                                {
                                                    // Each extra row gets one empty cell per template
                                                    // cell and goes at the end of the template row's
                                                    // table section, not directly after it. If the row
                                                    // has no section parent, the new row is filled but
                                                    // never attached.
                                                    IHTMLDOMNode row1 = (doc as DispHTMLDocument).createElement("tr") as IHTMLDOMNode;
                                                    foreach (string columnName in fieldNames)
                                                    {
                                                        IHTMLDOMNode cell1 = (doc as DispHTMLDocument).createElement("td") as IHTMLDOMNode;
                                                        row1.appendChild(cell1);
                                                    }
                                                    if (rowElement.parentElement is HTMLTableSection)
                                                    {
                                                        HTMLTableSection parent = rowElement.parentElement as HTMLTableSection;
                                                        (parent as DispHTMLTableSection).appendChild(row1);
                                                    }
                                                    clone = (row1 as DispHTMLTableRow).getElementsByTagName("td");
                                                }
                                                // i advances only over table cells, which keeps it
                                                // aligned with fieldNames.
                                                int i = 0;
                                                foreach (IHTMLElement cloneCell in clone)
                                                {
                                                    if (cloneCell is HTMLTableCell)
                                                    {
                                                        HTMLTableCell cloneTableCell = cloneCell as HTMLTableCell;
                                                        (cloneTableCell as DispHTMLTableCell).innerText = RendererCommon.GetFieldText(fieldNames[i], InternalReportType.SimpleList, columnOutputItem, key);
                                                        i++;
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
            catch(Exception exc)
            {
                this.LastError = exc.Message;
                // Sets htmlParseDone early; HandleReportOutput's finally sets it again, which
                // changes nothing on a ManualResetEvent that is already set.
                htmlParseDone.Set();
                result = false;
            }
            return result;
        }
        
        /// <summary>
        /// Releases the wait in GenerateHTMLFile that comes before navigation.
        /// </summary>
        void browser_Initialized(object sender, EventArgs e)
        {
            htmlLoadDone.Set();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
