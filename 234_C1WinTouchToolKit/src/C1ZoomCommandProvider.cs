/*
 * Adds a ZoomCommands property to every IButtonControl on a designed UserControl, and runs the
 * chosen command against a C1Zoom when the button is clicked. Setting a command other than None
 * records it in _supportControls and hooks the button's Click event once; setting None unhooks the
 * event and forgets the button. When the component is sited on a design surface, the root
 * UserControl becomes Target, and any other root makes the component remove itself and throw. A
 * click follows Target to its form and then to that form's Owner, brings the Owner to the
 * foreground, and dispatches the stored command through BuildInCommandsProc to a zoom, scroll,
 * full-screen, pan-window or focus helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel.Design;

using C1.Util.Licensing;
using C1.Win.TouchToolKit.Design;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides zoom commands for control bar buttons of <see cref="C1Zoom"/>.
    /// </summary>
    [ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Require), ToolboxItem(true)]
    [Designer(typeof(ControlBarCommandsDesigner))]
    [ProvideProperty("ZoomCommands", typeof(IButtonControl))]
    [ToolboxBitmap(typeof(C1ZoomCommandProvider), "ControlBarCommands.png")]
    [C1Description("C1ZoomCommandProvider", "Provides zoom commands for control bar buttons of GcZoom.")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1ZoomCommandProvider : Component, IExtenderProvider
    {
        #region Fields

        /// <summary>
        /// Maps each extended button to its command. A key is present only while its command is not
        /// None, and a present key means the Click handler is attached; SetZoomCommands relies on
        /// this to avoid attaching the handler twice.
        /// </summary>
        private Dictionary<IButtonControl, ZoomCommands> _supportControls = new Dictionary<IButtonControl, ZoomCommands>();
        /// <summary>
        /// The UserControl that hosts the buttons. Its form, expected to be a ControlBarForm, and
        /// that form's Owner decide which zoom the commands act on.
        /// </summary>
        private UserControl _owner;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomCommandProvider"/> class.
        /// </summary>
        public C1ZoomCommandProvider()
        {
            ProviderInfo.Validate(typeof(C1ZoomCommandProvider), this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomCommandProvider"/> class with the specified container.
        /// </summary>
        /// <param name="container">The System.ComponentModel.IContainer that represents the container for the component.</param>
        public C1ZoomCommandProvider(IContainer container)
            : this()
        {
            // The constructor chains to the parameterless one first, so validation runs before the
            // component joins the container.
            container.Add(this);
        }

        #endregion

        #region Implementing Interface

        /// <include file='TouchToolKittDoc.xml' path='/Doc/ControlBar/IExtenderProvider/CanExtend/*'/>
        public bool CanExtend(object extendee)
        {
            // Only buttons receive the ZoomCommands extender property; any other component is not
            // extended.
            return extendee is IButtonControl;
        }

        #endregion

        #region Properties

        /// <include file='TouchToolKittDoc.xml' path='/Doc/ControlBar/C1ZoomCommandProvider/GetZoomCommands/*'/>
        [C1Category("Behavior")]
        [C1Description("C1ZoomCommandProvider.GcZoomCommand", "Indicates the Build-in command of the IButtonControl.")]
        [DefaultValue(ZoomCommands.None)]
        public ZoomCommands GetZoomCommands(IButtonControl control)
        {
            ZoomCommands command;
            if (_supportControls.TryGetValue(control, out command))
            {
                return command;
            }
            // A button that was never registered reports None, which matches the DefaultValue, so
            // the designer does not serialize it.
            return ZoomCommands.None;
        }
        /// <summary>
        /// Sets the zoom command executed when the specified control bar button is clicked.
        /// </summary>
        /// <param name="control">The Windows.Forms.IButtonControl interface of the control bar button.</param>
        /// <param name="value">The zoom command.</param>
        /// <include file='TouchToolKittDoc.xml' path='/Help/ControlBar/C1ZoomCommandProvider/SetZoomCommands/*'/>
        public void SetZoomCommands(IButtonControl control, ZoomCommands value)
        {
            // None means unregister: the handler is detached and the entry is dropped, so a later
            // non-None value attaches the handler again cleanly.
            if (value == ZoomCommands.None)
            {
                if (_supportControls.ContainsKey(control))
                {
                    if (control != null)
                    {
                        (control as Control).Click -= ButtonControl_Click;
                    }
                    _supportControls.Remove(control);                    
                }
            }
            else
            {
                // This check runs before the assignment, so the Click handler is added only on
                // first registration and a change from one command to another just overwrites the
                // value. For example, setting ZoomIn and then ZoomOut on one button leaves a
                // single handler mapped to ZoomOut.
                bool attached = _supportControls.ContainsKey(control);
                _supportControls[control] = value;
                if (control != null && !attached)
                {
                    (control as Control).Click += ButtonControl_Click;
                }
            }
        }

        /// <include file='TouchToolKittDoc.xml' path='/Doc/ControlBar/C1ZoomCommand/Target/*'/>
        [DefaultValue(null), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public UserControl Target
        {
            get
            {
                return _owner;
            }

            set
            {
                _owner = value;
            }
        }        

        /// <include file='TouchToolKittDoc.xml' path='/Doc/ControlBar/C1ZoomCommandProvider/Site/*'/>
        public override ISite Site 
        {
            set
            {                
                // The base site is assigned first, so the component is already sited when the
                // designer host is looked up.
                base.Site = value;                
                if (value != null)
                {
                    // Target is taken from the root component only when the site exposes an
                    // IDesignerHost. Otherwise Target keeps whatever value was assigned through
                    // the property.
                    IDesignerHost host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (host != null)
                    {
                        try
                        {
                            // Dropping the provider onto a root that is not a UserControl is
                            // rejected.
                            UserControl owner = host.RootComponent as UserControl;
                            if (owner != null)
                            {
                                this.Target = owner;
                            }
                            else
                            {
                                throw new InvalidOperationException(Strings.AddToNonUserControl);
                            }
                        }
                        catch (InvalidOperationException)
                        {
                            // The component is removed from its container before the exception is
                            // rethrown, so a failed drop does not leave it on the design surface.
                            value.Container.Remove(this);
                            throw;
                        }
                    }
                }
            }
        }

        /// <include file='TouchToolKittDoc.xml' path='/Doc/ControlBar/C1ZoomCommandProvider/OwnerForm/*'/>
        [Browsable(false)]
        public Form OwnerForm
        {
            get
            {
                // The owner chain runs from Target to its containing form and then to that form's
                // Owner. The result is null if any link is missing, for example before the
                // UserControl is placed on a form or when the form has no Owner.
                if (_owner != null)
                {
                    Form form = _owner.FindForm();
                    if (form != null)
                    {
                        return form.Owner;
                    }
                }
                return null;
            }
        }

        /// <include file='TouchToolKittDoc.xml' path='/Doc/ControlBar/C1ZoomCommandProvider/OwnerGcZoom/*'/>
        [Browsable(false)]
        public C1Zoom OwnerGcZoom
        {
            get
            {
                if (OwnerForm == null)
                {
                    return null;
                }
                // OwnerForm is recomputed on each read, so the zoom lookup always follows the
                // current owner chain.
                return C1ApplicationZoom.GetGcZoom(OwnerForm);
            }
        }

        #endregion

        #region Event Handlers

        private void ButtonControl_Click(object sender, EventArgs e)
        {
            // Nothing happens unless Target sits on a ControlBarForm whose MoveFlag is false.
            ControlBarForm form = _owner.FindForm() as ControlBarForm;
            if (form != null && form.MoveFlag == false) //判断是否移动过
            {
                // The owner window is made the foreground window first, so the zoom commands and
                // the SendKeys focus moves act on it rather than on the bar.
                if (OwnerForm != null && User32.GetForegroundWindow() != OwnerForm.Handle)
                {
                    User32.SetForegroundWindow(OwnerForm.Handle);
                }

                //do the build in commands  
                if (OwnerGcZoom != null)
                {
                    // The sender is the clicked button, and its stored command selects the helper
                    // to run.
                    BuildInCommandsProc(GetZoomCommands(sender as IButtonControl));
                }
            }
        }

        #endregion

        #region Component Dispose

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Component"/> and optionally releases the 
        /// managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> 
        /// to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The Click handler is detached from every registered button, so the buttons no longer
            // call into a disposed provider.
            foreach (IButtonControl button in _supportControls.Keys)
            {
                if (button is Control)
                {
                    (button as Control).Click -= ButtonControl_Click;
                }
            }
            if (_owner != null)
            {
                // Target is cleared through the property setter before base disposal.
                Target = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region About Box

        /// <include file='TouchToolKittDoc.xml' path='/Doc/ControlBar/C1ZoomCommandProvider/AboutBox/*'/>
        public void AboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }        

        #endregion

        #region Private Methods

        /// <summary>
        /// Any command without a case here, including None, is ignored.
        /// </summary>
        private void BuildInCommandsProc(ZoomCommands command)
        {
            switch (command)
            {
                case ZoomCommands.ZoomIn:
                    ZoomIn();
                    break;
                case ZoomCommands.ZoomOut:
                    ZoomOut();
                    break;
                case ZoomCommands.ResetZoom:
                    ResetZoom();
                    break;
                case ZoomCommands.ScrollLeft:
                    ScrollLeft();
                    break;
                case ZoomCommands.ScrollRight:
                    ScrollRight();
                    break;
                case ZoomCommands.ScrollUp:
                    ScrollUp();
                    break;
                case ZoomCommands.ScrollDown:
                    ScrollDown();
                    break;
                case ZoomCommands.SwitchFullScreen:
                    SwitchFullScreen();
                    break;
                case ZoomCommands.ShowOrHidePreviewWindow:
                    ShowOrHidePreviewWindow();
                    break;
                case ZoomCommands.SelectNextControl:
                    SelectNextControl();
                    break;
                case ZoomCommands.SelectPreviousControl:
                    SelectPreviousControl();
                    break;
            }
        }

        private void ZoomIn()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);
            // The zoom factor rises by 0.1 but is clamped to MaxZoomFactor. For example, 1.95 with
            // a maximum of 2.0 becomes 2.0 rather than 2.05.
            zoom.SetZoomFactor(zoom.ZoomFactor + 0.1f > zoom.MaxZoomFactor ? zoom.MaxZoomFactor : zoom.ZoomFactor + 0.1f, true);
        }

        private void ZoomOut()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);
            // The zoom factor falls by 0.1 but never below 1.0. For example, 1.05 becomes 1.0
            // rather than 0.95.
            zoom.SetZoomFactor(zoom.ZoomFactor - 0.1f < 1.0f ? 1.0f : zoom.ZoomFactor - .1f, true);
        }

        private void ResetZoom()
        {
            // The factor returns to 1.0, the same floor that ZoomOut uses.
            C1ApplicationZoom.GetGcZoom(OwnerForm).SetZoomFactor(1.0f, true);
        }

        private void ScrollLeft()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);
            Size size = OwnerForm.ClientSize;
            Point location = zoom.ScrollLocation;
            // The scroll location shifts horizontally by a third of the owner form's client width,
            // using integer division. For example, a 900- or 901-pixel client moves X by 300.
            // ScrollLeft adds this amount and ScrollRight subtracts it.
            location.X += size.Width / 3;
            zoom.SetScrollLocation(location, true);
        }

        private void ScrollRight()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);
            Size size = OwnerForm.ClientSize;
            Point location = zoom.ScrollLocation;
            location.X -= size.Width / 3;
            zoom.SetScrollLocation(location, true);
        }

        private void ScrollUp()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);
            Size size = OwnerForm.ClientSize;
            Point location = zoom.ScrollLocation;
            // This is the vertical counterpart: a third of the client height, added here and
            // subtracted in ScrollDown.
            location.Y += size.Height / 3;
            zoom.SetScrollLocation(location, true);
        }

        private void ScrollDown()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);
            Size size = OwnerForm.ClientSize;
            Point location = zoom.ScrollLocation;
            location.Y -= size.Height / 3;
            zoom.SetScrollLocation(location, true);
        }

        private void SwitchFullScreen()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);
            // Either full-screen variant toggles back to None, and any other mode enters plain
            // FullScreen, so this toggle never selects FullScreenWithTaskBar.
            if (FullScreenMode.FullScreen == zoom.FullScreenMode || FullScreenMode.FullScreenWithTaskBar == zoom.FullScreenMode)
            {
                zoom.FullScreenMode = FullScreenMode.None;
            }
            else
            {
                zoom.FullScreenMode = FullScreenMode.FullScreen;
            }
        }

        private void ShowOrHidePreviewWindow()
        {
            C1Zoom zoom = C1ApplicationZoom.GetGcZoom(OwnerForm);
            // The pan window is hidden when it is shown; otherwise the zoom is asked to show it.
            if (zoom.IsPanWindowShown)
            {
                zoom.PanWindow.Hide();
            }
            else
            {
                zoom.ShowPanWindow();
            }
        }

        private void SelectNextControl()
        {
            // Focus moves by simulating Tab in the active window, which the click handler has just
            // made the owner form. SelectPreviousControl sends Shift+Tab instead.
            SendKeys.Send("{TAB}");
        }

        private void SelectPreviousControl()
        {
            SendKeys.Send("+{TAB}");
        }
        #endregion
    }
}
