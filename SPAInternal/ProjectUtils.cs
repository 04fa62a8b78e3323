/*
 * Helpers around a Microsoft Project automation object obtained from PCUtil.LaunchProject. Static
 * converters turn COM field values into .NET types, with defaults for missing values. Filter
 * helpers check for and apply an "All Tasks" filter, and lookups return user-definable field names
 * through ProjectCriteriaManager. An instance launches Project in its constructor and keeps that
 * object for GetFilterList, while the static methods take an application object or launch their
 * own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Office.Interop.MSProject;

using SPACommon;
using pculib;
using PluginManager;
using SPACommon.Objects;
using SPAInternal.Objects;

namespace SPAInternal
{
    public class ProjectUtils
    {
        Microsoft.Office.Interop.MSProject._MSProject app;
        PCUtil pcUtil;
        object missing = System.Type.Missing;

        /// <summary>
        /// Launches Project as soon as the object is built; GetFilterList launches it again if app
        /// is still null.
        /// </summary>
        public ProjectUtils()
        {
            pcUtil = new PCUtil();
            app = pcUtil.LaunchProject();
        }


        public static double ParseProjectDouble(object obj)
        {
            double retVal = 0;
            if (obj != null  && obj.ToString() != "")
            {
                retVal = Convert.ToDouble(obj);
            }
            return retVal;
        }
        /// <summary>
        /// Null gives false; otherwise Convert.ToBoolean applies, where a non-zero number is true,
        /// the text True/False parses, and other text throws.
        /// </summary>
        public static bool ParseProjectBool(object boolValue)
        {
            bool retVal = false;

            if (boolValue != null)
            {
                retVal = Convert.ToBoolean(boolValue);
            }
            return retVal;
        }
        /// <summary>
        /// Null gives -1 rather than 0, so -1 marks a missing value; Convert.ToInt32 rounds a
        /// fractional double to even, so 2.5 becomes 2.
        /// </summary>
        public static int ParseProjectInt(object intValue)
        {
            int retVal = -1;
            if (intValue != null)
            {
                retVal = Convert.ToInt32(intValue);
            }
            return retVal;
        }
        /// <summary>
        /// Null or the text "NA" gives DateTime.MinValue; any other value is passed to
        /// Convert.ToDateTime.
        /// </summary>
        public static DateTime ParseProjectDate(object date)
        {
            DateTime retVal = DateTime.MinValue;
            if (date != null && date.ToString() != "NA")
            {
                retVal = Convert.ToDateTime(date);
            }
            return retVal;
        }

        public static bool TestNull(object obj)
        {
            bool retVal = false;
            if (obj == null)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// When app is null, a new Project is launched, but only the local parameter is replaced,
        /// so the caller's own reference stays null.
        /// </summary>
        public static void ApplyAllTasksFilter(Microsoft.Office.Interop.MSProject._MSProject app)
        {
            if (app == null)
            {
                PCUtil pcUtil = new PCUtil();
                app = pcUtil.LaunchProject();
            }
            // The filter is created only when absent, so an existing filter with that name is
            // applied as it stands.
            if (!ProjectUtils.FilterExists(app, "All Tasks"))
            {
                app.FilterEdit("All Tasks", true, true, true, false, "", "", "Name", "", "does not equal", "", false, true);
            }
            app.FilterApply("All Tasks");
        }
        public List<string> GetFilterList()
        {
            return this.GetFilterList("");
        }
        /// <summary>
        /// A null or empty fileName lists the filters of whatever project is already active;
        /// otherwise the file is first opened read-only and becomes the active project.
        /// </summary>
        public List<string> GetFilterList(string fileName)
        {
            List<string> filterList = new List<string>();
            if (app == null)
            {
                app = pcUtil.LaunchProject();
            }
            if (app != null)
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    app.FileOpen(fileName, true, false, true,
                                    false, missing, missing,
                                    missing, missing, missing,
                                    missing, Microsoft.Office.Interop.MSProject.PjPoolOpen.pjPoolReadOnly, missing,
                                    missing, missing, missing
                                    );

                }
                // With no active project or no filter list, an empty list is returned rather than
                // an exception.
                if (app.ActiveProject != null && app.ActiveProject.TaskFilterList != null)
                {
                    foreach (string str in app.ActiveProject.TaskFilterList)
                    {
                        filterList.Add(str);
                    }
                }
            }
            return filterList;
        }
        /// <summary>
        /// Returns the Boolean user fields as their FieldType enum names.
        /// </summary>
        public static List<string> GetUserDefinableFlagFields()
        {
            ProjectCriteriaManager manager = new ProjectCriteriaManager();
            return manager.GetUserFieldsOfType(CriteriaInputType.Boolean).ConvertAll(p => p.FieldType.ToString()).ToList();
        }
        public static List<string> GetUserDefinableStringFields()
        {
            ProjectCriteriaManager manager = new ProjectCriteriaManager();
            return manager.GetUserFieldsOfType(CriteriaInputType.String).ConvertAll(p => p.FieldType.ToString()).ToList();
        }
        /// <summary>
        /// Integer field names come first, followed by the Double field names, in a single list.
        /// </summary>
        public static List<string> GetUserDefinableNumberFields()
        {
            ProjectCriteriaManager manager = new ProjectCriteriaManager();
            List<string> numberFields = new List<string>();
            numberFields.AddRange(manager.GetUserFieldsOfType(CriteriaInputType.Integer).ConvertAll(p => p.FieldType.ToString()).ToList());
            numberFields.AddRange(manager.GetUserFieldsOfType(CriteriaInputType.Double).ConvertAll(p => p.FieldType.ToString()).ToList());
            return numberFields;
        }
        /// <summary>
        /// Returns the CriteriaFieldType values themselves rather than their names.
        /// </summary>
        public static List<CriteriaFieldType> GetUserDefinableFieldsOfFieldType(string fieldType)
        {
            ProjectCriteriaManager manager = new ProjectCriteriaManager();
            return manager.GetUserFieldsOfFieldType(fieldType).ConvertAll(p => p.FieldType);
            
        }
        /// <summary>
        /// Exact, case-sensitive match over the active project's task filter names; a null
        /// ActiveProject throws here.
        /// </summary>
        public static bool FilterExists(Microsoft.Office.Interop.MSProject._MSProject app, string filterName)
        {
            bool hasFilter = false;
            foreach (string f in app.ActiveProject.TaskFilterList)
            {
                if (f == filterName)
                {
                    hasFilter = true;
                    break;
                }
            }
            return hasFilter;
        }
        /// <summary>
        /// Launches Project and calls About, so any connection failure reaches the caller as an
        /// exception.
        /// </summary>
        public static void TestProjectConnection()
        {
            PCUtil pcUtil = new PCUtil();
            Microsoft.Office.Interop.MSProject._MSProject projectApp = pcUtil.LaunchProject();
            projectApp.About();
        }
    }
}
