/*
 * Switches an attached form between its windowed layout and borderless full-screen layouts, then
 * restores it. Attach and the FullScreenMode setter both call CacheDefaultInfo before
 * ChangeFullScreenMode, so the form's bounds, border style and window state are saved while it is
 * still windowed. Those saved values are the only state used to restore the form when the mode
 * goes back to None.
 */
using System; 
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// MiscProcessor function in ZoomPlugIn class.
	/// </summary>
	internal class MiscProcessor
	{
        #region Fields

        // Owner Form;
        private Form _ownerForm;

		// Store the fullscreen mode
		private FullScreenMode _fullScreenMode;
		
		// Store the defaut bounds
		private Rectangle _defaultBounds;
		
		// Store the border style
		private FormBorderStyle _defaultStyle;

		// Store the window state
		private FormWindowState _defaultState;

        #endregion

        #region Methods

        /// <summary>
        /// Attach owner Form.
        /// </summary>
        /// <param name="form">Owner Form</param>
        public void Attach(Form form)
        {
            // Attaching the same form again does nothing, so its cached layout is not overwritten
            // with full-screen values.
            if (form != _ownerForm)
            {
                _ownerForm = form;
                if (_ownerForm != null)
                {
                    _ownerForm = form;

                    CacheDefaultInfo();

                    // A mode chosen before any form was attached is applied here, right after the
                    // new form's windowed layout has been cached.
                    if (_fullScreenMode != FullScreenMode.None)
                    {
                        ChangeFullScreenMode(_fullScreenMode);
                    }
                }
            }
        }

		/// <summary>
		/// Get or set FullScreenMode.
		/// </summary>
		public FullScreenMode FullScreenMode
		{
			get
			{
				return _fullScreenMode;
			}
			set
			{
				if(value !=_fullScreenMode)
				{
					// Defaults are cached only when leaving None. For example, None to FullScreen
					// caches, but FullScreen to FullScreenWithTaskBar does not, so a later None
					// still restores the original windowed bounds.
					if(_fullScreenMode == FullScreenMode.None)
					{
						CacheDefaultInfo();
					}
					_fullScreenMode = value;
					ChangeFullScreenMode(_fullScreenMode);
				}
			}
		}

		/// <summary>
		/// Change Window to FullScreen Mode
		/// </summary>
		/// <param name="fullScreenMode">FullScreenMode</param>
		private void ChangeFullScreenMode(FullScreenMode fullScreenMode)
		{
            if (_ownerForm != null)
            {
                // MDI children cannot use these modes, and the exception is thrown before any form
                // property is changed.
                if (_ownerForm.IsMdiChild)
                {
                    throw new System.InvalidOperationException(Localization.Strings.FullScreenMode);
                }

				if(fullScreenMode == FullScreenMode.None)
				{
					_ownerForm.WindowState = _defaultState;
					_ownerForm.FormBorderStyle = _defaultStyle;
					// Bounds are set last, so the cached outer rectangle is the final size
					// whatever the state and border changes did.
					_ownerForm.Bounds = _defaultBounds;
					return;
				}

				Screen screen = Screen.FromControl(_ownerForm);
				// The form is made Normal first so that the new Bounds take effect even if it was
				// maximized.
				_ownerForm.WindowState = FormWindowState.Normal;
				_ownerForm.FormBorderStyle = FormBorderStyle.None;
				if(FullScreenMode.FullScreen == fullScreenMode)
				{
					// FullScreen covers the form's whole monitor, taskbar included.
					// FullScreenWithTaskBar below uses the working area, which leaves the taskbar
					// visible.
					_ownerForm.Bounds = screen.Bounds;
					return;
				}
				if(FullScreenMode.FullScreenWithTaskBar == fullScreenMode)
				{
					_ownerForm.Bounds = screen.WorkingArea;
				}
			}
		}

		/// <summary>
		/// Cache the bounds of default Window excluded the maximize and minimize state.
		/// </summary>
		private void CacheDefaultInfo()
		{
            if (_ownerForm != null)
            {
                bool gotValue;
                // A maximized or minimized form does not report the rectangle it restores to. For
                // those states, that rectangle is read by reflection from a non-public instance
                // field of Form.
                if (_ownerForm.WindowState == FormWindowState.Normal)
                {
                    _defaultBounds = _ownerForm.Bounds;
                }
                else
                {
                    string fieldByReflector = "restoredWindowBounds";
                    gotValue = false;
                    try
                    {
                        FieldInfo field = typeof(System.Windows.Forms.Form).GetField(fieldByReflector, BindingFlags.Instance | BindingFlags.NonPublic);
                        if (field != null)
                        {
                            object value = field.GetValue(_ownerForm);
                            if (value != null)
                            {
                                if (value is Rectangle)
                                {
                                    _defaultBounds = (Rectangle)value;
                                    gotValue = true;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    // If the field is absent, is not a Rectangle, or reading it throws, the
                    // current bounds are used instead.
                    if (!gotValue)
                    {
                        _defaultBounds = _ownerForm.Bounds;
                    }
                }

                _defaultStyle = _ownerForm.FormBorderStyle;
                _defaultState = _ownerForm.WindowState;
            }
		}

        #endregion
	}
}
