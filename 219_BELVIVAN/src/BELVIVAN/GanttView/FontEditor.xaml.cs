/*
 * Edits a copy of a GanttViewFont in a dialog, so the caller's font is untouched until the copy is
 * handed on. The Underline and Strikethrough toggles change the copy's decorations and republish
 * its decoration collection for preview bindings. On apply, the edited copy goes to the print
 * options view model only when the owning dialog window hosts PrintOptions; the dialog is then
 * closed. Closing is refused while an open drop-down is found, and the drop-down is shut instead.
 */
using BELVIVAN.ColorPicker;
using BELVIVAN.Core;
using BELVIVAN.Input;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELVIVAN.GanttView
{
    [SuppressMessage("SpellChecker", "CS1591:XML-Comment missing for publicly visible type or member")]
    public partial class FontEditor : UserControl, IThemeDialogContent
    {
        private FontEditor()
        {
            InitializeComponent();
        }

        internal FontEditor(GanttViewFont font, RenvaLin ganttView)
            : this()
        {
            DataContext = new FontDialogViewModel(font, ganttView);
        }

        void IThemeDialogContent.OnApplyDialogTheme(System.Windows.ResourceDictionary theme)
        {
            if (theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }

    internal class FontDialogViewModel : GanttViewDialogViewModel
    {
        private GanttViewFont _font;
        /// <summary>
        /// Holds the same collection instance that the font copy mutates in place when its
        /// decoration flags change.
        /// </summary>
        private TextDecorationCollection _textDecorations;

        public GanttViewFont Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public TextDecorationCollection TextDecorations
        {
            get { return _textDecorations; }
            // The font changes its collection in place, so this setter usually receives the
            // reference it already holds. Publishing null first makes bound targets see a
            // different value before the real collection is published again.
            set
            {
                _textDecorations = null;
                RaisePropertyChanged("TextDecorations");
                _textDecorations = value;
                RaisePropertyChanged("TextDecorations");
            }
        }

        public bool Underline
        {
            get { return _font.Underline; }
            set
            {
                // Acts only on a real change: the font adds or removes its underline entry, and
                // then the collection is republished for preview.
                if (_font.Underline != value)
                {
                    _font.Underline = value;
                    TextDecorations = _font.TextDecorations;
                    RaisePropertyChanged("Underline");
                }
            }
        }

        public bool Strikethrough
        {
            get { return _font.Strikethrough; }
            set
            {
                if (_font.Strikethrough != value)
                {
                    _font.Strikethrough = value;
                    TextDecorations = _font.TextDecorations;
                    RaisePropertyChanged("Strikethrough");
                }
            }
        }

        public FontDialogViewModel(GanttViewFont font, RenvaLin ganttView)
          : base(ganttView)
        {
            // Edits happen on a clone, so cancelling leaves the passed font as it was.
            _font = font.Clone();
        }

        public System.Collections.Generic.ICollection<FontFamily> SystemFontFamily
        {
            get { return Fonts.SystemFontFamilies; }
        }

        /// <summary>
        /// A new list is built on every read.
        /// </summary>
        public List<FontStyle> SystemFontStyles
        {
            get { return CreateFontStyles(); }
        }

        public List<FontWeight> SystemFontWeights
        {
            get { return CreateFontWeight(); }
        }

        private List<FontStyle> CreateFontStyles()
        {
            var items = new List<FontStyle>() { FontStyles.Normal, FontStyles.Italic, FontStyles.Oblique };
            return items;
        }

        private List<FontWeight> CreateFontWeight()
        {
            // Sixteen entries; several pairs name the same WPF weight value, such as Normal and
            // Regular (400), Black and Heavy (900), or ExtraBold and UltraBold (800).
            var items = new List<FontWeight>(){
                FontWeights.Normal,FontWeights.Black, FontWeights.Bold, FontWeights.DemiBold, FontWeights.ExtraBlack, FontWeights.ExtraBold, FontWeights.ExtraLight,
                FontWeights.Heavy, FontWeights.Light, FontWeights.Medium, FontWeights.Regular, FontWeights.SemiBold, FontWeights.Thin, FontWeights.UltraBlack, FontWeights.UltraBold,  FontWeights.UltraLight
            };
            return items;
        }

        /// <summary>
        /// Climbs from the FontEditor to its DialogWindow and then to that window's Owner. The
        /// dialog must be a FontEditor inside a DialogWindow whose owner is a DialogWindow, or a
        /// null is dereferenced. When the owner does not host PrintOptions, nothing is passed on
        /// and the dialog only closes; the base apply step is not called.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            DialogWindow win = (DialogWindow)(dialog as FontEditor).GetParentOfType(typeof(DialogWindow));
            if ((win.Owner as DialogWindow).Content is PrintOptions)
            {
                PrintDialogViewModel printView = ((win.Owner as DialogWindow).Content as PrintOptions).DataContext as PrintDialogViewModel;
                if (printView != null)
                {
                    printView.UpdatePrintFont(_font);
                }
            }
            CloseCommand.Execute(dialog);
        }

        /// <summary>
        /// Only a PrintOptions dialog gets the drop-down check; any other dialog defers to the base
        /// rule.
        /// </summary>
        internal override bool CanBeClosed(UserControl dialog)
        {
            var optionsDialog = dialog as PrintOptions;
            if (optionsDialog != null)
            {
                var colors = optionsDialog.GetChildren<C1ColorPicker>().Where(colorPicker => colorPicker.IsDropDownOpen);
                var comboBoxes = optionsDialog.GetChildren<C1ComboBox>().Where(comboBox => comboBox.IsDropDownOpen);

                // Each loop acts on the first match only: it shuts that one drop-down and refuses
                // the close, so each close attempt shuts at most one open drop-down.
                foreach (var item in colors)
                {
                    item.IsDropDownOpen = false;
                    return false;
                }

                foreach (var item in comboBoxes)
                {
                    item.IsDropDownOpen = false;
                    return false;
                }

                return true;
            }
            return base.CanBeClosed(dialog);
        }
    }
}
