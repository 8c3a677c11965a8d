using System; 
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// This Class is used to keep the Form's AspectRatio when user changed its size.
	/// </summary>
	internal class KeepAspectRatioProcessor:IWndProcHooker,IDisposable
	{
		// Owner Form
		private Form _form;

		// Native window which wes used to hander the winProc message.
		private ControlNativeWindow _nativeWindow;

		// Old size 
		private Size _oldSize = Size.Empty;

		// The width and height when Form was set
		private Size _RatioSize = Size.Empty;

		// Record the size flag when user change the form's size.
		private User32.SizingFlags _flag;

		// Record the sizing state;
		private bool _sizeBegin;

		// Border width
		private int _borderWidth;

		// Border height
		private int _borderHeight;

        /// <summary>
        /// Does nothing until Attach is given a form.
        /// </summary>
        public KeepAspectRatioProcessor()
        { 
        }

		/// <summary>
		/// Set Form.
		/// </summary>
		/// <param name="form">Owner Form.</param>
		public void Attach(Form form)
		{
			// Attaching the same form again is a no-op, so handlers are never subscribed twice.
			if(form!=_form)
			{
				// Unhooks the previous form's events and native window before the field is
				// overwritten; after that the old form can no longer be reached.
				Detach();
				_form = form;
				if(_form!=null)
				{
					_form = form;

					// Create the ControlNativeWindow to implement the IWndProcHooker interface.
					_nativeWindow = new ControlNativeWindow(_form,this);

					// Implementing the event handler.
					_form.ResizeBegin+=new EventHandler(control_ResizeBegin);
					// Together with ResizeBegin, this brackets a user drag so that only messages
					// inside the drag are rewritten.
					_form.ResizeEnd+=new EventHandler(control_ResizeEnd);
				}
			}
		}

        /// <summary>
        /// This event handler is called when the event is sent.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void control_ResizeEnd(object sender, EventArgs e)
		{
			// Stops WM_WINDOWPOSCHANGING rewriting, so sizes set from code after the drag are left
			// alone.
			_sizeBegin=false;
			// Remembering the final size lets the next ResizeBegin keep the same ratio instead of
			// re-measuring a size this class produced itself.
			_oldSize = _form.ClientSize;
		}

        /// <summary>
        /// This event handler is called when the event is sent.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void control_ResizeBegin(object sender, EventArgs e)
		{
			// The ratio is taken again only if the size changed outside a drag. This keeps
			// rounding from drifting the ratio over repeated drags.
			if(_oldSize != _form.ClientSize)
			{
				_RatioSize = _form.ClientSize;
				// The border sizes are the frame around the client area; the ratio is applied to
				// client size only. Example: Size 816x639 and ClientSize 800x600 give borders of
				// 16 and 39.
				_borderHeight =_form.Size.Height-_form.ClientSize.Height;
				_borderWidth=_form.Size.Width-_form.ClientSize.Width;
			}
			// Set last, so the ratio and borders are ready before any sizing message is rewritten.
			_sizeBegin = true;
		}

        /// <summary>
        /// Method for preprocessing Window messages. The implementation should return true
        /// to terminate the ControlNativeWindow's main message pump and pass the given
        /// m message to the default wnd proc. Please see the MSDN for a detailed description
        /// of the inner workings of Windows, messages and how to synthesize messages. If any
        /// doubt, simple return false in your implementation.
        /// </summary>
        /// <param name="m">The <see cref="Message"/> which is about to be processed</param>
        /// <returns>true if processing messages should be terminated.</returns>
		public bool PreProcessWndProc(ref Message m)
		{
			//judge whether the form is sizing or not
			if (_sizeBegin)
			{
				//record the size flag.
				if (m.Msg == (int)User32.Msgs.WM_SIZING) 
				{
					// WM_SIZING comes before WM_WINDOWPOSCHANGING during a drag and tells which
					// edge or corner is moving.
					_flag = (User32.SizingFlags)(int)m.WParam;
				}

				//modity the message
				if (m.Msg ==(int)User32.Msgs.WM_WINDOWPOSCHANGING) 
				{
					User32.tagWINDOWPOS pos = new User32.tagWINDOWPOS();
					pos = (User32.tagWINDOWPOS)Marshal.PtrToStructure(m.LParam,
						typeof(User32.tagWINDOWPOS));
					// change the size accroding to ratio and the sizing flag.
					if(_flag == User32.SizingFlags.WMSZ_RIGHT || _flag == User32.SizingFlags.WMSZ_LEFT)
					{
						// calculate the height
						pos.cy = (int) Math.Round((float)((pos.cx-_borderWidth)*_RatioSize.Height)/_RatioSize.Width,MidpointRounding.AwayFromZero)+_borderHeight;
					}
					else if(_flag == User32.SizingFlags.WMSZ_TOP || _flag == User32.SizingFlags.WMSZ_BOTTOM)
					{
						// calculate the width
						pos.cx = (int) Math.Round((float)((pos.cy-_borderHeight)*_RatioSize.Width)/_RatioSize.Height,MidpointRounding.AwayFromZero)+_borderWidth ;
					}
					else
					{
						// For corner drags both sides change. The client area x*y is kept and
						// split in the stored ratio: 800x600 ratio with x=900, y=500 gives
						// sqrt(450000*4/3)=775 and sqrt(450000*3/4)≈581.
						int x = pos.cx-_borderWidth;
						int y = pos.cy - _borderHeight;
						pos.cx = (int) Math.Round(Math.Sqrt((float)((double)x*y*_RatioSize.Width)/_RatioSize.Height),MidpointRounding.AwayFromZero) + _borderWidth ;
						pos.cy = (int) Math.Round(Math.Sqrt((float)((double)x*y*_RatioSize.Height)/_RatioSize.Width),MidpointRounding.AwayFromZero)+_borderHeight;
					}

					//place the new message value
					Marshal.StructureToPtr(pos,m.LParam,false);

                    //set the message result as WMSZ_LEFT
					m.Result = new IntPtr((int)User32.SizingFlags.WMSZ_LEFT);
				}
			}
			// Always false, so the message still reaches the default window procedure with the
			// rewritten size.
			return false;
		}

        /// <summary>
        /// Method for postprocessing Window messages.
        /// </summary>
        /// <param name="m">The <see cref="Message"/> which has been processed</param>
        /// <param name="handled">The result as returned from PreProcessWndProc</param>
		public void PostProcessWndProc(Message m, bool handled)
		{
		}

        /// <summary>
        /// Detach the owner form.
        /// </summary>
        private void Detach()
        {
            if (_form != null)
            {
                // Removing a new delegate works because delegates to the same method and target
                // compare equal.
                _form.ResizeBegin -= new EventHandler(control_ResizeBegin);
                _form.ResizeEnd -= new EventHandler(control_ResizeEnd);
                if (_nativeWindow != null)
                {
                    // Releases the hook so the form's messages stop passing through this object.
                    _nativeWindow.DetachHandle();
                    _nativeWindow = null;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by KeepAspectRatioProcessor.
        /// </summary>
        public void Dispose()
        {
            // Detach clears only the native window; the form reference stays, so a later Attach
            // with the same form returns early.
            Detach();
        }

        #endregion
    }
}
