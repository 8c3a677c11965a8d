using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Extender control used to linking a button to the Build-in command of the C1Zoom.
    /// </summary>
    [ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Require)]
    [ToolboxBitmap(typeof(C1ZoomCommandProvider), "ControlBarCommands.png")]
    [Designer("C1.Win.Design.C1ComponentDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    [ProvideProperty("ZoomCommands", typeof(IButtonControl))]
    [C1Description("C1ZoomCommandProvider", "Provides zoom commands for control bar buttons of GcZoom.")]
    [ToolboxItem(true)]
    public partial class C1ZoomCommandProvider : Component, IExtenderProvider
    {
        private UserControl _target;

        // records the connections between the controls and zoom commands in the form
        private Dictionary<IButtonControl, ZoomCommands> _dicControlCommandConnection = new Dictionary<IButtonControl, ZoomCommands>();

        /// <summary>
        /// Initializes a new instance of C1ZoomCommandProvider.
        /// </summary>
        public C1ZoomCommandProvider()
        {
            ProviderInfo.Validate(typeof(C1ZoomCommandProvider), this);
        }

        /// <summary>
        /// Initializes a new instance of C1ZoomCommandProvider.
        /// </summary>
        /// <param name="container">C1ZoomCommandProvider Container</param>
        public C1ZoomCommandProvider(IContainer container) : this()
        {
            // Adding to the container ties this provider's disposal to the container's, so Dispose
            // runs and unhooks the Click handlers.
            container.Add(this);
        }
        #region IExtenderProvider interface members

        /// <summary>
        /// Specifies whether this object can provide its extender properties to the specified object.
        /// </summary>
        /// <param name="extendee">The System.Object to receive the extender properties.</param>
        /// <returns>True if this object can provide extender properties to the specified object.</returns>
        public bool CanExtend(object extendee)
        {
            // Only button-like objects get the ZoomCommands extender property.
            return extendee is IButtonControl;
        }

        /// <summary>
        /// Gets the value of the zoom command for the specified control.
        /// </summary>
        /// <param name="control">The control to get the zoom command for.</param>
        /// <returns>The value of the zoom command for the specified control.</returns>
        [C1Description("C1ZoomCommandProvider.GcZoomCommand", "Indicates the Build-in command of the IButtonControl.")]
        [C1Category("Behavior")]
        [DefaultValue(ZoomCommands.None)]
        public ZoomCommands GetZoomCommands(IButtonControl control)
        {
            ZoomCommands zoomCommands;
            // Unmapped controls report None, which matches the DefaultValue, so the designer does
            // not serialize them.
            if(_dicControlCommandConnection.TryGetValue(control,out zoomCommands))
            {
                return zoomCommands;
            }
            else
            {
                return ZoomCommands.None;
            }
        }

        /// <summary>
        /// Sets the value of the zoom command for the specified control.
        /// </summary>
        /// <param name="control">The value of the zoom command for the specified control.</param>
        /// <param name="value">ZoomCommands value.</param>
        public void SetZoomCommands(IButtonControl control, ZoomCommands value)
        {
            // None unlinks the control by removing both the map entry and the Click handler.
            if(value==ZoomCommands.None)
            {
                if(_dicControlCommandConnection.ContainsKey(control))
                {
                    if(control!=null)
                    {
                        (control as Control).Click -= new EventHandler(OnExecute);
                    }
                    _dicControlCommandConnection.Remove(control);
                }
            }
            else
            {
                // The indexer overwrites any earlier command, so a button holds exactly one.
                // Removing the handler before adding it keeps a single subscription when the
                // command is set repeatedly.
                _dicControlCommandConnection[control]=value;
                if (control!=null)
                {
                    (control as Control).Click -= new EventHandler(OnExecute);
                    (control as Control).Click += new EventHandler(OnExecute);
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets Target.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UserControl Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }

        /// <summary>
        /// Provides an interface for the users. Allows the user to add this extender into other UserControl.
        /// </summary>
        public override System.ComponentModel.ISite Site
        {
            set
            {
                base.Site = value;
                if (value!=null)
                {
                    // Without a designer host, such as at run time, no root check is made and the
                    // site is simply stored.
                    System.ComponentModel.Design.IDesignerHost desiger = (System.ComponentModel.Design.IDesignerHost)value.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                    if (desiger!=null)
                    {
                        try
                        {
                            UserControl uc = desiger.RootComponent as UserControl;
                            if (uc!=null)
                            {
                                Target = uc;
                                return;
                            }
                            // Only a UserControl design surface may host this provider. On any
                            // other root, it is taken out of the container before the exception is
                            // rethrown, so it is not left behind.
                            throw new System.InvalidOperationException(Strings.AddToNonUserControl);
                        }
                        catch(System.InvalidOperationException)
                        {
                            value.Container.Remove(this);
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Windows.Forms.Form that is the owner of the target.
        /// </summary>
        [Browsable(false)]
        public Form OwnerForm
        {
            get
            {
                if (_target != null)
                {
                    Form pForm = _target.FindForm();
                    if (pForm!=null)
                    {
                        // Returns the owner of the form that hosts the target, not that form
                        // itself. It is null when the target is on no form or that form has no
                        // owner.
                        return pForm.Owner;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the C1Zoom that provides zoom functions.
        /// </summary>
        [Browsable(false)]
        public C1Zoom OwnerGcZoom
        {
            get
            {
                if(this.OwnerForm==null)
                {
                    return null;
                }
                // Null whenever OwnerForm is null.
                return C1ApplicationZoom.GetZoom(this.OwnerForm);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the control, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // uncheck connect controls
            foreach (IButtonControl control in _dicControlCommandConnection.Keys)
            {
                // Handlers were attached through the Control cast, so only Control keys are
                // unhooked.
                if (control is Control)
                {
                    (control as Control).Click -= new EventHandler(OnExecute);
                }
            }
            if(_target!=null)
            {
                this.Target = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the C1ZoomCommandProvider Help.
        /// </summary>
        public void AboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Works when the button on the control bar is clicked.
        /// </summary>
        /// <param name="command">CommandValue</param>
        private void OnExecute(ZoomCommands command)
        {
            // None and any unlisted value do nothing.
            switch (command)
            {
                case ZoomCommands.ZoomIn:
                    this.ZoomIn_Execute();
                    break;
                case ZoomCommands.ZoomOut:
                    this.ZoomOut_Execute();
                    break;
                case ZoomCommands.ResetZoom:
                    this.ResetZoom_Execute();
                    break;
                case ZoomCommands.ScrollLeft:
                    this.ScrollLeft_Execute();
                    break;
                case ZoomCommands.ScrollRight:
                    this.ScrollRight_Execute();
                    break;
                case ZoomCommands.ScrollUp:
                    this.ScrollUp_Execute();
                    break;
                case ZoomCommands.ScrollDown:
                    this.ScrollDown_Execute();
                    break;
                case ZoomCommands.SwitchFullScreen:
                    this.SwichFullScreenMode_Execute();
                    break;
                case ZoomCommands.ShowOrHidePreviewWindow:
                    this.SwichPanWindowState_Execute();
                    break;
                case ZoomCommands.SelectNextControl:
                    this.SelectNextControl_Execute();
                    break;
                case ZoomCommands.SelectPreviousControl:
                    this.SelectPreviousControl_Execute();
                    break;
            }
        }

        private void ZoomIn_Execute()
        {
            C1Zoom pCtrlZoom = C1ApplicationZoom.GetZoom(this.OwnerForm);

            // Steps by 0.1 and is capped at MaxZoomFactor. With the factor at 1.95 and the max at
            // 2, the result is 2, not 2.05.
            pCtrlZoom.SetZoomFactor(pCtrlZoom.ZoomFactor + 0.1f > pCtrlZoom.MaxZoomFactor ? pCtrlZoom.MaxZoomFactor : pCtrlZoom.ZoomFactor + 0.1f, true);
        }

        private void ZoomOut_Execute()
        {
            C1Zoom pCtrlZoom = C1ApplicationZoom.GetZoom(this.OwnerForm);

            // Steps by 0.1 with a floor of 1. A factor of 1.05 becomes 1, so this never zooms out
            // below 1.
            pCtrlZoom.SetZoomFactor(pCtrlZoom.ZoomFactor - 0.1f < 1f ? 1f : pCtrlZoom.ZoomFactor - 0.1f, true);
        }

        private void ResetZoom_Execute()
        {
            C1ApplicationZoom.GetZoom(this.OwnerForm).SetZoomFactor(1f, true);
        }

        private void ScrollLeft_Execute()
        {
            C1Zoom pCtrlZoom = C1ApplicationZoom.GetZoom(this.OwnerForm);
            System.Drawing.Size pSize = this.OwnerForm.ClientSize;
            Point pLocation = pCtrlZoom.ScrollLocation;
            // The step is a third of the owner form's client width, using integer division, so
            // 1000 px gives 333. Left adds to X, and ScrollRight subtracts the same step.
            pLocation.X += pSize.Width / 3;
            pCtrlZoom.SetScrollLocation(pLocation, true);
        }

        private void ScrollRight_Execute()
        {
            C1Zoom pCtrlZoom = C1ApplicationZoom.GetZoom(this.OwnerForm);
            System.Drawing.Size pSize = this.OwnerForm.ClientSize;
            Point pLocation = pCtrlZoom.ScrollLocation;
            pLocation.X -= pSize.Width / 3;
            pCtrlZoom.SetScrollLocation(pLocation, true);
        }

        private void ScrollUp_Execute()
        {
            C1Zoom pCtrlZoom = C1ApplicationZoom.GetZoom(this.OwnerForm);
            System.Drawing.Size pSize = this.OwnerForm.ClientSize;
            Point pLocation = pCtrlZoom.ScrollLocation;
            // The step is a third of the client height. Up adds to Y, and ScrollDown subtracts it.
            pLocation.Y += pSize.Height / 3;
            pCtrlZoom.SetScrollLocation(pLocation, true);
        }

        private void ScrollDown_Execute()
        {
            C1Zoom pCtrlZoom = C1ApplicationZoom.GetZoom(this.OwnerForm);
            System.Drawing.Size pSize = this.OwnerForm.ClientSize;
            Point pLocation = pCtrlZoom.ScrollLocation;
            pLocation.Y -= pSize.Height / 3;
            pCtrlZoom.SetScrollLocation(pLocation, true);
        }

        private void SwichFullScreenMode_Execute()
        {
            C1Zoom pCtrlZoom = C1ApplicationZoom.GetZoom(this.OwnerForm);

            // Either full-screen mode switches off. Any other mode switches to FullScreen, never
            // to FullScreenWithTaskBar.
            if (FullScreenMode.FullScreen == pCtrlZoom.FullScreenMode || FullScreenMode.FullScreenWithTaskBar == pCtrlZoom.FullScreenMode)
            {
                pCtrlZoom.FullScreenMode = FullScreenMode.None;
                return;
            }

            //default using full screen
            pCtrlZoom.FullScreenMode = FullScreenMode.FullScreen;
        }

        private void SwichPanWindowState_Execute()
        {
            C1Zoom pCtrlZoom = C1ApplicationZoom.GetZoom(this.OwnerForm);

            if (pCtrlZoom.IsPanWindowShown)
            {
                //IsPanWindowShown is true: hide the preview window
                pCtrlZoom.PanWindow.Hide();
            }
            else
            {
                //IsPanWindowShown is false: show the preview window
                pCtrlZoom.ShowPanWindow();
            }
        }

        private void SelectNextControl_Execute()
        {
            // SendKeys goes to whichever window is active when it is processed, so focus moves
            // within that window.
            SendKeys.Send("{TAB}");
        }

        private void SelectPreviousControl_Execute()
        {
            // Shift+Tab moves focus backwards.
            SendKeys.Send("+{TAB}");
        }
    }
}
