using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{
	internal class CtrlRect: IComparable
	{
        private Control _control;
	    private BandOrder _bandOrder;
	    private bool _keepPosition;

	    public Control Control
	    {
	        get { return _control; }
	        set { _control = value; }
	    }

        public BandOrder BandOrder
	    {
	        get { return _bandOrder; }
	        set { _bandOrder = value; }
	    }

	    public bool KeepPosition
	    {
	        get { return _keepPosition; }
	        set { _keepPosition = value; }
	    }

	    public Rectangle Bounds;
        public Size OriginalSize { get; set; }

        public CtrlRect(Control c, Rectangle b, bool k)
        {
            _control = c;
			_keepPosition = k;
			if (c is C1DockingTab)
			{
				_bandOrder = ((C1DockingTab)c).Locked ? BandOrder.TabsLocked : BandOrder.TabsUnlocked;
			}
            else
            {
                // Outside design mode, non-tab controls lose their docking and are reset to
                // top-left anchoring, so that layout can place them by explicit location. The
                // parent is assumed to be a CalviNixDock.
                if (c.Dock != DockStyle.None && !(((CalviNixDock)c.Parent).IsDesignMode))
                    c.Dock = DockStyle.None;
                if (c.Anchor != (AnchorStyles.Top | AnchorStyles.Left) && !(((CalviNixDock)c.Parent).IsDesignMode))
                    c.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            }
            Bounds = b;
            Band1Control = IsBand1Control(c);
        }

	    public CtrlRect(Control c, Rectangle b, BandOrder bandOrder, bool keepPosition)
	    {
	        _control = c;
	        _keepPosition = keepPosition;
	        _bandOrder = bandOrder;
	        Bounds = b;
	        Band1Control = IsBand1Control(c);
	    }

	    /// <summary>
	    /// This overload lets the caller supply band-1 membership instead of looking it up from the
	    /// parent's Band1Controls.
	    /// </summary>
	    public CtrlRect(Control c, Rectangle b, BandOrder bandOrder, bool keepPosition, bool isBand1Control)
	    {
	        _control = c;
	        _keepPosition = keepPosition;
	        _bandOrder = bandOrder;
	        Bounds = b;
	        Band1Control = isBand1Control;
	    }

	    private bool Band1Control { get; set; }

	    private bool IsBand1Control(Control control)
	    {
	        if (control != null && control.Parent != null)
	        {
                if (control.Parent is ILayoutable && (((ILayoutable)control.Parent).Band1Controls).Contains(control))
	                return true;
	        }

	        return false;
	    }


		int IComparable.CompareTo(object obj)
		{
			CtrlRect cb = (CtrlRect)obj;

			// Ordering goes by band order first, then places band-1 controls after the others,
			// then sorts by top and then by left. For example, two rects in one band at tops 10
			// and 20 give -10, so the upper one comes first.
			int result = (int)_bandOrder - (int)cb.BandOrder;
			if (result == 0)
			{
				if (Band1Control && !cb.Band1Control) return 1;
				if (cb.Band1Control && !Band1Control) return -1;

				result = Bounds.Top - cb.Bounds.Top;
				if (result == 0)
				{
					result = Bounds.Left - cb.Bounds.Left;
					if (result == 0)
					{
						//Minimum size controls with the same left/top coordinate should not overlap.
						//The control with KeepPosition should be before other controls.
						//Otherwise the minimum size control will be inserted so as the new size of
						//a control will be equal to its MinimumSize.
						if (_keepPosition)
						{
							result = -1;
						}
						else if (cb.KeepPosition)
						{
							result = 1;
						}
						//The control with smaller original width/height should be placed before 
						//the control with bigger original width/height. 
						//This is for the case when the controls can't be placed completely. 
						//In this case the control with bigger width/height will be the first one cutted from the toolbar.
						else if (OriginalSize != Size.Empty)
						{
							if (cb.OriginalSize != Size.Empty)
							{
								result = OriginalSize.Width - cb.OriginalSize.Width;
								if (result == 0)
								{
									result = OriginalSize.Height - cb.OriginalSize.Height;
								}
							}
						}
					}
				}
			}

			return result;
		}

        /// <summary>
        /// Locked tab bands receive their full bounds. Every other control receives only its
        /// location and keeps its current size.
        /// </summary>
        public void Commit()
        {
            if (_bandOrder == BandOrder.TabsLocked)
            {
                CommitBounds();
            }
            else
            {
                CommitLocation();
            }
        }

        private void CommitLocation()
        {
            // The location is assigned only when it differs, so an unchanged position causes no
            // move or layout work.
            if (Control.Location != Bounds.Location)
            {
                // LocationAutoChanging and LocationAutoChanged bracket the automatic location
                // change on a toolbar.
                if (Control is C1ToolBar)
                    ((C1ToolBar)Control).LocationAutoChanging();
                Control.Location = Bounds.Location;
                if (Control is C1ToolBar)
                    ((C1ToolBar)Control).LocationAutoChanged();
            }
        }

        private void CommitBounds()
        {
            if (Control.Bounds != Bounds)
            {
                Control.Bounds = Bounds;
            }
        }
	}
}
