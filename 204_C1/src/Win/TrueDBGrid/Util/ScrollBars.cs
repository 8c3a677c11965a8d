using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid.Util
{
    /// <summary>
    /// Base class for VScrollBar and HScrollBar component used to implement self-developed C1TrueDBGrid
    /// </summary>
    public class SBar : IDisposable
    {
        internal BaseGrid.View _owner;
        internal ScrollBar _scrollBar;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">The owner of the scroll bar.</param>
        public SBar(BaseGrid.View owner, ScrollBar sbar)
        {
            _owner = owner;
            _scrollBar = sbar;

            // Both handlers are detached again in Dispose(true); anything subscribed here must
            // also be removed there, or the scroll bar keeps this wrapper alive.
            _scrollBar.Scroll += new ScrollEventHandler(OnScroll);
            _scrollBar.MouseEnter += new EventHandler(OnMouseEnter);
        }

		#region IDisposable interface implementation
        /// <summary>
        /// Release all resources.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        private bool _disposed = false;

        /// <summary>
        /// Release all resources.
        /// </summary>
        /// <param name="disposing">True means explicitely called from Dispose(), false otherwise.</param>
        public virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Detaching before disposing the control means no scroll or mouse event can
                    // reach a wrapper that is being torn down.
                    _scrollBar.Scroll -= new ScrollEventHandler(OnScroll);
                    _scrollBar.MouseEnter -= new EventHandler(OnMouseEnter);
                    _scrollBar.Dispose();
                }
                // Set even when called with false, so a later Dispose(true) skips the unsubscribe
                // and does not dispose the scroll bar.
                _disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Scroll event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The ScrollEventArgs for the event.</param>
        protected virtual void OnScroll(object sender, ScrollEventArgs e)
        {
        }

        #region MouseMove event handling
        private void OnMouseEnter(object sender, EventArgs e)
        {
            if (_owner != null)
            {
                // Entering the scroll bar counts as leaving the grid area: the view clears its
                // hover state and restores the cursor it had pushed.
                _owner.OnMouseLeave();
                _owner.PopCursor();
            }
        }
        #endregion MouseMove event handling

		#region Style
		private ScrollBarStyleEnum _style = ScrollBarStyleEnum.Automatic;

		/// <summary>
		/// The Style of the scrollbar.
		/// </summary>
		[DefaultValue(ScrollBarStyleEnum.Automatic)]
		public ScrollBarStyleEnum Style
		{
			get
			{
				return _style;
			}
			set
			{
				// Assigning any value, even the current one, makes the owner lay out its scroll
				// bars again; _owner must not be null here.
				_style = value;
				_owner.DisplayScrollBars();
			}
		}

		#endregion

		#region Visibility of scrollbar controls
		[Browsable(false)]
		public bool Visible
		{
			get
			{
				return _scrollBar.Visible;
			}
			set
			{
				_scrollBar.Visible = value;
				// The requested visibility is kept apart from the control's Visible, which can
				// read false while the control itself is not shown.
				_visibility = value;
			}
		}

		private bool _visibility;

		protected internal virtual int Value
		{
			get
			{
				return _scrollBar.Value;
			}
			set
			{
				_scrollBar.Value = value;
			}
		}

		internal ScrollBar Control
		{
			get
			{
				return _scrollBar;
			}
		}

		internal bool Visibility
		{
			get
			{
				return _visibility;
			}
			set
			{
				_visibility = value;
			}
		}

		internal Point Location
		{
			get
			{
				return _scrollBar.Location;
			}
			set
			{
				_scrollBar.Location = value;
			}
		}

		internal int Maximum
		{
			get
			{
				return _scrollBar.Maximum;
			}
			set
			{
				_scrollBar.Maximum = value;
			}
		}

		internal int Minimum
		{
			get
			{
				return _scrollBar.Minimum;
			}
			set
			{
                _scrollBar.Minimum = value;
			}
		}

		internal int LargeChange
		{
			get
			{
				return _scrollBar.LargeChange;
			}
			set
			{
				_scrollBar.LargeChange = value;
			}
		}

		internal int SmallChange
		{
			get
			{
				return _scrollBar.SmallChange;
			}
			set
			{
				_scrollBar.SmallChange = value;
			}
		}
		#endregion Visibility of Scrollbar controls
    }

    /// <summary>
    /// Instances of this type implement the vertical scroll bar.
    /// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class VBar : SBar
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">The owner of the scroll bar.</param>
        public VBar(BaseGrid.View owner) : base(owner, new VScrollBar())
       {
       }

        /// <summary>
        /// Scroll event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The ScrollEventArgs for the event.</param>
        protected override void OnScroll(object sender, ScrollEventArgs e)
        {
            if (_owner != null)
            {
                // The view scrolls first, so the data source is told only after the grid has moved
                // to the new rows.
                _owner.ScrollVertical(e);
                // Only the vertical bar notifies the data source; horizontal scrolling does not
                // change which rows are shown.
                if (_owner.m_owner.m_C1DataSource != null)
                    _owner.m_owner.m_C1DataSource.BoundControlScrolled();
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return "Vertical ScrollBar";
        }

		protected internal override int Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				// Setting Value from code raises no Scroll event, so the data source is notified
				// here as well; the order matches OnScroll.
				base.Value = value;
				if (_owner.m_owner.m_C1DataSource != null)
					_owner.m_owner.m_C1DataSource.BoundControlScrolled();
			}
		}

		#region height/width
		internal int Height
		{
			get
			{
				return _scrollBar.Height;
			}
			set
			{
				_scrollBar.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the vscroll bar.
		/// </summary>
		public int Width
		{
			get
			{
				return _scrollBar.Width;
			}
			set
			{
				_scrollBar.Width = value;
				// Layout is redone only while the bar is shown; a hidden bar's width does not
				// affect the grid until it becomes visible.
				if (this.Visible)
				{
					_owner.OnSize(false);
					_owner.Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the Width property has changed from its default value.
		/// </summary>
		/// <returns>True if value is different from the default value - otherwise false.</returns>
		protected virtual bool ShouldSerializeWidth()
		{
			// The default is the system scroll bar width, so a width equal to the current system
			// metric is not serialized.
			return (this.Width != SystemInformation.VerticalScrollBarWidth);
		}

		/// <summary>
		/// Resets the Width property to its default value.
		/// </summary>
		protected void ResetWidth()
		{
			this.Width = SystemInformation.VerticalScrollBarWidth;
		}
		#endregion
    }

    /// <summary>
    /// Instances of this type implement the horizontal scroll bar.
    /// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class HBar : SBar
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">The owner of the scroll bar.</param>
        public HBar(BaseGrid.View owner) : base(owner, new HScrollBar())
      {
      }

        /// <summary>
        /// Scroll event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The ScrollEventArgs for the event.</param>
        protected override void OnScroll(object sender, ScrollEventArgs e)
        {
            if (_owner != null)
            {
                _owner.ScrollHorizontal(e);
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return "Horizontal ScrollBar";
        }

		#region Height/Width
		public int Height
		{
			get
			{
				return _scrollBar.Height;
			}
			set
			{
				_scrollBar.Height = value;
				// Same rule as VBar.Width: resizing a hidden bar does not trigger a layout pass or
				// repaint.
				if (this.Visible)
				{
					_owner.OnSize(false);
					_owner.Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the Height property has changed from its default value.
		/// </summary>
		/// <returns>True if value is different from the default value - otherwise false.</returns>
		protected virtual bool ShouldSerializeHeight()
		{
			return (this.Height != SystemInformation.HorizontalScrollBarHeight);
		}

		/// <summary>
		/// Resets the Height property to its default value.
		/// </summary>
		protected void ResetHeight()
		{
			this.Height = SystemInformation.HorizontalScrollBarHeight;
		}
		
		
		internal int Width
		{
			get
			{
				return _scrollBar.Width;
			}
			set
			{
				_scrollBar.Width = value;
			}
		}
		#endregion
    }
}
