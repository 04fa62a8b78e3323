/*
 * Maps a licence date to the newest release that licence covers, using a static release table that
 * the ReleaseManager constructor fills. lastVersionAllowed is static but reads that table, so a
 * ReleaseManager must be constructed first, or releases is null and the lookup throws.
 */
using System.Collections;
using PluginManager;
using System;
using SPACommon;
using System.Globalization;

public class ReleaseManager
{
    public const string LAST_FREE_RELEASE = "0.0.0.0";
    public const string CURRENT_RELEASE = "0.8.9.0";

    /// <summary>
    /// Static, yet reset by every constructor call.
    /// </summary>
    static ArrayList releases;

    public ReleaseManager()
    {
        releases = new ArrayList();
        // A parse failure is swallowed and keeps whichever entries were added before it; the en-US
        // format makes parsing independent of the machine culture.
        try
        {
            releases.Add(new Release(DateTime.Parse("11/10/06", CultureInfo.GetCultureInfo("en-US").DateTimeFormat), CURRENT_RELEASE));
            releases.Add(new Release(DateTime.Parse("10/15/06", CultureInfo.GetCultureInfo("en-US").DateTimeFormat), "0.8.1.0"));
            
        }
        catch
        {

        }
    }

    /// <summary>
    /// Walks the entries in insertion order, newest first, and returns the first one whose date is
    /// strictly earlier than licDate. A licence dated between the two entries gets the older
    /// entry's version, and one dated on or before every entry gets LAST_FREE_RELEASE.
    /// </summary>
    public static string lastVersionAllowed(DateTime licDate)
    {
        int num = releases.Count;
        DateTime relDate;
        for (int i = 0; i < num; i++)
        {
            Release rel = (Release)releases[i];
            relDate = rel.getDate();
            if (licDate > relDate)
            {
                return rel.getVersion();
            }
        }
        return LAST_FREE_RELEASE;
    }
    static int compare(string a, string b)
    {
        int A = int.Parse(a);
        int B = int.Parse(b);
        if (A < B)
        {
            return -1;
        }
        if (A == B)
        {
            return 0;
        }
        return 1;
    }
} 

public class Release
{
    private DateTime date;
    private string version;

    public Release(DateTime date, string version)
    {
        this.date = date;
        this.version = version;
    }

    public DateTime getDate()
    {
        return date;
    }

    public void setDate(DateTime date)
    {
        this.date = date;
    }

    public string getVersion()
    {
        return version;
    }

    public void setVersion(string version)
    {
        this.version = version;
    }
}
