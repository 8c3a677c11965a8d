/*
 * Members a form exposes to a ribbon: clicks for its own and MDI child caption buttons, notices
 * before and after the ribbon hides or shows, window-button painting at an offset, and facts about
 * glass, borders and layout.
 */
namespace C1.Win.C1Ribbon
{
    using System.Drawing;

    internal interface IC1RibbonForm
    {
        void AfterRibbonHide();
        void BeforeRibbonHide();
        void ClickChildClose();
        void ClickChildMinimize();
        void ClickChildRestore();
        void ClickClose();
        void ClickHelp();
        void ClickMaximize();
        void ClickMinimize();
        void InvalidateForm();
        void AfterRibbonShow();
        void RenderWindowButtons(Graphics g, int xOffset, int yOffset);
        void SetInPopupShowing(bool value);

        // Properties
        int GlassButtonAreaWidth { get; }
        int GlassCaptionHeight { get; }
        bool HasBorder { get; }
        bool HasGlassEffect { get; }
        bool HasGlowBorder { get; }
        bool IsMdiChild { get; }
        bool Rtl { get; }
    }
}
