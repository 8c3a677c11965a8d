using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.CodeGeneration;
using C1.Util.Licensing;
using BELVIVAN.Core;
using BELVIVAN.Docking;
using BELVIVAN.Input;
using BELVIVAN.ListView;

namespace BELVIVAN.PropertyGrid
{
	/// <summary>
	/// Represents a c1-advanced-editor used in <see cref="C1PropertyGrid"/> .
	/// </summary>
	[C1Control]
	[C1TemplatePart(Name = "OpenButton", Type = typeof(Button))]
	[TemplatePart(Name = "OpenButton", Type = typeof(Button))]
    [StyleTypedProperty(Property = "WindowStyle", StyleTargetType = typeof(C1Window))]
    [StyleTypedProperty(Property = "ButtonStyle", StyleTargetType = typeof(Button))]
	public class AdvancedEditor : Control, IComponent
	{
		#region Fields

		private C1Window _elementWindow;
		private Button _elementOpenButton;

		#endregion      //fields

		#region Ctor

		/// <summary>
		/// Initializes static members of the <see cref="AdvancedEditor"/> class.
		/// </summary>
		static AdvancedEditor()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AdvancedEditor), new FrameworkPropertyMetadata(typeof(AdvancedEditor)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedEditor"/> class.
		/// </summary>
		public AdvancedEditor()
		{
			// The theme is taken from the context when the editor is constructed, not when its
			// template is applied.
			Theme = ThemeEx.ForContext(this);
			LicenseHelper.Validate(typeof(AdvancedEditor), this);
		}
		#endregion      //ctors

		#region Overrides

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application
		/// code or internal processes (such as a rebuilding layout pass) call
		/// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
		/// In simplest terms, this means the method is called just before a
		/// UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The template must contain a Button named "OpenButton"; without one InitializeUI
			// throws on the null field.
			IsUIInitialized = true;

			_elementOpenButton = GetTemplateChild("OpenButton") as Button;
			InitializeUI();
		}
		#endregion

		#region IComponent' members

		/// <summary>
		/// Gets a value indicating whether the object is disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Implementation of IComponent's Site property.
		/// </summary>
		public ISite Site { get; set; }

		/// <summary>
		/// Raised when object is disposed.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Performs tasks like unhooking event handlers that are usually associated with
		/// freeable resources.
		/// </summary>
		public void Dispose()
		{

			// Dispose only clears the initialized flag and raises Disposed; the button click
			// handler stays hooked up.
			if (IsUIInitialized)
			{
				IsUIInitialized = false;

			}

			if (Disposed != null)
			{
				Disposed(this, new EventArgs());
			}
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Occur when window is opened.
		/// </summary>
		public event EventHandler WindowOpened;
		#endregion      //event handlers

		#region Element Methods

		private void CreateWindow()
		{
			// At most one window exists at a time; the Closed handler clears the field so the next
			// click builds a fresh window.
			if (_elementWindow == null)
			{
				_elementWindow = new C1Window();
				OnWindowStyleChanged();
				// The editor content is pushed in right away because OnEditorChanged skips the
				// window while it does not yet exist.
				OnEditorChanged();
				_elementWindow.ShowMaximizeButton = false;
				_elementWindow.ShowMinimizeButton = false;
				_elementWindow.Foreground = this.Foreground;
				_elementWindow.Closed += _elementWindow_Closed;
                // Derived classes get the window only after the defaults are applied, so their
                // settings take precedence.
                OnWindowCreated(_elementWindow);
			}
		}

		/// <summary>
		/// Called when Window is created.
		/// </summary>
		/// <param name="win"></param>
		protected virtual void OnWindowCreated(C1Window win)
		{
		}

        private void _elementWindow_Closed(object sender, EventArgs e)
		{
			// The window is dropped on close so a new one is built, and the current Editor placed
			// in it, on the next open.
			if (_elementWindow != null)
				_elementWindow.Content = null;
			_elementWindow = null;
		}

        /// <summary>
        /// Called when open Button is clicked.
        /// </summary>
        /// <param name="sender">The button.</param>
        /// <param name="e">The RoutedEventArgs.</param>
        protected virtual void OnOpenButtonClick(object sender, RoutedEventArgs e)
		{
			CreateWindow();
			// A second click while the modal window is up must not show it again.
			if (_elementWindow.IsModalShown())
			{
				return;
			}
			// The window is placed at the editor's top-left corner measured in host-window
			// coordinates, e.g. an editor 120 px right and 40 px down opens at Left 120, Top 40.
			Point location = this.C1TransformToVisual(Window.GetWindow(this)).Transform(new Point(0, 0));
			_elementWindow.Top = location.Y;
			_elementWindow.Left = location.X;
			_elementWindow.ShowModal();
			// WindowOpened fires only after ShowModal returns.
			if (WindowOpened != null) WindowOpened(this, new EventArgs());
		}
		#endregion      //element methods

		#region Template Generated

		#region IsUIInitialized

		private bool IsUIInitialized { get; set; }
		#endregion //IsUIInitialized

		#region Properties

		internal ThemeEx Theme { get; set; }

		#endregion

		#region DP.

		[C1DependencyProperty]
		private string _label;
		public static readonly DependencyProperty LabelProperty = DependencyPropertyEx.Register<AdvancedEditor, string>("Label", null, null, (c, o, n) => { }, false);
		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		public string Label
		{
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		[C1DependencyProperty]
		private object _editor;
		/// <summary>
		/// A new Editor replaces the content of an open window at once; when no window is open it
		/// is applied on creation.
		/// </summary>
		public static readonly DependencyProperty EditorProperty = DependencyPropertyEx.Register<AdvancedEditor, object>("Editor", null, null, (c, o, n) => { c.OnEditorChanged(); }, false);
		/// <summary>
		/// Gets or sets the editor.
		/// </summary>
		public object Editor
		{
			get { return (object)GetValue(EditorProperty); }
			set { SetValue(EditorProperty, value); }
		}

		private void OnEditorChanged()
		{
			if (_elementWindow != null)
				_elementWindow.Content = this.Editor;
		}

		[C1DependencyProperty]
		private Style _windowStyle;
		public static readonly DependencyProperty WindowStyleProperty = DependencyPropertyEx.Register<AdvancedEditor, Style>("WindowStyle", null, null, (c, o, n) => { c.OnWindowStyleChanged(); }, false);
		/// <summary>
		/// Gets or sets the window style.
		/// </summary>
		public Style WindowStyle
		{
			get { return (Style)GetValue(WindowStyleProperty); }
			set { SetValue(WindowStyleProperty, value); }
		}

		private void OnWindowStyleChanged()
		{
		}

		[C1DependencyProperty]
		private Style _buttonStyle;
		public static readonly DependencyProperty ButtonStyleProperty = DependencyPropertyEx.Register<AdvancedEditor, Style>("ButtonStyle", null, null, (c, o, n) => { c.OnButtonStyleChanged(); }, false);
		/// <summary>
		/// Gets or sets the button style.
		/// </summary>
		public Style ButtonStyle
		{
			get { return (Style)GetValue(ButtonStyleProperty); }
			set { SetValue(ButtonStyleProperty, value); }
		}

		private void OnButtonStyleChanged()
		{
		}
		#endregion      //DP.

		#endregion      //template generated

		#region Initialization
		//initializing your UI elements, event handlers and default dependency property values
		private void InitializeUI()
		{
			// Each template application adds one more click handler, so a reapplied template opens
			// the window on every registered click.
			_elementOpenButton.Click += OnOpenButtonClick;
			OnButtonStyleChanged();
		}
		#endregion      //initialize
	}
}
