/*
 * Holds one spreadsheet cell's text, optional background and font colours, and bold flag.
 */
using System.Drawing;

namespace Reports
{
    public class CellInformation
    {
        public string CellText { get; set; }
        public Color? BackgroundColor { get; set; }
        public Color? ForegroundColor { get; set; }
        public bool Bold { get; set; }
    }
}
