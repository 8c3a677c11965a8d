/*
 * Members for linking a ribbon to an IC1RibbonForm. AttachToRibbonForm takes the form's caption
 * state, window state, border, icon, caption text and caption-button visibility and enablement in
 * one call. The Update, Set and On methods carry later changes of those same values, and
 * DetachFromRibbonForm ends the link. The read-only members report caption and button bounds,
 * title bar height and behaviour flags for the form side to query.
 */
namespace C1.Win.C1Ribbon
{
    using System.Drawing;
    using System.Windows.Forms;

    internal interface IC1Ribbon
    {
        /// <summary>
        /// The seven trailing flags match UpdateButtonState's parameters, in the same order.
        /// </summary>
        void AttachToRibbonForm(IC1RibbonForm form, bool captionActive, FormWindowState state, FormBorderStyle border, Image windowIcon, string windowCaption, bool helpVisible, bool minimizeVisible, bool minimizeEnabled, bool maximizeVisible, bool maximizeEnabled, bool closeVisible, bool closeEnabled);
        void DetachFromRibbonForm();
        void Invalidate();
        void OnChildWindowMaximized(Form childForm);
        void OnChildWindowRestored();
        void OnFormStateChanged(FormWindowState state, FormBorderStyle border, bool captionActive);
        void SetChildFormCaption(string childFormCaption);
        void SetRibbonStyle(RibbonStyle rs);
        void SetWindowCaption(string windowCaption);
        void SetWindowIcon(Image windowIcon);
        void UpdateButtonState(bool helpVisible, bool minimizeVisible, bool minimizeEnabled, bool maximizeVisible, bool maximizeEnabled, bool closeVisible, bool closeEnabled);
        void UpdateCaptionActive(bool captionActive);
        void UpdateVisualStyle(VisualStyle visualStyle);
        void UpdateWindowsStyle();

        // Properties
        bool CaptureF10Key { get; }
        Rectangle CaptionBounds { get; }
        Rectangle CloseButtonBounds { get; }
        bool Enabled { get; }
        bool InMdiActivate { get; set; }
        /// <summary>
        /// A method placed among the properties; it tests one point, given as x and y, against the
        /// tab area.
        /// </summary>
        bool InTabFreeArea(int x, int y);
        Rectangle MaximizeButtonBounds { get; }
        Rectangle MinimizeButtonBounds { get; }
        bool Minimized { get; }
        bool ShowItemsInFormCaption { get; }
        bool SupportsKeyTips { get; }
        int TitleBarHeight { get; }
        bool Visible { get; }
        bool Win7Look { get; }

        void UpdateHiddenMode(int width, int height);
    }
}
