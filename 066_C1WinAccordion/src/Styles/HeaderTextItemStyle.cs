using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;
using C1.Framework;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// Specifies style settings applied to the elements of the text representing the header of an accordion page.
    /// </summary>
    public class HeaderTextItemStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Start-up values must match the defaults passed to the Reset methods below; otherwise a
        /// reset value would differ from a fresh style.
        /// </summary>
        internal HeaderTextItemStyle()
        {
            Padding = Consts.HeaderItemsPadding;
            WordWrap = false;
            Trimming = StringTrimming.None;
            TextDirection = TextDirection.Horizontal;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [
        C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        ]
        public Thickness Padding
        {
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }
        /// <summary>
        /// The designer writes Padding only when IsDefaultProperty reports it differs from the
        /// default, so unchanged styles add nothing to the form code.
        /// </summary>
        protected bool ShouldSerializePadding() { return !IsDefaultProperty("Padding"); }
        /// <summary>
        /// Consts.HeaderItemsPadding must stay the same value the constructor assigns.
        /// </summary>
        protected void ResetPadding() { ResetProperty("Padding", Consts.HeaderItemsPadding); }


        /// <summary>
        /// Gets or sets whether text should be allowed to wrap.
        /// </summary>
        [
        C1Description("Style.WordWrap", "Gets or sets whether text should be allowed to wrap."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        ]
        public bool WordWrap
        {
            get { return (bool)GetProperty("WordWrap"); }
            set { SetProperty(value, "WordWrap"); }
        }
        protected bool ShouldSerializeWordWrap() { return !IsDefaultProperty("WordWrap"); }
        /// <summary>
        /// False matches the constructor, so a reset header goes back to a single line of text.
        /// </summary>
        protected void ResetWordWrap() { ResetProperty("WordWrap", false); }


        /// <summary>
        /// Gets or sets a value that indicates how to trim characters from a text not completelly fit into layout.
        /// </summary>
        [
        C1Description("Style.Trimming", "Gets or sets a value that indicates how to trim characters from a text not completelly fit into layout."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public StringTrimming Trimming
        {
            get { return (StringTrimming)GetProperty("Trimming"); }
            set { SetProperty(value, "Trimming"); }
        }
        protected bool ShouldSerializeTrimming() { return !IsDefaultProperty("Trimming"); }
        /// <summary>
        /// StringTrimming.None matches the constructor; text that does not fit is not trimmed by
        /// default.
        /// </summary>
        protected void ResetTrimming() { ResetProperty("Trimming", StringTrimming.None); }

        /// <summary>
        /// Gets or sets the direction for the text.
        /// </summary>
        [Browsable(false)]
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public TextDirection TextDirection
        {
            get { return (TextDirection)GetProperty("TextDirection"); }
            set { SetProperty(value, "TextDirection"); }
        }

        protected bool ShouldSerializeTextDirection() { return !IsDefaultProperty("TextDirection"); }
        protected void ResetTextDirection() { ResetProperty("TextDirection", TextDirection.Horizontal); }
        #endregion
    }
}
