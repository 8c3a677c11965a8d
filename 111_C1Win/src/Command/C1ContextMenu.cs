using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;

using C1.Win.Command;
using C1.Win.Command.Localization;

using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a command with a submenu (collection of command links) that can also be used as a context menu.
	/// </summary>
	[ToolboxItem(true)]
	[DesignerCategory("Component")]
	[DesignTimeVisible(true)]
	[ToolboxBitmap(typeof(C1ContextMenu), "C1ContextMenu.png")]
	[Designer("C1.Win.Command.Design.C1ContextMenuDesigner")]
	[C1Description("C1ContextMenu", "Represents a command with a submenu (collection of command links) that can also be used as a context menu.")]
	public class C1ContextMenu : CalviNixMenu
	{
		#region fields

		private Control _contextControl;
		#endregion

        #region constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="C1ContextMenu"/> class.
		/// </summary>
		public C1ContextMenu()
		{
			ProviderInfo.Validate(typeof(C1ContextMenu), this);
		}
        #endregion

        #region public methods

        /// <summary>
        /// Show the context menu at the specified point.
        /// The calling control is used for event dispatching.
        /// The Underlying popup is of type C1PopupContainer.
        /// </summary>
        /// <remarks>
        /// To intercept the opening of the popup the Popup event is available from the C1ContxtMenu.
        /// </remarks>
        /// <param name="control">Control that is used for focus tracking and event dispatching</param>
        /// <param name="pt">Point in client coordinates to show the context menu at</param>
        public void ShowContextMenu(Control control, Point pt)
		{
			// A hidden or disabled menu does not open, and SourceControl keeps its earlier value.
			if (!Visible || !Enabled)
				return;

			_contextControl = control;

			// A Form is its own master form; any other control is mapped to its master parent.
			// Both convert the point from client to screen coordinates. With a null control the
			// point is used as given, so it must already be in screen coordinates.
			if (control is Form)
			{
				m_masterForm = control as Form;
				pt = control.PointToScreen( pt );
			}
			else if (control != null)
			{
				m_masterForm = MiscHelper.MasterParent(control);
				pt = control.PointToScreen( pt );
			}
			else
			{
				m_masterForm = null;
			}

			// The theme source is the owner's owner when it is a theme control, otherwise the
			// owner's main menu. With no owner, no theme is applied.
			IC1ThemeControlEx ownerControl =
				Owner?.Owner as IC1ThemeControlEx ?? Owner?.MainMenu;            
			if( ownerControl != null )
			{
				if (ownerControl.ThemeProxy != null )
				{
					ownerControl.ThemeProxy.ThemeProxy.ApplyThemeToObject( this );
				}
				else
				{
					// Without a theme proxy, ThemeChanged(null) is called to fall back to the
					// default look.
					ThemeChanged( null );
				}
			}

			CalviNixLink link = new CalviNixLink(this);
			// The zero-size link bounds anchor the popup at a single point.
			link.SetBounds(new Rectangle(pt, Size.Empty));

			// The context info records the calling control and the point, now in screen
			// coordinates when a control was given, so handlers and nested popups can find where
			// and over what the menu was opened.
			CalviNixStack.CurrentStack.ContextInfo = new ContextInfo( control, pt );

			// Popup fires before the menu is shown, so handlers can change the items first.
			FirePopupEvent();

			// If this menu is already the top of the command stack, it is popped down first so the
			// new popup opens fresh at the new point rather than leaving the old instance open.
			if (CalviNixStack.CurrentStack.Top == (IBarInternal)this)
				((IBarInternal)this).PopDown(false);

			((IBarInternal)this).PopUp( null, link);
		}

        /// <summary>
        /// Close the context menu. When the menu is already closed nothing happens.
        /// </summary>
        public void CloseContextMenu()
        {
            // An empty command stack means nothing is open, so Closed is not raised.
            if (CalviNixStack.CurrentStack.Count == 0) return;
            FireClosedEvent();
            ((IBarInternal)this).PopDown(false);
        }

        /// <summary>
        /// Associated control associated with this context menu passed to ShowContextMenu.
        /// </summary>
        [Browsable(false)]
        public Control SourceControl
		{
			get { return _contextControl; }
		}

		#endregion

		#region public properties
       
		/// <summary>
		/// Gets or sets a value indicating whether text is displayed from right to left.
		/// </summary>
		public override RightToLeft RightToLeft
		{
			get
			{
				// No is treated like Inherit, so an explicit No on the menu still yields to the
				// calling control's setting; only Yes on the menu overrides it.
				RightToLeft retVal = base.RightToLeft;
				if(retVal==RightToLeft.No)
					retVal = RightToLeft.Inherit;

				if(retVal == RightToLeft.Inherit)
				{
					// Without a calling control (before any ShowContextMenu call, or after one
					// with null), Inherit resolves to No.
					if (_contextControl != null )
						retVal = _contextControl.RightToLeft;
					else
						retVal = RightToLeft.No;
				}
				return retVal;
			}
			set
			{
				base.RightToLeft = value;
			}
		}

        #endregion

		#region public events
        /// <summary>
        /// Gets fired when a context menu was opened.
        /// </summary>
        [Browsable(false)]
		public new event EventHandler Select
		{
			add{base.Select += value;}
			remove{base.Select -= value;}
		}

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && Owner != null)
            {
                // if command has context menu, detach it
                for (int i = 0; i < Owner.Commands.Count; i++)
                {
                    CalviNix cmd = Owner.Commands[i];
                    // The property is cleared through TypeDescriptor rather than a direct
                    // assignment, so the change goes through the component model and a designer
                    // can see it.
                    if (cmd.C1ContextMenu == this)
                        TypeDescriptor.GetProperties(cmd)["C1ContextMenu"].SetValue(cmd, null);
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region internal properties

        internal Control ContextControl
        {
            get { return _contextControl; }
        }

      

        #endregion

        #region internal overrides

        /// <summary>
		/// Raises the BackColorChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// Each appearance change refreshes the style descriptor so the rendered menu matches
			// the new colors or image.
			UpdateStyleDescriptor();
		}
		/// <summary>
		/// Raises the ForeColorChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			UpdateStyleDescriptor();
		}
        /// <summary>
        /// Raises the BackHiColorChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnBackHiColorChanged(EventArgs e)
        {
            base.OnBackHiColorChanged(e);
            UpdateStyleDescriptor();
        }
        /// <summary>
        /// Raises the ForeHiColorChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnForeHiColorChanged(EventArgs e)
        {
            base.OnForeHiColorChanged(e);
            UpdateStyleDescriptor();
        }
        /// <summary>
        /// Raises the BackgroundImageChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged (e);
			UpdateStyleDescriptor();
		}
        #endregion
    }
}
