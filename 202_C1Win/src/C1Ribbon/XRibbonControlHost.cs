/*
 * A ribbon element that hosts a Windows Forms control inside a control-host child, which is
 * created in Initialize. The Control property swaps the hosted control and moves a ParentChanged
 * subscription to the new one. When that control is reparented, its tooltip is registered again
 * with the current XView host. _toolTipHolder records which view currently holds a tooltip entry
 * for the control, so the old entry can be cleared when the host changes. Dispose unsubscribes the
 * control's events through the owning item, then detaches and disposes the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonControlHost : XRibbonElement
	{
		private ControlHostElement _controlHostElement;
		/// <summary>
		/// The XView whose tooltip currently has a non-empty entry for the hosted control, or null
		/// if none does.
		/// </summary>
		private XView _toolTipHolder;

		// ** constructor
		internal XRibbonControlHost(IRibbonItem ribbonItem) : base (ribbonItem)
		{
		}
		protected override void Initialize()
		{
			// call base
			base.Initialize ();

			// create children
			_controlHostElement = new RibbonControlHostElement();
			// Control, AccObject, UpdateSize and OnGotFocus all go through this child, so
			// Initialize must run before they are used.
			this.Children.Add (_controlHostElement);
		}
		internal override void Dispose()
		{
			// dispose control
			Control control = this.Control;
			// The item's unsubscribe hook runs while the control is still attached. Setting
			// Control to null then also removes the ParentChanged handler, and the control is
			// detached from its parent before it is disposed.
			if (control != null)
			{
				// clean up pre-initialized control's events
				this.RibbonControlHost.RaiseOnUnsubscribeControlEvents(control);

				// get, clear, and dispose control
				this.Control = null;
				control.Parent = null;
				control.Dispose();
			}

			// call base
			base.Dispose ();
		}

		// ** IXElement interface
		internal override bool IsDraggable
		{
			get { return false; }
		}

		// ** property overrides
		internal override bool SupportsFontProperty()
		{
			return false;
		}

		// ** Accessibility
		protected override AccessibleObject AccObject
		{
			// Accessibility is handed to the hosted control's own object, so a control must be
			// set.
			get {return _controlHostElement.Control.AccessibilityObject;}
		}

		// ** internal properties
		internal ControlHostElement ControlHostElement
		{
			get {return _controlHostElement;}
		}
		internal Control Control
		{
			get { return _controlHostElement.Control; }
			set
			{
				Control curControl = _controlHostElement.Control;
				// The handler is moved from the old control to the new one, so only the current
				// control's reparenting updates tooltips.
				if (curControl != null) 
					curControl.ParentChanged -= this.Control_ParentChanged;
				_controlHostElement.Control = value;
				if (value != null)
					value.ParentChanged += this.Control_ParentChanged;
			}
		}
		internal override string ToolTip
		{
			get {return base.ToolTip;}
			set
			{
				if (base.ToolTip != value)
				{
					base.ToolTip = value;
					XView hostControl = this.HostControl as XView;
					// When the host view has changed, the stale entry on the previous holder is
					// cleared first. An empty tooltip is still written to the host but leaves no
					// holder recorded.
					if (hostControl != _toolTipHolder && _toolTipHolder != null)
					{
						_toolTipHolder.EffectiveTooltip.SetToolTipInt(this.Control, null);
						_toolTipHolder = null;
					}
					if (hostControl != null)
					{
						hostControl.EffectiveTooltip.SetToolTipInt(this.Control, value);
						if (!string.IsNullOrEmpty(value))
							_toolTipHolder = hostControl;
						else _toolTipHolder = null;
					}
				}
			}
		}

		// ** internal methods
		internal void UpdateSize()
		{
			// pre-condition
			if (!_controlHostElement.AutoSize) return;

			// set globals
			Rectangle ptBounds = _controlHostElement.ContentBounds;
			// This needs a hosted control. Only the auto-sized dimensions are changed. For
			// example, a 120x22 control with only AutoWidth set gives a width of 120 and leaves
			// the height as it was.
			Size ctSize = this.Control.Size;

			// set size of element
			ptBounds.Size = ctSize;
			if (_controlHostElement.AutoHeight)
				_controlHostElement.SetHeight(ptBounds.Height);
			if (_controlHostElement.AutoWidth)
				_controlHostElement.SetWidth (ptBounds.Width);
		}
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			this.Style = xss[XCommonStyles.SpreadContents];
		}
		internal override void ApplyTheme(RibbonTheme theme)
		{
			this.Style = theme[RibbonStyles.OuterElement];
		}
		public override void OnGotFocus(EventArgs e)
		{
			// Focus is forwarded to the hosted control before the base handler runs.
			this.Control.Focus();
			base.OnGotFocus (e);
		}

		// ** event handlers
		private void Control_ParentChanged(object sender, EventArgs e)
		{
			// Acts only when a tooltip exists. It moves the control's tooltip entry from the old
			// holder to the view that now hosts this element.
			if (this.ToolTip.Length != 0)
			{
				if (_toolTipHolder != null)
				{
					_toolTipHolder.EffectiveTooltip.SetToolTipInt(this.Control, null);
					_toolTipHolder = null;
				}
				XView hostControl = this.HostControl as XView;
				if (hostControl != null)
				{
					hostControl.EffectiveTooltip.SetToolTipInt(this.Control, this.ToolTip);
					_toolTipHolder = hostControl;
				}
			}
		}

		// ** protected nested class
		private class RibbonControlHostElement : ControlHostElement
		{
			// ** public instance methods
			public override void ApplyStyle()
			{
				// Keeps the hosted control's Enabled state in step with this element whenever a
				// style is applied.
				if (this.Control != null) this.Control.Enabled = this.IsEnabled;
			}
		}

		// ** private utility properties
		private RibbonControlHost RibbonControlHost
		{
			// This cast assumes the ribbon item is a RibbonControlHost. Dispose depends on it for
			// the unsubscribe hook.
			get {return (RibbonControlHost)this.RibbonItem;}
		}
	}
}
