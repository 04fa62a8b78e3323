// Stand-in for Microsoft.Office.Core (office.dll), the Office shared library, which cannot be had on this machine.
// The project uses one type from it: MsoTriState, the tri-state flag of the PowerPoint stand-in's members
// (_Application.Visible, Shape.HasTable, Shape.HasTextFrame, TextFrame.HasText and the flags of Open and SaveAs).
// Only the members the code calls are declared, with their real values.
// This assembly holds no files of its own; the PowerPoint stand-in describes its presentation file format.

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }
}
