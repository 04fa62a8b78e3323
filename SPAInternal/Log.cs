/*
 * Log severity levels, numbered from Verbose at 0 up to Off at 4.
 */
namespace SPAInternal
{
    public enum LogType
    {
        Verbose = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Off = 4
    }
}
