/*
 * Writes task lists into Office documents through the Word and Excel interop libraries. It
 * produces either a worksheet with a header row and one row per task, or a formatted Word table
 * with an optional title, a bookmark and a link placed after it. Both builders clear the public
 * error state first and show DateTime.MinValue as N/A. The Word methods insert at the active
 * window's selection, so callers control placement by moving the selection beforehand.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using SPACommon.Objects;
using SPACommon;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;

namespace SPAInternal
{
    public class ReportUtils
    {
        // Error for user messages
        public string LastError { get; set; }

        // Indicate if there was an error generating the report
        public bool HadError { get; set; }

        /// <summary>
        /// Passed for optional COM arguments; otrue and ofalse exist because the interop calls take
        /// their flags by ref.
        /// </summary>
        object missing = System.Type.Missing;
        object otrue = true;
        object ofalse = false;

        public Word._Application StartWord()
        {
            return OfficeUtils.GetWordInstance();
        }

        public Excel.Worksheet CreateExcelTaskWorksheet(Excel._Application app, List<TaskInformation> taskInformation, string worksheetName)
        {
            ResetError();

            //Get rid of the characters we can't have in an excel sheet name.
            string sheetName = worksheetName.Replace("\\", "").Replace("/", "").Replace("?", "").Replace("*", "")
                .Replace(":", "").Replace("[", "").Replace("]", "");
            // For example, a 40-character name, once any of the seven forbidden characters are
            // removed, is cut to its first 31.
            if (sheetName.Length > 31)
            {
                // Excel sheets can only have 31 characters in their name
                sheetName = sheetName.Substring(0, 31);
            }

            // Add an Excel worksheet.
            object after = app.ActiveWorkbook.ActiveSheet ?? missing;
            // Sheets.Add takes Before, After, Count and Type. Passing the active sheet as After
            // puts the new sheet right behind it, and Missing, used when there is no active sheet,
            // lets Excel choose.
            Excel.Worksheet worksheet = app.ActiveWorkbook.Sheets.Add(missing, after, missing, missing) as Excel.Worksheet;
            // Excel throws when the name duplicates an existing sheet, so a repeated worksheetName
            // fails here.
            worksheet.Name = sheetName;

            // Populate the first sheet.
            int rowIndex = 1;
            foreach (TaskInformation taskInfo in taskInformation)
            {
                AddTaskInfoToSheet(worksheet, rowIndex, taskInfo);
                rowIndex++;
            }

            Excel.Range cell = (Excel.Range)worksheet.Cells[1, 1];
            // Only column A is auto-fitted; the other six columns keep their width.
            cell.EntireColumn.AutoFit();
            return worksheet;
        }

        /// <summary>
        /// Writes the header row when rowIndex is 1, then writes the task into row rowIndex + 1
        /// across columns 1 to 7; for example, the third task (rowIndex 3) lands in row 4.
        /// </summary>
        private void AddTaskInfoToSheet(Excel.Worksheet worksheet, int rowIndex, TaskInformation taskInfo)
        {
            int i = 1;
            if (rowIndex == 1)
            {
                AddTaskItemToSheet(worksheet, rowIndex, 1, "Task ID");
                AddTaskItemToSheet(worksheet, rowIndex, 2, "Name");
                AddTaskItemToSheet(worksheet, rowIndex, 3, "Duration");
                AddTaskItemToSheet(worksheet, rowIndex, 4, "Start");
                AddTaskItemToSheet(worksheet, rowIndex, 5, "Finish");
                AddTaskItemToSheet(worksheet, rowIndex, 6, "Predecessors");
                AddTaskItemToSheet(worksheet, rowIndex, 7, "Resource Names");
            }

            AddTaskItemToSheet(worksheet, rowIndex + 1, i++, taskInfo.TaskId);
            AddTaskItemToSheet(worksheet, rowIndex + 1, i++, taskInfo.TaskName);
            AddTaskItemToSheet(worksheet, rowIndex + 1, i++, taskInfo.Duration.ToString());

            // Real dates use the current culture's short date format.
            if (taskInfo.StartDate != System.DateTime.MinValue)
            {
                AddTaskItemToSheet(worksheet, rowIndex + 1, i++, taskInfo.StartDate.ToShortDateString());
            }
            else
            {
                AddTaskItemToSheet(worksheet, rowIndex + 1, i++, "N/A");
            }

            if (taskInfo.FinishDate != System.DateTime.MinValue)
            {
                AddTaskItemToSheet(worksheet, rowIndex + 1, i++, taskInfo.FinishDate.ToShortDateString());
            }
            else
            {
                AddTaskItemToSheet(worksheet, rowIndex + 1, i++, "N/A");
            }

            AddTaskItemToSheet(worksheet, rowIndex + 1, i++, taskInfo.Predecessors);
            AddTaskItemToSheet(worksheet, rowIndex + 1, i++, taskInfo.ResourceNames);
        }

        private void AddTaskItemToSheet(Excel.Worksheet worksheet, int rowIndex, int columnIndex, string val)
        {
            Excel.Range cell = (Excel.Range)worksheet.Cells[rowIndex, columnIndex];
            // Null or empty values leave the cell untouched, so any existing content stays.
            if (!string.IsNullOrEmpty(val))
            {
                cell.Value2 = val;
            }
        }

        /// <summary>
        /// Inserts the table at the current selection of the document's active window. Tables.Add
        /// takes rows before columns, which is why the two parameters are swapped in the call.
        /// </summary>
        public Word.Table CreateWordTable(Word.Document doc, int columns, int rows, Word.WdTableFormat style)
        {
            // Create a new table and apply the formatting.
            object behavior = Word.WdAutoFitBehavior.wdAutoFitWindow;
            Word.Table table = doc.Tables.Add(doc.ActiveWindow.Selection.Range, rows, columns, ref missing, ref behavior);
            object styleObj = style;
            // The AutoFormat flags apply borders, shading, font, color and heading-row formatting,
            // skip last-row, first-column and last-column formatting, and finish with auto-fit.
            table.AutoFormat(ref styleObj, ref otrue, ref otrue, ref otrue, ref otrue, ref otrue, ref ofalse, ref ofalse, ref ofalse, ref otrue);
            return table;            
        }

        /// <summary>
        /// Builds an 8-column table with an optional title row, a header row and one row per task.
        /// For example, 3 tasks and a title give rowCount 4 and a 5-row table: the title in row 1,
        /// headers in row 2, tasks in rows 3 to 5.
        /// </summary>
        public Word.Table CreateWordTaskTable(Word.Document doc, List<TaskInformation> taskInformation, string bookmarkId, string title)
        {
            ResetError();
            
            bool needTitle = false;
            int rowCount = taskInformation.Count;
            if (!string.IsNullOrEmpty(title))
            {
                needTitle = true;
                rowCount++;
            }
            
            // Create a new table and apply the formatting.
            object behavior = Word.WdAutoFitBehavior.wdAutoFitWindow;
            Word.Table table = doc.Tables.Add(doc.ActiveWindow.Selection.Range, rowCount + 1, 8, ref missing, ref behavior);
            object style = Word.WdTableFormat.wdTableFormatGrid1;
            table.AutoFormat(ref style, ref otrue, ref otrue, ref otrue, ref otrue, ref otrue, ref ofalse, ref ofalse, ref ofalse, ref otrue);

            // Populate the first row with header information
            int currRowIndex = 1;

            // Create the bookmark.
            if (!string.IsNullOrEmpty(bookmarkId))
            {
                object bkObj = table.Range;
                // The bookmark spans the whole table range, so a hyperlink sub-address of that
                // name jumps to the table.
                doc.Bookmarks.Add(bookmarkId, ref bkObj);
            }

            if (needTitle)
            {
                table.Rows[currRowIndex].Cells[1].Range.Text = title;
                // Only the first two cells are merged; the title row keeps its remaining six
                // cells.
                table.Rows[currRowIndex].Cells[1].Merge(table.Rows[currRowIndex].Cells[2]);
                currRowIndex++;
            }
            table.Rows[currRowIndex].Cells[1].Range.Text = "Unique ID";
            table.Rows[currRowIndex].Cells[2].Range.Text = "Name";
            table.Rows[currRowIndex].Cells[3].Range.Text = "Task ID";
            table.Rows[currRowIndex].Cells[4].Range.Text = "Start";
            table.Rows[currRowIndex].Cells[5].Range.Text = "Finish";
            table.Rows[currRowIndex].Cells[6].Range.Text = "Duration";
            table.Rows[currRowIndex].Cells[7].Range.Text = "Predecessors";
            table.Rows[currRowIndex].Cells[8].Range.Text = "Resource Names";

            currRowIndex++;

            foreach (TaskInformation taskInfo in taskInformation)
            {
                // UID without concat key
                int lastVBarIndex = taskInfo.UniqueIdentifier.LastIndexOf("|");
                string taskUid = taskInfo.UniqueIdentifier;
                // Keeps only the text after the last vertical bar; for example, abc|12|42 shows as
                // 42, and an id without a bar is shown whole.
                if (lastVBarIndex > -1)
                {
                    taskUid = taskInfo.UniqueIdentifier.Substring(lastVBarIndex + 1);
                }

                table.Rows[currRowIndex].Cells[1].Range.Text = taskUid;
                table.Rows[currRowIndex].Cells[2].Range.Text = taskInfo.TaskName;
                table.Rows[currRowIndex].Cells[3].Range.Text = taskInfo.TaskId;
                table.Rows[currRowIndex].Cells[4].Range.Text = taskInfo.StartDate == System.DateTime.MinValue ?
                    "N/A" : taskInfo.StartDate.ToShortDateString();
                table.Rows[currRowIndex].Cells[5].Range.Text = taskInfo.FinishDate == System.DateTime.MinValue ? 
                    "N/A" : taskInfo.FinishDate.ToShortDateString();
                table.Rows[currRowIndex].Cells[6].Range.Text = taskInfo.Duration.ToString();
                table.Rows[currRowIndex].Cells[7].Range.Text = taskInfo.Predecessors;
                table.Rows[currRowIndex].Cells[8].Range.Text = taskInfo.ResourceNames;
                currRowIndex++;
            }

            // Add the hyperlink
            object anchor = "_top";
            object address = "Back to scorecard";
            object unit = Word.WdUnits.wdStory;
            // Moving the selection to the end of the story puts the link after the table, at the
            // end of the document.
            doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);
            Word.Range range = doc.ActiveWindow.Selection.Range;
            // The arguments are Anchor, Address, SubAddress, ScreenTip and TextToDisplay. The link
            // therefore points within the document to _top and shows the text held in the variable
            // named address.
            doc.ActiveWindow.Selection.Hyperlinks.Add(range, ref missing, ref anchor, ref missing, ref address, ref missing);
            return table;
        }

        private void ResetError()
        {
            LastError = "";
            HadError = false;
        }
    }
}
