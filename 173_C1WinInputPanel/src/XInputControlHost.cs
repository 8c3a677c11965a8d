/*
 * Hosts an arbitrary WinForms control inside an input element. Its one child, an
 * InputControlHostElement, owns a lazily created Panel that parents the control; the first time
 * the control is parented it reads the control's default size, through the non-public DefaultSize
 * property and zoomed, to auto-size the element and write the unzoomed size back to the component.
 * While the element has focus a TabHandlingMessageFilter is registered with the application; it is
 * added in OnGotFocus and removed on lost focus or Dispose. State changes push Enabled to the
 * control and record visibility changes for CheckVisibleChanged to report once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
	internal partial class XInputControlHost : XInputElement
	{
		private InputControlHostElement _controlHostElement;
		private TabHandlingMessageFilter _filter;
		/// <summary>
		/// Tracks registration so the filter is added to the application once and removed only if
		/// it was added.
		/// </summary>
		private bool _filterAdded = false;
		private bool _visibleChanged = false;
		internal XInputControlHost(InputControlHost inputControlHost) : base(inputControlHost)
		{
			// The filter is created once here and reused for every registration.
			_filter = new TabHandlingMessageFilter(this);
		}
		protected override void Initialize()
		{
			base.Initialize ();
			_controlHostElement = new InputControlHostElement(this);
			// Control, the size properties and ContentElement all delegate to this child, so
			// Initialize must run before they are used.
			this.Children.Add(_controlHostElement);
			this.SupportScrollAfterFocus = true;
		}
		internal override void Dispose()
		{
			Control ctl = this.Control;
			// Teardown order: the filter is removed, the component unsubscribes its handlers, the
			// host reference is cleared, then the control is detached and disposed; the child
			// element and its panel are disposed afterwards.
			if (ctl != null)
			{
				RemoveFilter();
				this.InputControlHost.RaiseOnUnsubscribeControlEvents(ctl);
				Control = null;
				ctl.Parent = null;
				ctl.Dispose();
			}
			if (_controlHostElement != null)
			{
				_controlHostElement.Dispose();
				_controlHostElement = null;
			}
		}
		internal Control Control
		{
			get 
			{
				return _controlHostElement.Control;
			}
			set 
			{
				_controlHostElement.Control = value;
			}
		}
		internal bool SupportScrollAfterFocus
		{
			get;
			set;
		}
		internal override int ElementHeight
		{
			get 
			{
				return _controlHostElement.Height;
			}
			set
			{
				_controlHostElement.Height = value;
			}
		}
		internal override int ElementWidth
		{
			get 
			{ 
				return _controlHostElement.Width; 
			}
			set
			{
				_controlHostElement.Width = value;
			}
		}
		internal override Element ContentElement
		{
			get
			{
				return _controlHostElement;
			}
		}
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();
			_ = xss.InputStyle;
			CustomStyle cs = this.InputComponent.Style;
			this.Style = cs.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);
		}
		internal class InputControlHostElement : ControlHostElement, IDisposable
		{
			private XInputControlHost _owner;
			private Control _hostPanel;
			/// <summary>
			/// -1 means not yet measured; UpdateControlBounds fills both values the first time the
			/// control is parented.
			/// </summary>
			private int _defaultWidth = -1;
			private int _defaultHeight = -1;
			internal InputControlHostElement(XInputControlHost owner)
			{
				_owner = owner;
			}
			#region Dispose Pattern
			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (_hostPanel != null)
					{
						_hostPanel.Dispose();
						_hostPanel = null;
					}
				}
			}
			#endregion
			public int DefaultWidth
			{
				get { return _defaultWidth; }
			}
			public int DefaultHeight
			{
				get { return _defaultHeight; }
			}
			public override void ApplyStyle()
			{
				if (this.Control != null)
				{
					this.Control.Enabled = this.IsEnabled;
				}
			}

			public override void OnMouseEnter(EventArgs e)
			{
				this.IsHot = true;
			}

			public override void UpdateControlBounds()
			{
				GaldaZoPanel input = _owner.InputComponent.InputPanel;
				// init is true if the control had a parent before base.UpdateControlBounds, so the
				// block below runs only on the update that first parents it.
				bool init = this.Control.Parent != null;
				base.UpdateControlBounds();
				if (!init && this.Control.Parent != null)
				{
					// ControlHost container assigned to owner for the first time
					if (_defaultWidth <= 0)
					{
						Size szDefault = Size.Empty;
						Type t = this.Control.GetType();
						// DefaultSize is a non-public instance property, hence the reflection
						// lookup; if it is not found, the control's current size is used without
						// zooming.
						PropertyInfo propInfoDefSize = t.GetProperty("DefaultSize", BindingFlags.NonPublic | BindingFlags.Instance);
						if (propInfoDefSize != null)
						{
							szDefault = (Size)propInfoDefSize.GetValue(this.Control, new object[0]);
							if (input != null)
							{
								szDefault = input.ZoomSize(szDefault);
							}
						}
						else
						{						
							szDefault = this.Control.Size;
						}
						_defaultWidth = szDefault.Width;
						_defaultHeight = szDefault.Height;
					}
					if (AutoSize)
					{
						Rectangle r = ContentBounds;
						// E.g. a default of 100x20 becomes the content size, Inflate adds the
						// style's insets, and the result sets Width and Height while the component
						// stores the unzoomed figure.
						r.Width = _defaultWidth;
						r.Height = _defaultHeight;
						r = RenderStyle.Inflate(r);
						if (AutoWidth)
						{
							Width = r.Width;
							if (input != null)
							{
								_owner.InputComponent.ElementWidth = input.Unzoom(r.Width);
							}
						}
						if (AutoHeight)
						{
							Height = r.Height;
							if (input != null)
							{
								_owner.InputComponent.ElementHeight = input.Unzoom(r.Height);
							}
						}
					}
					// When the owner is focused, focus is passed to the control that has just been
					// parented.
					if (_owner.Focused)
					{
						this.Control.Focus();
					}
				}
			}
			protected override Control HostPanel
			{
				get
				{
					if (_hostPanel == null)
					{
						_hostPanel = new Panel();
						// Tag points back to this element; the margin is cleared so the panel adds
						// no spacing.
						_hostPanel.Tag = this;
						_hostPanel.Margin = Padding.Empty;
					}
					return _hostPanel;
				}
			}
		}

		internal bool CheckVisibleChanged()
		{
			// Reading clears the flag, so each visibility change is reported once.
			if (_visibleChanged)
			{
				_visibleChanged = false;
				return true;
			}
			return false;
		}
		private partial class TabHandlingMessageFilter : IMessageFilter
		{
			private XInputControlHost _owner;
			public TabHandlingMessageFilter(XInputControlHost owner)
			{
				_owner = owner;
			}
		}
		/// <summary>
		/// Validation overrides have empty bodies, so base validation handling does not run for
		/// this element.
		/// </summary>
		public override void OnValidating(CancelEventArgs e)
		{
		}

		public override void OnValidated(EventArgs e)
		{
		}
		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			if (_controlHostElement != null)
			{
				if (Enabled != ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled))
				{
					// Enabled changes are forwarded to the hosted control through
					// SetControlEnabled.
					SetControlEnabled(_controlHostElement.Control, Enabled);
				}
				if (Visible != ((oldFlags & ElementFlags.Visible) == ElementFlags.Visible))
				{
					_visibleChanged = true;
				}
			}
		}

		public override void OnGotFocus(EventArgs e)
		{
			// Focus goes to the hosted control first; SupportScrollAfterFocus decides whether base
			// focus handling runs or only the Hot flag is set.
			Control.Focus();
			if (SupportScrollAfterFocus)
			{
				base.OnGotFocus(e);
			}
			else
			{
				IsHot = true;
			}
			AddFilter();
		}
		public override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			RemoveFilter();
		}
		private InputControlHost InputControlHost
		{
			get
			{
				return (InputControlHost)this.InputComponent;
			}
		}
		private void AddFilter()
		{
			#region ignoring TAB keys in edit mode, first part
			// The guard stops the filter from being added twice when focus arrives repeatedly.
			if (!_filterAdded)
			{
				Application.AddMessageFilter(_filter);
				_filterAdded = true;
			}
			#endregion
		}
		private void RemoveFilter()
		{
			#region ignoring TAB keys in edit mode, second part
			if (_filterAdded)
			{
				Application.RemoveMessageFilter(_filter);
				_filterAdded = false;
			}
			#endregion
		}

	}
}
