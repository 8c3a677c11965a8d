/*
 * Gives a C1FlexReport component design-time support in the Windows Forms designer: a smart-tag
 * panel whose Load, Edit and Clear entries forward to private methods of this designer. Editing
 * saves the report to a temp file and writes the data sets found among the other components in the
 * same container to a second temp file. It then starts the external designer executable with both
 * paths and pumps messages until that process exits. The edited file is loaded back between change
 * notifications. The _editing flag and disabled verbs stop the commands from running again while a
 * session is open.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using C1.Win.FlexReport;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// Designer for the C1FlexReport class.
	/// </summary>
	internal class C1FlexReportDesigner : ComponentDesigner
	{
		internal const string _designerExeName = "C1FlexReportDesigner.exe";
		/// <summary>
		/// Per-user registry key holding the external designer's path in the "ApplicationPath"
		/// value; GetEditorPath reads it and EditReport writes it after the user picks the
		/// executable.
		/// </summary>
		internal const string _regKey = @"Software\VelteNor\C1FlexReportDesigner.6";
		private DesignerActionListCollection _actionLists;
		/// <summary>
		/// True for the whole of EditReport. Messages keep being pumped while the external process
		/// runs, so a command can arrive mid-session; this flag makes that command return at once.
		/// </summary>
		private bool _editing;

		/// <summary>
		/// Used only in EditReport's wait loop, so the loop blocks briefly between message pumps
		/// instead of spinning.
		/// </summary>
		[DllImport("User32", EntryPoint = "MsgWaitForMultipleObjects")]
		static extern int MsgWaitForMultipleObjects(
			int nCount,
			IntPtr pHandles,
			short bWaitAll,
			int dwMilliseconds,
			int dwWakeMask);

		/// <summary>
		/// Smart-tag list for the report; each public method forwards to the same-named private
		/// method of the owning designer, and DesignerActionMethodItem binds to those methods by
		/// the name strings passed to it.
		/// </summary>
		[
		System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true),
		SmartAssembly.Attributes.DoNotObfuscateType
		]
		class ReportActionList : DesignerActionList
		{
			C1FlexReportDesigner _reportDesigner;

			public ReportActionList(
				C1FlexReportDesigner reportDesigner
				)
				: base(reportDesigner.Component)
			{
				_reportDesigner = reportDesigner;
			}

			/// <summary>
			/// All items share one category, so they show as one group under a header with the
			/// report's display name; the final true also adds each method item to the designer's
			/// Verbs, which EditReport disables.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				C1FlexReport report = (C1FlexReport)_reportDesigner.Component;
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				items.Add(new DesignerActionTextItem(DesignStrings.C1FlexReport.Header, "C1FlexReportDesign"));
				items.Add(new DesignerActionHeaderItem(GetReportDisplayName(report), "C1FlexReportDesign"));
				items.Add(new DesignerActionMethodItem(this, "LoadReport", DesignStrings.C1FlexReport.LoadReport,
					"C1FlexReportDesign", DesignStrings.C1FlexReport.LoadReportToolTip, true));
				items.Add(new DesignerActionMethodItem(this, "EditReport", DesignStrings.C1FlexReport.EditReport,
					"C1FlexReportDesign", DesignStrings.C1FlexReport.EditReportToolTip, true));
				items.Add(new DesignerActionMethodItem(this, "ClearReport", DesignStrings.C1FlexReport.ClearReport,
					"C1FlexReportDesign", DesignStrings.C1FlexReport.ClearReportToolTip, true));
				return items;
			}

			public void EditReport()
			{
				if (_reportDesigner != null)
					_reportDesigner.EditReport();
			}

			public void LoadReport()
			{
				if (_reportDesigner != null)
					_reportDesigner.LoadReport();
			}

			public void ClearReport()
			{
				if (_reportDesigner != null)
					_reportDesigner.ClearReport();
			}
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built once and cached; the second list supplies the About entry.
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new ReportActionList(this));
					_actionLists.Add(new C1.Util.Design.C1AboutActionList(base.Component,
						base.Component, 
						string.Format(DesignStrings.C1FlexReport.AboutFmt, base.Component.GetType().Name), ""));
				}
				return _actionLists;
			}
		}

		/// <summary>
		/// Returns quietly on a null, empty or missing name and swallows delete errors, so the
		/// cleanup in EditReport's finally block cannot throw.
		/// </summary>
		private static void DeleteFile(string fileName)
		{
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
				return;

			try
			{
				File.Delete(fileName);
			}
			catch
			{ }
		}

		/// <summary>
		/// Returns null when the key or value is missing or the stored file no longer exists, which
		/// sends EditReport to the file dialog.
		/// </summary>
		private static string GetEditorPath()
		{
			string editorPath = null;
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_regKey))
			{
				if (key != null)
					editorPath = (string)key.GetValue("ApplicationPath");
			}
			if (string.IsNullOrEmpty(editorPath) || !File.Exists(editorPath))
				return null;
			return editorPath;
		}

		/// <summary>
		/// Builds one empty DataSet per container component whose IListSource list is an
		/// ITypedList, named and keyed by that component's site name. Each item property of that
		/// list is resolved through a BindingContext to a child list, which becomes a table named
		/// by its list name or else the property name. Tables without scalar columns and data sets
		/// without tables are left out.
		/// </summary>
		private static Hashtable GetDataSchema(ISite site)
		{
			Hashtable schema = new Hashtable();
			BindingContext bindingContext = new BindingContext();

			foreach (IComponent comp in site.Container.Components)
			{
				IListSource listSource = comp as IListSource;
				if (listSource != null)
				{
					ITypedList tl0 = listSource.GetList() as ITypedList;
					if (tl0 != null)
					{
						string datasetName = comp.Site.Name;
						DataSet ds = new DataSet(datasetName);
						foreach (PropertyDescriptor PDesc0 in tl0.GetItemProperties(null))
						{
							CurrencyManager cInd = bindingContext[tl0, PDesc0.Name] as CurrencyManager;
							if (cInd != null)
							{
								ITypedList tl = cInd.List as ITypedList;
								if (tl != null)
								{
									string name = tl.GetListName(null);
									if (string.IsNullOrEmpty(name))
										name = PDesc0.Name;
									if (!string.IsNullOrEmpty(name))
									{
										List<PropertyDescriptor> columns =
											new List<PropertyDescriptor>();
										foreach (PropertyDescriptor pd in tl.GetItemProperties(null))
										{
											Type type = pd.PropertyType;
											// Only string and value-type properties become
											// columns; nested lists and other reference types are
											// dropped, so the schema holds scalar fields only.
											if (type == typeof(string) || type.IsValueType)
												columns.Add(pd);
										}
										if (columns.Count > 0)
										{
											DataTable dt = ds.Tables.Add(name);
											foreach (PropertyDescriptor pd in columns)
												dt.Columns.Add(pd.Name, pd.PropertyType);
										}
									}
								}
							}
						}

						if (ds.Tables.Count > 0)
							schema.Add(datasetName, ds);
					}
				}
			}
			return schema;
		}

		public static string GetReportDisplayName(C1FlexReport report)
		{
			if (report != null && !string.IsNullOrEmpty(report.ReportName))
				return report.ReportName;
			else
				return DesignStrings.C1FlexReport.UnnamedReport;
		}

		/// <summary>
		/// Returns without action while an edit session is open.
		/// </summary>
		private void LoadReport()
		{
			if (_editing)
				return;
			C1FlexReport report = (C1FlexReport)this.Component;
			if (report == null)
				return;
			LoadReportForm.DoLoadReport(this);
		}

		private void ClearReport()
		{
			if (_editing)
				return;
			C1FlexReport report = (C1FlexReport)this.Component;
			if (report == null)
				return;
			// Clears only after the user answers Yes. The Clear call sits between the changing and
			// changed notifications, so the designer host records the component as modified.
			if (MessageBox.Show(string.Format(DesignStrings.C1FlexReport.ClearReportConfirmation, GetReportDisplayName(report)),
				report.GetType().Name, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				RaiseComponentChanging(null);
				report.Clear();
				report.OnReportDefinitionChanged();
				RaiseComponentChanged(null, null, null);
			}
		}

		private void EditReport()
		{
			if (_editing)
				return;
			C1FlexReport report = (C1FlexReport)this.Component;
			if (report == null)
				return;

			string reportFileName = null;
			string schemaFileName = null;
			try
			{
				// Set before anything that can pump messages; the finally block restores both the
				// flag and the verbs, including on the early returns below.
				_editing = true;
				for (int i = 0; i < this.Verbs.Count; i++)
					this.Verbs[i].Enabled = false;

				string designerExePath = GetEditorPath();
				// With no usable registered path the user picks the executable; cancelling ends
				// the edit. The chosen path is stored for next time, and a registry write failure
				// is ignored because the path is still used for this session.
				if (string.IsNullOrEmpty(designerExePath))
				{
					using (OpenFileDialog ofd = new OpenFileDialog())
					{
						ofd.DefaultExt = "exe";
						ofd.Filter = string.Format(DesignStrings.C1FlexReport.SelectDesignerExeDialogFilter, Path.GetFileNameWithoutExtension(_designerExeName), _designerExeName);
						ofd.Title = string.Format(DesignStrings.C1FlexReport.SelectDesignerExeDialogTitle, _designerExeName);
						ofd.CheckFileExists = true;
						if (ofd.ShowDialog() != DialogResult.OK)
							return;
						designerExePath = ofd.FileName;
						try
						{
							using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_regKey))
							{
								if (key != null)
									key.SetValue("ApplicationPath", designerExePath);
							}
						}
						catch
						{ }
					}
				}

				// Gives an unnamed report a name before saving, so the report written to the temp
				// file has a name the reload below can match.
				if (string.IsNullOrEmpty(report.ReportName))
				{
					RaiseComponentChanging(null);
					report.ReportName = "New Report";
					RaiseComponentChanged(null, null, null);
				}

				reportFileName = Path.GetTempFileName();
				report.Save(reportFileName, true);

				// A schema file is written only when at least one data set was found; otherwise
				// schemaFileName stays null and the argument becomes -schema:"".
				Hashtable reportSchema = GetDataSchema(((Component)report).Site);
				if (reportSchema != null && reportSchema.Count > 0)
				{
					schemaFileName = Path.GetTempFileName();
					using (FileStream fs = new FileStream(schemaFileName, FileMode.Create))
					{
						BinaryFormatter bf = new BinaryFormatter();
						bf.Serialize(fs, reportSchema);
					}
				}

				ProcessStartInfo processStartInfo = new ProcessStartInfo();
				processStartInfo.FileName = designerExePath;
				processStartInfo.Arguments = string.Format(@"-design:""{0}"" -schema:""{1}""", reportFileName, schemaFileName);
				processStartInfo.UseShellExecute = true;
				Process designerProcess = Process.Start(processStartInfo);
				// Each pass waits at most 5 ms and then runs Application.DoEvents, so the IDE
				// keeps repainting and handling input while the external designer is open.
				while (!designerProcess.HasExited)
				{
					MsgWaitForMultipleObjects(1, IntPtr.Zero, 0, 5, 0x00FF);
					Application.DoEvents();
				}

				// If the external designer removed the file, nothing is loaded back.
				if (!File.Exists(reportFileName))
					return;

				// One report in the file is taken as is. With several, the one matching the
				// current ReportName wins, else the first. Example: the file holds "Sales" and
				// "Summary" and the component is named "Summary", so "Summary" is loaded; if the
				// component is named "Totals", "Sales" is loaded.
				string[] reportNames = C1FlexReport.GetReportList(reportFileName);
				if (reportNames == null || reportNames.Length == 0)
					throw new Exception(string.Format(DesignStrings.C1FlexReport.TemporaryReportFileHasNoReports, reportFileName));

				string reportName = null;
				if (reportNames.Length == 1)
					reportName = reportNames[0];
				else
				{
					foreach (string name in reportNames)
						if (name == report.ReportName)
						{
							reportName = name;
							break;
						}
					if (string.IsNullOrEmpty(reportName))
						reportName = reportNames[0];
				}

				RaiseComponentChanging(null);
				report.Load(reportFileName, reportName);
				RaiseComponentChanged(null, null, null);
			}
			catch (Exception ex)
			{
				// Any failure, including a file with no reports, is shown to the user instead of
				// propagating into the IDE.
				MessageBox.Show(string.Format(DesignStrings.C1FlexReport.ErrorEditingReport, ex.Message),
					report.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				DeleteFile(reportFileName);
				DeleteFile(schemaFileName);
				for (int i = 0; i < this.Verbs.Count; i++)
					this.Verbs[i].Enabled = true;
				_editing = false;
			}
		}

		/// <summary>
		/// Parameterless public wrappers that let other classes raise the protected change
		/// notifications for this component.
		/// </summary>
		public void RaiseComponentChanging()
		{
			this.RaiseComponentChanging(null);
		}

		public void RaiseComponentChanged()
		{
			this.RaiseComponentChanged(null, null, null);
		}
	}
}
