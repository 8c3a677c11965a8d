// Written from its callers (141's property-grid editors open their editor in a C1Window, modal, at a given
// place, and close it from inside); no part holds it. The window's content is shown in a WPF window that
// the C1Window creates when it is shown and drops when it closes.
using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.Docking
{
    /// <summary>
    /// A window with a header and content, shown modal or not.
    /// </summary>
    public partial class C1Window : C1HeaderedContentControl
    {
        /// <summary>
        /// Identifies the <see cref="ShowMaximizeButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMaximizeButtonProperty = DependencyProperty.Register(
            nameof(ShowMaximizeButton), typeof(bool), typeof(C1Window), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="ShowMinimizeButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMinimizeButtonProperty = DependencyProperty.Register(
            nameof(ShowMinimizeButton), typeof(bool), typeof(C1Window), new PropertyMetadata(true));

        private Window _host;
        private bool _isModal;

        static C1Window()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Window), new FrameworkPropertyMetadata(typeof(C1Window)));
        }

        public bool ShowMaximizeButton
        {
            get { return (bool)GetValue(ShowMaximizeButtonProperty); }
            set { SetValue(ShowMaximizeButtonProperty, value); }
        }

        public bool ShowMinimizeButton
        {
            get { return (bool)GetValue(ShowMinimizeButtonProperty); }
            set { SetValue(ShowMinimizeButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance of the window's left edge from the screen's, in device-independent units.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Gets or sets the distance of the window's top edge from the screen's.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// Occurs when the window has closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Shows the window and returns at once.
        /// </summary>
        public void Show()
        {
            CreateHost(false).Show();
        }

        /// <summary>
        /// Shows the window and returns when it has closed.
        /// </summary>
        public void ShowModal()
        {
            CreateHost(true).ShowDialog();
        }

        /// <summary>
        /// Whether the window is shown modal now.
        /// </summary>
        public bool IsModalShown()
        {
            return _host != null && _isModal;
        }

        /// <summary>
        /// Closes the window when it is shown.
        /// </summary>
        public void Close()
        {
            _host?.Close();
        }

        private Window CreateHost(bool modal)
        {
            if (_host != null)
            {
                throw new InvalidOperationException("The window is already shown.");
            }
            var owner = Application.Current?.MainWindow;
            _host = new Window()
            {
                Content = this,
                Title = Header?.ToString() ?? "",
                WindowStartupLocation = WindowStartupLocation.Manual,
                Left = Left,
                Top = Top,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ShowMaximizeButton ? ResizeMode.CanResize : ShowMinimizeButton ? ResizeMode.CanMinimize : ResizeMode.NoResize,
                Owner = owner != null && owner.IsLoaded ? owner : null,
            };
            _isModal = modal;
            OnHostCreated(_host);
            _host.Closed += (s, e) =>
            {
                _host.Content = null;
                _host = null;
                _isModal = false;
                Closed?.Invoke(this, EventArgs.Empty);
            };
            return _host;
        }
    }
}
