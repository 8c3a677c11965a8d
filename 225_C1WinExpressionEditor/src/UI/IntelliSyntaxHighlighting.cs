/*
 * Colors function, field, operator and constant names, numbers and quoted strings in the
 * expression editor's text, and draws wavy underlines under the model's errors. Each word list
 * from the view model is joined into one escaped, whole-word regex pattern. ProcessText resets a
 * range and then runs each enabled pattern over it in a fixed order. Text edits only set a dirty
 * flag. Each timer tick then either recolors the whole text or, when nothing changed, paints error
 * underlines directly onto the editor surface with a texture brush built from the theme's
 * underline color.
 */
#nullable disable
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.ExpressionEditor.Engine;
using C1.Util.Licensing;
using C1.Win.ExpressionEditor.Model;

namespace C1.Win.ExpressionEditor.UI
{
    internal class IntelliSyntaxHighlighting : BaseIntelliModule
    {
        /// <summary>
        /// Set by text edits and by view-model flag changes, and cleared by CheckSyntax. The timer
        /// tick recolors only while it is set, and underlines errors only while it is clear.
        /// </summary>
        private bool _dirty;
        private bool _underlineErrors = true;
        private bool _syntaxHighlighting = true;
        /// <summary>
        /// Drives both the deferred recoloring and the repeated error underlining. It runs only
        /// while the module is enabled.
        /// </summary>
        private Timer _timer = new Timer();
        private ExpressionEditorViewModel _viewModel;
        private EditorThemeProvider _themeProvider;
        /// <summary>
        /// Tiled texture for error underlines. It must be built by UpdateBrush before
        /// DrawWigglyLine runs, which reads its image height.
        /// </summary>
        private TextureBrush _wigglyBrush;
        private SyntaxSettings _settings = new SyntaxSettings();
        /// <summary>
        /// Alternation patterns, one per word list, each rebuilt by the matching Update method. An
        /// empty list yields an empty pattern.
        /// </summary>
        private string _functionsString = string.Empty;
        private string _fieldsString = string.Empty;
        private string _operatorsString = string.Empty;
        private string _constantsString = string.Empty;

        public IntelliSyntaxHighlighting(IExpressionTextEditor editor,
            ExpressionEditorViewModel viewModel,
            EditorThemeProvider themeProvider)
            : base(editor)
        {
            _viewModel = viewModel;
            _themeProvider = themeProvider;
            Initialize();
        }
        
        private void Initialize()
        {
            // Patterns and the brush are built before events are attached, so the first timer tick
            // already has them.
            UpdateFunctions();
            UpdateFields();
            UpdateOperators();
            UpdateConstants();
            UpdateBrush();
            // Numbers and quoted strings use fixed patterns in ProcessText rather than word lists.
            _settings.EnableIntegers = true;
            _settings.EnableStrings = true;
            AttachEvents();
        }
        
        #region MEMBERS
        public override void Dispose()
        {
            base.Dispose();
            // The null check makes a second Dispose harmless; DetachEvents checks the same field.
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }       
        #endregion

        #region BaseIntelliModule
        protected override void AttachEvents()
        {
            Editor.TextChanged += OnTextChanged;
            _timer.Tick += OnTimerTick;
            // EnabledChanged keeps the timer in step with Enabled after this.
            _timer.Enabled = Enabled;
        }
        protected override void DetachEvents()
        {
            Editor.TextChanged -= OnTextChanged;
            if (_timer != null)
            {
                _timer.Tick -= OnTimerTick;
            }
        }
        protected override void EnabledChanged()
        {
            if (_timer != null)
            {
                _timer.Enabled = Enabled;
            }
            // Disabling strips every style from the text, so no stale coloring remains.
            if (!Enabled)
            {
                Clear();
            }
        }
        #endregion
        #region PROPERTIES
        public bool UnderlineErrors
        {
            get => _underlineErrors;
            set
            {
                // Only an actual change repaints. The underlines themselves come back on a later
                // tick through CheckErrors.
                if (_underlineErrors != value)
                {
                    _underlineErrors = value;
                    Editor.Invalidate();
                }
            }
        }

        public bool SyntaxHighlighting
        {
            get => _syntaxHighlighting;
            set
            {
                if (_syntaxHighlighting != value)
                {
                    _syntaxHighlighting = value;
                    // Turning highlighting on recolors at once rather than waiting for an edit.
                    if (!_syntaxHighlighting)
                    {
                        Clear();
                    }
                    else
                    {
                        CheckSyntax();
                    }
                    Editor.Invalidate();
                }
            }
        }

        public ExpressionEditorTheme Theme => _themeProvider.CurrentTheme;

        #endregion

        #region METHODS

        internal void UpdateBrush()
        {
            _wigglyBrush = GetWigglyBrush(Theme.SyntaxStyles.Underline);
        }

        internal void CheckSyntax()
        {
            // Recolors the whole text synchronously. Stopping and restarting the timer makes the
            // next tick a full interval after the restyle.
            if (!Enabled || !_syntaxHighlighting)
            {
                return;
            }
            _timer.Stop();
            ProcessText(0, Editor.Text.Length);
            // Clearing the flag means the next tick with no edits draws error underlines instead
            // of recoloring again.
            _dirty = false;
            _timer.Start();
        }
        internal void CheckErrors()
        {
            if (!Enabled || !_underlineErrors)
            {
                return;
            }
            _timer.Stop();
            // Each error is underlined from Position to Position + Length. For example, position 4
            // with length 3 runs from index 4 to index 7.
            var errors = _viewModel.Model.GetErrors();
            if (errors.Count > 0)
            {
                var r = Editor.ClientRectangle;
                // Underlines go onto a temporary Graphics rather than through a paint handler, so
                // any repaint erases them. Later ticks draw them again while the text stays
                // unchanged.
                using (var g = Editor.CreateGraphics())
                {
                    for (int n = errors.Count, i = 0; i < n; i++)
                    {
                        var error = errors[i];
                        DrawWigglyLine(g, r, error.Position, error.Position + error.Length);
                    }
                }
            }
            _timer.Start();
        }
        public void Clear()
        {
            Editor.ApplyTextStyle(SyntaxTextStyle.Empty, 0, Editor.Text.Length);
        }
        #endregion

        #region PRIVATE MEMBERS
        /// <summary>
        /// Rebuilds the function pattern from the view model's item names. Coloring already applied
        /// changes only on the next CheckSyntax.
        /// </summary>
        public void UpdateFunctions()
        {
            var functions = _viewModel.Functions;
            _settings.Functions.Items.Clear();
            foreach (var item in functions)
            {
                _settings.Functions.Items.Add(item.Name);
            }
            _functionsString = Compile(_settings.Functions);
        }
        public void UpdateFields()
        {
            var fields = _viewModel.Fields;
            _settings.Fields.Items.Clear();
            foreach (var item in fields)
            {
                _settings.Fields.Items.Add(item.Name);
            }
            _fieldsString = Compile(_settings.Fields);
        }       
        public void UpdateOperators()
        {
            var operators = _viewModel.Operators;
            _settings.Operators.Items.Clear();
            foreach (var item in operators)
            {
                // Operators match by their Syntax text. Because Compile wraps each item in \b, a
                // symbol such as + matches in a+b but not in a + b, since there is no word
                // boundary between a space and +.
                _settings.Operators.Items.Add(item.Syntax);
            }
            _operatorsString = Compile(_settings.Operators);
        }
        public void UpdateConstants()
        {
            var constants = _viewModel.Constants;
            _settings.Constants.Items.Clear();
            foreach (var item in constants)
            {
                _settings.Constants.Items.Add(item.Name);
            }
            _constantsString = Compile(_settings.Constants);
        }

        /// <summary>
        /// Copies the view model's two flags into the fields without repainting. Setting the dirty
        /// flag lets the next tick redo the coloring.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "UnderlineErrors":
                    _underlineErrors = _viewModel.UnderlineErrors; 
                    // Styles are cleared only when both features are off; otherwise the next tick
                    // refreshes them.
                    if (!_underlineErrors && !_syntaxHighlighting)
                    {
                        Clear();
                    }
                    _dirty = true;
                    break;
                case "SyntaxHighlighting":
                    _syntaxHighlighting = _viewModel.SyntaxHighlighting;
                    if (!_syntaxHighlighting)
                    {
                        Clear();
                    }
                    _dirty = true;
                    break;
            }
        }
        /// <summary>
        /// Each tick does one of two jobs. A pending edit triggers a full recolor, or just drops
        /// the flag if highlighting is off. Otherwise errors are underlined, so underlines appear
        /// only after recoloring has caught up.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (!Editor.Enabled || !Enabled)
            { 
                return;
            }
            if (_dirty)
            {
                if (_syntaxHighlighting) { CheckSyntax(); }
                else _dirty = false;
            }
            else if (_underlineErrors)
            {
                CheckErrors();
            }
        }
        private void OnTextChanged(object sender, EventArgs e)
        {
            _dirty = true;
        }  
        private void DrawWigglyLine(Graphics g, Rectangle r, int start, int end)
        {
            // selectionIndex is the caret position when nothing is selected and -1 otherwise. An
            // error that ends right at the caret in a focused editor is not underlined.
            int selectionIndex = Editor.SelectionLength == 0 ? Editor.SelectionStart : -1;
            int textLength = Editor.Text.Length;
            if (end == selectionIndex && Editor.Focused)
            {
                return;
            }

            Point startPoint = Editor.GetPositionFromCharIndex(start);
            Point endPoint = Editor.GetPositionFromCharIndex(end);
            // When an error wraps to a later line, the end is moved back to the last character
            // still on the start line, so only the first line's part is underlined. The scan stops
            // at the first index whose Y exceeds the start's Y.
            if (endPoint.Y > startPoint.Y)
            {
                for (int index = start; index <= end; index++)
                {
                    Point point = Editor.GetPositionFromCharIndex(index);
                    if (point.Y > startPoint.Y)
                        break;
                    endPoint = point;
                }
            }
            // Width is the pixel span between the two character positions, and height is the
            // texture image's height.
            Size size = new Size(endPoint.X - startPoint.X, _wigglyBrush.Image.Height);
            Rectangle rectangle = new Rectangle(startPoint, size);
            int baselineOffset = Editor.GetBaselineOffset(start);
            rectangle.Offset(0, baselineOffset);
            if (rectangle.IntersectsWith(r))
            {
                // Translating the brush anchors the tiled pattern at the underline's start. The
                // reverse translate restores the shared brush for the next error.
                _wigglyBrush.TranslateTransform(rectangle.X, rectangle.Y);
                g.FillRectangle(_wigglyBrush, rectangle);
                _wigglyBrush.TranslateTransform(-rectangle.X, -rectangle.Y);
            }
        }
        /// <summary>
        /// Loads an embedded image and replaces its opaque pure-red pixels with the requested
        /// color. When the color is already Color.Red, the image is used unchanged.
        /// </summary>
        internal TextureBrush GetWigglyBrush(Color color)
        {
            const string WIGGLY_BITMAP_DATA =
                "iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAYAAAC09K7GAAAAAXNSR0IArs4c6QAA" +
                "AARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAA" +
                "OpgAABdwnLpRPAAAABtJREFUGFdj/M/AAEKMDDDwH8gHicBoMBdZEACg/hLw0JhC" +
                "wAAAAABJRU5ErkJggg==";

            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(WIGGLY_BITMAP_DATA)))
            {
                // The copy does not depend on the stream, which is disposed when the using block
                // ends.
                Bitmap bitmap = new Bitmap(Image.FromStream(stream));
                int colorValue = Color.Red.ToArgb();
                if (color.ToArgb() != colorValue)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        for (int y = 0; y < bitmap.Height; y++)
                        {
                            if (bitmap.GetPixel(x, y).ToArgb() == colorValue)
                            {
                                bitmap.SetPixel(x, y, color);
                            }
                        }
                    }
                }
                return new TextureBrush(bitmap);
            }
        }
        private void ProcessText(int start, int length)
        {
            // An empty range returns before EnableSelection is touched.
            if (length == 0)
            {
                return;
            }
            // The selection start is saved before styling and passed back afterwards as a
            // zero-length empty style, before selection is turned back on.
            Editor.EnableSelection = false;
            int selectionStart = Editor.SelectionStart;
            Editor.ApplyTextStyle(null, start, length);
            var styles = Theme.SyntaxStyles;
            // Patterns run in a fixed order: functions, fields, operators, constants, numbers,
            // strings. A function name inside quotes is first styled as a function and then styled
            // again by the string pattern.
            if (_settings.Functions.Enabled)
            {
                ProcessRegex(_functionsString, start, length, styles.Function);
            }
            if (_settings.Fields.Enabled)
            {
                ProcessRegex(_fieldsString, start, length, styles.Field);
            }
            if (_settings.Operators.Enabled)
            {
                ProcessRegex(_operatorsString, start, length, styles.Operator);
            }
            if (_settings.Constants.Enabled)
            {
                ProcessRegex(_constantsString, start, length, styles.Constant);
            }
            if (_settings.EnableIntegers)
            {
                // Matches integers and decimals, for example 42 and 3.14, each as one whole match.
                ProcessRegex(@"\b(?:[0-9]*\.)?[0-9]+\b", start, length, styles.Integer);
            }
            if (_settings.EnableStrings)
            {
                // A double-quoted string on one line in which a backslash escapes the next
                // character, so an escaped quote does not end it. An unclosed quote matches
                // nothing.
                ProcessRegex("\"[^\"\\\\\\r\\n]*(?:\\\\.[^\"\\\\\\r\\n]*)*\"", start, length, styles.String);
            }
            Editor.ApplyTextStyle(SyntaxTextStyle.Empty, selectionStart, 0);
            Editor.EnableSelection = true;
        }
        private void ProcessRegex(string strRegex, int start, int length, SyntaxTextStyle style)
        {
            // IgnoreCase lets names match in any letter case. A new Regex is built on every call,
            // so once per pattern per recolor.
            Regex regex = new Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            string str = Editor.Text.Substring(start, length);
            for (Match match = regex.Match(str); match.Success; match = match.NextMatch())
            {
                // Match positions are relative to the substring, so start is added back.
                int index = start + match.Index;
                int length1 = match.Length;
                Editor.ApplyTextStyle(style, index, length1);
            }
        }
        /// <summary>
        /// Joins the items as \bitem1\b|\bitem2\b; an empty list gives an empty pattern. Items are
        /// escaped, so regex characters in them match literally.
        /// </summary>
        private string Compile(SyntaxList list)
        {
            string strRegex = string.Empty;
            int totalCount = list.Items.Count;
            int currentCount = 0;
            foreach (string str in list.Items)
            {
                currentCount++;
                // The last item gets no trailing bar, so the pattern never ends in an empty
                // alternative.
                strRegex += (currentCount == totalCount) ? @"\b" + Regex.Escape(str) + @"\b" : @"\b" + Regex.Escape(str) + @"\b" + "|";
            }
            return strRegex;
        }

        #endregion
    }
}
