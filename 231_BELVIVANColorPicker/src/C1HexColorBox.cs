using BELVIVAN.Core;
using BELVIVAN.Input;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.ColorPicker
{
    /// <summary>
    /// It is a control that allows the editing of a hexadecimal color value.
    /// </summary>
    [C1.CodeGeneration.C1Control(SetDefaultStyleKey = false)]
    public partial class C1HexColorBox : C1TextBoxBase, IComponent, IDisposable
    {
        ICommand _cut;
        ICommand _copy;
        ICommand _paste;

        /// <summary>
        /// Alpha is kept apart from the text because typed text without an alpha pair still needs
        /// an alpha to build the Color.
        /// </summary>
        private byte _alpha = 255;
        /// <summary>
        /// The last accepted text is restored when an edit would shorten the text through
        /// filtering, such as pasting invalid characters.
        /// </summary>
        private string _lastText = string.Empty;

        /// <summary>
        /// Gets the ICommand value for cut operation.
        /// </summary>
        public ICommand CutCommand
        {
            get
            {
                return _cut;
            }
        }
        /// <summary>
        /// Gets the ICommand value for copy operation.
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                return _copy;
            }
        }
        /// <summary>
        /// Gets the ICommand value for paste operation.
        /// </summary>
        public ICommand PasteCommand
        {
            get
            {
                return _paste;
            }
        }

        /// <summary>
        /// Identifies value for Color
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1HexColorBox, Color>("Color", default(Color), null, (c, o, n) => c.OnColorChanged());

        /// <summary>
        /// Identifies value for ShowAlphaChannel
        /// </summary>
        public static readonly DependencyProperty ShowAlphaChannelProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1HexColorBox, bool>("ShowAlphaChannel", true, null, (c, o, n) => c.OnShowAlphaChannelChanged());

        /// <summary>
        /// Identifies value for ShowSharpPrefix
        /// </summary>
        public static readonly DependencyProperty ShowSharpPrefixProperty =
            BELVIVAN.Core.DependencyPropertyEx.Register<C1HexColorBox, bool>("ShowSharpPrefix", false, null, (c, o, n) => c.OnShowSharpPrefixChanged());

        /// <summary>
        /// Backing field for code generation; the value actually lives in ColorProperty.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        Color _color;
        /// <summary>
        /// Gets or sets the color to be shown and/or edited in the control.
        /// </summary>
        public Color Color
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }
        /// <summary>
        /// Alpha is cached first so that UpdateText and any later typed edit reuse the current
        /// alpha.
        /// </summary>
        void OnColorChanged()
        {
            _alpha = Color.A;
            UpdateText();
        }

        [C1.CodeGeneration.C1DependencyProperty]
        bool _showAlphaChannel = true;
        /// <summary>
        /// Gets or sets whether the alpha channel is displayed.
        /// </summary>
        public bool ShowAlphaChannel
        {
            get
            {
                return (bool)GetValue(ShowAlphaChannelProperty);
            }
            set
            {
                SetValue(ShowAlphaChannelProperty, value);
            }
        }
        void OnShowAlphaChannelChanged()
        {
            UpdateText();
        }

        [C1.CodeGeneration.C1DependencyProperty]
        bool _showSharpPrefix;
        /// <summary>
        /// Gets or sets whether the sharp (#) symbol is included in the Text property or not.
        /// </summary>
        public bool ShowSharpPrefix
        {
            get
            {
                return (bool)GetValue(ShowSharpPrefixProperty);
            }
            set
            {
                SetValue(ShowSharpPrefixProperty, value);
            }
        }
        void OnShowSharpPrefixChanged()
        {
            UpdateText();
        }

        #region ** fields
        bool IsUIInitialized { get; set; }
        #endregion

        #region ** Theme
        internal ThemeEx Theme { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HexColorBox"/> class.
        /// </summary>
        public C1HexColorBox()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1HexColorBox), this);
        }

        /// <summary>
        /// Call System.Windows.FrameworkElement.OnApplyTemplate().
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IsUIInitialized = true;

            InitializeUI();
        }

        #region ** IDisposable pattern
        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets an object that represents the site where this instance is running.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// This event is raised when is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            if (Disposed != null)
                Disposed(this, new EventArgs());
        }
        #endregion

        /// <summary>
        /// Handlers are attached only after the first UpdateText, so the initial formatted text is
        /// not re-parsed as user input.
        /// </summary>
        private void InitializeUI()
        {
            UpdateText();

            TextChanged += C1HexColorBox_TextChanged;

            LostFocus += C1HexColorBox_LostFocus;

            // DataContext points at the control itself so template bindings can reach CutCommand,
            // CopyCommand and PasteCommand.
            DataContext = this;
            _cut = new ContextMenuCommand(() => { Cut(); });
            _copy = new ContextMenuCommand(() => { Copy(); });
            _paste = new ContextMenuCommand(() => { Paste(); });

            SelectionChanged += C1HexColorBox_SelectionChanged;
        }
    }
}
