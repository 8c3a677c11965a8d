/*
 * Builds the report-parameters side panel and sends page setup, printing and XPS export through
 * the document source. InitParameters picks one input section per visible parameter, and
 * UpdateParameters checks those sections before ApplyParameters regenerates the document. Print
 * and PrintSsrs show a print dialog, turn its choices into print options and hand them to a print
 * manager. ExportToXps wraps the target stream in a COM proxy that InitializePrintJob needs, draws
 * each page into a Direct2D command list with DrawContent, and FinalizePrintJob then releases the
 * job objects. The page settings, print flag and shared printer settings are state these paths all
 * read and change.
 */
using C1.Win.Document;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer.Localization;
using C1.Win.InputPanel;
using C1.Win.Themes.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using U = C1.Util;
using DX = C1.Util.DX;
using DXDI = C1.Util.DX.DXGI;
using PADI = C1.Util.DX.Storage.ComStreamShadow;
using TPDPTF = C1.Util.DX.DXGI.PrintDocumentPackageTargetFactory;
using W32 = C1.Util.Win.Win32;
using D2D = C1.Util.DX.Direct2D;

namespace C1.Win.FlexViewer
{
    public partial class SelbeVexPane : DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, IC1ThemeControl
    {
        #region Parameters panel
        /// <summary>
        /// Creates the hidden parameter panel as a child control and puts its splitter and host
        /// element in the grid. With Near alignment they go in columns 1 and 0; otherwise they use
        /// the right-side column constants. Both get a span of 3 and 1.
        /// </summary>
        void CreateParamsPanel(DxGridPanel hg)
        {
            _paramSections = new List<BaseParamSection>();
            _paramPanel = new GaldaZoPanel();
            _paramPanel.Visible = false;
            _paramPanel.LayoutCompleted += ParamPanel_LayoutCompleted;
            _paramPanel.FontChanged += ParamPanel_FontChanged;
            this.Controls.Add(_paramPanel);
            _paramSplitter = new VSplitterElement(true);
            _paramSplitter.Visible = false;
            bool paramPanelLeft = _paramPanelAlignment == FlexViewerPanelAlignment.Near;
            hg.AddElement(_paramSplitter, 0, paramPanelLeft ? 1 : c_RParamSplitterColumn);
            hg.SetSpan(_paramSplitter, 3, 1);
            _paramHostElement = new DxElement();
            _paramHostElement.Visible = false;
            hg.AddElement(_paramHostElement, 0, paramPanelLeft ? 0 : c_RParamPanelColumn);
            hg.SetSpan(_paramHostElement, 3, 1);
        }

        private void ParamPanel_FontChanged(object sender, EventArgs e)
        {
            // Font changes are passed to every section so their inner elements can re-measure.
            foreach (BaseParamSection section in _paramSections)
                section.UpdateFont();
        }

        private void ParamPanel_LayoutCompleted(object sender, EventArgs e)
        {
            // Converts the scroll area width to unscaled units, rounding to nearest, then removes
            // the group indent on both sides. For example, 300 px at DpiK 1.5 gives 200 and, with
            // an indent of 10, a width of 180.
            int w = (int)(_paramPanel.GetScrollPanelWidth() / DxConst.DpiK + 0.5f);
            w -= _paramPanel.GroupIndent * 2;
            // Widths are pushed to sections and the apply button only when the value actually
            // changes, so repeated layout passes do no extra work.
            if (_lastSectionWidth != w)
            {
                _lastSectionWidth = w;
                foreach (BaseParamSection section in _paramSections)
                    section.UpdateWidth(w);
                _applyButton.Width = w;
            }
        }

        private void ClearParameters()
        {
            // Setting the cached width back to 0 makes the next layout pass push a width to the
            // newly built sections, even if it matches the old one.
            _lastSectionWidth = 0;
            _paramSections.Clear();
            _paramPanel.Items.Clear(true);
            _header = null;
            _applyButton = null;
        }

        private void InitParameters()
        {
            // Rebuilds the panel from scratch each time, so earlier sections and the apply button
            // are dropped before new ones are made.
            ClearParameters();

            InputComponentCollection items = _paramPanel.Items;

            _header = new InputGroupHeader();
            _header.BackColor = this.ParamHeaderBackColor;
            _header.ForeColor = this.ParamHeaderForeColor;
            _header.Padding = new Padding(0, 0, 0, 4);
            _header.Text = this.ParameterStrings.ParametersHeader;

            items.Add(_header);

            foreach (var p in _docSource.Parameters)
            {
                // Hidden parameters get no section and no Index, so they take no part in
                // validation matching.
                if (p.Hidden)
                    continue;

                BaseParamSection section = null;

                // Order of choice: a multi-value parameter with allowed values gets a check list,
                // any other multi-value one a free list, a single value with allowed values a
                // combo, and anything else a section for its data type.
                if (p.MultiValue)
                {
                    if (p.AllowedValues != null)
                        section = new CheckListParamSection();
                    else
                        section = new MultiValueParamSection();
                }
                else if (p.AllowedValues != null)
                {
                    section = new ComboParamSection();
                }
                else switch (p.DataType)
                {
                        case ParameterType.Boolean: section = new BooleanParamSection(); break;
                        case ParameterType.DateTime: section = new DateTimeParamSection(); break;
                        case ParameterType.Date: section = new DateParamSection(); break;
                        case ParameterType.Time: section = new TimeParamSection(); break;
                        case ParameterType.Integer: section = new IntegerParamSection(); break;
                        case ParameterType.Float: section = new FloatParamSection(); break;
                        case ParameterType.String: section = new StringParamSection(); break;
                }

                // A data type with no case leaves section null, so that parameter is skipped
                // without error.
                if (section != null)
                {
                    section.Parameter = p;
                    section.FlexViewerPane = this;
                    // Index is the section's position in _paramSections, and UpdateParameters
                    // compares it to match errors to a single section.
                    section.Index = _paramSections.Count;
                    _paramSections.Add(section);
                    section.CreateElements(items);
                    // Section elements must exist before the current parameter value is copied
                    // into them.
                    section.CopyValueToSection();
                }
            }

            if (_paramSections.Count > 0)
            {
                // Only the last section keeps its separator visible at all times, which marks off
                // the list from the apply button below it.
                _paramSections[_paramSections.Count - 1].SeparatorAlwaysVisible = true;
            }

            _applyButton = new InputButton();
            _applyButton.Text = this.ParameterStrings.ApplyParameters;
            _applyButton.Padding = new Padding(0, 4, 0, 8);
            _applyButton.Click += delegate (object sender, EventArgs e) {
                // The button runs the full check-and-regenerate path and does not act on a single
                // section.
                ApplyParameters();
            };

            items.Add(_applyButton);
        }

        /// <summary>
        /// A null section checks every section and focuses the first one in error. A given section
        /// only has document-side errors for that same section shown. Returns false when any error
        /// exists. Any exception is swallowed, re-enables the panel and counts as an error.
        /// </summary>
        internal bool UpdateParameters(BaseParamSection section)
        {
            bool ok = true,
                isError = false;

            try
            {
                // For a single section only its own IsError flag counts; CheckValue is not re-run
                // for it here.
                if (section != null)
                    isError = section.IsError;
                else
                {
                    foreach (BaseParamSection sec in _paramSections)
                    {
                        // Every section is checked, not just up to the first failure, so each one
                        // can show its own state. Only the first section in error takes focus.
                        if (!sec.CheckValue())
                            ok = false;
                        if (sec.IsError && !isError)
                        {
                            isError = true;
                            sec.Focus();
                        }
                    }
                }

                if (ok)
                {
                    var p = _paramPanel;

                    InputComponent focusedComponent = p.FocusedComponent;

                    // The panel is disabled while the document source validates and enabled again
                    // afterwards. The component that had focus before is then given focus again.
                    p.Enabled = false;

                    var list = _docSource.ValidateParameters();

                    p.Enabled = true;

                    if (focusedComponent != null)
                        focusedComponent.Focus();

                    // Errors from the document source are matched to sections by parameter. An
                    // error whose parameter has no section is ignored when showing messages, but
                    // it still makes the result false.
                    if (list != null && list.Count > 0)
                    {
                        foreach (var err in list)
                        {
                            BaseParamSection bad = null;
                            foreach (var ps in _paramSections)
                            {
                                if (ps.Parameter == err.Parameter)
                                {
                                    bad = ps;
                                    break;
                                }
                            }
                            if (bad != null)
                            {
                                // In the check-all case each matched section shows its message
                                // unless it already shows an error, and the first one takes focus
                                // if no section had an error yet.
                                if (section == null)
                                {
                                    if (!bad.IsError)
                                        bad.ShowErrMessage(err.ErrorMessage);
                                    if (!isError)
                                    {
                                        isError = true;
                                        bad.Focus();
                                    }
                                }
                                else if (bad.Index == section.Index)
                                {
                                    if (!bad.IsError)
                                        bad.ShowErrMessage(err.ErrorMessage);
                                    break;
                                }
                            }
                        }
                        // Any returned error counts as a failure, even one that belongs to another
                        // section.
                        isError = true;
                    }

                    // After validation the document source values are copied back into all
                    // sections, with panel updates grouped into one batch.
                    p.BeginUpdate();

                    foreach (var sec in _paramSections)
                        sec.CopyValueToSection();

                    p.EndUpdate();
                }
            }
            catch
            {
                // The panel may still be disabled if validation threw, so it is enabled here
                // before the failure is reported.
                _paramPanel.Enabled = true;
                isError = true;
            }

            return !isError;
        }

        private void ApplyParameters()
        {
            // Nothing runs while the document source is busy. Generation starts only when every
            // check passes, and then focus goes back to the viewer.
            if (!_docSource.IsBusy && UpdateParameters(null))
            {
                DoGenerate();
                this.Focus();
            }
        }


        #endregion

        #region Printing

        /// <summary>
        /// Gets/sets the print job name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PrintJobName
        { get { return _printJobName; } set { _printJobName = value; } }

        /// <summary>
        /// Gets/sets the page settings for the document.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageSettings PageSettings
        {
            get
            {
                // With no pages the printer's default page settings are returned, without looking
                // at the document.
                if (!_hasPages)
                    return _printerSettings.DefaultPageSettings;

                C1PageSettings cps = _docSource.PageSettings;
                PageSettings ps = cps.ToPageSettings(_printerSettings);
                // A custom paper size is swapped for a printer paper size of the same dimensions,
                // so the printer sees a standard size it knows.
                if (ps.PaperSize.Kind == PaperKind.Custom)
                {
                    PaperSize cpsize = ps.PaperSize;
                    Size csize = new Size(cpsize.Width, cpsize.Height);
                    bool found = false;
                    foreach (PaperSize p in _printerSettings.PaperSizes)
                    {
                        if (Document.Utils.SamePaperSizes((C1.Win.Interop.Size)new SizeF(p.Width, p.Height), (C1.Win.Interop.Size)csize))
                        {
                            ps.PaperSize = p;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        double width = cps.Width.Value,
                            height = cps.Height.Value;
                        bool landscape = cps.Landscape;
                        // If no match exists and the orientation flag disagrees with the
                        // dimensions, both are made consistent. For example, 11 x 8.5 marked
                        // portrait becomes landscape, and the paper width and height are swapped.
                        if (landscape ? width < height : width > height)
                        {
                            ps.Landscape = !landscape;
                            int w = ps.PaperSize.Width;
                            ps.PaperSize.Width = ps.PaperSize.Height;
                            ps.PaperSize.Height = w;
                        }
                    }
                }
                return ps;
            }
            set
            {
                // The value is ignored while there are no pages or generation is running. A change
                // is copied into the document source settings and then triggers a full
                // regeneration.
                if (!HasPages || Generating) return;

                C1PageSettings cps = _docSource.PageSettings;
                cps.AssignFrom(value);
                _docSource.PageSettings = cps;

                OnPropertyChanged("PageSettings");
                DoGenerate();
            }
        }

        /// <summary>
        /// Opens the Page Setup dialog.
        /// </summary>
        /// <returns><b>true</b> if the user clicked OK, <b>false</b> otherwise.</returns>
        public bool PageSetup()
        {
            // The page setup dialog starts from the current PageSettings. On OK the result goes
            // through the setter, which regenerates the document.
            if (!_hasPages || !Paginated || Generating) return false;

            bool ret = false;
            using (PrintDocument pd = Util.MakePageSettingsPrintDocument(this.PageSettings, _printerSettings))
            using (PageSetupDialog dlg = new PageSetupDialog())
            {
                dlg.Document = pd;

                if (Util.ShowPageSetupDialog(dlg, FindForm()) == DialogResult.OK)
                {
                    this.PageSettings = pd.DefaultPageSettings;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Opens the Print dialog and prints the document.
        /// </summary>
        /// <returns><b>true</b> if the document is sent to the printer, <b>false</b> otherwise.</returns>
        public bool Print()
        {
            // Nothing happens without pages, with a document that is not paginated, or during
            // generation.
            if (!_hasPages || !Paginated || Generating) return false;

            // The range fields are written onto the shared _printerSettings object, so the dialog
            // opens with all pages 1 to _pageCount selected.
            var ps = _printerSettings;
            ps.MinimumPage = 1;
            ps.MaximumPage = _pageCount;
            ps.FromPage = ps.MinimumPage;
            ps.ToPage = ps.MaximumPage;
            ps.PrintRange = PrintRange.AllPages;
            // The range defaults to the current page. For example, a _pageIndex of 2 gives a range
            // of 3 to 3, which is kept when the user picks Current Page.
            int from = _pageIndex + 1,
                to = from;

            using (var pd = new PrintDocument())
            using (var dlg = new PrintDialog())
            {
                pd.PrinterSettings = ps;
                pd.DefaultPageSettings = PageSettings;
                dlg.AllowSomePages = true;
                dlg.AllowPrintToFile = false;
                dlg.AllowCurrentPage = true;
                dlg.UseEXDialog = true;
                dlg.Document = pd;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
                ps = pd.PrinterSettings;
            }

            var r = ps.PrintRange;
            // All Pages covers every page, Current Page keeps the default, and any other choice
            // uses the From and To pages from the dialog.
            if (r == PrintRange.AllPages)
            {
                from = 1;
                to = _pageCount;
            }
            else if (r != PrintRange.CurrentPage)
            {
                from = ps.FromPage;
                to = ps.ToPage;
            }
            // The range is clamped to valid pages. For example, pages 5 to 99 on a 10-page
            // document become 5 to 10.
            if (from < 1) from = 1;
            if (to > _pageCount) to = _pageCount;

            // A range that starts after the last page, such as 12 to 10 after clamping, prints
            // nothing and returns false.
            if (from > to) return false;

            // Scaling, turn-over and image-scale choices come from the document source defaults.
            // Only the range, job name and printer settings come from the dialog.
            var opt = new C1PrintOptions()
            {
                OutputRange = new OutputRange(from, to),
                PrintJobName = GetPrintJobName(),
                IsTurnOver = _docSource.DefaultPrintOptions.IsTurnOver,
                PageScaling = _docSource.DefaultPrintOptions.PageScaling,
                ImagesScaleFactor = _docSource.DefaultPrintOptions.ImagesScaleFactor,
                PrinterSettings = ps
            };

            C1PrintManager pm;
            // SSRS documents are printed through metafiles, and all other documents through the
            // Direct2D print manager.
            if (SsrsMode)
            {
                pm = new C1.Win.Document.C1MetafilePrintManager()
                {
                    DocumentSource = _docSource,
                    Options = opt
                };
            }
            else
            {
                pm = new C1DXPrintManager()
                {
                    DocumentSource = _docSource,
                    Options = opt
                };
            }

            bool ok = true;

            // _printing is set during the print call. Any exception is passed to OnOperationError
            // rather than thrown, and makes the result false.
            _printing = true;

            try
            {
                pm.Print();
            }
            catch (Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
                ok = false;
            }

            _printing = false;

            return ok;
        }

        /// <summary>
        /// Determines the print job name.
        /// <para>The value is the print job name of
        /// <see cref="SelbeVexPane.PrintJobName"/> if it set.</para>
        /// <para>Otherwise, it formats the value of
        /// <see cref="C1.Win.Document.C1DocumentSource.DocumentName"/>
        /// (or a default name) with the print job name format.</para>
        /// </summary>
        /// <returns>Print job name.</returns>
        string GetPrintJobName()
        {
            string s = _printJobName;
            // An explicit job name is used as it is; only when it is null or empty is the document
            // name (or a fixed fallback) put into the localized format.
            if (string.IsNullOrEmpty(s))
            {
                s = _docSource.DocumentName;
                if (string.IsNullOrEmpty(s))
                    s = "SelbeVex";
                s = string.Format(MiscStrings.PrintJobNameFmt, s);
            }
            return s;
        }

        /// <summary>
        /// Export the document to a Xps or OXps document.
        /// </summary>
        /// <param name="filePath">The path of Xps document.</param>
        /// <returns><b>true</b> if exported successfully, <b>false</b> otherwise.</returns>
        public bool ExportToXps(string filePath)
        {
            // FileMode.Create creates the file or empties an existing one. The stream is disposed
            // whatever the export result is.
            FileStream s = new System.IO.FileStream(filePath, FileMode.Create);
            s.Seek(0, SeekOrigin.Begin);
            bool ret = false;
            try
            {
                ret = ExportToXps(s) != FlexViewerXpsType.Unknown;
            }
            finally
            {
                s.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Export the document to a Xps or OXps stream.
        /// </summary>
        /// <param name="stream">The output stream for Xps or OXps document.
        /// This stream must support <see cref="System.IO.Stream.Seek"/> methods and <see cref="System.IO.Stream.Position"/> property.</param>
        /// <returns><see cref="C1.Win.FlexViewer.FlexViewerXpsType.Unknown"/> if failed, otherwise the output type.</returns>
        public FlexViewerXpsType ExportToXps(Stream stream)
        {
            // SSRS documents cannot be exported this way. They give Unknown just as the no-page
            // and generating cases do.
            if (!_hasPages || !Paginated || Generating || SsrsMode)
                return FlexViewerXpsType.Unknown;

            var host = this as IDxHostControl;

            // Export needs Direct2D 1.1. When it is missing a warning is shown only if the control
            // is not disposed, and the method returns Unknown.
            if (!SupportsD2D)
            {
                if (!IsDisposed)
                    MessageBox.Show(Strings.Misc.XpsExportRequiresDirect2D11,
                        MiscStrings.ErrorMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return FlexViewerXpsType.Unknown;
            }

            // A lost device is discarded first so the next check recreates device resources before
            // drawing.
            if (host.DeviceLost)
                DiscardDeviceResources();

            if (_graphics == null)
            {
                CreateDeviceResources();
            }

            // InitializePrintJob reads this field in XPS mode, so the proxy must be created before
            // that call; the finally block below releases it.
            _streamProxy = new DX.Storage.ComStreamProxy(stream);

            bool ret = false;
            try
            {
                if (InitializePrintJob(host, true))
                {
                    var rt = D2D.DeviceContext.Create(host.D2DDevice, D2D.DeviceContextOptions.None);

                    // Each page is recorded into its own command list with a page size taken from
                    // InitializePrintJob. A failed EndDraw marks the device lost and stops the
                    // loop with ret false.
                    for (int i = 0; i < _pageCount; i++)
                    {
                        var pc = D2D.CommandList.Create(rt);
                        rt.SetTarget(pc);
                        rt.BeginDraw();
                        DrawContent(rt, i);
                        ret = false;
                        if (rt.EndDraw(true))
                        {
                            pc.Close();
                            _printControl.AddPage(pc, new DX.Size2F(_pageWidth, _pageHeight));
                            ret = true;
                        }
                        pc.Dispose();
                        if (!ret)
                        {
                            host.DeviceLost = true;
                            break;
                        }
                    }

                    rt.Dispose();

                    // FinalizePrintJob closes the job only when every page succeeded, and may set
                    // ret to false if closing throws. With zero pages ret stays false, so the job
                    // is released without being closed.
                    FinalizePrintJob(ref ret);
                }
            }
            finally
            {
                DX.DXUtil.Dispose(ref _streamProxy);
            }

            if (!ret) return FlexViewerXpsType.Unknown;

            // Success returns the type detected in InitializePrintJob. This can still be Unknown
            // if the package type was not recognized.
            return _outputXpsType;
        }

        /// <summary>
        /// Works like Print but offers no Current Page choice and sends no range or scaling
        /// options, so the metafile print manager gets only the job name and printer settings.
        /// </summary>
        bool PrintSsrs()
        {
            var ps = _printerSettings;
            ps.MinimumPage = 1;
            ps.MaximumPage = _pageCount;
            ps.FromPage = ps.MinimumPage;
            ps.ToPage = ps.MaximumPage;
            ps.PrintRange = PrintRange.AllPages;

            using (var pd = new PrintDocument())
            using (var dlg = new PrintDialog())
            {
                pd.PrinterSettings = ps;
                pd.DefaultPageSettings = PageSettings;
                dlg.AllowSomePages = true;
                dlg.AllowPrintToFile = false;
                dlg.UseEXDialog = true;
                dlg.Document = pd;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
            }

            var opt = new C1PrintOptions()
            {
                PrintJobName = GetPrintJobName(),
                PrinterSettings = ps
            };

            var pm = new C1.Win.Document.C1MetafilePrintManager()
            {
                DocumentSource = _docSource,
                Options = opt
            };

            bool ok = true;
            try
            {
                pm.Print();
            }
            catch (Exception ex)
            {
                OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Prepares a Direct2D print job and sets _pageWidth, _pageHeight, _jobPrintTicketStream,
        /// _documentTarget and _printControl. On success these belong to the caller until
        /// FinalizePrintJob; on any failure path the ones already created are released and false is
        /// returned.
        /// </summary>
        bool InitializePrintJob(IDxHostControl host, bool xpsMode)
        {
            var ps = _printerSettings;
            PageSettings pgs;

            if (xpsMode)
            {
                string pn = "Microsoft XPS Document Writer";
                var pss = PrinterSettings.InstalledPrinters;
                bool found = false;
                // The preferred printer name is used if it is installed. Otherwise any printer
                // whose name contains XPS, in any case, is taken.
                for (int i = 0; i < pss.Count; i++)
                {
                    if (pss[i] == pn)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    for (int i = 0; i < pss.Count; i++)
                    {
                        if (pss[i].ToUpper().Contains("XPS"))
                        {
                            // The first XPS match is always taken. A later match replaces it only
                            // while the chosen name lacks the word tested here, so a name with
                            // that word sticks; otherwise the last match wins. With no match, the
                            // preferred name is kept.
                            if (!found || !pn.Contains("Microsoft"))
                                pn = pss[i];
                            found = true;
                        }
                    }
                }

                ps.PrinterName = pn;

                pgs = PageSettings;
            }
            else
            {
                ps.MinimumPage = 1;
                ps.MaximumPage = _pageCount;
                ps.FromPage = ps.MinimumPage;
                ps.ToPage = ps.MaximumPage;
                ps.PrintRange = PrintRange.AllPages;

                pgs = null;
                // Outside XPS mode the printer and page settings come from a print dialog;
                // cancelling returns false before any job object is created.
                using (var pd = new PrintDocument())
                using (var dlg = new PrintDialog())
                {
                    pd.PrinterSettings = ps;
                    pd.DefaultPageSettings = PageSettings;
                    dlg.AllowSomePages = true;
                    dlg.AllowPrintToFile = false;
                    dlg.AllowCurrentPage = true;
                    dlg.UseEXDialog = true;
                    dlg.Document = pd;
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return false;
                    ps = pd.PrinterSettings;
                    pgs = pd.DefaultPageSettings;
                }
            }

            // GetHdevmode returns a new global memory handle for the DEVMODE, which this method
            // must free.
            IntPtr hDM = ps.GetHdevmode();

            PaperSize pp = pgs.PaperSize;
            // A custom size is swapped for a printer size with the same dimensions. The change is
            // written into the DEVMODE so the print ticket made below carries that size.
            if (pp.Kind == PaperKind.Custom)
            {
                Size csize = new Size(pp.Width, pp.Height);
                foreach (PaperSize p in ps.PaperSizes)
                {
                    if (Document.Utils.SamePaperSizes((C1.Win.Interop.Size)new SizeF(p.Width, p.Height), (C1.Win.Interop.Size)csize))
                    {
                        pp = p;
                        pgs.PaperSize = p;
                        pgs.CopyToHdevmode(hDM);
                        ps.SetHdevmode(hDM);
                        break;
                    }
                }
            }

            // Convert all coordinates to 96dpi
            _pageWidth = pp.Width * 96.0f / 100.0f;
            // PaperSize is in hundredths of an inch, so scaling by 96/100 gives 96-dpi units. For
            // example, 850 x 1100 becomes 816 x 1056, and landscape swaps the two values.
            _pageHeight = pp.Height * 96.0f / 100.0f;
            if (pgs.Landscape)
            {
                float t = _pageWidth;
                _pageWidth = _pageHeight;
                _pageHeight = t;
            }

            // Print Ticket stream
            IntPtr ptrDM = W32.GlobalLock(hDM);
            W32.DEVMODE dm = (W32.DEVMODE)Marshal.PtrToStructure(ptrDM, typeof(W32.DEVMODE));
            // The ticket is built from the public DEVMODE fields plus the driver's private bytes
            // that follow them, so the length is dmSize + dmDriverExtra. The handle is unlocked
            // and freed once the ticket exists.
            _jobPrintTicketStream = CreatePrintTicketFromDevMode(ps.PrinterName, ptrDM, (dm.dmSize + dm.dmDriverExtra));
            W32.GlobalUnlock(hDM);
            W32.GlobalFree(hDM);

            var ptfac = TPDPTF.Create();

            IntPtr pStream = IntPtr.Zero;
            // Only XPS mode passes the wrapped output stream to the package target; printing
            // passes a null pointer.
            if (xpsMode)
            {
                pStream = PADI.ToIntPtr(_streamProxy);
            }
            _documentTarget = ptfac.CreateDocumentPackageTargetForPrintJob(ps.PrinterName,
                    GetPrintJobName(),
                    pStream,
                    _jobPrintTicketStream);
            ptfac.Dispose();

            if (_documentTarget == null)
            {
                _jobPrintTicketStream.Dispose();
                _jobPrintTicketStream = null;
                return false;
            }

            // The output type is detected only while it is still Unknown, so the first type found
            // is kept for later exports.
            if (xpsMode && _outputXpsType == FlexViewerXpsType.Unknown)
            {
                var packageTypes = _documentTarget.GetPackageTargetTypes();
                if (packageTypes.Length > 0)
                {
                    if (packageTypes[0] == _oxpsGuid)
                        _outputXpsType = FlexViewerXpsType.OpenXps;
                    else if (packageTypes[0] == _xpsGuid)
                        _outputXpsType = FlexViewerXpsType.Xps;
                }
            }

            // When the first flag bit is set and the print quality is positive, that quality is
            // the raster DPI. When the second bit is set, the Y resolution is used. Otherwise 150
            // stays.
            int iDpi = 150; // Default setting.

            // Retrieve printer resolution
            if ((dm.dmFields & 1024) != 0 && dm.dmPrintQuality > 0)
                iDpi = dm.dmPrintQuality;
            else if ((dm.dmFields & 8192) != 0)
                iDpi = dm.dmYResolution;

            var dp = new D2D.PrintControlProperties()
            {
                FontSubset = D2D.PrintFontSubsetMode.Default,
                RasterDPI = (float)iDpi,
                ColorSpace = D2D.ColorSpace.SRGB
            };

            _printControl = D2D.PrintControl.Create(host.D2DDevice, (DX.WIC.ImagingFactory)host.WICFactory, _documentTarget.NativePointer, dp);
            if (_printControl == null)
            {
                _documentTarget.Dispose();
                _documentTarget = null;
                _jobPrintTicketStream.Dispose();
                _jobPrintTicketStream = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scales one document page to fit the print page without changing its aspect ratio, and
        /// centres it on the axis that has space left. For an 816 x 1056 target and 794 x 1123
        /// content, the width fits to 746.6, the scale is 1056/1123 = 0.9403, and the x offset is
        /// (816 - 746.6) / (0.9403 * 2) = 36.9 content units.
        /// </summary>
        void DrawContent(D2D.DeviceContext rt, int pageIndex)
        {
            var page = _docSource.GetPage(pageIndex);

            var mu = page.Document.MeasurementUnits;
            float pageCWidth = (float)Document.Unit.Convert(page.FullWidth, mu, UnitTypeEnum.Dip),
                pageCHeight = (float)Document.Unit.Convert(page.FullHeight, mu, UnitTypeEnum.Dip),
                pageWidth = _pageWidth,
                pageHeight = _pageHeight,
                pageRatio = pageCWidth / pageCHeight,
                rTX = 0.0f, rTY = 0.0f;

            // After this branch pageRatio holds the scale factor, not the aspect ratio. The offset
            // is divided by that scale because it is applied before the transform.
            if (pageWidth / pageHeight > pageRatio)
            {
                pageWidth = pageRatio * pageHeight;
                pageRatio = _pageHeight / pageCHeight;
                rTX = (_pageWidth - pageWidth) / ((float)pageRatio * 2.0f);
            }
            else
            {
                pageHeight = pageWidth / pageRatio;
                pageRatio = _pageWidth / pageCWidth;
                rTY = (_pageHeight - pageHeight) / ((float)pageRatio * 2.0f);
            }

            rt.Transform = DX.Matrix3x2.Scale(pageRatio);

            // Printing flags are set on the pane and on the graphics only while drawing, so page
            // drawing can tell printed output from screen output.
            _printing = true;
            _graphics.Printing = true;
            _graphics.InitContext(rt);

            page.Draw(_graphics, new C1.Win.Interop.Point(rTX, rTY), null, this, DrawAttrs.Default);

            _graphics.CleanUpContext();
            _graphics.Printing = false;
            _printing = false;

            // The transform is reset so the next page's command list does not start with this
            // page's scale.
            rt.Transform = DX.Matrix3x2.Identity;
        }

        void FinalizePrintJob(ref bool closePrintJob)
        {
            // Only a job with every page added is closed. A failure while closing is reported
            // through OnOperationError and sent back to the caller through the ref flag.
            if (closePrintJob)
            {
                try
                {
                    _printControl.Close();
                }
                catch (Exception ex)
                {
                    OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Print));
                    closePrintJob = false;
                }
            }

            // The print control, ticket stream and document target are always released and set to
            // null, so a new job can be started later.
            _printControl.Dispose();
            _printControl = null;
            _jobPrintTicketStream.Dispose();
            _jobPrintTicketStream = null;
            _documentTarget.Dispose();
            _documentTarget = null;
        }
        #endregion

        #region ThemeChanged
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            _paramPanel.ThemeChanged(theme);
            // The scrollbar style is fetched from the host style set, and a new default style is
            // created if none is registered yet.
            var scrollbarStyle = (DxScrollBar.Style)((IDxHostControl)this).StyleSet.GetStyle("DxScrollBar", () => new DxScrollBar.Style());
            // A null theme puts the pane and scrollbar back to their default look; any other theme
            // is applied through a proxy to both.
            if (theme == null)
            {
                ResetThemeProperties();
                scrollbarStyle.ResetThemeProperties();
            }
            else
            {
                var proxy = new C1ThemeProxy(theme);
                UpdateThemeProperties(proxy);
                scrollbarStyle.UpdateThemeProperties(proxy);
            }
        }

        private void ResetThemeProperties()
        {
            // All resets happen inside one style update so the changes are applied together.
            // EndUpdate sits in finally so the style is not left in update mode if a reset throws.
            _style.BeginUpdate();

            try
            {
                // Setting these fonts to null drops any theme font so the default is used.
                this.LoadingPageFont = null;
                this.ThumbPageNumFont = null;
                this.OutlineFont = null;

                this.ResetBackColor();
                this.ResetSplitterColor();
                this.ResetPageAreaBackColor();
                this.ResetPageFillColor();
                this.ResetLoadingPageForeColor();
                this.ResetFindMatchHighlightColor();
                this.ResetActiveFindMatchHighlightColor();
                this.ResetSelectionHighlightColor();
                this.ResetTouchGripBackColor();
                this.ResetTouchGripBorderColor();

                this.ResetOutlineAreaBackColor();
                this.ResetOutlineLineColor();
                this.ResetOutlineBackColorNormal();
                this.ResetOutlineBackColorHot();
                this.ResetOutlineBackColorHotSelected();
                this.ResetOutlineBackColorSelected();
                this.ResetOutlineForeColorNormal();
                this.ResetOutlineForeColorHot();
                this.ResetOutlineForeColorHotSelected();
                this.ResetOutlineForeColorSelected();

                this.ResetOutlineButtonForeColorNormal();
                this.ResetOutlineButtonBackColorNormal();
                this.ResetOutlineButtonBorderColorNormal();
                this.ResetOutlineButtonForeColorHot();
                this.ResetOutlineButtonBackColorHot();
                this.ResetOutlineButtonBorderColorHot();
                this.ResetOutlineButtonForeColorPressed();
                this.ResetOutlineButtonBackColorPressed();
                this.ResetOutlineButtonBorderColorPressed();

                this.ResetParamHeaderBackColor();
                this.ResetParamHeaderForeColor();
                this.ResetParamErrorForeColor();

                this.ResetThumbAreaBackColor();
                this.ResetThumbBackColorHot();
                this.ResetThumbBackColorSelected();
                this.ResetThumbBackColorPressed();
                this.ResetThumbPageNumBackColor();
                this.ResetThumbPageNumForeColor();
                this.ResetThumbPageAreaBackColor();
            }
            finally
            {
                _style.EndUpdate();
            }
        }
        #endregion
    }
}
