/*
 * Design-time designer for a C1FlexReport component that offers smart-tag actions to load, edit or
 * clear the report definition. Editing hands the report to a separate designer executable. The
 * definition is saved to a temporary file, and a binary-serialized schema of the data sources in
 * the same container goes to another. The executable is started with both paths, and this designer
 * pumps messages until it exits, then reloads the edited definition from the first file. The
 * _editing flag and the disabled verbs stop a second action from starting while the editor runs.
 * Changes made to the component here are wrapped in RaiseComponentChanging/RaiseComponentChanged
 * so the designer host sees them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Win32;

using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Design
{
    #region C1FlexReportDesigner

    /// <summary>
    /// Every action casts Component to C1FlexReport, so this designer must only be attached to that
    /// type.
    /// </summary>
    internal class C1FlexReportDesigner : ComponentDesigner
    {
        #region fields and constants

        /// <summary>
        /// Used only when the registry holds no usable path: it names the file to pick in the
        /// select-executable dialog and, without its extension, the filter's display name.
        /// </summary>
        internal const string _designerExeName = "C1FlexReportDesigner.exe";
        /// <summary>
        /// HKEY_CURRENT_USER subkey whose ApplicationPath value remembers where the external editor
        /// lives; GetEditorPath reads it, and EditReport writes it after the user picks the
        /// executable.
        /// </summary>
        internal const string _regKey = "Software\\VelteNor\\C1FlexReportDesigner.4.5";
        /// <summary>
        /// Built on first access to ActionLists and then reused for the designer's lifetime.
        /// </summary>
        private DesignerActionListCollection _actionLists;
        /// <summary>
        /// True while EditReport waits for the editor; because that wait pumps messages with
        /// DoEvents, Load, Edit and Clear check it to refuse re-entry.
        /// </summary>
        bool _editing;

        #endregion

        #region static helpers

        /// <summary>
        /// Best-effort removal of a temporary file: null, empty or missing names are a no-op and
        /// any delete error is swallowed, so it can run unconditionally from a finally block.
        /// </summary>
        private static void DeleteFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return;
            if (!File.Exists(fileName)) return;
            try
            {
                File.Delete(fileName);
            }
            catch
            {
                // ignore the exceptions.
            }
        }

        /// <summary>
        /// Returns the remembered editor path, or null when the key or value is missing, the value
        /// is empty, or the file no longer exists; a null result makes EditReport prompt the user
        /// instead.
        /// </summary>
        private static string GetEditorPath()
        {
            string path = null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(C1FlexReportDesigner._regKey))
            {
                if (key != null)
                {
                    path = (string)key.GetValue("ApplicationPath");
                }
            }
            if (string.IsNullOrEmpty(path)) return null;
            if (!File.Exists(path)) return null;
            return path;
        }

        /// <summary>
        /// Builds a schema of every list source in the designer's container: each IListSource whose
        /// list is an ITypedList (such as a DataSet) becomes a DataSet of empty tables keyed by the
        /// component's site name, with only string and value-type properties kept as columns.
        /// </summary>
        private static Hashtable GetDataSchema(ISite site)
        {
            Hashtable dataSchema = new Hashtable();
            // A standalone BindingContext, used only to obtain a CurrencyManager for each data
            // member; it is not tied to any form.
            BindingContext context = new BindingContext();
            foreach (IComponent component in site.Container.Components)
            {
                IListSource source = component as IListSource;
                if (source == null) continue;
                ITypedList list = source.GetList() as ITypedList;
                if (list == null) continue;
                // The site name serves as both the Hashtable key and the DataSet name, so the
                // editor sees each source under its design-time name.
                string dataSourceName = component.Site.Name;
                DataSet ds = new DataSet(dataSourceName);
                foreach (PropertyDescriptor pd in list.GetItemProperties(null))
                {
                    // Resolves the data member (for a DataSet, one of its tables) to its own list
                    // so that the member's row properties can be enumerated.
                    CurrencyManager manager = context[list, pd.Name] as CurrencyManager;
                    if (manager == null) continue;
                    ITypedList manager3 = manager.List as ITypedList;
                    if (manager3 == null) continue;
                    string listName = manager3.GetListName(null);
                    // Falls back to the member's property name when the list reports none; a
                    // member with neither name is skipped.
                    if (string.IsNullOrEmpty(listName)) listName = pd.Name;
                    if (string.IsNullOrEmpty(listName)) continue;
                    List<PropertyDescriptor> columns = new List<PropertyDescriptor>();
                    foreach (PropertyDescriptor childPd in manager3.GetItemProperties(null))
                    {
                        Type childPdType = childPd.PropertyType;
                        // Keeps scalar fields only; for example, an int or string column is kept,
                        // while a property whose type is a nested list or other reference type is
                        // dropped.
                        if (childPdType == typeof(string) || childPdType.IsValueType)
                        {
                            columns.Add(childPd);
                        }
                    }
                    // Members with no scalar columns add no table, and a source that ends with no
                    // tables is left out of the result entirely.
                    if (columns.Count <= 0) continue;
                    DataTable table = ds.Tables.Add(listName);
                    foreach (PropertyDescriptor column in columns)
                    {
                        table.Columns.Add(column.Name, column.PropertyType);
                    }
                }
                if (ds.Tables.Count > 0)
                {
                    dataSchema.Add(dataSourceName, ds);
                }
            }
            return dataSchema;
        }

        /// <summary>
        /// Smart-tag panel for the report that forwards its three commands to the owning designer.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscateType]
        private class ReportActionList : DesignerActionList
        {
            private C1FlexReportDesigner _reportDesigner;

            public ReportActionList(C1FlexReportDesigner reportDesigner)
                : base(reportDesigner.Component)
            {
                _reportDesigner = reportDesigner;
            }

            /// <summary>
            /// Builds the panel as a title text item, a header showing the report's display name,
            /// and the Load, Edit and Clear commands. The method names are passed as strings and
            /// resolved on this class, so renaming these methods breaks the panel. The final true
            /// also exposes the commands as designer verbs, which is why EditReport disables Verbs.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                C1FlexReport report = (C1FlexReport)this.Component;
                DesignerActionItemCollection items = new DesignerActionItemCollection();
                items.Add(new DesignerActionTextItem(DesignStrings.C1FlexReport.Header, "C1FlexReportDesign"));
                items.Add(new DesignerActionHeaderItem(GetReportDisplayName(report), "C1FlexReportDesign"));
                items.Add(new DesignerActionMethodItem(this,
                    "LoadReport", DesignStrings.C1FlexReport.LoadReport, "C1FlexReportDesign", DesignStrings.C1FlexReport.LoadReportToolTip, true));
                items.Add(new DesignerActionMethodItem(this,
                    "EditReport", DesignStrings.C1FlexReport.EditReport, "C1FlexReportDesign", DesignStrings.C1FlexReport.EditReportToolTip, true));
                items.Add(new DesignerActionMethodItem(this,
                    "ClearReport", DesignStrings.C1FlexReport.ClearReport, "C1FlexReportDesign", DesignStrings.C1FlexReport.ClearReportToolTip, true));
                return items;
            }

            public void EditReport()
            {
                // Each forwarder checks for a designer before delegating, so a missing designer
                // makes the command do nothing.
                if (_reportDesigner != null)
                {
                    _reportDesigner.EditReport();
                }
            }

            public void LoadReport()
            {
                if (_reportDesigner != null)
                {
                    _reportDesigner.LoadReport();
                }
            }

            public void ClearReport()
            {
                if (_reportDesigner != null)
                {
                    _reportDesigner.ClearReport();
                }
            }
        }

        #endregion

        #region C1FlexReportDesigner

        /// <summary>
        /// Delegates loading to LoadReportForm, passing this designer; it is skipped while an edit
        /// is running or when no component is attached.
        /// </summary>
        private void LoadReport()
        {
            // if in editing mode - exit.
            if (_editing) return;
            // get component - exit if it has not been set up
            C1FlexReport report = (C1FlexReport)this.Component;
            if (report == null) return;
            // run load form.
            LoadReportForm.DoLoadReport(this);
        }
       
        private void ClearReport()
        {
            // if in editing mode - exit.
            if (_editing) return;
            // get component - exit if it has not been set up
            C1FlexReport report = (C1FlexReport)this.Component;
            if (report == null) return;
            // ask to clear current report
            if (MessageBox.Show(string.Format(DesignStrings.C1FlexReport.ClearReportConfirmation, GetReportDisplayName(report)), report.GetType().Name,
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                // clear report
                this.RaiseComponentChanging(null);
                // Clear and the definition-changed notification both run between the Changing and
                // Changed calls, so the host's change service records them as a single
                // modification.
                report.Clear();
                report.OnReportDefinitionChanged();
                this.RaiseComponentChanged(null, null, null);
            }
        }

        /// <summary>
        /// Returns ReportName, or the localized unnamed-report text when the report is null or its
        /// name is empty; it is used in the smart-tag header and the clear confirmation.
        /// </summary>
        public static string GetReportDisplayName(C1FlexReport report)
        {
            if (report != null && !string.IsNullOrEmpty(report.ReportName))
            {
                return report.ReportName;
            }
            return DesignStrings.C1FlexReport.UnnamedReport;
        }

        /// <summary>
        /// Sends the report through the external editor and loads the result back. Any exception is
        /// shown in a message box, and the finally block always deletes the temporary files,
        /// re-enables the verbs and clears _editing, including when the user cancels the executable
        /// picker.
        /// </summary>
        private void EditReport()
        {
            // if in editing mode - exit.
            if (_editing) return;
            // get component - exit if it has not been set up
            C1FlexReport report = (C1FlexReport)this.Component;
            if (report == null) return;
            string reportDefFilePath = null, schemaFilePath = null;
            try
            {
                // Set inside the try so that the finally block always resets it, whichever way the
                // method exits.
                _editing = true;
                // disable verbs while editing.
                for (int i = 0; i < this.Verbs.Count; i++)
                {
                    this.Verbs[i].Enabled = false;
                }

                // Uses the registry path when it is valid and otherwise asks the user to locate
                // the executable.
                string editorPath = GetEditorPath();
                if (string.IsNullOrEmpty(editorPath))
                {
                    using (OpenFileDialog dialog = new OpenFileDialog())
                    {
                        dialog.DefaultExt = "exe";
                        dialog.Filter = string.Format(DesignStrings.C1FlexReport.SelectDesignerExeDialogFilter,
                            Path.GetFileNameWithoutExtension(_designerExeName), _designerExeName);
                        dialog.Title = string.Format(DesignStrings.C1FlexReport.SelectDesignerExeDialogTitle, _designerExeName);
                        dialog.CheckFileExists = true;
                        // Cancelling the dialog aborts the edit without touching the report.
                        if (dialog.ShowDialog() != DialogResult.OK) return;
                        editorPath = dialog.FileName;
                        // try to save path to registry
                        try
                        {
                            // Stores the chosen path so later edits skip the dialog; registry
                            // failures are ignored because the path is already in hand for this
                            // run.
                            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(C1FlexReportDesigner._regKey))
                            {
                                if (key != null)
                                {
                                    key.SetValue("ApplicationPath", editorPath);
                                }
                            }
                        }
                        catch // ignore errors
                        {
                        }
                    }
                }
                // An unnamed report is given a name before saving, which also lets the reload step
                // match it by name among several reports.
                if (string.IsNullOrEmpty(report.ReportName))
                {
                    // assign new name to the unnamed report
                    this.RaiseComponentChanging(null);
                    report.ReportName = "New Report";
                    this.RaiseComponentChanged(null, null, null);
                }
                // save report to temporary file
                reportDefFilePath = Path.GetTempFileName();
                report.Save(reportDefFilePath, true);
                // prepare data schema and save it to temporary file
                Hashtable dataSchema = GetDataSchema(report.Site);
                // The schema file is written only when at least one source was found; otherwise
                // schemaFilePath stays null and the argument is formatted as -schema:"" with an
                // empty path.
                if (dataSchema != null && dataSchema.Count > 0)
                {
                    schemaFilePath = Path.GetTempFileName();
                    using (FileStream stream = new FileStream(schemaFilePath, FileMode.Create))
                    {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        bf.Serialize(stream, dataSchema);
                    }
                }
                // launch the editor.
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = editorPath;
                // Both paths are quoted so that temporary paths containing spaces reach the editor
                // as single arguments.
                info.Arguments = string.Format("-design:\"{0}\" -schema:\"{1}\"", reportDefFilePath, schemaFilePath);
                info.UseShellExecute = true;
                Process process = Process.Start(info);
                // wait for the editor to close
                while (!process.HasExited)
                {
                    // Waits at most 5 ms for the editor to exit before DoEvents handles queued
                    // input (Mono has no user32 MsgWaitForMultipleObjects).
                    process.WaitForExit(5);
                    Application.DoEvents();
                }
                // get results
                if (!File.Exists(reportDefFilePath)) return;
                string[] reports = C1FlexReport.GetReportList(reportDefFilePath);
                // A file with no reports is treated as an error; the throw lands in the catch
                // below and is shown to the user.
                if (reports == null || reports.Length == 0)
                {
                    throw new Exception(string.Format(DesignStrings.C1FlexReport.TemporaryReportFileHasNoReports, reportDefFilePath));
                }
                string resultingReportName = null;
                // Picks which report to load: a single report is used as is; with several, the one
                // matching the current ReportName wins, otherwise the first. For example, with
                // "Sales" and "Summary" in the file, a report named "Summary" reloads "Summary",
                // while one named "Totals" gets "Sales".
                if (reports.Length == 1)
                {
                    resultingReportName = reports[0];
                }
                else
                {
                    foreach (string rep in reports)
                    {
                        if (rep == report.ReportName)
                        {
                            resultingReportName = rep;
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(resultingReportName))
                    {
                        resultingReportName = reports[0];
                    }
                }
                // Loading happens between change notifications so the host treats the reloaded
                // definition as a component change.
                this.RaiseComponentChanging(null);
                report.Load(reportDefFilePath, resultingReportName);
                this.RaiseComponentChanged(null, null, null);
            }
            catch (Exception ex)
            {
                // Every failure, including editor start errors and load errors, ends here as a
                // message box instead of propagating into the host.
                MessageBox.Show(string.Format(DesignStrings.C1FlexReport.ErrorEditingReport, ex.Message), report.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit path; DeleteFile tolerates the null schema path left when no
                // schema was written.
                DeleteFile(reportDefFilePath);
                DeleteFile(schemaFilePath);
                for (int i = 0; i < this.Verbs.Count; i++)
                {
                    this.Verbs[i].Enabled = true;
                }
                // clean up editing flag
                _editing = false;
            }
        }

        #endregion

        //-------------------------------------------------------------------------------

        #region ** support for selection UI
        public void RaiseComponentChanging()
        {
            // Public parameterless forms of the protected ComponentDesigner notifications, so code
            // outside this class that receives the designer, such as the load form, can bracket
            // its own changes.
            this.RaiseComponentChanging(null);
        }
        public void RaiseComponentChanged()
        {
            this.RaiseComponentChanged(null, null, null);
        }
        #endregion

        /// <summary>
        /// Created once on first access: the report's own action list comes first, followed by the
        /// standard About list built from the component's type name.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new ReportActionList(this));

                    // add the "About" action list
                    _actionLists.Add(new C1.Util.Design.C1AboutActionList(this.Component, this.Component, string.Format(DesignStrings.C1FlexReport.AboutFmt, this.Component.GetType().Name), ""));
                }
                return _actionLists;
            }
        }
    }

    #endregion
}
