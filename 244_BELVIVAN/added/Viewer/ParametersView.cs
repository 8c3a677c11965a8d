// Written from its callers (FlexViewer's tool frame and the parameter sections, BaseParamSection and *ParamSection):
// the page that shows the document's parameters in the viewer's tool frame. No part holds it; it is laid out as its
// sibling PageSettingsView (a close button over a scrolled stack, with an apply button under it), fills the stack with
// one section per visible parameter and validates and applies them as the WinForms edition's pane does (065's
// InitParameters, UpdateParameters and ApplyParameters). The styles the sections read from Resources are made here.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using BELVIVAN.Core;
using BELVIVAN.Document;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Represents a page view for the parameters of the document.
    /// </summary>
    public class ParametersView : Page
    {
        private FlexViewer _fv;
        private readonly List<BaseParamSection> _sections = new List<BaseParamSection>();
        // The visible parameters the sections were built for.
        private List<Parameter> _builtFor;
        private readonly C1Button _closeButton;
        private readonly StackPanel _sectionsStack;
        private readonly C1Button _applyButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersView"/> class.
        /// </summary>
        public ParametersView()
        {
            CreateStyles();

            _closeButton = new C1Button { HorizontalAlignment = HorizontalAlignment.Right, Content = "\u2715" };
            _sectionsStack = new StackPanel();
            _applyButton = new C1Button { HorizontalAlignment = HorizontalAlignment.Left, Content = BELVIVAN.Viewer.Resources.Resources.ApplyParameters };

            var stack = new StackPanel();
            stack.Children.Add(new TextBlock { Style = (Style)Resources["rpPromptText"], FontWeight = FontWeights.Bold, Text = BELVIVAN.Viewer.Resources.Resources.ParametersHeader });
            stack.Children.Add(_sectionsStack);
            stack.Children.Add(_applyButton);
            var scroll = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = stack };

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Grid.SetRow(_closeButton, 0);
            Grid.SetRow(scroll, 1);
            grid.Children.Add(_closeButton);
            grid.Children.Add(scroll);
            Content = new System.Windows.Controls.Border { Child = grid };
        }

        // The styles of the sections' elements, by the keys the sections read.
        private void CreateStyles()
        {
            Resources["rpContainer"] = MakeStyle(typeof(StackPanel), new Thickness(0, 0, 0, 8));
            Resources["rpPromptText"] = MakeStyle(typeof(TextBlock), new Thickness(0, 0, 0, 2));
            Resources["rpNullablePromptText"] = MakeStyle(typeof(ToggleButton), new Thickness(0, 0, 0, 2));
            var errText = MakeStyle(typeof(TextBlock), new Thickness(0, 0, 0, 2));
            errText.Setters.Add(new Setter(TextBlock.ForegroundProperty, Brushes.Red));
            errText.Setters.Add(new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap));
            Resources["rpErrText"] = errText;
            Resources["rpBoolYesRadio"] = MakeStyle(typeof(ToggleButton), new Thickness(0, 0, 8, 0));
            Resources["rpBoolNoRadio"] = MakeStyle(typeof(ToggleButton), new Thickness(0));
            Resources["rpCombo"] = MakeStyle(typeof(Selector), new Thickness(0));
            Resources["rpDateTime"] = MakeStyle(typeof(Control), new Thickness(0));
            Resources["rpText"] = MakeStyle(typeof(TextBox), new Thickness(0));
        }

        private static Style MakeStyle(System.Type targetType, Thickness margin)
        {
            var style = new Style(targetType);
            style.Setters.Add(new Setter(FrameworkElement.MarginProperty, margin));
            style.Setters.Add(new Setter(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            return style;
        }

        internal FlexViewer Viewer
        {
            get { return _fv; }
            set
            {
                _fv = value;
                FlowDirection = value.FlowDirection;

                _applyButton.Click += (s, e) => { ApplyParameters(); };
                _closeButton.Click += (s, e) => { _fv.HideToolFrame(); };
            }
        }

        /// <summary>
        /// The sections shown, one per visible parameter; a section's Index is its position here.
        /// </summary>
        internal List<BaseParamSection> ReportParameters
        {
            get { return _sections; }
        }

        /// <summary>
        /// Builds the sections from the parameters of the document source, or, for the parameters the sections were
        /// built for, reloads their values. Hidden parameters get no section, nor does a parameter type with no case
        /// below. Multi-value parameters with allowed values get a check list, the others a multi-line text;
        /// single-value parameters with allowed values get a combo box, whatever their data type.
        /// </summary>
        internal void Update(C1DocumentSource docSource)
        {
            var visible = new List<Parameter>();
            foreach (var p in docSource.Parameters)
            {
                if (!p.Hidden)
                    visible.Add(p);
            }
            if (_builtFor != null && _builtFor.Count == visible.Count && _builtFor.TrueForAll(p => visible.Contains(p)))
            {
                foreach (var section in _sections)
                    section.CopyValueToSection();
                return;
            }
            _builtFor = visible;

            _sections.Clear();
            _sectionsStack.Children.Clear();

            foreach (var p in visible)
            {
                BaseParamSection section = null;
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

                if (section != null)
                {
                    section.Parameter = p;
                    section.Viewer = _fv;
                    section.ParametersView = this;
                    section.Index = _sections.Count;
                    _sections.Add(section);
                    section.CreateContainer();
                    _sectionsStack.Children.Add(section.Container);
                    section.CopyValueToSection();
                }
            }
            _applyButton.Width = _fv.InputFieldWidth;
        }

        internal void UpdateInputFieldWidth(double value)
        {
            foreach (var section in _sections)
            {
                section.OnUpdateInputFieldWidth(value);
            }
            _applyButton.Width = value;
        }

        internal void UpdateMultiValueFieldHeight()
        {
            foreach (var section in _sections)
            {
                var multiValue = section as MultiValueParamSection;
                if (multiValue != null)
                    multiValue.TextBox.Height = _fv.MultiValueFieldHeight;
            }
        }

        /// <summary>
        /// A null section checks every section and focuses the first one in error. A given section only has the document
        /// source's errors for that same section shown. Returns false when any error exists. Any exception is swallowed
        /// and leaves the result as computed so far.
        /// </summary>
        internal bool UpdateParameters(BaseParamSection section)
        {
            bool ok = true,
                isError = false;

            try
            {
                if (section != null)
                    isError = section.IsError;
                else
                {
                    foreach (BaseParamSection sec in _sections)
                    {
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
                    // The page is disabled while the document source validates, then focus goes back to the element
                    // that had it.
                    var focused = Keyboard.FocusedElement;
                    IsEnabled = false;
                    var list = _fv.Pane.DocumentSourceInternal.ValidateParameters();
                    IsEnabled = true;
                    if (focused != null)
                        focused.Focus();

                    if (list != null && list.Count > 0)
                    {
                        foreach (var err in list)
                        {
                            BaseParamSection bad = null;
                            foreach (var ps in _sections)
                            {
                                if (ps.Parameter == err.Parameter)
                                {
                                    bad = ps;
                                    break;
                                }
                            }
                            if (bad != null)
                            {
                                if (section == null)
                                {
                                    if (!bad.IsError)
                                        bad.ShowErrText(err.ErrorMessage);
                                    if (!isError)
                                    {
                                        isError = true;
                                        bad.Focus();
                                    }
                                }
                                else if (bad.Index == section.Index)
                                {
                                    if (!bad.IsError)
                                        bad.ShowErrText(err.ErrorMessage);
                                    break;
                                }
                            }
                        }
                        // Any validation error from the document source counts as a failure, even when no visible section
                        // matches it.
                        isError = true;
                    }

                    // Values are copied back into the sections even when there are errors, so they show what the
                    // document source now holds.
                    foreach (var sec in _sections)
                        sec.CopyValueToSection();
                }
            }
            catch { }

            return !isError;
        }

        /// <summary>
        /// Nothing happens while the document source is busy. Generation runs only after every parameter passes; the pane
        /// generates only with its parameters marked valid.
        /// </summary>
        internal void ApplyParameters()
        {
            var pane = _fv.Pane;
            if (!pane.DocumentSourceInternal.IsBusy && UpdateParameters(null))
            {
                pane.ParametersValidated = true;
                pane.DoGenerate();
            }
        }
    }
}
