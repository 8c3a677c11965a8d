/*
 * Lays out the expression editor's main panel from four children: a button panel on top, an
 * operands panel filling the middle, and a description area with a draggable splitter at the
 * bottom. Theme changes arrive through the provider's PropertyChanged and restyle only the
 * affected child. View model changes refresh the operands and clear the description. Splitter
 * drags add up into an offset that LayoutChildren subtracts from the description's first measured
 * height, and Dispose removes the handlers attached to the provider, the splitter and the view
 * model.
 */
using C1.Framework;
using C1.Win.ExpressionEditor.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    internal class ExpressionEditorPanelElement : DockPanel, IDisposable, IStyledPanelElement
    {
        #region fields
        private SplitterElement _splitter;
        /// <summary>
        /// Running sum of splitter drag deltas since the panel was created; LayoutChildren reads
        /// only its Y part to size the description.
        /// </summary>
        private Point _deltaSplitter;
        /// <summary>
        /// Description height captured at the first dirty layout; zero means it has not been
        /// captured yet.
        /// </summary>
        private int _defaultDescH;

        private PanelThemeProvider _themeProvider;
        private ExpressionEditorPanelViewModel _viewModel;
        private ButtonPanelElement _buttonsPanel;
        private OperandsPanelElement _operandsPanel;
        private DescriptionElement _description;
        #endregion

        #region constructor
        public ExpressionEditorPanelElement(ExpressionEditorPanelViewModel viewModel, PanelThemeProvider themeProvider)
        {
            this.ViewModel = viewModel;
            _themeProvider = themeProvider;
            _themeProvider.PropertyChanged += _themeProvider_PropertyChanged;
            // Must come after _themeProvider is assigned, because Update ends in
            // UpdateSplitterStyle, which reads Theme through the provider.
            this.Update();
        }

        #endregion

        #region properties
        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _themeProvider.CurrentTheme;
            }
        }
        public ExpressionEditorPanelViewModel ViewModel
        {
            get { return _viewModel; }
            private set
            {
                // The ModelChanged handler is attached only when the value really changes and is
                // not null.
                if (value != _viewModel)
                {
                    _viewModel = value;
                    if (_viewModel != null)
                    {
                        _viewModel.ModelChanged += _viewModel_ModelChanged;
                    }
                }
            }

        }
        public string Description
        {
            get
            {
                return _description.Text;
            }
            set
            {
                _description.Text = value;
            }
        }

        internal ThemedScrollBarPanel[] ScrollBars
        {
            get
            {
                // Builds a new array on each call, holding the description panel followed by the
                // operands panel's first two scroll bars.
                return new ThemedScrollBarPanel[] { this._description, this._operandsPanel.ScrollBars[0], this._operandsPanel.ScrollBars[1] };
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Gives the splitter the description's background and the operands' left and right border,
        /// with no top or bottom border, then refreshes the operands and clears the description
        /// text.
        /// </summary>
        public void UpdateSplitterStyle()
        {
            _operandsPanel.UpdateSplitterStyle();
            _splitter.Style = new Style();
            _splitter.Style.BackBrush = Theme.Description.GetStyle().BackBrush;
            _splitter.Style.BackColor = Theme.Description.GetStyle().BackColor;
            _splitter.Style.Border = new Thickness(Theme.Operands.GetStyle().Border.Left, 0, Theme.Operands.GetStyle().Border.Right, 0);
            _splitter.Style.BorderColor = Theme.Operands.GetStyle().BorderColor;
            UpdatePanel();
            this.SetDirty(true);
        }
        public void UpdateStyle()
        {
            _buttonsPanel.UpdateStyle();
            _operandsPanel.UpdateStyle();
            _description.UpdateStyle();
            UpdateSplitterStyle();
            this.SetDirty(true);
        }

        private void UpdatePanel()
        {
            _operandsPanel.Update();
            _description.Text = null;
        }
        #endregion

        #region events

        private void Splitter_Dragging(object sender, DraggingEventArgs e)
        {
            // The horizontal sign is reversed in right-to-left mode.
            int delta = RightToLeft == true ? -1 : 1;
            // Example: in right-to-left mode, a drag with Delta (4, -6) adds (-4, -6). Only X is
            // flipped, never Y.
            _deltaSplitter = new Point(_deltaSplitter.X + delta * e.Delta.X, _deltaSplitter.Y + e.Delta.Y);
            this.SetDirty();
        }
        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Restyles only the child tied to the changed theme part. The Operands and Description
            // cases also restyle the splitter, because it takes colors from both. Any other
            // property name restyles everything.
            switch (e.PropertyName)
            {
                case nameof(ExpressionEditorPanelTheme.ImageButton):
                case nameof(ExpressionEditorPanelTheme.ButtonPanel):
                    _buttonsPanel.UpdateStyle();
                    break;
                case nameof(ExpressionEditorPanelTheme.Operands):
                    _operandsPanel.UpdateStyle();
                    UpdateSplitterStyle();
                    break;
                case nameof(ExpressionEditorPanelTheme.Description):
                    _description.UpdateStyle();
                    UpdateSplitterStyle();
                    break;
                default:
                    UpdateStyle();
                    break;
            }
            this.SetDirty(true);
        }

        #endregion
        internal void Update()
        {
            //clear all
            Children.Clear();
            _buttonsPanel = new ButtonPanelElement(this);
            AddChild(_buttonsPanel, DockStyle.Top);
            _operandsPanel = new OperandsPanelElement(this);
            AddChild(_operandsPanel, DockStyle.Fill);
            _description = new DescriptionElement(this);
            AddChild(_description, DockStyle.Bottom);
            _splitter = new SplitterElement(this);
            _splitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            _splitter.Dragging += Splitter_Dragging;
            AddChild(_splitter, DockStyle.Bottom);
            // Styling runs last because UpdateSplitterStyle touches the operands panel and the
            // description, which must already exist.
            UpdateSplitterStyle();
        }
        private void _viewModel_ModelChanged(object sender, EventArgs e)
        {
            UpdatePanel();
        }
        protected override void LayoutChildren(Graphics g)
        {
            // Layout is skipped while the panel is clean, so a drag only resizes the description
            // after Splitter_Dragging has marked the panel dirty.
            if (this.IsDirty)
            {
                if (_defaultDescH == 0)
                {
                    _defaultDescH = _description.Height;
                }
                // Example: a first measured height of 100 with an accumulated Y of 30 (splitter
                // dragged down) gives 70. Dragging up by 20 from the start gives 120. The height
                // is not clamped here.
                _description.Height = _defaultDescH - _deltaSplitter.Y;
                base.LayoutChildren(g);
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path detaches handlers; nothing happens when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
                if (_splitter != null)
                {
                    _splitter.Dragging -= Splitter_Dragging;
                }
                if (_viewModel != null)
                {
                    _viewModel.ModelChanged -= _viewModel_ModelChanged;
                }
            }
        }
    }
}
