/*
 * Holds the pages of a C1DockingTab and accepts only C1DockingTabPage items, throwing
 * CalviNixException for any other type. Removing or clearing pages first calls SlideClose(false)
 * on the owner's Slide, when there is one. Add and remove notifications are raised to listeners
 * through the internal PageAdded and PageRemoved events. Update batching is passed on to the
 * owning tab, and the bulk setters apply one button or caption value to every page. Pages can be
 * looked up by name, ignoring case.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Command
{
	[ListBindable(false)]
    public class C1DockingTabPages : PagedControlsCollectionBase
	{
		internal C1DockingTabPages(C1DockingTab owner) : base(owner)
		{
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleCount
		{
			get
			{
				int count = 0;
				// Counts only pages whose TabVisible is true. For example, three pages with one
				// hidden give 2.
				for (int i = 0; i < this.Count; i ++)
				{
					C1DockingTabPage page = this[i];
					if (page.TabVisible)
						count ++;
				}
				return count;
			}
		}

		public override void RemoveAt(int index)
		{
			// The page is read before the base removal because the index no longer points to it
			// afterwards. The listeners then get the removed page and its old index.
			Control tabPage = this.get_page(index);

		    if (this.Owner != null && this.Owner.Slide != null)
		        this.Owner.Slide.SlideClose(false);

			base.RemoveAt(index);

			this.OnPageRemoved2(tabPage, index);
		}

		public override void Clear()
		{
		    if (this.Owner != null && this.Owner.Slide != null)
		        this.Owner.Slide.SlideClose(false);

			base.Clear ();
		}

		internal event TabPageEventHandler PageAdded; 
		protected internal override Control check_page(object o)
		{
            C1DockingTabPage aTabPage = o as C1DockingTabPage;
            // Any object that is not a C1DockingTabPage, including null, throws.
            if (!(o is C1DockingTabPage))
				throw new CalviNixException(C1.Win.Command.Localization.Strings.DockingTabInvalidTabPageType);
			
			return aTabPage;
		}
		
		protected internal override void OnPageAdded(Control apage)
		{
			if(PageAdded != null)
				PageAdded(this, new TabPageEventArgs(apage as C1DockingTabPage));
		}
		
		internal event TabPageRemovedEventHandler PageRemoved;
		protected internal override void OnPageRemoved(Control apage, int pageIdx)
		{
			if(PageRemoved != null)
                PageRemoved(this, new TabPageRemovedEventArgs(apage as C1DockingTabPage, pageIdx));
		}

        protected internal virtual void OnPageRemoved2(Control apage, int pageIdx)
        {
            if (PageRemoved != null)
                PageRemoved(this, new TabPageRemovedEventArgs(apage as C1DockingTabPage, pageIdx));
        }
		
		protected internal override void BeginUpdate()
		{
			this.Owner.BeginUpdate();
		}
		
		protected internal override void EndUpdate()
		{
			this.Owner.EndUpdate();
		}
		
		/// <summary>
		/// This is null if the base owner is not a C1DockingTab, so BeginUpdate, EndUpdate and
		/// MoveTo would throw in that case.
		/// </summary>
		internal C1DockingTab Owner
		{
			get
			{
				return base.Owner as C1DockingTab;
			}
		}
		
		internal void MoveTo(C1DockingTabPage page, int newindex)
		{
			if (page == null)
				return;
			
			// Reorders the page among the owner's child controls rather than within this
			// collection's own storage.
			this.Owner.Controls.SetChildIndex(page, newindex);
		}
		
		internal void Pin(C1DockingTabPage.PinEnum pin)
		{
			for (int i = 0; i < Count; i ++)
			{
				this[i].PinButton = pin;
			}
		}
		
		internal void CaptionVisible(bool vis)
		{
			for (int i = 0; i < Count; i ++)
			{
				this[i].CaptionVisible = vis;
			}
		}
		
		internal void CloseButton(bool vis)
		{
			for (int i = 0; i < Count; i ++)
			{
				this[i].CloseButton = vis;
			}
		}
		
		internal void ListButton(bool vis)
		{
			for (int i = 0; i < Count; i ++)
			{
                this[i].ListButton = vis;
			}
		}
		
		public new C1DockingTabPage this[int index]
		{
			get
			{
				return this.get_page(index) as C1DockingTabPage;
			}
			set
			{
				this.set_page(value, index);
			}
		}

		/// <summary>
		/// Gets the page with the specified name.
		/// </summary>
		public C1DockingTabPage this[string key]
		{
			get
			{
                if (!string.IsNullOrEmpty(key))
				{
					// A missing or empty key returns null rather than throwing.
					int num1 = this.IndexOfKey(key);
					if (num1 >= 0)
						return this[num1];
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the index of the first page with a given name.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public int IndexOfKey(string key)
		{
            if (!string.IsNullOrEmpty(key))
			{
				for (int i = 0; i < Count; i ++)
				{
					C1DockingTabPage page = this[i];
					// The comparison ignores case and the first match wins. For example, the key
					// "Tools" finds a page named "tools".
					if (string.Compare(page.Name, key, true) == 0)
						return i;
				}
			}
			return -1;
		}

	}
}
