using System.ComponentModel;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// The options of the preview pane that bring back the behaviour of its earlier versions (in no part:
    /// written from the pane's callers, FenleVelPane.CompatibilityOptions). All are off by default.
    /// </summary>
    public class CompatibilityOptions
    {
        /// <summary>Whether a single click on a page hides the margins (rather than a double click).</summary>
        [DefaultValue(false)]
        public bool HideMarginsOnSingleClick { get; set; }

        /// <summary>Whether the mouse is tracked as in earlier versions (hyperlinks and margins looked up on each move).</summary>
        [DefaultValue(false)]
        public bool LegacyMouseTrack { get; set; }

        /// <summary>Whether pages are framed by the earlier single-line border (no shadow).</summary>
        [DefaultValue(false)]
        public bool LegacyPageBorder { get; set; }

        /// <summary>Whether a copied selection is put on the clipboard as HTML as well as text.</summary>
        [DefaultValue(false)]
        public bool ClipboardHtmlSupport { get; set; }

        /// <summary>Whether pages are drawn with the default smoothing mode (rather than high quality).</summary>
        [DefaultValue(false)]
        public bool DefaultSmoothingMode { get; set; }

        /// <summary>Whether any option differs from its default (the designer then writes the options).</summary>
        public bool ShouldSerialize()
        {
            return HideMarginsOnSingleClick || LegacyMouseTrack || LegacyPageBorder || ClipboardHtmlSupport || DefaultSmoothingMode;
        }

        /// <summary>Turns every option off.</summary>
        public void Reset()
        {
            HideMarginsOnSingleClick = LegacyMouseTrack = LegacyPageBorder = ClipboardHtmlSupport = DefaultSmoothingMode = false;
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
