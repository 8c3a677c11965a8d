/*
 * Manages the control bars attached to an owner form. Once the form is shown, a 300 ms timer
 * fires; its tick creates a ControlBarForm and a UserControl from each bar's Content type,
 * registers the owner and bar windows with a WindowsActivateManager, and shows the bars.
 * FormClosing and DetachToControl reverse this setup: they stop the timer, dispose the activation
 * manager and detach each bar. The class also keeps a list of active touch-point ids so callers
 * can tell whether exactly one finger is down.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
    internal class ControlBarProcessor
    {
        private Form _ownerForm;
        private List<ControlBar> _controlBars = new List<ControlBar>();
        private WindowsActivateManager _activateManager;
        /// <summary>
        /// A new timer is created on each Shown event and disposed on its first tick, so the bar
        /// setup runs once per show.
        /// </summary>
        Timer _showControlBarTimer;
        private List<uint> _fingerIdList = new List<uint>();// 保存收到的Touch事件消息触点

        public ControlBarProcessor()
        { }

        public void AttachToControl(Form ownerForm)
        {
            _ownerForm = ownerForm;
            if (_ownerForm != null)
            {
                //if form is already shown, run the show logic directly.
                if (_ownerForm.Visible)
                {
                    // A form that is already visible will not raise Shown again, so the setup
                    // starts immediately.
                    _ownerForm_Shown(this, new EventArgs());
                }
                else
                {
                    _ownerForm.Shown += _ownerForm_Shown;
                }
                _ownerForm.FormClosing += _ownerForm_FormClosing;                
            }
        }

        public void DetachToControl()
        {
            // A pending delayed show is stopped first, so its tick cannot create bars after
            // detaching.
            StopShowControlBarTimer();
            foreach (ControlBar bar in _controlBars)
            {
                if (bar.Content != null)
                {
                    bar.DetachToControl();
                }
            }
            if (_activateManager != null)
            {
                _activateManager.UnregisterAll();
                _activateManager.Dispose();
                _activateManager = null;
            }

            if (_ownerForm != null)
            {
                _ownerForm.Shown -= _ownerForm_Shown;
                _ownerForm.FormClosing -= _ownerForm_FormClosing;
                _ownerForm = null;
            }
        }

        public List<ControlBar> ControlBars
        {
            get { return _controlBars; }
        }

        //比较保存的id,判断是否单指操作
        public void AddFinger(uint id)
        {
            _fingerIdList.Add(id);
        }
        public void RemoveFinger(uint id)
        {
            // Every occurrence of the id is removed. The index steps back after each removal so
            // the element that shifts into that slot is also checked. An id not in the list is
            // ignored.
            for (int i = 0; i < _fingerIdList.Count; i++)
            {
                if (_fingerIdList[i] == id)
                {
                    _fingerIdList.RemoveAt(i);
                    i--;
                }
            }
        }
        public bool CheckFinger(uint id)
        {
            if (_fingerIdList.Count == 1) //判断是否只有单指触控操作
            {
                return true;
            }
            return false;
        }

        #region Event Handlers

        void _ownerForm_Shown(object sender, EventArgs e)
        {
            //Show ControlBar
            _showControlBarTimer = new Timer();
            // The 300 ms delay postpones creating the bars until after the Shown handler has
            // returned.
            _showControlBarTimer.Interval = 300;
            _showControlBarTimer.Tick += _showControlBarTimer_Tick;
            _showControlBarTimer.Start();
        }

        void _showControlBarTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped at the start of the tick, so this setup runs only once.
            StopShowControlBarTimer();
             _activateManager = new WindowsActivateManager();
            _activateManager.Register(_ownerForm.Handle);
            foreach (ControlBar bar in _controlBars)
            {
                if (bar.Content != null)
                {
                    bar.Form = new ControlBarForm();
                    // Content holds a type that is created with its parameterless constructor. The
                    // cast throws if that type does not derive from UserControl.
                    bar.UserControl = (UserControl)Activator.CreateInstance(bar.Content);                    
                    _activateManager.Register(bar.Form.Handle);
                    SetStyle(bar.UserControl);//设置ControlBar上含有的控件的SetStyle(ControlStyles.Selectable, false)

                    // The bar receives both this processor and the owner form, after its form
                    // handle has been registered.
                    bar.AttachToControl(this, _ownerForm);
                    bar.Show();
                }
            }
        }

        void StopShowControlBarTimer()
        {
            if (_showControlBarTimer != null)
            {
                _showControlBarTimer.Stop();
                _showControlBarTimer.Dispose();
                _showControlBarTimer = null;
            }
        }

        void _ownerForm_FormClosing(object sender, EventArgs e)
        {
            StopShowControlBarTimer();
            if (_activateManager != null)
            {
                _activateManager.UnregisterAll();
                _activateManager.Dispose();
                _activateManager = null;
            }
            foreach (ControlBar bar in _controlBars)
            {
                if (bar.Content != null)
                {
                    bar.DetachToControl();
                }
            }
        }

        /// <summary>
        /// 设置控件为不可选择
        /// </summary>
        private void SetStyle(Control owner)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // The method recurses into containers and marks only leaf controls; a control that has
            // children keeps its own style.
            foreach (Control c in owner.Controls)
            {
                if (c.HasChildren)
                {
                    SetStyle(c);
                }
                else
                {
                    try
                    {
                        // SetStyle is protected on Control, so it is invoked through reflection.
                        // Any failure is swallowed, and that control keeps its current style.
                        c.GetType().GetMethod("SetStyle", flags).Invoke(c, new object[] { ControlStyles.Selectable, false });
                    }
                    catch
                    { }
                }
            }
        }
        #endregion
    }
}
