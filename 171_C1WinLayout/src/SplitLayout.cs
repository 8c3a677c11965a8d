/*
 * Arranges dashboard item containers as splitter panels inside a split container and implements
 * the layout contract the dashboard uses to create, remove, drag, style, save and reload them.
 * During a drag, a single placeholder panel stands in for the dragged panel. Each drag step moves
 * the placeholder next to the panel under the pointer, either directly or guided by cues whose
 * target is kept in _cue and _oldCue, and the drop puts the real panel back where the placeholder
 * or the last cue says. Most per-item work (ids, bounds, selection, theme, options, the item
 * collection) is delegated to a helper built around the same placeholder. With live cues, the
 * layout is saved to XML before each preview, and a changed cue reloads that copy before the next
 * preview is applied.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1SplitContainer;

namespace C1.Win.Layout
{
	#region SplitLayout

	public class SplitLayout : ILayout, ISupportInitialize
	{
		#region Fields

		private ControlLayoutHelper _helper;
		private C1.Win.C1SplitContainer.C1SplitContainer _container;
		/// <summary>
		/// Cue display built over the helper; Show returns the cue under a screen point, or null
		/// when the pointer is over none.
		/// </summary>
		private Cues _cues;
		/// <summary>
		/// Cue found on the latest drag step; the drop branch of SetPlaceholderAt reads it to
		/// decide where the dragged panel lands.
		/// </summary>
		private Cue _cue;
		/// <summary>
		/// With live cues, the "root" node holding the layout saved just before a preview was
		/// applied; null while no preview is active, and cleared on the first drag step and on
		/// drop.
		/// </summary>
		private XmlNode _storedLayout;
		/// <summary>
		/// One panel reused for every drag; a null Parent means no placeholder is currently shown
		/// in the layout.
		/// </summary>
		private C1.Win.C1SplitContainer.C1SplitterPanel _placeHolder = new C1.Win.C1SplitContainer.C1SplitterPanel();
		/// <summary>
		/// Cue from the previous drag step, compared with _cue so that a live preview is rebuilt
		/// only when the target changes.
		/// </summary>
		private Cue _oldCue;

		#endregion

		#region Properties

		internal ControlLayoutHelper Helper
		{
			get { return _helper; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Passing null makes the other constructor create a new dashboard split container.
		/// </summary>
		internal SplitLayout() :
			this(null)
		{
		}

		public SplitLayout(C1.Win.C1SplitContainer.C1SplitContainer container)
		{
			// A null argument is replaced here, so _container is never null after construction.
			_container = container ?? new DashboardSplitContainer();
			_helper = new ControlLayoutHelper(this, _placeHolder, new DashboardSplitCollection(), true);
			_cues = new Cues(_helper);
		}

		#endregion

		#region ILayout

		// A container that hosts layout items.
		object ILayout.Container
		{
			get { return _container; }
		}

		// A method is called by Dashboard when Dashboard.Parent is about to change.
		void ILayout.SetParent(Control parent, bool attaching)
		{
			_helper.SetParent(parent, attaching);
		}

		// An IList of inner item containers.
		System.Collections.IList ILayout.LayoutItemContainers
		{
			get { return GetItemContainers(); }
		}

		// DashboardItemsCollection object that contains Dashboard items info.
		DashboardCollection ILayout.Items
		{
			get { return _helper.Items; }
		}

		// Returns the inner item container at given point.
		object ILayout.GetItemContainerOnPoint(Point pt)
		{
			// is it inside the item container?
			return _helper.GetTopChildAtPoint(_container, pt, typeof(C1.Win.C1SplitContainer.C1SplitterPanel), typeof(C1.Win.C1SplitContainer.C1SplitContainer));
		}

		// Sets the item container as selected i.e. when dragging over an item container.
		void ILayout.SelectItemContainer(object itemContainer)
		{
			_helper.SelectItemContainer(itemContainer);
		}

		// Sets the item container as not selected.
		void ILayout.DeselectItemContainer(object itemContainer)
		{
			_helper.DeselectItemContainer(itemContainer);
		}

		// Returns DragKind indicating wether or not the item container can be dragged by the specified point,
		// or cannot be dragged using mouse, e.g. ToolIconBox that is fixed position.
		DragType ILayout.CanDrag(object itemContainer, Point pt)
		{
			// Only the Drag bits of the helper's answer survive the mask, so no other drag kind is
			// ever reported for a split panel.
			return _helper.CanDrag(itemContainer, pt) & DragType.Drag;
		}

		// Returns the bounds of the item container.
		Rectangle ILayout.GetBounds(object itemContainer)
		{
			return _helper.GetBounds(itemContainer);
		}

		// Sets the bounds of the item container.
		bool ILayout.SetBounds(object itemContainer, Rectangle bounds, DragType dragType) // course of drag may mean different behavior
		{
			// The drag kind is not used; every bounds change goes to the helper the same way.
			return _helper.SetBounds(itemContainer, bounds);
		}

		// Returns the image of the item container.
		Image ILayout.GetFace(object itemContainer)
		{
			return _helper.GetFace(itemContainer);
		}

		// creates and sets cues respective to passed point and container
		private Cue ShowCues(object itemContainer, Point pt)
		{
			// The point is taken relative to the container's parent and converted to screen
			// coordinates before cues are shown, so the container must already have a parent here.
			return _cues.Show(itemContainer, _container.Parent.PointToScreen(pt));
		}

		// hide cues
		private void HideCues()
		{
			_cues.Hide();
		}

		// Sets the placeholder (an empty item container) at the position where the dragged
		// container is dropped.
		private void SetPlaceholderAtNoCues(object itemContainer, Point pt)
		{
			// Layout is suspended for every panel move below, and the finally block resumes it on
			// each early return as well.
			_container.SuspendLayout();
			try
			{
				// When the panel sits in a split container, this is a drag step over it; when it
				// has no such parent, it is the dragged panel being dropped.
				C1.Win.C1SplitContainer.C1SplitterPanel splitPanel = itemContainer as C1.Win.C1SplitContainer.C1SplitterPanel;
				// Hovering over the placeholder itself changes nothing.
				if (splitPanel == _placeHolder)
				    return;

				if (splitPanel == null)
					return;

				C1.Win.C1SplitContainer.C1SplitContainer splitContainer;

				if (splitPanel.Parent is C1.Win.C1SplitContainer.C1SplitContainer)
				{
					splitContainer = (C1.Win.C1SplitContainer.C1SplitContainer)splitPanel.Parent;
					int indexPanel = splitContainer.Panels.IndexOf(splitPanel);
					// First step of a drag: the panel is taken out and the placeholder takes its
					// index, bounds, minimum height, dock and size ratio. For example, panel B in
					// [A, B, C] gives [A, placeholder, C] with B detached.
					if (_placeHolder.Parent == null)
					{
						// remove splitPanel from the splitContainer
						splitContainer.Panels.Remove(splitPanel);

						// paste placeholder insted has taken panel
						_placeHolder.Bounds = splitPanel.Bounds;
						_placeHolder.MinHeight = splitPanel.MinHeight;
						_placeHolder.Dock = splitPanel.Dock;
						_placeHolder.SizeRatio = splitPanel.SizeRatio;
						splitContainer.Panels.Insert(indexPanel, _placeHolder);
					}
					else
					{
						// An index of -1 means the placeholder lives in a different container than
						// the hovered panel.
						int indexPlaceHolder = splitContainer.Panels.IndexOf(_placeHolder);
						if (indexPlaceHolder == indexPanel)
							return;

						// transfer placeholder to new position
						C1.Win.C1SplitContainer.C1SplitContainer oldSplitContainer = _placeHolder.Parent as C1.Win.C1SplitContainer.C1SplitContainer;
						double sizeRatio = 0;
						// A swap is needed when the containers differ: the hovered panel later
						// goes into the placeholder's old slot with the placeholder's old size
						// ratio.
						bool swap = indexPlaceHolder == -1;
						C1.Win.C1SplitContainer.PanelDockStyle dockStyle = _placeHolder.Dock;

						if (swap)
						{
							// When the helper reports a child relation between the placeholder's
							// container and the hovered panel, nothing moves.
							if (_helper.IsChild(oldSplitContainer, splitPanel))
								return;
							splitContainer = splitPanel.Parent as C1.Win.C1SplitContainer.C1SplitContainer;
							if (splitContainer == null)
								return;

							// The old index and size ratio are read before the placeholder is
							// removed, because removal changes both.
							indexPlaceHolder = oldSplitContainer.Panels.IndexOf(_placeHolder);
							sizeRatio = _placeHolder.SizeRatio;
						}

						// In one container this simply moves the placeholder: [P, A, B] hovering B
						// (index 2) becomes [A, B, P], and [A, B, P] hovering A (index 0) becomes
						// [P, A, B].
						oldSplitContainer.Panels.Remove(_placeHolder);
						splitContainer.Panels.Insert(indexPanel, _placeHolder);

						_placeHolder.SizeRatio = splitPanel.SizeRatio;
						_placeHolder.Dock = splitPanel.Dock;

						// swap with panel
						if (swap)
						{
							splitContainer.Panels.Remove(splitPanel);
							oldSplitContainer.Panels.Insert(indexPlaceHolder, splitPanel);
							splitPanel.SizeRatio = sizeRatio;
						}

						// The hovered panel takes the placeholder's previous dock, so the two
						// exchange dock styles.
						splitPanel.Dock = dockStyle;
					}
					return;
				}

				// remove placeholder
				splitContainer = _placeHolder.Parent as C1.Win.C1SplitContainer.C1SplitContainer;

				// insert splitPanel at placeholder position
				int index = splitContainer.Panels.IndexOf(_placeHolder);

				// Drop: the detached panel replaces the placeholder at its index and inherits its
				// size ratio and dock. Clearing Parent marks the placeholder as no longer shown.
				_placeHolder.Parent = null;
				splitContainer.Panels.Remove(_placeHolder);
				splitContainer.Panels.Insert(index, splitPanel);

				splitPanel.SizeRatio = _placeHolder.SizeRatio;
				splitPanel.Dock = _placeHolder.Dock;
			}
			finally
			{
				_container.ResumeLayout();
			}
		}


        /// <summary>
        /// With cues off, the simpler path above is used. Otherwise a panel still inside a split
        /// container means a drag step, where cues are shown and live cues apply a preview. A panel
        /// without such a parent means the drop, which is placed by the last cue found.
        /// </summary>
        void ILayout.SetPlaceholderAt(object itemContainer, Point pt)
        {
            if (_helper.Options.Cues == CuesType.None)
                SetPlaceholderAtNoCues(itemContainer, pt);
            else
            {
                _container.SuspendLayout();
                try
                {
                    C1.Win.C1SplitContainer.C1SplitterPanel splitPanel = itemContainer as C1.Win.C1SplitContainer.C1SplitterPanel;
                    if (splitPanel == null)
                        return;

                    C1.Win.C1SplitContainer.C1SplitContainer splitContainer;
                    if (splitPanel.Parent is C1.Win.C1SplitContainer.C1SplitContainer)
                    {
                        splitContainer = (C1.Win.C1SplitContainer.C1SplitContainer)splitPanel.Parent;

                        int indexPanel = splitContainer.Panels.IndexOf(splitPanel);

                        if (_placeHolder.Parent == null)
                        {
                            // remove splitPanel from the splitContainer
                            splitContainer.Panels.Remove(splitPanel);

                            // paste placeholder insted has taken panel
                            _placeHolder.Bounds = splitPanel.Bounds;
                            _placeHolder.MinHeight = splitPanel.MinHeight;
                            _placeHolder.Dock = splitPanel.Dock;
                            _placeHolder.SizeRatio = splitPanel.SizeRatio;
                            splitContainer.Panels.Insert(indexPanel, _placeHolder);
                            // Any saved layout from an earlier drag is dropped when the
                            // placeholder first appears.
                            _storedLayout = null;

                        }

                        // The cue is evaluated on every step in each cue mode; non-live modes only
                        // remember the target for the drop.
                        _cue = ShowCues(splitPanel, pt);
                        // Live cues rearrange the real panels as a preview each time the pointer
                        // reaches a new target.
                        if (_helper.Options.Cues == CuesType.LiveCues)
                        {
                            // trace overlapping
                            if (_cue != _oldCue)
                            {
                                // restore saved layout
                                if (_storedLayout != null)
                                {
                                    ((ILayout)this).LoadLayout(_storedLayout["SplitLayout"]);
                                    _storedLayout = null;
                                }

                                // show live cue
                                if (_cue != null)
                                {
                                    // save layout
                                    XmlDocument doc = new XmlDocument();
                                    // The current layout is saved into a fresh document before the
                                    // preview changes it.
                                    _storedLayout = doc.AppendChild(doc.CreateElement("root"));
                                    ((ILayout)this).SaveLayout(_storedLayout);

                                    // show cue
                                    if (_cue.CueAim == CueAim.Center)
                                    {
                                        // move panels
                                        C1.Win.C1SplitContainer.C1SplitterPanel panel = _cue.Aim as C1.Win.C1SplitContainer.C1SplitterPanel;
                                        C1.Win.C1SplitContainer.C1SplitContainer cnt1 = panel.SplitContainer;
                                        C1.Win.C1SplitContainer.C1SplitContainer cnt2 = _placeHolder.SplitContainer;
                                        int int1 = cnt1.Panels.IndexOf(panel);
                                        int int2 = cnt2.Panels.IndexOf(_placeHolder);
                                        C1.Win.C1SplitContainer.PanelDockStyle dock1 = panel.Dock;
                                        double size1 = panel.SizeRatio;
                                        C1.Win.C1SplitContainer.PanelDockStyle dock2 = _placeHolder.Dock;
                                        double size2 = _placeHolder.SizeRatio;
                                        cnt1.Panels.Remove(panel);
                                        cnt2.Panels.Remove(_placeHolder);
                                        // Inserting the lower index first keeps both indices valid
                                        // when the panels share a container: target at 0 and
                                        // placeholder at 1 gives [P, X]; target at 1 and
                                        // placeholder at 0 gives [X, P].
                                        if (int1 < int2)
                                        {
                                            cnt1.Panels.Insert(int1, _placeHolder);
                                            cnt2.Panels.Insert(int2, panel);
                                        }
                                        else
                                        {
                                            cnt2.Panels.Insert(int2, panel);
                                            cnt1.Panels.Insert(int1, _placeHolder);
                                        }
                                        panel.SizeRatio = size2;
                                        panel.Dock = dock2;
                                        _placeHolder.SizeRatio = size1;
                                        _placeHolder.Dock = dock1;
                                    }
                                    else
                                    {
                                        // place placeholder into other container
                                        splitContainer = _cue.Aim as C1.Win.C1SplitContainer.C1SplitContainer;
                                        _placeHolder.SplitContainer.Panels.Remove(_placeHolder);
                                        splitContainer.Panels.Insert(0, _placeHolder);
                                        if (_cue.CueAim == CueAim.Top)
                                            _placeHolder.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Top;
                                        else if (_cue.CueAim == CueAim.Bottom)
                                            _placeHolder.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Bottom;
                                        else if (_cue.CueAim == CueAim.Left)
                                            _placeHolder.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Left;
                                        else if (_cue.CueAim == CueAim.Right)
                                            _placeHolder.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Right;
                                    }
                                }
                            }
                            // Kept even when null, so leaving every cue restores the saved layout
                            // on the next step without applying a new preview.
                            _oldCue = _cue;
                        }
                        return;
                    }
                    else
                    {
                        // remove cues
                        HideCues();

                        // Drop with a cue: the dragged panel goes where the cue points.
                        if (_cue != null)
                        {
                            if (_cue.CueAim == CueAim.Center)
                            {// paste panel to placeholder postion

                                // With live cues the placeholder already sits where the preview
                                // put it, so it is the slot to fill; otherwise the cue's target
                                // panel is.
                                C1.Win.C1SplitContainer.C1SplitterPanel panel = _helper.Options.Cues == CuesType.LiveCues ? _placeHolder : _cue.Aim as C1.Win.C1SplitContainer.C1SplitterPanel;

                                // move panel into place holder position and move into it last moved panel
                                splitContainer = panel.SplitContainer;
                                // The dropped panel takes the slot's index, dock and size ratio.
                                int index = splitContainer.Panels.IndexOf(panel);
                                splitContainer.Panels.Remove(panel);
                                splitContainer.Panels.Insert(index, splitPanel);

                                splitPanel.Dock = panel.Dock;
                                splitPanel.SizeRatio = panel.SizeRatio;

                                // restore match palceholder
                                splitContainer = _placeHolder.Parent as C1.Win.C1SplitContainer.C1SplitContainer;
                                if (splitContainer != null)
                                {
                                    int indexPanel = splitContainer.Panels.IndexOf(_placeHolder);
                                    _placeHolder.Parent = null;
                                    splitContainer.Panels.Remove(_placeHolder);
                                    splitContainer.Panels.Insert(indexPanel, panel);
                                    panel.SizeRatio = _placeHolder.SizeRatio;
                                    panel.Dock = _placeHolder.Dock;
                                }
                            }
                            else
                            {
                                // Edge drop: the panel goes to index 0 of the aimed container with
                                // the cue's dock. The placeholder is removed, the container is
                                // repainted and the items are marked as changed.
                                splitContainer = _cue.Aim as C1.Win.C1SplitContainer.C1SplitContainer;

                                splitContainer.Panels.Insert(0, splitPanel);
                                if (_cue.CueAim == CueAim.Top)
                                    splitPanel.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Top;
                                else if (_cue.CueAim == CueAim.Bottom)
                                    splitPanel.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Bottom;
                                else if (_cue.CueAim == CueAim.Left)
                                    splitPanel.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Left;
                                else if (_cue.CueAim == CueAim.Right)
                                    splitPanel.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Right;

                                _placeHolder.SplitContainer.Panels.Remove(_placeHolder);
                                _placeHolder.Parent = null;
                                _container.Invalidate(true);
                                _helper.Items.Dirty = true;
                            }
                        }
                        else
                        {
                            // No cue at drop: the panel simply returns to the placeholder's slot
                            // with its size ratio and dock.
                            splitContainer = _placeHolder.SplitContainer;
                            int index = splitContainer.Panels.IndexOf(_placeHolder);
                            _placeHolder.Parent = null;
                            splitContainer.Panels.Remove(_placeHolder);
                            splitContainer.Panels.Insert(index, splitPanel);
                            splitPanel.SizeRatio = _placeHolder.SizeRatio;
                            splitPanel.Dock = _placeHolder.Dock;
                        }

                        // The saved preview layout is dropped so the next drag starts without one.
                        _storedLayout = null;
                    }
                }
                finally
                {
                    _container.ResumeLayout();
                }
            }
        }

		// Documented in ControlLayoutHelper.Attach.
		void ILayout.Attach(System.Collections.Generic.Dictionary<string, ICollection> itemContainers)
		{
			// The helper is called with null as its second argument.
			_helper.Attach(itemContainers, null);
		}

		// Documented in ControlLayoutHelper.Detach.
		System.Collections.Generic.Dictionary<string, ICollection> ILayout.Detach()
		{
			// Results are keyed by panel id; each value is the array of controls the helper
			// reports for that panel.
			System.Collections.Generic.Dictionary<string, ICollection> dic = new System.Collections.Generic.Dictionary<string, ICollection>();

			var site = _container.Site;
			// Outside a designer there is no site, so no change notifications are raised.
			IComponentChangeService ccs = site != null ? (IComponentChangeService)site.GetService(typeof(IComponentChangeService)) : null;

			foreach (C1.Win.C1SplitContainer.C1SplitterPanel panel in ((ILayout)this).LayoutItemContainers)
			{
				Control[] childs = _helper.GetDetachingControls( panel,
					new Type[] {typeof(CaptionPanel), typeof(ToolIconBox), typeof(C1.Win.C1SplitContainer.C1SplitContainer)} );
				// Panels with nothing to detach get no entry in the result.
				if (childs.Length > 0)
					dic.Add(_helper.GetId(panel), childs);

				if (ccs != null)
					ccs.OnComponentChanging(panel, null);
				foreach (Control child in childs)
				{
					// Nested split containers stay inside their panels, so the panel tree survives
					// detaching.
					if (!(child is C1.Win.C1SplitContainer.C1SplitContainer))
						panel.Controls.Remove(child);
				}
				if (ccs != null)
					ccs.OnComponentChanged(panel, null, null, null);
			}

			return dic;
		}

		// Documented in ControlLayoutHelper.SetDelegates.
		void ILayout.SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove, SynchronizeItemContainerDelegate sync)
		{
			_helper.SetDelegates(add, remove, sync);
		}

		// Documented in ControlLayoutHelper.GetId.
		string ILayout.GetId(object itemContainer)
		{
			return _helper.GetId(itemContainer);
		}

		// Documented in ControlLayoutHelper.SetId.
		void ILayout.SetId(object itemContainer, string id)
		{
			_helper.SetId(itemContainer, id);
		}

		// Documented in ControlLayoutHelper.CreateItemContainer.
		object ILayout.CreateItemContainer(string id)
		{
			// return if exists
			C1.Win.C1SplitContainer.C1SplitterPanel panel = _helper.FindById(id, null) as C1.Win.C1SplitContainer.C1SplitterPanel;
			// A panel that already has this id is reused; only a missing one is created and added.
			if (panel == null)
			{
				_container.Panels.BeginUpdate();

				// create new container
				var site = _container.Site;
				IDesignerHost host = site != null ? (IDesignerHost)site.GetService(typeof(IDesignerHost)) : null;
				IComponentChangeService ccs = site != null ? (IComponentChangeService)site.GetService(typeof(IComponentChangeService)) : null;
				// In a designer the panel is created through the host so it becomes a designer
				// component; otherwise it is created directly.
				panel = host != null ? host.CreateComponent(typeof(C1.Win.C1SplitContainer.C1SplitterPanel)) as C1.Win.C1SplitContainer.C1SplitterPanel :
					new C1.Win.C1SplitContainer.C1SplitterPanel();

				if (ccs != null)
					ccs.OnComponentChanging(panel, null);
				// Setting the id is wrapped in change notifications so a designer records it.
				_helper.SetId(panel, id);
				if (ccs != null)
					ccs.OnComponentChanged(panel, null, null, null);

				// set Id property
				_helper.SetId(panel, id);

				// New panels always go into the top-level container.
				_container.Panels.Add(panel);

				_container.Panels.EndUpdate();
			}

			// Theme padding is applied to both new and reused panels.
			panel.Padding = (Padding)_helper.Theme.ItemContainer.Padding;

			return panel;
		}

		// Documented in ControlLayoutHelper.RemoveItemContainer.
		void ILayout.RemoveItemContainer(string id)
		{
			C1.Win.C1SplitContainer.C1SplitterPanel panel = _helper.FindById(id, null) as C1.Win.C1SplitContainer.C1SplitterPanel;
			if (panel == null)
			{
				return;
			}

			// A panel that hosts a nested split container is not removed.
			foreach(var child in panel.Controls)
				if(child is C1.Win.C1SplitContainer.C1SplitContainer)
					return;

			// A panel without a parent while the placeholder is shown means a drag is in progress,
			// so the placeholder and cues are cleared first.
			if ((panel.Parent == null) && (_placeHolder.Parent != null))
			{
				C1.Win.C1SplitContainer.C1SplitContainer splitContainer = _placeHolder.Parent as C1.Win.C1SplitContainer.C1SplitContainer;
				_placeHolder.Parent = null;
				splitContainer.Panels.Remove(_placeHolder);
				HideCues();
			}

			C1.Win.C1SplitContainer.C1SplitContainer container = panel.SplitContainer;

			// A panel that is not in any split container is left alone.
			if (container == null)
				return;

			var site = _container.Site;
			IDesignerHost host = site != null ? (IDesignerHost)site.GetService(typeof(IDesignerHost)) : null;

			container.Panels.BeginUpdate();

			container.Panels.Remove(panel);
			_helper.RemoveItemContainer(id);
			if (host != null)
				host.DestroyComponent(panel);

			container.Panels.EndUpdate();

			// A nested container left empty is destroyed in a designer or detached otherwise; the
			// top-level container stays even when empty.
			if (container.Panels.Count == 0 && container != _container)
			{
				if (host != null)
					host.DestroyComponent(container);
				else
					container.Parent = null;
			}
		}

		// Documented in ControlLayoutHelper.IsItemContainer.
		bool ILayout.IsItemContainer(object itemContainer)
		{
			// A non-panel argument becomes null before it reaches the helper.
			return _helper.IsChild(itemContainer as C1.Win.C1SplitContainer.C1SplitterPanel, null);
		}

		// Documented in ControlLayoutHelper.FindItemContainer.
		object ILayout.FindItemContainer(string id)
		{
			return _helper.FindById(id, null);
		}

		// Documented in ControlLayoutHelper.UseOptions.
		void ILayout.UseOptions(DashboardOptions options)
		{
			_helper.Options = options;

			// AllowResize applies to every panel, nested ones included.
			foreach (C1.Win.C1SplitContainer.C1SplitterPanel panel in ((ILayout)this).LayoutItemContainers)
				panel.Resizable = options.AllowResize;
		}

		// Documented in ControlLayoutHelper.MaximizeTo.
		void ILayout.Maximize(object itemContainer)
		{
			_helper.Maximize(itemContainer);
		}

		// Documented in ControlLayoutHelper.Restore.
		void ILayout.Restore()
		{
			_helper.Restore();
		}

		// Documented in ControlLayoutHelper.UseTheme.
		void ILayout.UseTheme(Styles.DashboardTheme theme)
		{
			_helper.Theme = theme;
			_container.BackColor = theme.Common.BackColor;
		}

		// Documented in ControlLayoutHelper.UpdateStyle.
		void ILayout.UpdateStyle()
		{
			// Top-level children are styled, and the tree below each top-level panel is walked
			// recursively.
			foreach (Control c in _container.Controls)
			{
				this.UpdatePanelStyle(c);
				if (c is C1.Win.C1SplitContainer.C1SplitterPanel)
					foreach (Control d in c.Controls)
						this.UpdateSplitPanelStyle(d);
			}
			_placeHolder.BackColor = _helper.Theme.ItemContainer.PlaceHolderColor;
			_container.BackColor = _helper.Theme.Common.BackColor;
			_container.Padding = (Padding)_helper.Theme.Common.Padding;
			_container.Margin = (Padding)_helper.Theme.Common.Margins;
		}

		/// <summary>
		/// Styles splitter panels and split containers and recurses through them. For a split
		/// container it walks Panels, not Controls, and any other control is skipped together with
		/// its children.
		/// </summary>
		private void UpdateSplitPanelStyle(Control ctrl)
		{
			if (ctrl is C1.Win.C1SplitContainer.C1SplitterPanel)
			{
				UpdatePanelStyle(ctrl);
				foreach (Control c in ctrl.Controls)
					this.UpdateSplitPanelStyle(c);
			}

			if (ctrl is C1.Win.C1SplitContainer.C1SplitContainer)
			{
				UpdatePanelStyle(ctrl);
				foreach (Control panel in ((C1.Win.C1SplitContainer.C1SplitContainer)ctrl).Panels)
					this.UpdateSplitPanelStyle(panel);
			}

		}

		/// <summary>
		/// The item container theme's colors, padding and margins are applied to panels and
		/// containers alike.
		/// </summary>
		private void UpdatePanelStyle(Control c)
		{
			c.BackColor = _helper.Theme.ItemContainer.BackColor;
			c.Padding = (Padding)_helper.Theme.ItemContainer.Padding;
			c.Margin = (Padding)_helper.Theme.ItemContainer.Margins;
		}

		// Saves the layout information to an XmlNode.
		void ILayout.SaveLayout(XmlNode node)
		{
			// Writes a SplitLayout element holding one DashboardItems list with an Item per panel,
			// in depth-first order as returned by GetItemContainers.
			ILayout instance = this;
			XmlDocument doc = node.OwnerDocument;
			XmlElement root = doc.CreateElement("SplitLayout");

			XmlElement items = doc.CreateElement("DashboardItems");
			foreach (C1.Win.C1SplitContainer.C1SplitterPanel panel in GetItemContainers())
			{
				XmlElement item = doc.CreateElement("Item");
				item.SetAttribute("Id", instance.GetId(panel));

				C1.Win.C1SplitContainer.C1SplitContainer container = panel.SplitContainer;
				// Index is the position within the panel's own container, not within the whole
				// layout.
				int index = container.Panels.IndexOf(panel);
				item.SetAttribute("Index", index.ToString());
				// ParentId is written only when the panel's container sits inside another item
				// panel, that is, for nested panels.
				if (instance.IsItemContainer(container.Parent))
					item.SetAttribute("ParentId", instance.GetId(container.Parent));

				// Bounds use the invariant converter so the text does not depend on culture.
				item.SetAttribute("Bounds", new System.Drawing.RectangleConverter().ConvertToInvariantString(instance.GetBounds(panel)));
				item.SetAttribute("MinHeight", panel.MinHeight.ToString());
				item.SetAttribute("Dock", panel.Dock.ToString());
				// The size ratio is written with the invariant culture so that a saved layout reads
				// back correctly under any culture.
				item.SetAttribute("SizeRatio", panel.SizeRatio.ToString(CultureInfo.InvariantCulture));
				items.AppendChild(item);
			}
			root.AppendChild(items);

			node.AppendChild(root);
		}

		// Loads the layout information from an XmlNode.
		void ILayout.LoadLayout(XmlNode node)
		{
			// The BeginInit and EndInit bracket is forwarded to the helper around the whole
			// rebuild.
			ISupportInitialize supportInitialize = this;

			supportInitialize.BeginInit();

			ILayout instance = this;
			// The node must be the SplitLayout element written by SaveLayout.
			XmlNode itemContainers = node.SelectSingleNode("DashboardItems");
			_container.SuspendLayout();
			_container.Panels.BeginUpdate();

			// detach containers
			foreach (C1.Win.C1SplitContainer.C1SplitterPanel panel in GetItemContainers())
			{
				(panel.Parent as C1.Win.C1SplitContainer.C1SplitContainer)?.Panels.Remove(panel);
				// Every panel is detached before any is re-attached, so saved indices apply to
				// containers being refilled from empty.
				panel.Parent = null;
			}

			// attach containers
			foreach (XmlNode itemContainer in itemContainers.ChildNodes)
			{
				// Items whose id matches no panel are skipped.
				C1.Win.C1SplitContainer.C1SplitterPanel panel = (C1.Win.C1SplitContainer.C1SplitterPanel)instance.FindItemContainer(itemContainer.Attributes["Id"].Value);
				if (panel != null)
				{
					// get parent
					C1.Win.C1SplitContainer.C1SplitContainer container = (C1.Win.C1SplitContainer.C1SplitContainer)instance.Container;
					
					// For a nested item, the target container is taken as the first control of the
					// parent panel.
					if (itemContainer.Attributes["ParentId"] != null)
						container = ((C1.Win.C1SplitContainer.C1SplitterPanel)instance.FindItemContainer(itemContainer.Attributes["ParentId"].Value)).Controls[0] as C1.Win.C1SplitContainer.C1SplitContainer;

                    container.Panels.BeginUpdate();
					// set size
					panel.MinHeight = Int32.Parse(itemContainer.Attributes["MinHeight"].Value);
					panel.Dock = (C1.Win.C1SplitContainer.PanelDockStyle)Enum.Parse(typeof(C1.Win.C1SplitContainer.PanelDockStyle), itemContainer.Attributes["Dock"].Value);
					// Size ratio is parsed with the invariant culture first and falls back to the
					// current culture.
					panel.SizeRatio = ParseSizeRatio(itemContainer.Attributes["SizeRatio"].Value);

					// attach item
					int index = Int32.Parse(itemContainer.Attributes["Index"].Value);
					// An index past the end appends; for example, index 3 in a container holding 2
					// panels adds the panel at position 2.
					if (index < container.Panels.Count)
					{
						container.Panels.Insert(index, panel);
						panel.Parent = container;
					}
					else
					{
						container.Panels.Add(panel);
						panel.Parent = container;
					}
					container.Panels.EndUpdate();
				}
			}
			_container.Panels.EndUpdate();
			_container.ResumeLayout();

			supportInitialize.EndInit();
			// The item collection is marked as changed after loading.
			instance.Items.Dirty = true;
		}

		// Documented in ControlLayoutHelper.UseLayoutProperties.
		void ILayout.SetItemProperties(object itemContainer, ItemContainerProperties options)
		{
			_helper.SetItemProperties(itemContainer, options);
		}

		// Documented in ControlLayoutHelper.UseLayoutProperties.
		ItemContainerProperties ILayout.GetItemProperties(object itemContainer)
		{
			return _helper.GetItemProperties(itemContainer);
		}

		// Adds item containers to an empty dashboard container.
		void ILayout.InitializeNew()
		{
			((ILayout)this).CreateItemContainer(Guid.NewGuid().ToString());
			((ILayout)this).CreateItemContainer(Guid.NewGuid().ToString());
		}

		// Documented in ControlLayoutHelper.PopulateItemContainer.
		object ILayout.PopulateItemContainer(string id, object source)
		{
			return _helper.PopulateItemContainer(id, source);
		}

		// Documented in ControlLayoutHelper.SetRightToLeft.
		void ILayout.SetRightToLeft(RightToLeft rightToLeft)
		{
			_helper.SetRightToLeft(rightToLeft);
		}
		#endregion

		#region ISupportInitialize
		void ISupportInitialize.BeginInit()
		{
			// Forwarded to the helper; LoadLayout brackets its work with this pair.
			_helper.BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			_helper.EndInit();
		}
		#endregion

		#region internals

		// Returns item containers recursively
		internal System.Collections.IList GetItemContainers(Control container, Type type)
		{
			// Depth-first walk over every control: each match is listed before the matches inside
			// it, and non-matching controls are still searched.
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (Control c in container.Controls)
			{
				if (type.IsAssignableFrom(c.GetType()))

					list.Add(c);
				list.AddRange(GetItemContainers(c, type));
			}

			return list;
		}

		internal System.Collections.IList GetItemContainers()
		{
			// Lists every splitter panel under the top-level container, nested ones included.
			return GetItemContainers(_container, typeof(C1.Win.C1SplitContainer.C1SplitterPanel));
		}

		/// <summary>
		/// Accepts the invariant form first, so "0.5" parses to 0.5. Text such as "0,5" fails that
		/// check and is parsed with the current culture, which gives 0.5 under a culture using a
		/// comma decimal separator. If both attempts fail, a FormatException is thrown.
		/// </summary>
		private static double ParseSizeRatio(string value)
		{
			double result;
			if (Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			return Double.Parse(value, CultureInfo.CurrentCulture);
		}

		internal void ThemeChanged(object newTheme)
		{
			// The new theme is passed straight to the split container.
			_container.ThemeChanged(newTheme);
		}
		#endregion
	}

	#endregion
}
