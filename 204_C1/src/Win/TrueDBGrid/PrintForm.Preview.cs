using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing.Printing;
using System.Resources;
using System.Reflection;
using System.Linq;

using C1.Win.TrueDBGrid.Localization;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// This class defines the settings override the preview default settings.
    /// </summary>
    [TypeConverter(typeof(GenericTypeConverter))]
    [Localizable(true)]
    public class PrintPreviewWinSettings
    {
        private string _previewCaption = string.Empty;
        private DockStyle _NavigationDock = DockStyle.Left;
        private Point _previewPosition = new Point(0, 0);
        private bool _isSizable = true;
        /// <summary>
        /// Percent. Preview divides it by 100 before applying it to the preview pane.
        /// </summary>
        private double _initZoomFactor = 75;
        private Size _initSize = new Size(0, 0);
        private bool _toolbars = true;
        private UIStrings _uistrings = new UIStrings();

        internal PrintPreviewWinSettings()
        {
            // The localized caption replaces the empty field initializer.
            _previewCaption = Strings.PrintPreviewWindow;
        }

        /// <summary>
        /// Overrided.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // An empty string keeps any text from appearing beside this settings object where it
            // is displayed.
            return "";
        }

        /// <summary>
        /// The caption of the Preview window.
        /// </summary>
        [DefaultValue("PrintPreview Window")]
        [Localizable(true)]
        [C1Description("PrintPreviewWinSettings.Caption", "Sets or retrieves the caption of the preview window.")]
        public string Caption
        {
            get { return _previewCaption; }
            set { _previewCaption = value; }
        }
        /// <summary>
        /// Determines the docking orentation of the navigation page.
        /// </summary>
        [DefaultValue(DockStyle.Left)]
        [C1Description("PrintPreviewWinSettings.NavigationPaneDockingStyle", "Specifies the position and manner in which a control is docked in the navigation pane.")]
        public DockStyle NavigationPaneDockingStyle
        {
            get { return _NavigationDock; }
            set { _NavigationDock = value; }
        }
        /// <summary>
        /// The upper-left corner of the Preview window.
        /// </summary>
        [C1Description("PrintPreviewWinSettings.Location", "Sets or retrieves the coordinates of the upper-left corner of the preview window.")]
        public Point Location
        {
            get { return _previewPosition; }
            set { _previewPosition = value; }
        }
        /// <summary>
        /// Determines whether the Preview window is sizable.
        /// </summary>
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("PrintPreviewWinSettings.AllowSizing", "Specifies whether the user has the ability to size the preview window.")]
        public bool AllowSizing
        {
            get { return _isSizable; }
            set { _isSizable = value; }
        }
        /// <summary>
        /// The current zoom level of the print page.
        /// </summary>
        [DefaultValue(75)]
        [C1Description("PrintPreviewWinSettings.ZoomFactor", "Sets or retrieves the current zoom level of the page.")]
        public double ZoomFactor
        {
            get { return _initZoomFactor; }
            set { _initZoomFactor = value; }
        }
        /// <summary>
        /// The size of the Preview window.
        /// </summary>
        [C1Description("PrintPreviewWinSettings.Size", "Sets or retrieves the size of the form.")]
        public Size Size
        {
            get { return _initSize; }
            set { _initSize = value; }
        }
        /// <summary>
        /// Determines whether the ToolBar is shown.
        /// </summary>
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("PrintPreviewWinSettings.ToolBars", "Determines whether the toolbar is visible.")]
        public bool ToolBars
        {
            get { return _toolbars; }
            set { _toolbars = value; }
        }
        /// <summary>
        /// An array of the user interface strings.
        /// </summary>
        [Category("Appearance")]
        [C1Description("PrintPreviewWinSettings.UIStrings", "Gets the array of user interface strings.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        public UIStrings UIStrings
        {
            // Read-only. With Content serialization the designer writes the strings inside this
            // object rather than replacing the object.
            get { return _uistrings; }
        }
        /// <summary>
        /// Determines whether the UIStrings collection should be serialized.
        /// </summary>
        /// <returns>True if the UIStrings collection has been changed.</returns>
        protected bool ShouldSerializeUIStrings()
        {
            // Found by the Windows Forms designer through the ShouldSerialize naming convention
            // for the UIStrings property.
            return _uistrings.ShouldSerialize();
        }
        /// <summary>
        /// Reset the string collection to the default values.
        /// </summary>
        protected void ResetUIStrings()
        {
            // Found by the designer through the Reset naming convention. It restores the strings
            // inside the existing object.
            _uistrings.Reset();
        }
    }

	// default implementation of the preview runtime: launching the RibbonPreview from FenleVel for .Net
	internal class ReflectedPreview
	{
		private PrintInfo _info;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="info"></param>
		public ReflectedPreview(PrintInfo info)
		{
			_info = info;
		}

		private static Assembly _previewAssembly = null;
		private static Assembly _previewWinAssembly = null; // assembly containing the C1PrintPreview control
		private static Type _previewType = null; // control type for the CPrintPreviewControl
		private static Type _previewPane = null; // preview pane type in the ribbon preview
		private static Type _documentType = null; // document type for the C1PrintPreview 2005 control
		private static Type _printManagerType = null; // type for the print manager class
		private static Type _exportProviderType = null; // A type representing the export provider.
		private static Type _exportProvidersType = null; // A type representing the export providers.
		private static List<object> _availableProviders = null; // Availble exports.
		private static string _exportFilter = string.Empty; // export filter

		/// <summary>
		/// Returns whether the preview is successfully loaded
		/// </summary>
		public static bool Loaded
		{
			// Requires both assemblies only. Individual runtime types may still be null.
			get
			{
				return
					(_previewAssembly != null) &&
					(_previewWinAssembly != null);
			}
		}

		// try to load the assembly by its name; supplement version number if the name does not contain;
		private static Assembly TryLoadAssembly(string name)
		{
			string sPath = Assembly.GetExecutingAssembly().GetName().Name;
			Regex rMasks = new Regex(@"\.[0-9][0-9\.]*");

			// take the version suffix from the executing assembly name
			string version = rMasks.Matches(sPath).Cast<Match>().LastOrDefault()?.Value;

			name += version ?? string.Empty;

			try
			{
				return Assembly.Load(name);
			}
			catch
			{
				try
				{
					// Second attempt with partial-name binding. Any failure here yields null, and
					// the caller treats null as "not available".
					return Assembly.LoadWithPartialName(name);
				}
				catch { }
				return null;
			}
		}

		/// <summary>
		/// Loads the preview assemblies
		/// </summary>
		/// <returns></returns>
		public static bool Load()
		{
			// Results are cached in static fields for the whole process. A failed load leaves them
			// null, so every later call retries and shows the error message again.
			if (Loaded)
				return true;

			// try to load the C1Report

			string sPrintDoc = "C1.PrintDocument";

            string sPrintPreview = "C1.Win.RibbonPreview";
            string sPreviewName = "C1.Win.RibbonPreview.C1RibbonPreview";

			_previewAssembly = TryLoadAssembly(sPrintDoc);

            var isRibbonPreview = false;

			if (_previewAssembly != null)
			{
				// we use the extended variant of the preview (shown in the ribbon form)
				_previewWinAssembly = TryLoadAssembly(sPrintPreview);

				if (_previewWinAssembly == null)
				{
					sPrintPreview = isRibbonPreview ? "C1.Win.C1Report" : "C1.Win.PrintPreview";

					sPreviewName = "C1.Win.FenleVel.C1PrintPreviewControl";
					// we substitute with the normal variant of the preview (the default Windows.Forms.Form)
					_previewWinAssembly = TryLoadAssembly(sPrintPreview);
				}

				// check versions - they should be the same
				if (_previewWinAssembly != null)
				{
					AssemblyName _previewWinName = _previewWinAssembly.GetName();
					// Rejects a preview assembly whose major version is below 2 or whose version
					// differs from the document assembly's version. Rejection ends in the
					// load-failure message.
					if (_previewWinName.Version.Major < 2 ||
						(_previewWinName.Version.Minor < 6 && _previewWinName.Version.Build < 20143) ||
						_previewWinName.Version.CompareTo(_previewAssembly.GetName().Version) != 0)
					{
						// we have released different versions - report and preview;
						_previewWinAssembly = null;
					}
				}
				// Clearing the document assembly too keeps Loaded false when only one of the pair
				// is usable, so a later Load call retries both.
				if (_previewWinAssembly == null)
				{
					_previewAssembly = null;
				}
			}

			if (_previewAssembly != null && _previewWinAssembly != null)
			{
				// get runtime types
				try
				{
					// GetType returns null for an unknown name, and the next line then throws
					// inside this try. The four document-side types may stay null without
					// throwing, which is why Preview, Print and ExportFilter check their own type
					// as well.
					_previewType = _previewWinAssembly.GetType(sPreviewName);
					_previewPane = _previewType.GetProperty("PreviewPane").PropertyType;

					// get the runtime types
					_documentType = _previewAssembly.GetType("C1.FenleVel.C1PrintDocument");
					_printManagerType = _previewAssembly.GetType("C1.FenleVel.C1PrintManager");
					_exportProviderType = _previewAssembly.GetType("C1.FenleVel.Export.ExportProvider");
					_exportProvidersType = _previewAssembly.GetType("C1.FenleVel.Export.ExportProviders");

				}
				catch { // mixed assemblies, can not be registered
					_previewAssembly = null;
					_previewWinAssembly = null;
					_previewType = null;
					_previewPane = null;
					_documentType = null;
					_printManagerType = null;
					_exportProviderType = null;
					_exportProvidersType = null;
				}
			}

			if (!Loaded)
			{
				MessageBox.Show(Strings.CouldNotInitializeReportDlls, "C1TrueDBGrid", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		// Create the runtime implementation of C1PrintDocument (without parameters)
		private static Object _newC1PrintDocument()
		{
			return Activator.CreateInstance(_documentType);
		}

		// Create the runtime implementation of C1PrintDocument (using the stream)
		private Object _newC1PrintDocument(Stream mystream)
		{
			// Create the print document
			Object obj = _newC1PrintDocument();
			// A null from any of these steps tells the callers to stop quietly, since no message
			// is shown for it here.
			if (obj == null)
				return null;

			// get the document format and load it
			Type docFormatType = _previewAssembly.GetType("C1.FenleVel.C1DocumentFormatEnum");
			if (docFormatType == null) // there is no format
				return null;

			// show message about loading
			_info.SetProgressText(Strings.RenderingDocument);

			// load the document
			MethodInfo miLoad = _documentType.GetMethod("Load", new Type[] { typeof(Stream), docFormatType });
			if (miLoad == null)
				return null;

			// load the document
			try
			{
				// "C1db" must name the same format that _saveToStream writes, or the load fails. A
				// load error is shown to the user and the caller receives null.
				miLoad.Invoke(obj, new object[] { mystream, Enum.Parse(docFormatType, "C1db") });
			}
			catch (System.Reflection.TargetInvocationException ex)
			{
				MessageBox.Show(ex.InnerException != null ? ex.InnerException.Message : ex.Message, "C1TrueDBGrid", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			// generate the document
			miLoad = _documentType.GetMethod("Generate", new Type[] { });
			if (miLoad == null)
				return null;

			// refresh the long operation event handler
			MethodInfo loadInfo = typeof(ReflectedPreview).GetMethod("_longOpGenerating", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
			EventInfo eInfo = _documentType.GetEvent("LongOperation");
			Delegate del = Delegate.CreateDelegate(eInfo.EventHandlerType, this, loadInfo);
			eInfo.AddEventHandler(obj, del);

			// generate
			miLoad.Invoke(obj, null);

			// rid of the long operation event handler
			eInfo.RemoveEventHandler(obj, del);

			return obj;
		}

        private long _lastShownProgressTime;
        /// <summary>
        /// The name must stay exactly as written, because _newC1PrintDocument looks this method up
        /// by that string through reflection.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void _longOpGenerating(object sender, object e)
		{
            long nowTicks = DateTime.Now.Ticks;
            // The event args type comes from the loaded assembly, so Complete is read through
            // reflection. It is treated as a fraction: 0.426 becomes 42.6 and is shown as 42 after
            // the int cast.
            double complete = (double)e.GetType().GetProperty("Complete").GetValue(e, null) * 100;
            // do not update the progress more than once per 0.5 seconds
            if (TimeSpan.FromTicks(nowTicks - _lastShownProgressTime).TotalMilliseconds >= 500)
            {
                _info.SetProgressText(string.Format(Strings.RenderingDocumentComplete, (int)complete));
                _lastShownProgressTime = nowTicks;
            }
		}

		// Create the runtime implementation of C1PrintPreviewControl
		private Object _newC1PrintPreviewControl()
		{
			Object obj = null;
			try
			{
				obj = Activator.CreateInstance(_previewType, "RAFbARwBAwHfACkAWwD4ADUB");
			}
			catch
			{
				// If construction with the string argument throws, the parameterless constructor
				// is used.
				obj = Activator.CreateInstance(_previewType);
			}
			return obj;
		}

		// write the document to the stream
		private Stream _saveToStream(TalreNex.C1PrintDocument doc)
		{
			Stream mystream = new MemoryStream();
			doc.LongOperation += new LongOperationEventHandler(_longOpPreparing);
			_info.SetProgressText(Strings.PreparingDocument);
			doc.Save(mystream, TalreNex.C1DocumentFormatEnum.C1db);
			doc.LongOperation -= new LongOperationEventHandler(_longOpPreparing);
			// Rewinds the stream so Load reads the saved document from the start.
			mystream.Position = 0;
			return mystream;
		}

		// update the progress information while saving the document
		private void _longOpPreparing(object sender, LongOperationEventArgs e)
		{
            long nowTicks = DateTime.Now.Ticks;
            double complete = e.Complete * 100;
            // do not update the progress more than once per 0.3 seconds
            if (TimeSpan.FromTicks(nowTicks - _lastShownProgressTime).TotalMilliseconds >= 300)
            {
                _info.SetProgressText(string.Format(Strings.PreparingDocumentComplete, (int)complete));
                _lastShownProgressTime = nowTicks;
            }
		}

		/// <summary>
		/// Shows preview for the given document
		/// </summary>
		/// <param name="doc"></param>
		public void Preview(TalreNex.C1PrintDocument doc)
		{
			if (!Loaded || _previewType == null)
				return;

			// write the document to the stream
			Stream mystream = _saveToStream(doc);

			// Create the document and load the stream
			Object realDoc = _newC1PrintDocument(mystream);
			if (realDoc == null)
				return;

			// Create the RibbonPreview
			Object realPreview = _newC1PrintPreviewControl();
			if (realPreview == null)
				return;

			// let's do the same as usual C1PrintPreviewDialog does

			using (PrintForm dialog = PrintForm.CreateInstanceOfPreviewForm(_info.PreviewFormClassName, _info._grid))
			{
				// Property assignments on the preview control are bracketed by BeginInit and
				// EndInit when the control supports ISupportInitialize.
				ISupportInitialize isi = realPreview as ISupportInitialize;
				if (isi != null) isi.BeginInit();

				// now, do the real work
				// dock the preview control
				_previewType.GetProperty("Dock").SetValue(realPreview, DockStyle.Fill, null);
				_previewType.GetProperty("Parent").SetValue(realPreview, dialog, null);

				// assign the document
				_previewType.GetProperty("Document").SetValue(realPreview, realDoc, null);

				// resume the diff from the default values
				object reflPane = _previewType.GetProperty("PreviewPane").GetValue(realPreview, null);
				// zoom factor
				_previewPane.GetProperty("ZoomFactor").SetValue(reflPane, _info._grid.PreviewInfo.ZoomFactor / 100.0, null);
				if (!_info._grid.PreviewInfo.ToolBars) {
					// toolbars
					PropertyInfo pi = _previewType.GetProperty("ToolBars");
					object refToolbar = pi != null ? pi.GetValue(realPreview, null) : null;
					if (refToolbar != null)
					{
						// hide toolbar groups
						Type type = refToolbar.GetType();
						string[] toolbarGroups = new string[] { "File", "Navigation", "Page", "Text", "Zoom" };
						foreach (string s in toolbarGroups)
						{
							object toolbarGroup = type.GetProperty(s).GetValue(refToolbar, null);
							if (toolbarGroup != null)
								toolbarGroup.GetType().GetProperty("Visible").SetValue(toolbarGroup, false, null);
						}
					}
					else
					{
						// hide whole ribbon
						pi = _previewType.GetProperty("Ribbon");
						object refRibbon = pi != null ? pi.GetValue(realPreview, null) : null;
						if (refRibbon != null)
						{
							refRibbon.GetType().GetProperty("Minimized").SetValue(refRibbon, true, null);
						}
					}
				}

				if (isi != null) isi.EndInit();

				// hide the progress text
				_info.SetProgressText("");

				// show the dialog
				dialog.ShowDialog();
			}
		}

		/// <summary>
		/// Prints the given document with opening the Preview dialog
		/// </summary>
		/// <param name="doc"></param>
		public void Print(TalreNex.C1PrintDocument doc)
		{
			// A null PrinterSettings is passed through unchanged to the print manager's Print
			// method.
			Print(doc, null);
		}

		/// <summary>
		/// Prints the given document with opening the Preview dialog
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="settings"></param>
		public void Print(TalreNex.C1PrintDocument doc, PrinterSettings settings)
		{
			if (!Loaded || _printManagerType == null)
				return;

			// write the document to the stream
			Stream mystream = _saveToStream(doc);

			// Create the document and load it from the stream
			Object realDoc = _newC1PrintDocument(mystream);
			if (realDoc != null)
			{
				// create print manager instance
				Object realMgr = Activator.CreateInstance(_printManagerType);
				if (realMgr != null)
				{
					// assign the document
					_printManagerType.GetProperty("Document").SetValue(realMgr, realDoc, null);

					// print it w/without the settings
					MethodInfo printInfo = _printManagerType.GetMethod("Print", new Type[] { typeof(PrinterSettings) });
					if (printInfo != null)
						printInfo.Invoke(realMgr, new object[] { settings });
				}
			}

			// hide the progress text
			_info.SetProgressText("");
		}

		/// <summary>
		/// Gives the exporter the document to export.
		/// </summary>
		/// <param name="exporter"></param>
		/// <param name="doc"></param>
		internal void SetExporterDocFromClient(object exporter, TalreNex.C1PrintDocument doc)
		{
			// provide the exporter with the document
			if (doc != null)
			{
				// write the document to the stream
				Stream mystream = _saveToStream(doc);

				PropertyInfo pi = exporter.GetType().GetProperty("Document");
				// Create the document and load it from the stream
				pi.SetValue(exporter, _newC1PrintDocument(mystream), null);

				// hide the progress text
				_info.SetProgressText("");
			}
			else
			{
				PropertyInfo pi = exporter.GetType().GetProperty("Document");
				pi.SetValue(exporter, null, null);
			}
		}
		/// <summary>
		/// Exports the specified document
		/// </summary>
		/// <param name="exporter"></param>
		/// <param name="filename"></param>
		public void Export(object exporter, string filename)
		{
			Type exportType = exporter.GetType();

			// check the presence of the document
			PropertyInfo pi = exportType.GetProperty("Document");
			Object docValue = pi.GetValue(exporter, null);

			// Without a document nothing is exported, but the progress text is still cleared.
			if (docValue != null)
			{
				// disable the options window
				pi = exportType.GetProperty("ShowOptions");
				// Turns off the exporter's options window so the export runs straight to the given
				// file.
				pi.SetValue(exporter,false,null);

				// export
				MethodInfo miInfo = exportType.GetMethod("Export", new Type[] { typeof(string) });
				if (miInfo != null)
					miInfo.Invoke(exporter, new object[] { filename });

			}

			// hide the progress text
			_info.SetProgressText("");
		}
		/// <summary>
		/// Builds the open/save dialog filter
		/// </summary>
		/// <returns></returns>
		public static string ExportFilter()
		{
			if (!Loaded || _exportProvidersType == null)
				return string.Empty;

			// The filter is built once and cached. An empty provider list leaves it empty, so it
			// is rebuilt on the next call.
			if (_exportFilter == string.Empty)
			{
				if (_availableProviders == null)
					GetExportProviders();

				for (int i = 0; i < _availableProviders.Count; i++)
				{
					// Each provider adds "Name (*.ext)|*.ext", joined with "|", giving for example
					// "PDF (*.pdf)|*.pdf|HTML (*.html)|*.html".
					_exportFilter += _exportProviderType.GetProperty("FormatName").GetValue(_availableProviders[i],null) +
						" (*." + _exportProviderType.GetProperty("DefaultExtension").GetValue(_availableProviders[i],null) + ")|*." +
						_exportProviderType.GetProperty("DefaultExtension").GetValue(_availableProviders[i],null);
					if (i < _availableProviders.Count - 1)
						_exportFilter += "|";
				}
			}
			return _exportFilter;
		}
		/// <summary>
		/// Builds the open/save dialog filter with the given formats
		/// </summary>
		/// <param name="availableProviders">Available providers to build the dialog filter.</param>
		/// <returns></returns>
        public static string ExportFilter(List<object> availableProviders)
		{
			if (!Loaded || _exportProvidersType == null)
				return string.Empty;

			string strFilter = string.Empty;
			for (int i = 0; i < availableProviders.Count; i++)
			{
				strFilter += _exportProviderType.GetProperty("FormatName").GetValue(availableProviders[i], null) +
					" (*." + _exportProviderType.GetProperty("DefaultExtension").GetValue(availableProviders[i], null) + ")|*." +
					_exportProviderType.GetProperty("DefaultExtension").GetValue(availableProviders[i], null);
				if (i < availableProviders.Count - 1)
					strFilter += "|";
			}
			return strFilter;
		}
		/// <summary>
		/// Builds the export providers runtime list.
		/// </summary>
		/// <returns>Returns all possible export providers in a list.</returns>
        public static List<object> GetExportProviders()
		{
			if (_availableProviders == null)
			{
				try
				{
					PropertyInfo pi = _exportProvidersType.GetProperty("RegisteredProviders");
					if (pi != null)
					{
						object objRegProviders = pi.GetValue(null, null);
						if (objRegProviders != null)
						{
							MethodInfo miInfo = _exportProviderType.GetMethod("CanExportObject", new Type[] { typeof(object) });
							Object docValue = _newC1PrintDocument();
							int count = (int)_exportProvidersType.GetProperty("Count").GetValue(objRegProviders, null);

							_availableProviders = new List<object>();

							for (int i = 0; i < count; i++)
							{
								Object exportObj = _exportProvidersType.GetProperty("Item", new Type[] { typeof(int) }).GetValue(objRegProviders, new object[] { i });

								// Only providers that accept a freshly created empty document are
								// kept. That empty document serves only as a probe.
								if ((bool)miInfo.Invoke(exportObj, new object[] { docValue }))
								{
									_availableProviders.Add(exportObj);
								}
							}

							// sort by preferred ordinal using a delegate method.
							_availableProviders.Sort(delegate(Object a, Object b)
							{
								int ao = (int)_exportProviderType.GetProperty("PreferredOrdinal").GetValue(a,null);
								int bo = (int)_exportProviderType.GetProperty("PreferredOrdinal").GetValue(b,null);
								return Comparer<int>.Default.Compare(ao, bo);
							});
						}
					}
				}
				catch
				{
					// Any reflection failure leaves the list null, so the next call tries to build
					// it again.
					_availableProviders = null;
				}
			}
            return _availableProviders;
		}
		/// <summary>
		/// Builds the export providers runtime list with the given file extension.
		/// </summary>
		/// <param name="formatExt">The format of the exporter used for retrieval.</param>
		/// <returns>Returns the exports in a list.</returns>
        public static List<object> GetExportProviders(string formatExt)
		{
			if (_availableProviders == null)
				GetExportProviders();

			try
			{
				List<object> list = new List<object>();

				for (int i = 0; i < _availableProviders.Count; i++)
				{
					// Format Name not extension.
					string ext = (string)_exportProviderType.GetProperty("DefaultExtension").GetValue(_availableProviders[i], null);
					// A null formatExt returns every provider. Otherwise the extension match
					// ignores case, so "PDF" matches "pdf".
					if (formatExt == null || ext.ToLower() == formatExt.ToLower())
						list.Add(_availableProviders[i]);
				}
				return list;
			}
			catch
			{
				// Returns null instead of an empty list when the providers cannot be read.
				return null;
			}
		}
    }
}
