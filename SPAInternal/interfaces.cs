using System;
using System.Runtime.InteropServices;

namespace SPAInternal
{
    public interface ISPADocument
    {
        bool CanPrint { get; }
        void Print();
    }

    public interface ISPAAutomation
    {
        /// <summary>
        /// Returns True if the user selected to proceed with compare/scoring
        /// </summary>
        /// <returns></returns>
        bool Initialize();

        /// <summary>
        /// Returns false if the file cannot be imported.
        /// </summary>
        /// <returns></returns>
        bool DoScore(string fileName);

        void RunLongestPath();

        void RunScheduleCompare();

        /// <summary>
        /// Runs a schedule check for circular dependency
        /// </summary>
        void RunCircularDependencyCheck();

        /// <summary>
        /// Runs the DCMA Assessment check
        /// </summary>
        void RunDCMAAssessment();

        /// <summary>
        /// Called when all work is finished and pending events need to complete normally.
        /// </summary>
        void Return();
    }

    public interface IOutputHost
    {
        /// <summary>
        /// True if able to print the output.
        /// </summary>
        bool CanPrint { get; }

        /// <summary>
        /// Print output.
        /// </summary>
        void Print();
    }

    /// <summary>
    /// The Guid must equal the COM interface identifier, and the method order must match its
    /// vtable.
    /// </summary>
    [ComImport, Guid("00000016-0000-0000-C000-000000000046"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleMessageFilter
    {
        /// <summary>
        /// PreserveSig makes the HRESULT come back as an int, so it is not thrown as an exception.
        /// Each method's return value is the answer given to COM.
        /// </summary>
        [PreserveSig]
        int HandleInComingCall(int dwCallType, IntPtr hTaskCaller,
              int dwTickCount, IntPtr lpInterfaceInfo);

        [PreserveSig]
        int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount,
            int dwRejectType);

        [PreserveSig]
        int MessagePending(IntPtr hTaskCallee,
            int dwTickCount, int dwPendingType);
    }
}
