/*
 * Gives process-wide access to ISPAReport plugins loaded through PluginLoader. Instance creates
 * the single manager lazily inside a lock. GetReportList loads the plugin list once and caches it,
 * and GetReport looks ids up in that cache, while GetReportInstance loads a fresh list on every
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using PluginManager;
using SPACommon;

namespace SPAInternal.Objects
{
    public sealed class ReportPluginManager
    {
        static ReportPluginManager instance = null;
        static readonly object lockObject = new object();
        List<ISPAReport> reportList = null;

        public static ReportPluginManager Instance
        {
            get
            {
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new ReportPluginManager();
                    }
                    return instance;
                }
            }
        }

        public List<ISPAReport> GetReportList()
        {
            if (reportList == null)
            {
                reportList = new List<ISPAReport>();
                PluginLoader ploader = new PluginLoader();
                reportList = ploader.GetPluginList<ISPAReport>(typeof(ISPAReport));
            }
            return reportList;
        }

        /// <summary>
        /// Unlike GetReport, this looks the id up in a freshly loaded plugin list rather than the
        /// cache. ToDictionary throws if two loaded plugins share an Id, and an unknown id returns
        /// null.
        /// </summary>
        public ISPAReport GetReportInstance(string id)
        {
            PluginLoader ploader = new PluginLoader();
            var reportDict = (ploader.GetPluginList<ISPAReport>(typeof(ISPAReport))).ToDictionary(p=>p.Id);
            if (reportDict.ContainsKey(id))
            {
                return reportDict[id];
            }

            return null;
        }

        /// <summary>
        /// Fills the cache on first use, then builds an id dictionary from it on every call. An
        /// unknown id returns null, and duplicate Ids make ToDictionary throw.
        /// </summary>
        public ISPAReport GetReport(string id)
        {
            if (reportList == null)
            {
                GetReportList();
            }
            var reportDict = reportList.ToDictionary(p=>p.Id, p=>p);
            if (reportDict.ContainsKey(id))
            {
                return reportDict[id];
            }

            return null;
        }

    }
}
