using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using SPACommon.Objects;

namespace SPACommon
{
    /// <summary>
    /// Read-only view of a resource: cost, work, availability and numbered custom fields. Numbered
    /// members are listed in string order, so Cost10 sits between Cost1 and Cost2; go by the number
    /// in the name, not by position.
    /// </summary>
    public interface IResource
    {
        /// <summary>
        /// CanConvert reports whether Convert accepts the given object, so callers can test an
        /// object before wrapping it.
        /// </summary>
        bool CanConvert(object o);
        IResource Convert(object o);

        AccrueAt AccrueAt { get; }
        double ActualCost { get; }
        double ActualOvertimeCost { get; }
        double ActualOvertimeWork { get; }
        double ActualWork { get; }
        double ACWP { get; }
        /// <summary>
        /// DateTime is non-nullable, so these and the numbered date fields always hold some date,
        /// even where none applies.
        /// </summary>
        DateTime AvailableFrom { get; }
        DateTime AvailableTo { get; }
        double BaselineCost { get; }
        double BaselineWork { get; }
        double BCWP { get; }
        double BCWS { get; }
        bool CanLevel { get; }
        string Code { get; }
        bool Confirmed { get; }
        double Cost { get; }
        /// <summary>
        /// Custom fields come in fixed sets: ten each of Cost, Date, Duration, Finish, Start and
        /// OutlineCode, twenty each of Flag and Number, and thirty of Text. Adding a member forces
        /// every implementation to supply it.
        /// </summary>
        double Cost1 { get; }
        double Cost10 { get; }
        double Cost2 { get; }
        double Cost3 { get; }
        double Cost4 { get; }
        double Cost5 { get; }
        double Cost6 { get; }
        double Cost7 { get; }
        double Cost8 { get; }
        double Cost9 { get; }
        double CostPerUse { get; }
        double CostVariance { get; }
        double CV { get; }
        DateTime Date1 { get; }
        DateTime Date10 { get; }
        DateTime Date2 { get; }
        DateTime Date3 { get; }
        DateTime Date4 { get; }
        DateTime Date5 { get; }
        DateTime Date6 { get; }
        DateTime Date7 { get; }
        DateTime Date8 { get; }
        DateTime Date9 { get; }
        double Duration1 { get; }
        double Duration10 { get; }
        double Duration2 { get; }
        double Duration3 { get; }
        double Duration4 { get; }
        double Duration5 { get; }
        double Duration6 { get; }
        double Duration7 { get; }
        double Duration8 { get; }
        double Duration9 { get; }
        string EMailAddress { get; }
        DateTime Finish1 { get; }
        DateTime Finish10 { get; }
        DateTime Finish2 { get; }
        DateTime Finish3 { get; }
        DateTime Finish4 { get; }
        DateTime Finish5 { get; }
        DateTime Finish6 { get; }
        DateTime Finish7 { get; }
        DateTime Finish8 { get; }
        DateTime Finish9 { get; }
        bool Flag1 { get; }
        bool Flag10 { get; }
        bool Flag11 { get; }
        bool Flag12 { get; }
        bool Flag13 { get; }
        bool Flag14 { get; }
        bool Flag15 { get; }
        bool Flag16 { get; }
        bool Flag17 { get; }
        bool Flag18 { get; }
        bool Flag19 { get; }
        bool Flag2 { get; }
        bool Flag20 { get; }
        bool Flag3 { get; }
        bool Flag4 { get; }
        bool Flag5 { get; }
        bool Flag6 { get; }
        bool Flag7 { get; }
        bool Flag8 { get; }
        bool Flag9 { get; }
        string Group { get; }
        bool GroupBySummary { get; }
        string Hyperlink { get; }
        string HyperlinkAddress { get; }
        string HyperlinkHREF { get; }
        string HyperlinkSubAddress { get; }
        string Initials { get; }
        string MaterialLabel { get; }
        double MaxUnits { get; }

        string Name { get; }
        string Notes { get; }
        double Number1 { get; }
        double Number10 { get; }
        double Number11 { get; }
        double Number12 { get; }
        double Number13 { get; }
        double Number14 { get; }
        double Number15 { get; }
        double Number16 { get; }
        double Number17 { get; }
        double Number18 { get; }
        double Number19 { get; }
        double Number2 { get; }
        double Number20 { get; }
        double Number3 { get; }
        double Number4 { get; }
        double Number5 { get; }
        double Number6 { get; }
        double Number7 { get; }
        double Number8 { get; }
        double Number9 { get; }
        string OutlineCode1 { get; }
        string OutlineCode10 { get; }
        string OutlineCode2 { get; }
        string OutlineCode3 { get; }
        string OutlineCode4 { get; }
        string OutlineCode5 { get; }
        string OutlineCode6 { get; }
        string OutlineCode7 { get; }
        string OutlineCode8 { get; }
        string OutlineCode9 { get; }
        bool Overallocated { get; }
        double OvertimeCost { get; }
        double OvertimeRate { get; }
        double OvertimeWork { get; }
        /// <summary>
        /// Each IPayRate carries its own EffectiveDate, so one resource can hold several rates over
        /// time.
        /// </summary>
        List<IPayRate> PayRates { get; }
        double PeakUnits { get; }
        double PercentWorkComplete { get; }
        double RegularWork { get; }
        double RemainingCost { get; }
        double RemainingOvertimeCost { get; }
        double RemainingOvertimeWork { get; }
        double RemainingWork { get; }
        bool ResponsePending { get; }
        double StandardRate { get; }
        DateTime Start1 { get; }
        DateTime Start10 { get; }
        DateTime Start2 { get; }
        DateTime Start3 { get; }
        DateTime Start4 { get; }
        DateTime Start5 { get; }
        DateTime Start6 { get; }
        DateTime Start7 { get; }
        DateTime Start8 { get; }
        DateTime Start9 { get; }
        string SV { get; }
        bool TeamStatusPending { get; }
        string Text1 { get; }
        string Text10 { get; }
        string Text11 { get; }
        string Text12 { get; }
        string Text13 { get; }
        string Text14 { get; }
        string Text15 { get; }
        string Text16 { get; }
        string Text17 { get; }
        string Text18 { get; }
        string Text19 { get; }
        string Text2 { get; }
        string Text20 { get; }
        string Text21 { get; }
        string Text22 { get; }
        string Text23 { get; }
        string Text24 { get; }
        string Text25 { get; }
        string Text26 { get; }
        string Text27 { get; }
        string Text28 { get; }
        string Text29 { get; }
        string Text3 { get; }
        string Text30 { get; }
        string Text4 { get; }
        string Text5 { get; }
        string Text6 { get; }
        string Text7 { get; }
        string Text8 { get; }
        string Text9 { get; }
        string UniqueID { get; }
        bool UpdateNeeded { get; }
        string VAC { get; }
        double Work { get; }
        double WorkVariance { get; }
    }

    /// <summary>
    /// GetScore, GetMatched, GetTotal and GetMarkedTasks report on the last PerformCalculation
    /// call. Reset restores the state from before that call, so one instance can be reused on
    /// another task list.
    /// </summary>
    public interface ISPACriteria
    {
        /// <summary>
        /// Human readable name of the criteria
        /// </summary>
        /// <returns>The name of the criteria</returns>
        string CriteriaName();

        /// <summary>
        /// Gives the name of the author of the criteria
        /// </summary>
        /// <returns>The name of the author of the criteria</returns>
        string Author();

        /// <summary>
        /// Give a textual description of the criteria
        /// </summary>
        /// <returns>A textual description of the criteria</returns>
        string Description();

        /// <summary>
        /// Give the version number of the criteria
        /// </summary>
        /// <returns>The version number of the criteria</returns>
        string Version();

        /// <summary>
        /// Give the unique Identification of the criteria. This must be unique to all criteria
        /// used in plugin reports. A good way to get this value is to run GuidGen.exe and 
        /// generate a net Guid that can be passed is single quotes.
        /// </summary>
        /// <returns>The unique Identification of a criteria</returns>
        string id();

        /// <summary>
        /// Used to retrieve the last error that happened in the calculation.
        /// Only effects the last call and once a good result is returned should
        /// return empty string.
        /// </summary>
        /// <returns>The last error that occured in the criteria when running PerformCalculation()</returns>
        string LastError();

        /// <summary>
        /// Perform the calculation of the criteria given a List of Belrovel GPM* tasks.
        /// </summary>
        /// <returns>Whether the calculation succeeded(true) or failed(false)</returns>
        bool PerformCalculation(List<IBelrovelTask> tasks);

        /// <summary>
        /// Gives the result of the criteria calculation. It is the
        /// evaluated result in the form of a float that will be evaluated
        /// against the <see cref="ISPAScoringScheme"/> to determine the color that
        /// will be displayed when rendered.
        /// </summary>
        /// <returns>The result of the criteria calculation</returns>
        float GetScore();

        /// <summary>
        /// Gives the total number of matches found. Used for
        /// some renderers as to what is displayed.
        /// </summary>
        /// <returns>How many tasks matched the criteria</returns>
        int GetMatched();

        /// <summary>
        /// Gives the total number of the provided task list for the
        /// criteria calculation. Will often be the total number of
        /// tasks seen in the PerformCalculation() method call.
        /// </summary>
        /// <returns>How many tasks were given for the calculation</returns>
        int GetTotal();

        /// <summary>
        /// Allows for marking(could be GPM* specific) and outputting
        /// in the XML output from the report for rendering. One example 
        /// is for the Belrovel HighLight dll to use these marked tasks
        /// to highlight each when generating the XML output from the
        /// report.
        /// </summary>
        /// <returns>What task ids you would want to mark where that information will flow through the process</returns>
        List<string> GetMarkedTasks();

        /// <summary>
        /// Sets the internal variables of the criteria back to the
        /// original state before the PerformCalculation() method was
        /// called
        /// </summary>
        void Reset();

        /// <summary>
        /// Used to determine whether the criteria is one that will show
        /// up in the SPA DLL management screen of SPA. Done to hide any
        /// criteria that needed to be hidden from the above screen where
        /// plugins are usually expected to perform this functionality.
        /// </summary>
        bool HasInputs();

        /// <summary>
        /// GetInputs and SetInputs both use lists of CriteriaInput, so values read here can be
        /// edited and passed back.
        /// </summary>
        List<CriteriaInput> GetInputs();

        void SetInputs(List<CriteriaInput> inputs);

        /// <summary>
        /// Used in SPA for the ScoringStructure to be used during the ReportCaller calculations
        /// to look up colors in renderer output.
        /// </summary>
        /// <returns>Returns the ScoringStructure to for SPA to use when running the report</returns>
        ScoringStructure GetDefaultScoring();

        /// <summary>
        /// Additional information chosen to be displayed from the criteria plugin
        /// </summary>
        /// <returns>The additional information to display in SPA for criteria</returns>
        string AdditionalInformation();

        /// <summary>
        /// Additional score type for used when outputting information in the SPA renderers
        /// </summary>
        ScoreType CriteriaScoreType();
    }

    /// <summary>
    /// Allows OutputRenderer's to be used with SPA. Used by all that require an output from an SPA report. 
    /// </summary>
    public interface IOutputRenderer
    {

        event OutputRequestDelegate OutputRequest;

        /// <summary>
        /// Holds the text describing the renderer's last failure. Several calls, such as Initialize
        /// and RenderOutput, report only a bool.
        /// </summary>
        string LastError { get; }

        /// <summary>
        /// Full-size image, paired with SmallImageFileName, which serves toolbars.
        /// </summary>
        string ImageFileName { get; }

        /// <summary>
        /// Gives the small image name for use in toolbars and for showing in SPA if it
        /// requires one.
        /// </summary>
        string SmallImageFileName { get; }

        /// <summary>
        /// Gives the human readable name of the report. This is likely the same
        /// name as listed as the file name in the plugins folder. 
        /// </summary>
        string RendererName { get; }

        /// <summary>
        /// Author, Company and Version are display metadata; Id, not any of these, identifies the
        /// renderer.
        /// </summary>
        string Author { get; }

        string Company { get; }

        string Version { get; }

        /// <summary>
        /// Used to determine if the SPA that will be calling this from will
        /// require an output. If false, no output needs to be displayed and 
        /// most likely DoOutputDisplay and DoOutputFile will be empty methods.
        /// </summary>
        bool RequiresOutput { get; }

        /// <summary>
        /// Is the output copyable for the current output to the clipboard.
        /// </summary>
        bool CanCopy { get; }

        /// <summary>
        /// Is the current output printable.
        /// </summary>
        bool CanPrint { get; }

        /// <summary>
        /// Determines if the current OutputRenderer requires an
        /// UserControl for SPA to display on the output display tab.
        /// </summary>
        bool HasOutputDisplay { get; }

        /// <summary>
        /// Determines if the current OutputRenderer has an output that will
        /// go to the harddrive in the form of a file. This include images, pdf, and
        /// xml files.
        /// </summary>
        bool HasOutputFile { get; }

        /// <summary>
        /// Gives the unique ID for this output renderer for tracking built in renderers
        /// and making sure a unique ID is given. This must be a unique id against all renderers
        /// used with SPA. A good way to get this value is to run GuidGen.exe and 
        /// generate a net Guid that can be passed is single quotes.
        /// </summary>
        String Id { get; }

        /// <summary>
        /// Do the requested copy for an output document.
        /// </summary>
        void DoCopy();

        /// <summary>
        /// DoPrint pairs with CanPrint as DoCopy pairs with CanCopy; each flag describes whether
        /// its action applies to the current output.
        /// </summary>
        void DoPrint();

        /// <summary>
        /// If the output renderer requires some custom settings
        /// this boolean will be true to show the Custom Settings button
        /// that will launch the form requested from 
        /// ShowCustomSettingsForm
        /// </summary>
        bool HasCustomSettings { get; }

        /// <summary>
        /// Gives a form for the customer to enter any settings
        /// required by the output Render for how the output will
        /// behave, gathered by the user. With the default settings
        /// being passed in and a bool if they should be shown or not. 
        /// If not it is assumed that the user clicked cancel on the form so the original 
        /// settings should not be overwritten.
        /// </summary>
        /// <returns>Whether or not to overwrite the original settings</returns>
        bool ShowCustomSettingsForm(ref Dictionary<string, string> settings);

        /// <summary>
        /// Whether the renderer requires some default settings. If true, 
        /// SPA will auto open the Custom Settings button and request the default
        /// settings for the UI to be shown.
        /// </summary>
        bool HasDefaultSettings { get; }

        /// <summary>
        /// Determines if the renderer requires some default settings where
        /// default is defined by it having a .renderersettings file in the 
        /// plugins folder.
        /// </summary>
        Dictionary<string, string> GetDefaultSettings(string reportTypeId);

        /// <summary>
        /// This initializes based off the settings given to the render from the
        /// previous methods. This needs to be performed before any more calls happen
        /// to the renderer based on how the renderer handles settings.
        /// </summary>
        /// <returns>If the initialization succeeded.</returns>
        bool Initialize(Dictionary<string, string> settings);

        /// <summary>
        /// Renders the output for the renderer given the
        /// required ReportOutput and FinalOutputInformation
        /// objects.
        /// </summary>
        /// <param name="reportOutput">The ReportOutput object for use in rendering</param>
        /// <param name="finalOutputInformation">The FinalOutputInformation</param>
        /// <returns>If the rendering was successful</returns>
        bool RenderOutput(ReportOutput reportOutput, FinalReportOutputInformation finalOutputInformation);

        /// <summary>
        /// If required, this gives the SPA the control that should be rendered
        /// on the output display tab of SPA.
        /// </summary>
        /// <returns>the control required for the output renderer otherwise nothing.</returns>
        UserControl DoOutputDisplay();

        /// <summary>
        /// Performs a finalization of the output that will go the existing filename.
        /// Used to produce the pdf and xml file outputs. Return true if you
        /// need SPA to open the file in increments from the selected start date
        /// and finish date.
        /// </summary>
        /// <param name="fileName">The absolute file name including the extension</param>
        /// <returns>Whether to open the output file after all processing was completed</returns>
        bool DoOutputFile(string fileName);
    }

    /// <summary>
    /// Enum members are serialized, so reordering them changes their integer values and renaming
    /// changes their written names. Either change alters how stored values read back.
    /// </summary>
    [Serializable()]
    public enum CriteriaInputType
    {
        Integer,
        Boolean,
        DateTime,
        Double,
        String,
        Operator,
        Field
    }

    /// <summary>
    /// One rate set for a resource. EffectiveDate marks the date from which it applies.
    /// </summary>
    public interface IPayRate
    {
        /// <summary>
        /// Same conversion pair as on IResource: CanConvert reports whether Convert accepts the
        /// object.
        /// </summary>
        bool CanConvert(object o);
        IPayRate Convert(object o);

        double StandardRate { get; }

        double OvertimeRate { get; }

        DateTime EffectiveDate { get; }

        double CostPerUse { get; }


    }

    //Reports shall inherit from this interface
    public interface ISPAReport
    {
        string Id { get; }

        string ReportName { get; }

        string ReportDescription { get; }

        /// <summary>
        /// data is typed as Object, so the report must cast it itself and cope with null or an
        /// unexpected type.
        /// </summary>
        bool RunReport(Dictionary<string, List<IBelrovelTask>> tasks, Dictionary<string, List<Score>> scores, List<string> inputNames, Object data);

        /// <summary>
        /// HadError gives a failure flag that does not depend on the LastError text, which may be
        /// empty.
        /// </summary>
        bool HadError { get; }

        string LastError { get; }

        //Whether this report needs to have its settings shown or not
        bool NeedsReportSettings { get; }

        //If the report has built in rendering (PDT, HTML, etc.)
        //and doesn't need RendererPlugins
        bool BuiltInRenderer { get; }
        //List of Supported Rendering Methods for the Report
        List<string> SupportedRenderers { get; }
        // Display the processed output in whatever way makes sense for this report type.
        bool DisplayReport();
    }
}
