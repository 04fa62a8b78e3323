/*
 * CriticalPath.cs
 *
 * Detailed description:
 * Class used for calculating the critical path. A new instance should be 
 * created each time the critical path is to be calculated.
 * A graph is built of tasks that have dependencies. That graph is then
 * traveled, starting at those tasks that have no predecessor. The user
 * can request the longest path only, or all paths of the same duration.
 * The user can also request that the calculation start at the project
 * start date or give a custom date to use as a starting point. The finishing
 * date can be, again, the project finish date or a user selected date.
 * The user can also set the calculation to use baseline values, which is useful
 * when the project is well underway.
 * 
 * The status of processing is available as the entire graph is processed. The GUI
 * can set a timer to pick up the data.
 * 
 */

using System;
using System.Windows.Forms;
using MSP = Microsoft.Office.Interop.MSProject;
using System.Collections.Generic;
using SPAInternal;

namespace SPA.Tools.criticalpath {
    /// <summary>
    /// Longest-path search over the task graph. Tasks with no remaining predecessors are taken in
    /// rounds, their length is pushed to their successors, and then they are removed. cplen holds
    /// the best length reaching each task, cpref its origins at that length ("0" marks a path
    /// start), and cpstats the number of equal best paths.
    /// </summary>
    class CriticalPath {

		private Dictionary<string, int> cplen;
		private Dictionary<string, List<string>> cpref;
		private SPLog log;
        private long totalPaths;
        private List<string> longestNodes;
        private Dictionary<string, long> cpstats;
        private int longestPathLength;
        private bool useBaseline;
        private DateTime userStart;
        private DateTime userFinish;
        private int userDuration;
        private string status;
		private int processCount;
		private int totalProcessCount;
        private string calcError;

		private MSP.Project project;
        private ToolUtils toolUtils;
		private Dictionary<string, List<string>> successors;
		private Dictionary<string, List<string>> predecessors;
        private bool showOnePath;
		private List<List<string>> paths;
        private List<List<string>> criticalPaths = new List<List<string>>();
        /// <summary>
        /// Returned unchanged when no critical-path task has cached slack.
        /// </summary>
        private int smallestSlack = 100000;  // ridiculous value to start
        private bool excludeSummaries = true;
		
		enum Actions { append, replace }

		// constructor
		public CriticalPath(MSP.Project project, string appDataFolder) {
			this.project = project;
			log = new SPLog(appDataFolder, "cp.log", LogType.Verbose);
            toolUtils = new ToolUtils(project, excludeSummaries, appDataFolder);
		}

        /// <summary>
        /// Casting an unset baseline date to DateTime throws, which is caught here. -1 means
        /// failure with CalcError set; 0 means success.
        /// </summary>
        public int calculatePath() {
            if (useBaseline) {
                try {
                    DateTime nada = (DateTime)project.BaselineStart;
                    nada = (DateTime)project.BaselineFinish;
                }
                catch (Exception e) {
                    this.calcError = "The project baseline start or finish date was not set.";
                    return -1;
                }
                return calculatePath((DateTime)project.BaselineStart, (DateTime)project.BaselineFinish);
            }
            else {
                return calculatePath((DateTime)project.Start, (DateTime)project.Finish);
            }
        }

		/// <summary>
		/// Rechecks the baseline because this overload can be called directly.
		/// </summary>
		public int calculatePath(DateTime s, DateTime f) {
            if (useBaseline && !goodBaseline()) {
                return -1;
            }
            doCalculation(s, f);

            // find the longest path(s)
            try {
                // longestPathLength starts at 0, so any task qualifies at first. With lengths A:5,
                // B:7, C:7 this gives [B, C] at 7. With showOnePath a tie takes the else branch,
                // so whichever of B and C comes last in enumeration order is kept.
                foreach (String key in cplen.Keys) {
                    if (cplen[key] >= longestPathLength) {
                        if (!showOnePath && cplen[key] == longestPathLength) {
                            // multiple paths of equal duration
                            longestNodes.Add(key);
                        }
                        else {
                            // new, longer path
                            longestPathLength = cplen[key];
                            longestNodes.Clear();
                            longestNodes.Add(key);
                        }
                    }
                }
            }
            catch (Exception e) {
                log.WriteLogLine(LogType.Error, "Exception locating longest path");
                log.WriteLogLine(LogType.Error, e.Message);
                log.WriteLogLine(LogType.Error, e.StackTrace);
            }

            // calculate total of all duplicate longest paths
            totalPaths = 0; 
            // Sum of path counts over the end nodes; CriticalPaths compares its list count against
            // this.
            foreach (String uid in longestNodes) {
                totalPaths += cpstats[uid];
            }
            return 0;
		}

        public int calculatePath(DateTime s, MSP.Task finishTask) {
            String uid = finishTask.UniqueID.ToString();
            DateTime f;
            if (useBaseline) {
                if (!goodBaseline()) {
                    return -1;
                }
                f = (DateTime)finishTask.BaselineFinish;
            }
            else {
                f = (DateTime)finishTask.Finish;
            }
            doCalculation(s,f);

            // find longest path to finishing task
            if (cplen.ContainsKey(uid)) {
                longestPathLength = cplen[uid];
                longestNodes.Add(uid);
                totalPaths = cpstats[uid];
            }
            else {
                // Only tasks in the successor map get a length, so a task outside the graph, such
                // as an excluded summary, ends here.
                this.calcError = "A longest path could not be calculated for the selected task.";
                return -1;
            }
            return 0;
        }
        #region private methods and properties

        /* builds a list of nodes that are the entry points to the graph */
        private List<string> buildEntryNodes(bool includeNoSucc) {
			// includeNoSucc adds isolated tasks. The round loop passes false, so only tasks that
			// can push a length count.
			List<string> entryNodes = new List<string>();
			foreach (String fromkey in successors.Keys) {
				if (!predecessors.ContainsKey(fromkey)) {
				    if (includeNoSucc || successors[fromkey].Count > 0) {
                        entryNodes.Add(fromkey);
				    }
				}
			}
			return entryNodes;
		}

        /* Erases the target uid from the successors and predeccessor
         * dictionaries. Predecessor lists that become empty are removed,
         * so those tasks become new entry points.
         * Call only for tasks that have been colored. */
        private void eraseNode(String targetuid) {
            /* remove from successors, removing tasks from predecessor's
             * list of successors. */
			successors.Remove(targetuid);
			// Scans every successor list on each erase.
			foreach (String key in successors.Keys) {
				List<String> tmp = successors[key];
				if (tmp.Contains(targetuid)) {
					tmp.Remove(targetuid);
				}
			}

            // remove from predecessors, check for entry points
			List<String> tmp2;
            predecessors.Remove(targetuid);
			{
				List<String> removeList = new List<string>();
				foreach (String key in predecessors.Keys) {
					tmp2 = predecessors[key];
					if (tmp2.Contains(targetuid)) {
						tmp2.Remove(targetuid);
						// A task whose last predecessor is erased loses its key and becomes an
						// entry node in the next round.
						if (tmp2.Count == 0) {
							removeList.Add(key);
						}
					}
				}
				foreach (String s in removeList) {
					predecessors.Remove(s);
				}
			}
		}

		// build longest path dictionary
        private void doCalculation(DateTime s, DateTime f) {
            
			/* Grab a snapshot of the project. The user can change the
			 * project without having to re-run an analysis.
			 */
            this.longestPathLength = 0;
			this.userStart = s;
			this.userFinish = f;

            this.userDuration = calculateDuration(s, f);

			cplen = new Dictionary<string, int>();
			cpref = new Dictionary<string, List<string>>();
			cpstats = new Dictionary<string, long>();

			// create a new longestNodes container to hold the calculated nodes
			longestNodes = new List<string>();
			
            /* Start calculation, get starting nodes (tasks with no predecessors).
             * Because all tasks are still in their respective dictionaries,
             * each task starts out with having at least 1 predecessor.
             */
            toolUtils.buildData();

            // copy transactional data
			this.successors = toolUtils.buildSuccessors();
			// buildData must run before buildSuccessors, and buildPredecessors after it; each
			// calculation rebuilds all maps from the live project.
			this.totalProcessCount = successors.Keys.Count;
            this.predecessors = toolUtils.buildPredecessors();

            /* The 0 value is used as the start of all critical paths. 
             * Because 0 has a value of 0, it will not lengthen the calculation.
             */
            List<String> entryNodes = buildEntryNodes(true);
            // Every entry node, isolated ones included, is seeded with its own clipped duration,
            // origin "0" and one path.
            foreach (String uid in entryNodes) {
                cplen[uid] = this.getDuration(uid);
                List<String> tmp = new List<string>();
                tmp.Add("0");
                cpref[uid] = tmp;
                cpstats[uid] = 1;
            }

            entryNodes.Clear();
            entryNodes = buildEntryNodes(false);
			// Stops when no entry node has successors left. Tasks on a dependency cycle always
			// keep a predecessor, so they are never colored.
			while (haveSuccessors(entryNodes)) {
				this.status = successors.Keys.Count + " nodes to process.";
				this.processCount = successors.Keys.Count;
				// Lets the GUI timer read Status and ProcessCount during long runs.
				Application.DoEvents();
				foreach (String key in entryNodes) {
					colorSuccessors(key);
					// Erasing after coloring frees successors whose only remaining predecessor was
					// this task.
					eraseNode(key);
				}
                entryNodes.Clear();
                entryNodes = buildEntryNodes(false);
			}
        }

        // tests list of entry nodes to determine if there are anyt with successors
        private bool haveSuccessors(List<String> nodes) {
			foreach (String uid in nodes) {
				if (successors[uid].Count > 0) {
					return true;
				}
			}
			return false;
		}

        /* Each successor will have an id number associated with it in the
         * longest path dictionary. The id number represents the duration of
         * the path to the task being processed.
         */
        private void colorSuccessors(String uid) {
			int topColor;
            MSP.TaskDependency dependency = null;
            
            // The link type and lag come from the successor's TaskDependency whose From is this
            // task. When none is found, or the lookup throws, the successor is skipped.
            foreach (String suid in successors[uid]) {
                MSP.Task suidTask;
				topColor = cplen[uid];
                dependency = null;
				try {
					suidTask = toolUtils.task(suid);
                    MSP.TaskDependencies dependencies = suidTask.TaskDependencies;
					foreach (MSP.TaskDependency dep in dependencies) {
						MSP.Task fromTask = dep.From;
						if (fromTask != null) {
							if (fromTask.UniqueID.ToString() == uid) {
								dependency = dep;
								break;
							}
						}
					}
				}
				catch (Exception e) {
					log.WriteLogLine(LogType.Error, "Exception locating dependency: ");
					log.WriteLogLine(LogType.Error, e.Message);
					log.WriteLogLine(LogType.Error, e.StackTrace);
				}
                // make sure dependency is not deleted
                int newLen = 0;
                if (dependency == null) {
                    continue;
                }
                Actions action = Actions.append;
				switch (dependency.Type) {
					case MSP.PjTaskLinkType.pjFinishToStart:
						// Finish-to-start adds the successor's duration and lag: 480 + 960 + 0 =
						// 1440.
						newLen = topColor + getDuration(suid) + (int)dependency.Lag;
						// A shorter result never replaces a recorded length; ties are handled
						// below.
						if (cplen.ContainsKey(suid) && newLen < cplen[suid])
							continue;
						break;
					case MSP.PjTaskLinkType.pjStartToStart:
						// Start-to-start swaps the predecessor's duration for the successor's:
						// 1440 - 480 + 960 + 0 = 1920.
						newLen = topColor - getDuration(uid) + getDuration(suid) + (int)dependency.Lag;
						if (cplen.ContainsKey(suid) && newLen < cplen[suid])
							continue;
						break;
					case MSP.PjTaskLinkType.pjFinishToFinish:
						// If the successor alone outlasts the path plus lag, its own duration
						// stands and its path restarts at "0". For example, topColor 600, lag 0
						// and duration 900 give 900.
						if (getDuration(suid) > topColor + (int)dependency.Lag) {
							newLen = getDuration(suid);
                            if (cplen.ContainsKey(suid) && newLen < cplen[suid])
                                continue;
                            action = Actions.replace;	
						}
						else {
							newLen = topColor + (int)dependency.Lag;
							if (cplen.ContainsKey(suid) && newLen < cplen[suid])
								continue;
						}
						break;
					case MSP.PjTaskLinkType.pjStartToFinish:
						// Start-to-finish takes the path plus lag, without the successor's
						// duration.
						newLen = topColor + (int)dependency.Lag;
						if (cplen.ContainsKey(suid) && newLen < cplen[suid])
							continue;
						break;
				}
				if (!cplen.ContainsKey(suid)) {
					cplen.Add(suid, newLen);
					List<String> tmp = new List<string>();
                    // With replace, or with a successor outside the user window, "0" is recorded
                    // as the origin, so path building stops there. The path count is still
                    // inherited from this task.
                    String UID = action == Actions.append ? uid : "0";
					tmp.Add(UID);
                    if (inUserRange(suid)) {
						cpref[suid] = tmp;
					}
					else {
						List<String> tmp2 = new List<string>();
						tmp2.Add("0");
						cpref[suid] = tmp2;
					}
					cpstats[suid] = cpstats[uid];
				}
				else if (newLen >= cplen[suid]) {
					// An equal length adds this task as another origin and recounts over all task
					// origins: origins with 2 and 3 paths give 5, and "0" adds nothing. With
					// showOnePath, a tie changes nothing.
					if (!showOnePath && newLen == cplen[suid]) {
                        if (action == Actions.append) {
                            if (inUserRange(suid)) {
                                cpref[suid].Add(uid);
                            }
                        }
                        // this is the case where the user ask for one path but a newLen that is 
                        // greater than the current cplen is not found, but one or more 
                        // newLen of equal value to a node in cplen is found. In order
                        // not to lose the fact that multiple paths could exist, add
                        // the "0" value to the reference
                        if (action == Actions.replace) {
                            cpref[suid].Add("0");
                        }
						long total = 0;                        
                        foreach (String id in cpref[suid]) {
                            if (id != "0")
                                total += cpstats[id];
						}
						cpstats[suid] = total;
					}
					else if (newLen > cplen[suid]) {
						cplen.Remove(suid);
						cplen.Add(suid, newLen);
                        String UID = action == Actions.append ? uid : "0";
                        if (inUserRange(suid)) {
                            cpref[suid].Clear();
                            cpref[suid].Add(UID);
                        }
                        if (UID != "0")
                            cpstats[suid] = cpstats[UID];
					}
				}
			}
		}
        
        // debug method, walks a list<MSP.Task>
        public void debugTaskList(String name, List<MSP.Task> taskList) {
            foreach (MSP.Task task in taskList) {
            }
        }

        // used to return a duration, which is from User Start through User Finish
		
		private int getDuration(String uid) {
			// Gives the task's length within the user window, from baseline values when
			// UseBaseline is set. Partial overlaps are measured by calculateDuration in elapsed
			// time, not by the task's own duration. On an exception, whatever was read so far is
			// returned: 0 or the full duration.
			MSP.Task task = toolUtils.task(uid);
			int duration = 0;
			try {
				DateTime taskStart = (DateTime)task.Start;
				DateTime taskFinish = (DateTime)task.Finish;
                duration = (int)task.Duration;
                if (useBaseline) {
                    taskStart = (DateTime)task.BaselineStart;
                    taskFinish = (DateTime)task.BaselineFinish;
                    duration = (int)task.BaselineDuration;
                }
				// return entire duration
				if (taskStart >= this.userStart && taskFinish <= this.userFinish) {
					return duration;
				}
				// task predates user custom almost but not quite starting dates
				else if (taskFinish < this.userStart) {
					return 0;
				}
				// return nothing, task postdates user ending date
				else if (taskStart > this.userFinish) {
					return 0;
				}
				// task predates user custom start, is inProgress
				else if (taskStart < this.userStart && taskFinish > this.userFinish) {
                    // A task spanning the whole window counts as the window's full length.
                    return this.userDuration;
				}
				// at least part of task is after the custom start
				else if (taskStart < this.userStart && taskFinish <= this.userFinish) {
						return calculateDuration(this.userStart, taskFinish);
				}
				// at least part of task is before the custom finish
				else if (taskStart >= this.userStart && taskFinish > this.userFinish) {
						return calculateDuration(taskStart, this.userFinish);
				}
			}
			catch (Exception e) {
                log.WriteLogLine(LogType.Error, "Exception in getDuration(): " );
                log.WriteLogLine(LogType.Error, e.Message);
                log.WriteLogLine(LogType.Error, e.StackTrace);
			}
			return duration;
		}
		
        // allows client side calling, if client only has critpaths and project
        // NOTE: this method only deals with CriticalPaths, so if client has other
        // tasks, do not use
        public int calcSmallestSlack() {
            // Reads CriticalPaths, which may rebuild them. A missing slack entry is logged and
            // ends the whole scan.
            this.smallestSlack = 100000; //reset
            try {
                foreach (List<string> list in CriticalPaths) {
                    foreach (String uid in list) {
                        int tmpSlack = toolUtils.slack(uid);
                        if (tmpSlack < smallestSlack)
                            smallestSlack = tmpSlack;
                    }
                }
            }
            catch (Exception e) {
                this.log.WriteLogLine(LogType.Error, "Exception in calcSmallestSlack: ");
                this.log.WriteLogLine(LogType.Error, e.Message);
                this.log.WriteLogLine(LogType.Error, e.StackTrace);
            }
            return this.smallestSlack;
        }
        // returns the slack of any task passed in, utility method
        public int slackOfTask(MSP.Task task) {
            // Returns 0 when the task has no cached slack, so 0 does not prove zero slack.
            int tmp = 0;
            try {
                tmp = toolUtils.slack(task.UniqueID.ToString());
            }
            catch (Exception e) {
                this.log.WriteLogLine(LogType.Error, "Exception in slackOfTask: ");
                this.log.WriteLogLine(LogType.Error, e.Message);
                this.log.WriteLogLine(LogType.Error, e.StackTrace);
            }
            return tmp;
        }

        // duration = finish - start
		private static int calculateDuration(DateTime start, DateTime finish) {
			// Elapsed days at 480 per day, truncated: 1.5 days gives 720. A finish before the
			// start gives a negative value.
			TimeSpan ts = new TimeSpan(finish.Ticks - start.Ticks);
			double time = ts.TotalDays * 8.0 * 60.0;
			return (int) time;
		}

        // converts a List<string> uid path to List<MSP.Task>
        public List<MSP.Task> taskListFromPath(List<String> path) {
            List<MSP.Task> returnList = new List<MSP.Task>();
            foreach (String uid in path) {
                returnList.Add(toolUtils.task(uid));
            }
            return returnList;
        }

        // creates a path arraylist of arraylists. Uses a string with
        // uid numbers to create a single path.
		private void buildPath(String endNode) {
			// Overwrites paths, so callers copy it before the next call. There is one list per
			// origin of endNode; process walks back toward the start, and each list is then
			// reversed to start-first order.
			paths = new List<List<String>>();
			foreach (String entry in cpref[endNode]) {
				List<String> t = new List<String>();
				t.Add(endNode);
				paths.Add(t);
				process(entry, t);
			}
			foreach (List<String> l in paths) {
				// paths end list with entry node, must reverse for correct display
				l.Reverse();
			}
		}

        // recursive method that creates a string of tasks (uids) in the correct order
		private void process(String node, List<String> inList) {
			// "0" and tasks outside the user window end the walk and are not added.
			if (node == "0" || !inUserRange(node)) {
				return;
			}
			inList.Add(node);
			if (cpref[node].Count == 1) {
				process(cpref[node][0], inList);
			}
			else {
				// At a branch, the current list is copied once per origin and then removed, so
				// each branch leaves one complete list.
				foreach (String childNode in cpref[node]) {
                    List<String> tmp = new List<String>(inList);
                    paths.Add(tmp);
					process(childNode, tmp);
				}
				paths.Remove(inList);
			}
		}

        // determines if there are baseline values for critical path calcs
        private bool goodBaseline() {
            // Returns false on the first missing project or task baseline value, naming the
            // failing task in CalcError.
            try {
                DateTime nada = (DateTime)project.BaselineStart;
            }
            catch (Exception e) {
                calcError = "Calculation cannot be performed for baseline values.\r\n";
                calcError += "The project baseline start date was not set.";
                return false;
            }

            try {
                DateTime nada = (DateTime)project.BaselineFinish;
            }
            catch (Exception e) {
                calcError = "Calculation cannot be performed for baseline values.\r\n";
                calcError += "The project baseline finish date was not set.";
                return false;
            }

            foreach (MSP.Task task in project.Tasks) {
                // skip empty lines
                if (task == null || task.Subproject.Length > 0) {
                    continue;
                }
                if (this.excludeSummaries && (bool)task.Summary == true) {
                    continue; // skip summary tasks
                }
                else {
                    try {
                        DateTime nada1 = (DateTime)task.BaselineStart;
                        DateTime nada2 = (DateTime)task.BaselineFinish; 
                        int nada3 = (int)task.Duration;
                    }
                    catch (Exception e) {
                        calcError = "Calculation cannot be performed for baseline values.\r\n";
                        calcError += "At least one task is missing a baseline value.\r\n";
                        calcError += "Task: (uid = " + task.UniqueID + ") " + task.Name;
                        return false;
                    }
                }
            }
            return true;
        }

        // returns whether the uid is in the users range, task uid, dates are user dates
		private bool inUserRange(String uid) {
			// True for any overlap with the user window, including a task that finishes exactly at
			// the window start. False when the task lies wholly before or after the window, or
			// when a date read throws.
			MSP.Task task = this.toolUtils.task(uid);
			try {
				DateTime taskStart = (DateTime)task.Start;
				DateTime taskFinish = (DateTime)task.Finish;
                if (useBaseline) { // use baseline date values
                    taskStart = (DateTime)task.BaselineStart;
                    taskFinish = (DateTime)task.BaselineFinish;
                }
				// task lies within user custom dates
				if (taskStart >= this.userStart && taskFinish <= this.userFinish) {
					return true;
				}
				else if (taskFinish < this.userStart) {
					return false;
				}
				// task postdates user ending date
				else if (taskStart > this.userFinish) {
					return false;
				}
				// task predates user custom start time, is inProgress
				else if (taskStart < this.userStart && taskFinish > this.userFinish) {
					return true;
				}
				// task predates user custom start
				else if (taskStart < this.userStart && taskFinish <= this.userFinish) {
					return true;
				}
				// task postdates user custom finish
				else if (taskStart >= this.userStart && taskFinish > this.userFinish) {
					return true;
				}
			}
			catch (Exception e) {
                log.WriteLogLine(LogType.Error, "Exception in inUserRange(): ");
				log.WriteLogLine(LogType.Error, e.Message);
				log.WriteLogLine(LogType.Error, e.StackTrace);
			}
			return false;
		}

        /* calling client uses this to obtain the longest paths.
         * The longest path is obtained as a result of calling the
         * calculatePath() method. The longest paths are return as
         * a list of lists of strings, where the strings are uids
         * of the MSP.Task that make up the critical path(s).
         */
        public List<List<String>> CriticalPaths {
            // Rebuilt from longestNodes only when the cached list count differs from TotalPaths.
            get {
                if (this.criticalPaths.Count != this.totalPaths) {
                    criticalPaths.Clear();
                    foreach (String uid in longestNodes) {
                        buildPath(uid);
                        criticalPaths.AddRange(paths);
                    }
                }
                return this.criticalPaths;
            }
        }

        public int LongestPathLength {
            get {
                return longestPathLength;
            }
        }

        public bool UseBaseline {
            get {
                return useBaseline;
            }
            set {
                this.useBaseline = value;
            }
        }

        public bool ShowOnePath {
            get {
                return showOnePath;
            }
            set {
                this.showOnePath = value;
            }
        }

        public int SmallestSlack {
            get {
                return this.smallestSlack;
            }
        }

        public String Status {
            get {
                return this.status;
            }
        }

        public int ProcessCount {
            get {
                return this.processCount;
            }
        }

        public int TotalProcessCount {
            get {
                return this.totalProcessCount;
            }
        }

        public long TotalPaths {
            get {
                return this.totalPaths;
            }
        }

        public String CalcError {
            get {
                return this.calcError;
            }
        }
        #endregion
	}
}
