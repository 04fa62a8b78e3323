// Stand-in for Actipro's WPF Shared Library (ActiproSoftware.Shared.Wpf30), which cannot be had here. It declares, on top of
// the standard WPF controls, only the members the tool windows' code and XAML use: DateTimePicker works as WPF's DatePicker,
// the others only compile. WPF does not run on this machine, so nothing here is shown.
using System;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.Controls.Calendar")]

namespace ActiproSoftware.Windows.Controls
{
    /// <summary>The state an AnimatedProgressBar shows.</summary>
    public enum OperationState
    {
        Normal,
        Error
    }

    /// <summary>A list whose items are chosen like radio buttons (SelectedIndex, SelectionChanged).</summary>
    public class RadioButtonList : ListBox
    {
    }

    /// <summary>A progress bar that also shows the state of the operation.</summary>
    public class AnimatedProgressBar : ProgressBar
    {
        public OperationState State { get; set; }
    }
}

namespace ActiproSoftware.Windows.Controls.Calendar
{
    /// <summary>Picks a date with WPF's DatePicker; Value is the picked date, null when none is picked.</summary>
    public class DateTimePicker : DatePicker
    {
        public DateTime? Value
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }
    }
}
