// Stand-in for WPF's PresentationFramework at run time under Mono, which has no WPF. The projects compile against the real
// reference assemblies; this assembly only lands in bin/ so that the plug-in assemblies load under Mono: it declares the WPF
// types that their type and method signatures name (a renderer's DoOutputDisplay returns a UserControl, the report windows
// derive from Window). Nothing here draws; on Windows the real WPF in the GAC is used instead.
namespace System.Windows
{
    public class Window
    {
    }
}

namespace System.Windows.Controls
{
    public class UserControl
    {
    }
}
