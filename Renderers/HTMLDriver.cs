/*
 * Renders a report to an HTML file by handing a template and the report data to an HTMLUserControl
 * that writes the output. Settings travel as a string dictionary with the keys TemplateFile,
 * OutputDirectory and AdditionalFiles, where AdditionalFiles is a semicolon-joined list.
 * GetDefaultSettings or the settings dialog fills that dictionary, and Initialize copies it into
 * fields. RenderOutput reads those fields, so Initialize must run first. The generated file name
 * goes back through FinalReportOutputInformation, and failures return false with the message left
 * in LastError.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SPAInternal;
using SPACommon;
using SPACommon.Objects;

namespace Renderers
{
    public class HTMLDriver : IOutputRenderer
    {
        public event OutputRequestDelegate OutputRequest;
        /// <summary>
        /// Path of the HTML file that the last RenderOutput call got back from the generator.
        /// </summary>
        private string outputFileName = "";
        private string lastError = "";
        /// <summary>
        /// Template path from the TemplateFile setting. RenderOutput may replace a relative value
        /// with its full path under the application location.
        /// </summary>
        private string fileName ="";
        private string outputDirectory = "";
        /// <summary>
        /// Raw semicolon-joined AdditionalFiles setting. Initialize splits it into additionalFiles,
        /// which is passed to the generator and stays as it was when the setting is missing or
        /// empty.
        /// </summary>
        private string additionalFilesString = "";
        List<string> additionalFiles = new List<string>();


        public string LastError
        {
            get { return lastError; }
        }

        public string ImageFileName
        {
            get { return "Project-64.png"; }
        }

        public string SmallImageFileName
        {
            get { return "html-icon.png"; }
        }

        public string RendererName
        {
            get { return "HTML/Web"; }
        }

        public string Author
        {
            get { return Globals.Author; }
        }

        public string Company
        {
            get { return Globals.Author; }
        }

        public string Version
        {
            get { return Globals.Version; }
        }

        public bool RequiresOutput
        {
            get { return false; }
        }

        public bool CanCopy
        {
            get { return false; }
        }

        public bool CanPrint
        {
            get { return false; }
        }

        public bool HasOutputDisplay
        {
            get { return false; }
        }

        public bool HasOutputFile
        {
            get { return true; }
        }

        #region IOutputRenderer Members


        public string Id
        {
            get { return "{6F7CCEF9-C347-4e4a-9009-1C9F2D3470CF}"; }
        }

        public void DoCopy()
        {
        }

        public void DoPrint()
        {
        }

        public bool HasCustomSettings
        {
            get { return true; }
        }

        /// <summary>
        /// Opens the dialog on the current settings. On OK it writes all three keys back into the
        /// caller's dictionary and returns true. On cancel the dictionary is left unchanged and the
        /// method returns false. A missing key makes TryGetValue set its local to null, so the form
        /// then receives null.
        /// </summary>
        public bool ShowCustomSettingsForm(ref Dictionary<string, string> settings)
        {
            string template = "";
            string outputDir = "";
            string additionalFilesString = "";
            bool ret = false;

            settings.TryGetValue("TemplateFile", out template);
            settings.TryGetValue("OutputDirectory", out outputDir);
            settings.TryGetValue("AdditionalFiles", out additionalFilesString);

            HTMLDriverSettings settingsForm = new HTMLDriverSettings();            
            settingsForm.OutputDirectory = outputDir;
            settingsForm.TemplateDocument = template;
            if (!String.IsNullOrEmpty(additionalFilesString))
            {
                // For example "Top.png;Bottom.png" becomes a two-entry list for the form.
                settingsForm.AdditionalFiles = additionalFilesString.Split(';').ToList();
            }
            if (settingsForm.ShowDialog() == true)
            {
                template = settingsForm.TemplateDocument;
                outputDir = settingsForm.OutputDirectory;
                settings["TemplateFile"] = settingsForm.TemplateDocument;
                settings["OutputDirectory"] = settingsForm.OutputDirectory;
                // The list is joined with ';' so that Initialize and this method can split it back
                // the same way.
                settings["AdditionalFiles"] = string.Join(";", settingsForm.AdditionalFiles.ConvertAll(p => p.ToString()).ToArray());
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Copies settings into the fields RenderOutput uses and always returns true. A missing key
        /// sets its string field to null through TryGetValue.
        /// </summary>
        public bool Initialize(Dictionary<string, string> settings)
        {
            settings.TryGetValue("TemplateFile", out fileName);
            settings.TryGetValue("OutputDirectory", out outputDirectory);
            settings.TryGetValue("AdditionalFiles", out additionalFilesString);
            if (!String.IsNullOrEmpty(additionalFilesString))
            {
                additionalFiles = additionalFilesString.Split(';').ToList();
            }           
            return true;
        }

        public bool RenderOutput(ReportOutput reportOutput, FinalReportOutputInformation finalReportInformation)
        {
            bool ret = true;
            // An empty report fails before any template lookup.
            if (reportOutput.OutputItems.Count() == 0)
            {
                lastError = "No report items to generate";
                return false;
            }
            // The path is first tried as given. If it is non-empty but not found, it is retried
            // under the application location, so "Templates\Style 1\ScorecardTemplate.htm"
            // resolves inside that folder. An empty path fails at once.
            if (File.Exists(fileName) == false)
            {
                if (String.IsNullOrEmpty(fileName))
                {
                    lastError = "No output template file defined.";
                    return false;
                }
                else
                {
                    // The resolved path is stored back into fileName, so later calls find it on
                    // the first check.
                    fileName = System.IO.Path.Combine(Win32Helper.GetSPALocation(), fileName);
                    if (File.Exists(fileName) == false)
                    {
                        lastError = "Unable to locate template file " + fileName;
                        return false;
                    }                    
                }
            }
            try
            {
                HTMLUserControl htmlGen = new HTMLUserControl();
                htmlGen.Show();
                outputFileName = htmlGen.GenerateHTMLFile(reportOutput, fileName, outputDirectory, additionalFiles);
                // The generator reports failure through LastError rather than by throwing, so any
                // non-empty message fails the render after the control is closed.
                if (htmlGen.LastError.Length > 0)
                {
                    lastError = htmlGen.LastError;
                    htmlGen.Close();
                    return false;
                }

                finalReportInformation.FileName = outputFileName;  //Note - this is the key piece of information required for this renderer to work with Burst Reports/Collaborator
                htmlGen.Close();

                // An empty returned name also fails, even though FileName on
                // finalReportInformation was already set to it.
                if (String.IsNullOrEmpty(outputFileName))
                {
                    lastError = htmlGen.LastError;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions from creating, showing or running the control become the error
                // message.
                lastError = e.Message;
                ret = false;
            }
            return ret;
        }

        public System.Windows.Controls.UserControl DoOutputDisplay()
        {
            return null;
        }

        /// <summary>
        /// The parameter hides the field of the same name. The path is passed to Process.Start, and
        /// any exception it throws becomes LastError with a false result.
        /// </summary>
        public bool DoOutputFile(string fileName)
        {
            bool ret = true;
            try
            {
                Process.Start(fileName);
            }
            catch (Exception e)
            {
                lastError = e.Message;
                ret = false;
            }
            return ret;
        }

        public bool HasDefaultSettings
        {
            get { return true; }
        }

        /// <summary>
        /// Defaults pick a template by report type, the application's document output folder, and
        /// the two template images joined with ';' in the same form Initialize splits.
        /// </summary>
        public Dictionary<string, string> GetDefaultSettings(string reportId)
        {            
            return new Dictionary<string, string>
            {
                {"TemplateFile", GetDefaultTemplate(reportId)},
                {"OutputDirectory", Win32Helper.GetSPADocumentOutputLocation()},
                {"AdditionalFiles", string.Join(";", GetAdditionalFiles(reportId).ConvertAll(p => p.ToString()).ToArray()) } 
            };
        }

        /// <summary>
        /// The base folder is Templates\Style 1 under the application location. Simple list reports
        /// use ScorecardTemplate.htm, while matrix and comparison reports both use
        /// ScorecardTemplate_Matrix.htm. Any other id returns the folder path itself.
        /// </summary>
        private string GetDefaultTemplate(string reportId)
        {
            string fileName = System.IO.Path.Combine(Win32Helper.GetSPALocation(), "Templates", "Style 1");
            if (reportId == ReportTypeIds.SimpleListId)
            {
                fileName = System.IO.Path.Combine(fileName, "ScorecardTemplate.htm");
            }
            else if (reportId == ReportTypeIds.MatrixId)
            {
                fileName = System.IO.Path.Combine(fileName, "ScorecardTemplate_Matrix.htm");
            }
            else if (reportId == ReportTypeIds.ComparisonId)
            {
                fileName = System.IO.Path.Combine(fileName, "ScorecardTemplate_Matrix.htm");
            }
            return fileName;
        }

        /// <summary>
        /// Returns the bottom and top image paths from the same Templates\Style 1 folder as the
        /// default template.
        /// </summary>
        private List<string> GetAdditionalFiles(string reportId)
        {
            List<string> files = new List<string>();
            string baseFileName = System.IO.Path.Combine(Win32Helper.GetSPALocation(), "Templates", "Style 1");
            files.Add(System.IO.Path.Combine(baseFileName, "ScorecardTemplate_Bottom.png"));
            files.Add(System.IO.Path.Combine(baseFileName, "ScorecardTemplate_Top.png"));
            return files;
        }

        #endregion
    }
}
