using C1.Util.Licensing;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.System;
using Microsoft.UI.Xaml.Input;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;

namespace C1.WinUI.Input
{
    /// <summary>
    /// Extends the <see cref="C1TextBox"/> control by including an additional text that appear at the with distinct style.
    /// </summary>
    [C1.CodeGeneration.C1Control]
    public partial class C1AutoCompleteTextBox : C1TextBox, IDependencyObject, IComponent, IDisposable
    {
        #region Fields (Public)

        // Dependency properties.
        /// <summary>
        /// Identifies the <see cref="Delay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DelayProperty = DependencyPropertyEx.Register<C1AutoCompleteTextBox, TimeSpan>("Delay",
            TimeSpan.FromMilliseconds(200),
            null,
            (c, o, n) => { },
            false);

        #endregion //Fields (Public)

        #region Fields (Private)

        private TextBlock _autoCompleteTextBlock;    // State-independent control of text box part in text box.
        private ScrollViewer _autoCompleteScrollViewer; // Scroller for content control in text box.
        private Grid _placeholderContainer;    // Tag control showing if the text box is empty.
        private bool _afterAutoComplete = false; // Is a method performed after auto complete.
        private string _autoCompleteText = "";     // Content text value.
        private const string ContentScrollViewerPartName = "ContentElement"; // Name of scroller for content control in text box.
        [C1.CodeGeneration.C1DependencyProperty]
        private TimeSpan _delay = TimeSpan.FromMilliseconds(200); // Time to delay firstly AutoComplete event occur.
        private SemaphoreSlim _autoCompleteSemaphore = new SemaphoreSlim(1); // Serializes AutoComplete event handling.

        #endregion //Fields (Private)

        #region Ctor

        /// <summary>
        /// Initialize a new instance of <see cref="C1AutoCompleteTextBox"/>.
        /// </summary>
        public C1AutoCompleteTextBox()
        {
            this.Theme = ThemeEx.ForContext(this);
            this.DefaultStyleKey = typeof(C1AutoCompleteTextBox);

            this.InitializeModel();
        }

        #endregion //Ctor

        #region Properties (Public)

        /// <summary>
        /// Gets content content text value.
        /// </summary>
        public string AutoCompleteText
        {
            get => _autoCompleteText;
            private set
            {
                if (_autoCompleteText != value)
                {
                    _autoCompleteText = value;
                }
            }
        }

        /// <summary>
        /// AutoComplete event.
        /// </summary>
        public event EventHandler<TextBoxAutoCompleteEventArgs> AutoComplete;

        /// <inheritdoc />
        public override bool IsPlaceholderVisible => string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(AutoCompleteText);

        /// <summary>
        /// AutoComplete event asynchronously occur.
        /// </summary>
        /// <param name="text">Text of text box when call this method.</param>
        private async void OnAutoComplete(string text)
        {
            // Each keystroke starts its own delayed call; after the wait, only the call whose
            // captured text still matches Text goes on, so a burst of typing raises the event
            // once.
            await Task.Delay(Delay);

            if (text != Text)
                return;
            // The semaphore lets one handler run at a time; the text is checked again after
            // waiting because it may have changed while an earlier handler held the lock.
            await _autoCompleteSemaphore.WaitAsync();
            try
            {
                if (text != Text)
                    return;

                var e = new TextBoxAutoCompleteEventArgs(text);
                OnAutoComplete(e);
                // Handlers may take deferrals to fetch a suggestion asynchronously; nothing is
                // applied until every deferral completes.
                await e.WaitDeferralsAsync();
                try
                {
                    // The flag makes OnBeforeTextChanging skip its suggestion bookkeeping for this
                    // write, and the finally clears it even if the assignment throws.
                    _afterAutoComplete = true;
                    Text = e.Text;
                }
                finally
                {
                    _afterAutoComplete = false;
                }                
                // A null suggestion from the handler becomes an empty string, so later Length and
                // StartsWith calls never see null.
                AutoCompleteText = e.AutoComplete ?? "";
                UpdateAutoCompleteText();
                UpdatePlaceholderText();
            }
            finally
            {
                _autoCompleteSemaphore.Release();
            }
        }

        /// <summary>
        /// Occurs AutoComplete event.
        /// </summary>
        /// <param name="e">Event description used for AutoCompleteText.</param>
        internal void OnAutoComplete(TextBoxAutoCompleteEventArgs e)
        {
            AutoComplete?.Invoke(this, e);
        }

        /// <summary>
        /// Re-assignment AutoComplete textblock's text after content text changed.
        /// </summary>
        private void UpdateAutoCompleteText()
        {
            if (_autoCompleteTextBlock != null)
            {
                var formattedString = new FormattedString();
                // The typed text is drawn transparent so the suggestion starts exactly where the
                // real text ends, e.g. "hel" then a visible "lo".
                formattedString.AddSpan(Text, foreground: BrushEx.Transparent);
                formattedString.AddSpan(AutoCompleteText);
                LabelEx.SetFormattedText(_autoCompleteTextBlock, formattedString);
                _autoCompleteTextBlock.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Re-assignment placeholder textblock's text after content text changed.
        /// </summary>
        private void UpdatePlaceholderText()
        {
            if (_placeholderContainer != null)
                _placeholderContainer.Visibility = (_autoCompleteTextBlock.Text.Length > 0 ? Visibility.Collapsed : Visibility.Visible);
        }

        /// <summary>
        /// Occurs when text box'text will be changed. Set AutoCompleteText value.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void OnBeforeTextChanging(TextBox sender, TextBoxBeforeTextChangingEventArgs e)
        {
            // When method run after auto complete.
            if (_afterAutoComplete)
            {                    
                //When send event after change text, keep caret at the end of text.
                SelectionStart = e.NewText.Length;

                return;
            }
            // Add more text.
            if(e.NewText.Length > Text.Length)
            {
                // Matched all.
                if (AutoCompleteText.Length > 0 &&
                    AutoCompleteText.StartsWith(
                        e.NewText.Substring(
                            Text.Length,
                            e.NewText.Length - Text.Length)))
                {
                    AutoCompleteText = AutoCompleteText.Substring(e.NewText.Length - Text.Length);
                }
                //No hit.
                else
                {
                    AutoCompleteText = "";
                }
            }
            //Delete text from the end.
            else if (e.NewText.Length < Text.Length && Text.StartsWith(e.NewText))
            {
                AutoCompleteText = Text.Substring(e.NewText.Length) +
                                   AutoCompleteText;
            }
            //No hit.
            else
            {
                AutoCompleteText = "";
            }
        }

        /// <summary>
        /// Spread updated values.
        /// </summary>
        private void OnTextChanged(
            object sender,
            TextChangedEventArgs e)
        {
            UpdateAutoCompleteText();
            UpdatePlaceholderText();

            // Every text change, including one made by accepting a suggestion, schedules a new
            // request.
            OnAutoComplete(Text);
        }        

        /// <summary>
        /// Called for synchronization between content scroller and auto complete scroller.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnContentScrollChanged(
            object sender,
            ScrollViewerViewChangingEventArgs e)
        {
            // The overlay viewer follows the content viewer's next offsets so the dimmed
            // suggestion stays lined up with the text while it scrolls.
            var vertical = e.NextView.VerticalOffset;
            var horizontal = e.NextView.HorizontalOffset;

            _autoCompleteScrollViewer.ScrollToVerticalOffset(vertical);
            _autoCompleteScrollViewer.ScrollToHorizontalOffset(horizontal);
        }
        #endregion //Properties (Public)

        #region Overrides
        /// <summary>
        /// Occurs before a key is pressed.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnPreviewKeyDown(KeyRoutedEventArgs e)
        {
            // Right accepts only when the caret is at the end of the text with no selection;
            // otherwise the key moves the caret as usual.
            var isHitRight = e.Key == VirtualKey.Right && AutoCompleteText.Length > 0 && SelectionStart == Text.Length && SelectionLength == 0;

            // Enter accepts only in single-line mode, so it still inserts a line break when
            // AcceptsReturn is true.
            var isEnter = AcceptsReturn == false && e.Key == VirtualKey.Enter && AutoCompleteText.Length > 0;

            if (isHitRight || isEnter)
            {
                // Appending raises the normal change events, so OnBeforeTextChanging consumes the
                // whole suggestion as matched input.
                Text += AutoCompleteText;
                SelectionStart = Text.Length;
            }
            base.OnPreviewKeyDown(e);
        }
        #endregion //Overrides

        #region InitializeUI

        /// <summary>
        /// Called when template is set.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // The license is validated only on the first template application.
            if (!this.IsUIInitialized)
                LicenseHelper.Validate(typeof(C1AutoCompleteTextBox), this);

            base.OnApplyTemplate();

            this.IsUIInitialized = true;

            // This runs after base.OnApplyTemplate so that the template children can be looked up.
            this.InitializeUI();
        }

        #endregion

        #region Implementation of IDependencyObject

        // Dependency properties.

        /// <summary>
        /// Gets or sets how much time to wait between the user's last keystroke and
        /// raising the AutoComplete event.
        /// </summary>
        public TimeSpan Delay
        {
            get => (TimeSpan)GetValue(DelayProperty);
            set => SetValue(DelayProperty, value);
        }

        #endregion //Implementation of IDependencyObject

        #region Implementation of IComponent

        // Everything related to IComponent.

        /// <summary>
        /// Gets a value indicating whether the component is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public ISite Site { get; set; }

        /// <summary>
        /// Adds an event handler to listen to the <see cref="IDisposable.Disposed" /> event on the component.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
                this.IsUIInitialized = false;

            // Dispose only clears the initialized flag and raises Disposed; calling it twice
            // raises the event twice.
            this.Disposed?.Invoke(this, new EventArgs());
        }

        #endregion //Implementation of IComponent
    }
}
