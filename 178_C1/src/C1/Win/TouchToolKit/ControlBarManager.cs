using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.TouchToolKit;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Represents the object which manages all the control bar and control bar form.
    /// </summary>
    internal class ControlBarManager
    {
        #region field

        // Windows.Form contains the ControlBar
        private Form _owner;

        /// <summary>
        /// Created anew on each bar creation. It holds the owner's handle and every bar form's
        /// handle.
        /// </summary>
        private DeactivationPreventer _helper;

        // The Timer used to create the control bar.
        private Timer _createTimer;

        // Collecains the ControlBar which is contained in the Windows.Form
        private List<ControlBar> _controlBars = new List<ControlBar>();

        // List<uint> using to record the various click into the window.
        private List<uint> _count = new List<uint>();
        #endregion field

        #region ctors

        /// <summary>
        /// Initializes a new instance of ControlBarManager.
        /// </summary>
        public ControlBarManager()
        {
        }
        #endregion ctors

        #region public

        /// <summary>
        /// Attaches the manager to the owner form.
        /// </summary>
        /// <param name="owner"></param>
        public void AttachForm( Form owner)
        {
            _owner = owner;
            if (_owner != null)
            {
                // An owner that is already visible starts creation at once. Otherwise creation
                // waits for its first Shown.
                if(_owner.Visible)
                {
                    this.OnStartCreation(this,new EventArgs());
                }
                else
                {
                    _owner.Shown +=new EventHandler(this.OnStartCreation);
                }
                // Closing the owner stops the timer and tears down the preventer and the bars.
                _owner.FormClosing +=new FormClosingEventHandler(this.OnDispose);
            }
        }

        /// <summary>
        /// Detaches the manager from the owner form.
        /// </summary>
        public void Detach()
        {
            // The timer is stopped first so a pending tick cannot create bars after detaching.
            DisposeTimer();
            foreach(ControlBar controlBar in _controlBars)
            {
                if (controlBar.Content!=null)
                {
                    controlBar.Detach();
                }
            }
            if (_helper!=null)
            {
                _helper.ReleaseAll();
                _helper.Dispose();
                _helper=null;
            }
            if (_owner!=null)
            {
                // Removing a handler that was never added is a no-op, so this holds whichever path
                // AttachForm took.
                _owner.Shown -=new EventHandler(this.OnStartCreation);
                _owner.FormClosing -=new FormClosingEventHandler(this.OnDispose);
                _owner=null;
            }
        }

        /// <summary>
        /// Gets the ControlBar List.
        /// </summary>
        public List<ControlBar> ControlBars
        {
            get
            {
                return _controlBars;
            }
        }

        /// <summary>
        /// Adds the click record into list
        /// </summary>
        /// <param name="hashCode">HashCode of the icontrol class.</param>
        public void AddHandle( uint hashCode)
        {
            // Duplicates are kept; each call adds one entry.
            _count.Add(hashCode);
        }

        /// <summary>
        /// Deletes click record from list.
        /// </summary>
        /// <param name="hashCode">HashCode of the icontrol class.</param>
        public void RemoveHandle( uint hashCode)
        {
            // Removes every entry equal to hashCode. Stepping i back after RemoveAt keeps the next
            // element from being skipped, so [5,5,7] minus 5 leaves [7].
            for(int i=0 ; i<_count.Count;i++)
            {
                if (_count[i]==hashCode)
                {
                    _count.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Judges whether exactly one record is in the list.
        /// </summary>
        /// <param name="color">HashCode of the icontrol class.</param>
        /// <returns>True if only one record is in the list.</returns>
        public bool HasSingleHandle(uint color)
        {
            // True only when exactly one entry exists, whatever value is passed in.
            if (_count.Count == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion public

        #region private

        /// <summary>
        /// After timer starts, creating control bar and set form size.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void OnStartCreation(object sender, EventArgs e)
        {
            // Bars are created on the first tick, 300 ms later. CreateControlBar disposes this
            // timer, so creation runs once per start.
            _createTimer=new Timer();
            _createTimer.Interval=300;
            _createTimer.Tick +=new EventHandler(this.CreateControlBar);
            _createTimer.Start();
        }

        /// <summary>
        /// Creating control bar and adjust form size. 
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void CreateControlBar(object sender, EventArgs e)
        {
            // Stopping the timer first ensures the tick never fires a second time.
            DisposeTimer();

            _helper = new DeactivationPreventer();
            // Reading Handle creates the window if it does not exist yet.
            _helper.TryAddWindow(_owner.Handle);

            foreach(ControlBar controlBar in _controlBars)
            {
                // Bars without Content are skipped. Content must be a UserControl type with a
                // public parameterless constructor, or Activator or the cast throws.
                if (controlBar.Content!=null)
                {
                    controlBar.Form=new ControlBarHostForm();
                    controlBar.UserControl=(UserControl)Activator.CreateInstance(controlBar.Content);

                    _helper.TryAddWindow(controlBar.Form.Handle);
                    // Runs before Attach and Show, so the bar's controls are never selectable when
                    // shown.
                    DisableSelectable(controlBar.UserControl);
                    
                    controlBar.Attach(this,_owner);
                    controlBar.Show();
                }
            }

            return;
        }

        /// <summary>
        /// Disposes the createTimer.
        /// </summary>
        private void DisposeTimer()
        {
            if(_createTimer!=null)
            {
                _createTimer.Stop();
                _createTimer.Dispose();
                _createTimer=null;
            }
        }

        /// <summary>
        /// Disposes the ControlBarManager.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void OnDispose(object sender, EventArgs e)
        {
            // Unlike Detach, this keeps the owner reference and its Shown/FormClosing
            // subscriptions.
            DisposeTimer();
            if (_helper!=null)
            {
                _helper.ReleaseAll();
                _helper.Dispose();
                _helper=null;
            }

            foreach(ControlBar controlBar in _controlBars)
            {
                if (controlBar.Content!=null)
                {
                    controlBar.Detach();
                }
            }
        }

        private void DisableSelectable(Control control)
        {
            BindingFlags flags = BindingFlags.NonPublic|BindingFlags.Instance;

            // Only leaf controls lose Selectable; containers with children keep their style.
            // SetStyle is protected, so it is reached through reflection, and any failure is
            // ignored.
            foreach (Control control2 in control.Controls)
            {
                if (control2.HasChildren)
                {
                    DisableSelectable(control2);
                }
                else
                {
                    try
                    {
                        control2.GetType().GetMethod("SetStyle", flags).Invoke(control2, new object[] { ControlStyles.Selectable, false });
                    }
                    catch
                    { }
                }
            }
        }
        #endregion private
    }
}
