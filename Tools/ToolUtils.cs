/*
 * Caches per-task data from a Microsoft Project plan, turns each task's successor text into a
 * dependency graph keyed by unique-ID strings, and spills text lines to numbered temporary files
 * that it reads back in order. buildData fills the summary, duration, task and slack caches.
 * buildSuccessors parses successor references against a map of project name plus row ID, and it
 * needs buildData first when summaries are excluded. buildPredecessors inverts that graph and must
 * follow it. The write and read methods share one job number, two file counters and an open writer
 * and reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SPA.Tools
{
  class ToolUtils
  {
    private Microsoft.Office.Interop.MSProject.Project project;
    private int totalNodes;
    private Dictionary<string, List<string>> successors; // dependents.UID, List<Successor.UID>
    private Dictionary<string, List<string>> predecessors; // dependents.UID, List<PredecessorDependent.UID>
    /// <summary>
    /// Random six-digit number set once in the constructor; it names every temporary file of this
    /// instance, so two instances using the same folder are kept apart only by chance.
    /// </summary>
    private int jobNumber;
    /// <summary>
    /// Counts writes since the last file-size check in bufferedWriteLine.
    /// </summary>
    private long numWrites;
    private TextReader reader;
    /// <summary>
    /// readerNumber is the suffix of the file being read; writerNumber is the suffix the next
    /// created file will get, so after a size rollover the reader trails the writer.
    /// </summary>
    private int readerNumber;
    private string readerFilename;
    private TextWriter writer;
    private int writerNumber;
    private string writerFilename;

    private System.Collections.ArrayList summaries;    // Boolean for each task, indexed by UID
    private Dictionary<string, int> durations;
    private Dictionary<string, Microsoft.Office.Interop.MSProject.Task> tasks;
    private Dictionary<string, int> slackOf;
    private bool excludeSummaries;
	/// <summary>
	/// Byte limit checked only once per million writes, so a file can pass it by up to that many
	/// lines before a new file is started.
	/// </summary>
	private int maxFileSize = 1000000000;
	private string appDataFolder = "";

    /*
     * Constructor
     */
    public ToolUtils(Microsoft.Office.Interop.MSProject.Project project, bool excludeSummaries, string appDataFolder)
    {
      this.project = project;
      this.excludeSummaries = excludeSummaries;
	  this.appDataFolder = appDataFolder;

      Random r = new Random();
      jobNumber = r.Next(100000, 999999);
    }

    public int TotalNodes { get { return this.totalNodes; } }

    public int JobNumber { get { return this.jobNumber; } }

    /*
     * This method is called to retrieve relevant data for large project processing.  Rather than
     * calling certain properties of a Task depending on arguments to our runtime, we only make those
     * calls once for a project.  Having the data value O(n) post processing is better than having to
     * check the value of N properties N integer times n in our processing loop (or at least on many
     * calls), since processing data is so many orders of magnitude slower than accessing memory.
     */
    public void buildData()
    {
      Microsoft.Office.Interop.MSProject.Tasks tasks = project.Tasks;
      this.summaries = new System.Collections.ArrayList();
      this.durations = new Dictionary<string, int>();
      this.tasks = new Dictionary<string, Microsoft.Office.Interop.MSProject.Task>();
      this.slackOf = new Dictionary<string, int>();
      foreach (Microsoft.Office.Interop.MSProject.Task t in tasks)
      {
        // Null rows and tasks that carry a Subproject value are left out of every cache.
        if (t != null && t.Subproject.Length <= 0)
        {
          string uid = t.UniqueID.ToString();

          // Summaries
          if ((bool)t.Summary)
          {
            // Stores the UID string itself, so isSummary is a linear search over the summary UIDs.
            this.summaries.Add(uid);
          }

          // Duration
          this.durations.Add(uid, (int)t.Duration);

          // Tasks
          this.tasks.Add(uid, t);

          // Slack
          this.slackOf.Add(uid, (int)t.TotalSlack);
        }
      }
    }

    /*
     * Test wether a Task designated by its UID is a Summary task.
     */
    public bool isSummary(string uid) { return this.summaries.Contains(uid); }

    /*
     * Get a durations of a Task designated by its UID.
     */
    public int duration(string uid) { return this.durations[uid]; }

    /*
     * Get a slack of of a Task designated by its UID.
     */
    public int slack(string uid) { return this.slackOf[uid]; }

    public Microsoft.Office.Interop.MSProject.Task task(string uid) { return this.tasks[uid]; }

    /*
     * Build a map of task.UID to a List<Successor.UID>
     */
    public Dictionary<string, List<string>> buildSuccessors()
    {
      this.totalNodes = 0;

      Dictionary<string, string> tagMapper = new Dictionary<string, string>();
      this.successors = new Dictionary<string, List<string>>();

      Microsoft.Office.Interop.MSProject.Tasks tasks = project.Tasks;

      foreach (Microsoft.Office.Interop.MSProject.Task task in tasks)
      {
        // External tasks get no key, so successor references that point at them find no match
        // below and are dropped.
        if (task != null && task.Subproject.Length <= 0 && !(bool)task.ExternalTask)
        {
          // Key form is project name, a backslash and the task's row ID, the same form every
          // successor reference is normalised to below.
          tagMapper.Add(task.Project + "\\" + task.ID, task.UniqueID.ToString());
        }
      }

      foreach (Microsoft.Office.Interop.MSProject.Task task in tasks)
      {
        if (task != null && task.Subproject.Length <= 0)
        {
          // With excludeSummaries set, summary tasks get no entry and are also kept out of other
          // tasks' lists; that check calls isSummary, so buildData must have run first.
          if ((!this.excludeSummaries) || (!(bool)task.Summary))
          {
            List<string> list = new List<string>();
            if (task.Successors.Length > 0)
            {
              // Each comma-separated reference is cut to its task part by trimDep; for example
              // "12FS+2 days" becomes "12" and then "<project>\12".
              string[] tags = task.Successors.Split(new char[] { ',' });
              foreach (string tag in tags)
              {
                string testTag = trimDep(tag);

                if (!testTag.Contains("\\"))
                {
                  testTag = task.Project + "\\" + testTag;
                }
                else
                {
                  // A reference into another file keeps its path after trimDep; convertSuccessor
                  // reduces it to the same project-and-ID form.
                  if (tag.Contains("\\"))
                  {
                    testTag = convertSuccessor(testTag);
                  }
                }

                // References with no mapped task are skipped, and a successor named twice is
                // listed once.
                if (tagMapper.ContainsKey(testTag) && !list.Contains(tagMapper[testTag]))
                {
                  string id = tagMapper[testTag];
                  if ((!this.excludeSummaries) || (!this.isSummary(id)))
                  {
                    list.Add(tagMapper[testTag]);
                  }
                }
              }
            }
            // Every kept task gets an entry, even with an empty list, so the key count equals
            // totalNodes; a repeated UniqueID makes Add throw.
            this.successors.Add(task.UniqueID.ToString(), list);
            this.totalNodes = this.totalNodes + 1;
          }
        }
      }

      return this.successors;
    }

    /*
     * (code migrate C++ to C#)
     */
    private static string trimDep(string tag)
    {
      // Keeps the text before the lag and link type: '+' and '-' are searched only after the last
      // backslash, the '-' position wins if both occur, and the scan then steps back to the last
      // digit. Example: "Plan\7SS-1d" has '-' at 8, end starts at 7 and steps back to the '7' at
      // 5, giving "Plan\7".
      int start = 0;
      int pos = tag.LastIndexOf('\\');
      if (pos >= 0)
      {
        start = pos + 1;
      }

      int end = tag.Length - 1;

      int p = tag.IndexOf('+', start);
      if (p >= 0)
      {
        end = p - 1;
      }

      p = tag.IndexOf('-', start);
      if (p >= 0)
      {
        end = p - 1;
      }

      while (!char.IsNumber(tag[end])) { end--; }

      return tag.Substring(0, end + 1);
    }

    /*
     * (code migrate C++ to C#)
     */
    private static string convertSuccessor(string tag)
    {
      // Keeps the last two backslash-separated parts and drops the final four characters of the
      // second-last; for example "C:\Plans\Build.mpp\7" becomes "Build\7".
      char[] slash = new char[] { '\\' };
      string[] list = tag.Split(slash);
      int size = list.Length;
      string prj = list[size - 2];
      string testPrj = prj.Substring(0, prj.Length - 4);
      return testPrj + "\\" + list[size - 1];
    }

    /*
     * Build a map of task.UID to a List<PredecessorDependent.UID>
     */
    public Dictionary<string, List<string>> buildPredecessors()
    {
      // Needs buildSuccessors first, which sets the map read here. Each edge A to B is stored as B
      // to A, and tasks with no predecessor get no key, so callers must test ContainsKey. Example:
      // {1:[2,3], 2:[3]} gives {2:[1], 3:[1,2]}.
      this.predecessors = new Dictionary<string, List<string>>();

      foreach (string id in this.successors.Keys)
      {
        List<string> list = this.successors[id];

        foreach (string s in list)
        {
          if (this.predecessors.ContainsKey(s))
          {
            List<string> mList = this.predecessors[s];
            mList.Add(id);
          }
          else
          {
            List<string> mList = new List<string>();
            mList.Add(id);
            this.predecessors.Add(s, mList);
          }
        }
      }

      return this.predecessors;
    }

    /*
     * Write a line to this project's temporary data file.
     */
    public void bufferedWriteLine(string str)
    {
      // The first write creates job-<jobNumber>-<n>.dat and also opens a reader on it;
      // FileShare.ReadWrite lets that reader open the file while the writer holds it.
      if (this.writer == null)
      {
        this.writerFilename = this.appDataFolder + "\\job-" + this.jobNumber + "-" + (this.writerNumber++) + ".dat";
        this.writer = new System.IO.StreamWriter(this.writerFilename);
        this.readerFilename = this.writerFilename;
		FileStream fileStream = new FileStream(this.readerFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		this.reader = new StreamReader(fileStream);
      }

      // Because of the post-increment, the size check runs on the 1,000,001st call and then every
      // 1,000,001 calls after the reset; an oversized file is closed and later lines go to the
      // next numbered file while the reader stays on the old one.
      if (this.numWrites++ == 1000000)
      {
        System.IO.FileInfo info = new System.IO.FileInfo(this.writerFilename);
        if (info.Length > this.maxFileSize)
        {
          this.writer.Close();
		  this.writer.Dispose();
          this.writer = null;
          GC.Collect();

          /* Start a new file */
          this.writerFilename = this.appDataFolder +"\\job-" + this.jobNumber + "-" + (this.writerNumber++) + ".dat";
          this.writer = new System.IO.StreamWriter(this.writerFilename);
        }
        this.numWrites = 0;
      }


      this.writer.WriteLine(str);
      // Flushing each line makes it visible to the reader, which reads through its own stream.
      this.writer.Flush();
    }

    /*
     * Read a line from this project's temporary data file.
     */
    public string bufferedReadLine()
    {
      // Reading before any write creates an empty first file the same way, so that read returns
      // null and the file is deleted.
      if (this.reader == null)
      {
        this.writerFilename = this.appDataFolder +"\\job-" + this.jobNumber + "-" + (this.writerNumber++) + ".dat";
        this.writer = new System.IO.StreamWriter(this.writerFilename);
        this.readerFilename = this.writerFilename;
		FileStream fileStream = new FileStream(this.readerFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		this.reader = new StreamReader(fileStream);
      }

      string line = this.reader.ReadLine();

      // A null read ends the current file for good: it is closed and deleted, so every line meant
      // for it must be written before reading reaches its end. If the writer is still on that file
      // it is closed as well, and the next write opens a fresh file and reader.
      if (line == null)
      {
        if (this.writerFilename == this.readerFilename)
        {
          this.writer.Close();
		  this.writer.Dispose();
          this.writer = null;
          GC.Collect();
        }

        this.reader.Close();
		this.reader.Dispose();
        this.reader = null;
        GC.Collect();
        System.IO.File.Delete(this.readerFilename);

        // Moves to the next suffix, which after a size rollover is the file the writer moved on
        // to; if no such file exists, null tells the caller the data is exhausted.
        this.readerFilename = this.appDataFolder + "\\job-" + this.jobNumber + "-" + (++this.readerNumber) + ".dat";

        if (File.Exists(this.readerFilename))
        {
		  FileStream fileStream = new FileStream(this.readerFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		  this.reader = new StreamReader(fileStream);
          line = this.reader.ReadLine();
        }
        else
        {
          return null;
        }
      }

      return line;
    }
  }
}
