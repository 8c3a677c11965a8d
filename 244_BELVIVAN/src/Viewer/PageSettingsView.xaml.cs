/*
 * Page for editing the document's orientation, paper size and four margins, then applying them by
 * reflowing the pane. Update copies the current document page settings, converted to pixels, into
 * a PageSettings working copy. On its first call it builds the six setting editors; on later calls
 * it reloads their values. ApplyParameters writes the working copy back to the document source and
 * reflows, but only when the source is idle and the copy reports no errors. Viewer must be set
 * before Update, and Update must run before UpdateInputFieldWidth or ApplyParameters, since those
 * use the editors and the copy it creates.
 */
using BELVIVAN.Core;
using BELVIVAN.Document;
using System;
using System.Collections.Generic;
using System.Text;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Represents a page view for display settings.
    /// </summary>
    public partial class PageSettingsView : Page
    {
        private FlexViewer _fv;
        private List<BaseSetting> _sets;
        /// <summary>
        /// Working copy shared with the editors through the PageSettings property; it is created
        /// once and refreshed by each Update.
        /// </summary>
        private PageSettings _pss;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageSettingsView"/> class.
        /// </summary>
        public PageSettingsView()
        {
            InitializeComponent();
        }

        internal PageSettings PageSettings
        {
            get { return _pss; }
        }

        internal FlexViewer Viewer
        {
            get { return _fv; }
            set
            {
                _fv = value;
                FlowDirection = value.FlowDirection;

                setParamsButton.Click += (s, e) => { ApplyParameters(); };
                closeButton.Click += (s, e) => { _fv.HideToolFrame(); };
            }
        }

        internal void Update(C1DocumentSource docSource)
        {
            if (_pss == null)
            {
                _pss = new PageSettings();
            }

            var ps = _fv.Pane.DocumentSourceInternal.PageSettings;
            // All lengths become pixels, matching ApplyParameters, which rebuilds each Unit in
            // pixels.
            _pss.SetDefaultSize(ps.Landscape, ps.Width.Convert(UnitTypeEnum.Pixel), ps.Height.Convert(UnitTypeEnum.Pixel));            
            _pss.LeftMargin = ps.LeftMargin.Convert(UnitTypeEnum.Pixel);
            _pss.TopMargin = ps.TopMargin.Convert(UnitTypeEnum.Pixel);
            _pss.RightMargin = ps.RightMargin.Convert(UnitTypeEnum.Pixel);
            _pss.BottomMargin = ps.BottomMargin.Convert(UnitTypeEnum.Pixel);

            // On later calls the existing editors keep their place in the stack and only reload
            // values.
            if (_sets != null)
            {
                foreach (var set in _sets) set.InitValue(_pss);
            }
            else
            {
                _sets = new List<BaseSetting>(6);
                // Each editor gets a distinct power-of-two number along with its prompt; the order
                // of Add fixes the order shown in settingsStack.
                _sets.Add(new OrientationSetting(this, 1, BELVIVAN.Viewer.Resources.Resources.OrientationPrompt));
                _sets.Add(new PaperSizeSetting(this, 2, BELVIVAN.Viewer.Resources.Resources.PaperSizePrompt));
                _sets.Add(new SpacingSetting(this, 4, BELVIVAN.Viewer.Resources.Resources.TopMarginPrompt));
                _sets.Add(new SpacingSetting(this, 8, BELVIVAN.Viewer.Resources.Resources.BottomMarginPrompt));
                _sets.Add(new SpacingSetting(this, 16, BELVIVAN.Viewer.Resources.Resources.LeftMarginPrompt));
                _sets.Add(new SpacingSetting(this, 32, BELVIVAN.Viewer.Resources.Resources.RightMarginPrompt));
                foreach (var set in _sets)
                {
                    settingsStack.Children.Add(set.Container);
                    set.InitValue(_pss);
                }
                // The apply button takes the viewer's input field width, as UpdateInputFieldWidth
                // does later.
                setParamsButton.Width = _fv.InputFieldWidth;
            }
        }

        internal void UpdateInputFieldWidth(double value)
        {
            // Needs an earlier Update, since _sets is null until then.
            foreach (var set in _sets)
            {
                set.OnUpdateInputFieldWidth(value);
            }
            setParamsButton.Width = value;
        }

        internal void ApplyParameters()
        {
            var pane = _fv.Pane;
            var ds = pane.DocumentSourceInternal;
            // A busy source, or any error bit set in the working copy, makes this do nothing, with
            // no message.
            if (ds.IsBusy == false)
            {
                if (_pss.ErrBits == 0)
                {
                    var ps = ds.PageSettings;
                    ps.Landscape = _pss.IsLandscape;
                    // An Unknown media size leaves the document's paper size unchanged.
                    if (_pss.MediaSize != PageMediaSizeName.Unknown) ps.PaperSize = _pss.MediaSize;
                    ps.LeftMargin = new Unit(_pss.LeftMargin, UnitTypeEnum.Pixel);
                    ps.TopMargin = new Unit(_pss.TopMargin, UnitTypeEnum.Pixel);
                    ps.RightMargin = new Unit(_pss.RightMargin, UnitTypeEnum.Pixel);
                    ps.BottomMargin = new Unit(_pss.BottomMargin, UnitTypeEnum.Pixel);
                    // The settings object is assigned back through the property setter before
                    // Reflow lays the pages out again.
                    ds.PageSettings = ps;
                    pane.Reflow();
                }
            }
        }
    }
}
