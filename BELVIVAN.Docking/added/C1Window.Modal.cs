// The members of the older C1Window that 203's field and filter editors call (written from their callers): the window
// shown at the centre of the screen, with or without a resize border, the brush laid over the application while it is
// modal, the Closing event (which can keep it open) and the dialog result that closes it.
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace BELVIVAN.Docking
{
    public partial class C1Window
    {
        /// <summary>
        /// Identifies the <see cref="ModalBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ModalBackgroundProperty = DependencyProperty.Register(
            nameof(ModalBackground), typeof(Brush), typeof(C1Window), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="IsResizable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsResizableProperty = DependencyProperty.Register(
            nameof(IsResizable), typeof(bool), typeof(C1Window), new PropertyMetadata(true));

        private bool _centerOnScreen;
        private MessageBoxResult _dialogResult = MessageBoxResult.None;

        /// <summary>
        /// Gets or sets the brush laid over the application's main window while this window is shown modal.
        /// </summary>
        public Brush ModalBackground
        {
            get { return (Brush)GetValue(ModalBackgroundProperty); }
            set { SetValue(ModalBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the user can resize the window.
        /// </summary>
        public bool IsResizable
        {
            get { return (bool)GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the window was closed; setting it closes the window when it is shown.
        /// </summary>
        public MessageBoxResult DialogResult
        {
            get { return _dialogResult; }
            set
            {
                _dialogResult = value;
                Close();
            }
        }

        /// <summary>
        /// Occurs when the window is about to close; cancelling keeps it open.
        /// </summary>
        public event CancelEventHandler Closing;

        /// <summary>
        /// Places the window at the centre of the screen's work area.
        /// </summary>
        public void CenterOnScreen()
        {
            Rect area = SystemParameters.WorkArea;
            double width = double.IsNaN(Width) ? ActualWidth : Width;
            double height = double.IsNaN(Height) ? ActualHeight : Height;
            Left = area.Left + (area.Width - width) / 2;
            Top = area.Top + (area.Height - height) / 2;
            _centerOnScreen = true;
        }

        private void OnHostCreated(Window host)
        {
            if (_centerOnScreen)
            {
                host.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            if (!IsResizable)
            {
                host.ResizeMode = ResizeMode.NoResize;
            }
            _dialogResult = MessageBoxResult.None;
            host.Closing += (s, e) => Closing?.Invoke(this, e);

            // The backdrop of a modal window covers the owner's content until the window closes.
            var content = host.Owner?.Content as UIElement;
            var layer = content != null ? AdornerLayer.GetAdornerLayer(content) : null;
            if (_isModal && ModalBackground != null && layer != null)
            {
                var backdrop = new ModalBackdrop(content, ModalBackground);
                layer.Add(backdrop);
                host.Closed += (s, e) => layer.Remove(backdrop);
            }
        }

        /// <summary>
        /// Fills the element it adorns with a brush.
        /// </summary>
        private class ModalBackdrop : Adorner
        {
            private readonly Brush _brush;

            public ModalBackdrop(UIElement adornedElement, Brush brush)
                : base(adornedElement)
            {
                _brush = brush;
                IsHitTestVisible = true;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                drawingContext.DrawRectangle(_brush, null, new Rect(AdornedElement.RenderSize));
            }
        }
    }
}
