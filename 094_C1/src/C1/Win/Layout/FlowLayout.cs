/*
 * Adapts a FlowLayoutPanel to the ILayout interface and hands most item work, such as selection,
 * bounds, ids, options, theming, maximizing and attach/detach, to a ControlLayoutHelper built with
 * a private placeholder panel. Drag reordering swaps the dragged control out of the panel's child
 * list for that placeholder, moves the placeholder as the pointer passes other children, and then
 * puts the control back at the placeholder's index. Saving writes each item's id, bounds and child
 * index to XML. Loading reapplies them inside a BeginInit/EndInit pair. DashboardFlowLayoutControl
 * is the panel the internal constructor creates, and it forces Fill docking.
 */
namespace C1.Win.Layout
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Xml;
	using System.Globalization;
	using System.Collections.Generic;
	using System.Collections;
	using C1.Win.Layout.Styles;
	using System.ComponentModel.Design.Serialization;

	/// <summary>
	/// Represents a layout that arranges items one after another in a flow.
	/// </summary>
	public class FlowLayout : ILayout, ISupportInitialize
	{
		#region Initialization

		private FlowLayoutPanel _container;
		private ControlLayoutHelper _helper;
		/// <summary>
		/// Stands in for the dragged item in the panel's child order while a drag is in progress,
		/// and takes that item's bounds so the flow keeps its gap.
		/// </summary>
		private Panel _placeHolder = new Panel();
		internal ControlLayoutHelper Helper
		{
			get { return _helper; }
		}

		/// <summary>
		/// Builds its own DashboardFlowLayoutControl as the panel, whereas the public constructor
		/// wraps a panel supplied by the caller.
		/// </summary>
		internal FlowLayout()
		{
			_container = new DashboardFlowLayoutControl(this);
			_helper = new ControlLayoutHelper(this, _placeHolder, new DashboardControlCollection(), false);
		}

		/// <summary>
		/// Initializes a new instance that uses the specified panel
		/// </summary>
		/// <param name="container">The control to be used by the layout manager</param>
		public FlowLayout(FlowLayoutPanel container)
		{
			_container = container;
			_helper = new ControlLayoutHelper(this, _placeHolder, new DashboardControlCollection(), false);
		}

		#endregion

		/// <summary>
		/// Measures only along the flow axis, so the other coordinate is ignored; for (10,5) and
		/// (40,50) it returns 30 for a horizontal flow and 45 for a vertical one.
		/// </summary>
		private int GetDistance(Point point1, Point point2)
		{
			int dx = Math.Abs(point2.X - point1.X);
			int dy = Math.Abs(point2.Y - point1.Y);

			if (_container.FlowDirection == FlowDirection.LeftToRight
				|| _container.FlowDirection == FlowDirection.RightToLeft)
				return dx;
			else
				return dy;
		}

		/// <summary>
		/// The pointer's flow-axis distance to the placeholder recorded at the previous
		/// SetPlaceholderAt call, compared with the next one to decide whether a swap is due.
		/// </summary>
		private int _distance;


		void ILayout.SetParent(Control parent, bool attaching)
		{
			_helper.SetParent(parent, attaching);
		}

		void ILayout.SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove,
			SynchronizeItemContainerDelegate sync)
		{
			_helper.SetDelegates(add, remove, sync);
		}

		IList ILayout.LayoutItemContainers
		{
			get { return _container.Controls; }
		}
		DashboardCollection ILayout.Items
		{
			get
			{
				return _helper.Items;
			}
		}

		object ILayout.Container
		{
			get { return _container; }
		}

		/// <summary>
		/// When no visible child lies under the point, steps one pixel at a time against the flow
		/// direction, so a point in the gap after an item resolves to that item; returns null once
		/// the panel edge is reached with nothing found.
		/// </summary>
		object ILayout.GetItemContainerOnPoint(Point pt)
		{
			Control cnt = null;
			bool fine = true;
			while (fine
				&& (cnt = _container.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible)) == null)
			{
				switch (_container.FlowDirection)
				{
					case FlowDirection.LeftToRight:
						pt.X--;
						fine = pt.X > 0;
						break;
					case FlowDirection.RightToLeft:
						pt.X++;
						fine = pt.X < _container.Width;
						break;
					case FlowDirection.TopDown:
						pt.Y--;
						fine = pt.Y > 0;
						break;
					case FlowDirection.BottomUp:
						pt.Y++;
						fine = pt.Y < _container.Height;
						break;
				}
			}

			return cnt;
		}
		void ILayout.SelectItemContainer(object itemContainer)
		{
			_helper.SelectItemContainer(itemContainer);
		}
		void ILayout.DeselectItemContainer(object itemContainer)
		{
			_helper.DeselectItemContainer(itemContainer);
		}
		Image ILayout.GetFace(object itemContainer)
		{
			return _helper.GetFace(itemContainer);
		}
		/// <summary>
		/// Takes either the dragged control or null, in which case the target is resolved from the
		/// point; calls aimed at the placeholder itself, or with an empty point and no element, do
		/// nothing.
		/// </summary>
		void ILayout.SetPlaceholderAt(object element, Point pt)
		{
			Control cnt = element as Control;
			if (cnt == _placeHolder)
				return;

			if (cnt == null)
			{
				if (pt.IsEmpty)
					return;

				cnt = (this as ILayout).GetItemContainerOnPoint(pt) as Control;
			}
			if (cnt == null)
				return;

			// The first call for a child of the panel detaches it and inserts the placeholder at
			// the same index and bounds, which starts the drag.
			if (cnt.Parent == _container)
			{
				int ind = _container.Controls.IndexOf(cnt);
				if (_placeHolder.Parent != _container)
				{
					cnt.Parent = null;
					_placeHolder.Parent = _container;
					_placeHolder.Bounds = cnt.Bounds;
					_container.Controls.SetChildIndex(_placeHolder, ind);

					_distance = GetDistance(pt, _placeHolder.Location);

					return;
				}
				// Later calls move the placeholder to the target's index only if the target
				// differs from the last one swapped or the pointer is further from the placeholder
				// than before. Otherwise repeated calls over the same neighbour leave the order as
				// it is.
				if (_container.Controls.IndexOf(_placeHolder) != ind)
				{
					if (GetDistance(pt, _placeHolder.Location) > _distance
						|| cnt != _lastExchanged)
					{
						_container.Controls.SetChildIndex(_placeHolder, ind);
						_lastExchanged = cnt;
					}

					_distance = GetDistance(pt, _placeHolder.Location);
				}
			}
			else
			{
				// The control is not in the panel because it was detached at the start of the
				// drag, so it goes back at the placeholder's index and the placeholder is removed.
				int ind = _container.Controls.IndexOf(_placeHolder);
				_placeHolder.Parent = null;
				cnt.Parent = _container;
				_container.Controls.SetChildIndex(cnt, ind);
			}
		}
		/// <summary>
		/// The child most recently swapped with the placeholder; together with _distance it decides
		/// when a swap happens.
		/// </summary>
		private Control _lastExchanged;

		/// <summary>
		/// Allows dragging and resizing only on trailing edges: BottomUp gives top, RightToLeft
		/// flow gives bottom, and other flows give bottom. The side edge is right, or left for
		/// RightToLeft flow, and RightToLeft.Yes mirrors it. The result is intersected with what
		/// the helper allows.
		/// </summary>
		DragType ILayout.CanDrag(object itemContainer, Point pt)
		{
			DragType dragType = DragType.Drag;

			dragType |= _container.FlowDirection == FlowDirection.BottomUp ? DragType.ResizeTop | (_container.RightToLeft == RightToLeft.Yes ? DragType.ResizeLeft : DragType.ResizeRight) :
					_container.FlowDirection == FlowDirection.RightToLeft ? DragType.ResizeBottom | (_container.RightToLeft == RightToLeft.Yes ? DragType.ResizeRight : DragType.ResizeLeft) :
					DragType.ResizeBottom | (_container.RightToLeft == RightToLeft.Yes ? DragType.ResizeLeft : DragType.ResizeRight);

			return _helper.CanDrag(itemContainer, pt) & dragType;
		}
		Rectangle ILayout.GetBounds(object itemContainer)
		{
			return _helper.GetBounds(itemContainer);
		}
		/// <summary>
		/// dragType is not used; only the helper's bounds result is returned.
		/// </summary>
		bool ILayout.SetBounds(object itemContainer, Rectangle bounds, DragType dragType)
		{
			bool ret = _helper.SetBounds(itemContainer, bounds);
			return ret;
		}
		void ILayout.Attach(Dictionary<string, ICollection> itemContainers)
		{
			_helper.Attach(itemContainers, null);
		}
		Dictionary<string, ICollection> ILayout.Detach()
		{
			return _helper.Detach();
		}
		string ILayout.GetId(object itemContainer)
		{
			return _helper.GetId(itemContainer);
		}
		void ILayout.SetId(object itemContainer, string id)
		{
			_helper.SetId(itemContainer, id);
		}
		bool ILayout.IsItemContainer(object itemContainer)
		{
			return _helper.IsItemContainer(itemContainer as Control);
		}
		object ILayout.FindItemContainer(string id)
		{
			return _helper.FindById(id, null);
		}
		object ILayout.CreateItemContainer(string id)
		{
			return _helper.CreateItemContainer(id);
		}
		void ILayout.RemoveItemContainer(string id)
		{
			_helper.RemoveItemContainer(id);
		}
		void ILayout.UseOptions(DashboardOptions style)
		{
			_helper.Options = style;
		}
		void ILayout.Maximize(object itemContainer)
		{
			_helper.Maximize(itemContainer);
		}
		void ILayout.Restore()
		{
			_helper.Restore();
		}

		void ILayout.UseTheme(DashboardTheme theme)
		{
			_helper.Theme = theme;

			_container.BackColor = _helper.Theme.Common.BackColor;
		}

		/// <summary>
		/// Reapplies the current theme to every item container, the placeholder and the panel; each
		/// ItemContainer is cast to Control, so a non-control container would throw.
		/// </summary>
		void ILayout.UpdateStyle()
		{
			foreach (DashboardItem item in (this as ILayout).Items)
			{
				Control cnt = (Control)item.ItemContainer;
				cnt.BackColor = _helper.Theme.ItemContainer.BackColor;
				cnt.Padding = _helper.Theme.ItemContainer.Padding;
				cnt.Margin = _helper.Theme.ItemContainer.Margins;
			}
			_placeHolder.BackColor = _helper.Theme.ItemContainer.PlaceHolderColor;
			_container.BackColor = _helper.Theme.Common.BackColor;
			_container.Padding = _helper.Theme.Common.Padding;
			_container.Margin = _helper.Theme.Common.Margins;
		}

		/// <summary>
		/// Appends a FlowLayout element holding DashboardItems with one Item per item, carrying Id,
		/// Bounds as an invariant-culture string, and ChildIndex, under the given node.
		/// </summary>
		void ILayout.SaveLayout(XmlNode node)
		{
			ILayout layout = this;
			XmlDocument doc = node.OwnerDocument;
			XmlElement root = doc.CreateElement("FlowLayout");
			XmlElement items = doc.CreateElement("DashboardItems");
			foreach (DashboardItem item in layout.Items)
			{
				Control container = (Control)item.ItemContainer;
				XmlElement xmlItem = doc.CreateElement("Item");
				xmlItem.SetAttribute("Id", item.Id);

				xmlItem.SetAttribute("Bounds",
					new RectangleConverter().ConvertToInvariantString(layout.GetBounds(container)));

				int ind = _container.Controls.GetChildIndex(container);
				xmlItem.SetAttribute("ChildIndex", ind.ToString(CultureInfo.InvariantCulture));

				items.AppendChild(xmlItem);
			}
			root.AppendChild(items);
			node.AppendChild(root);
		}
		/// <summary>
		/// Reads DashboardItems directly beneath node. Items whose id has no container, or whose
		/// container is not in the panel, are skipped. The index is set before the bounds, and
		/// Items is marked dirty after EndInit.
		/// </summary>
		void ILayout.LoadLayout(XmlNode node)
		{
			ISupportInitialize init = this;
			init.BeginInit();

			ILayout layout = this;
			XmlNode items = node.SelectSingleNode("DashboardItems");
			FlowLayoutPanel container = (FlowLayoutPanel)layout.Container;
			foreach (XmlNode xmlItem in items.ChildNodes)
			{
				Control cont = (Control)layout.FindItemContainer(xmlItem.Attributes["Id"].Value);
				if (cont != null)
				{
					int ind = Int32.Parse(xmlItem.Attributes["ChildIndex"].Value, CultureInfo.InvariantCulture);
					if (_container.Controls.Contains(cont))
					{
						_container.Controls.SetChildIndex(cont, ind);
						Rectangle bounds = GridLayout.ParseBounds(xmlItem.Attributes["Bounds"].Value);
						cont.Bounds = bounds;
					}
				}
			}
			init.EndInit();
			layout.Items.Dirty = true;
		}

		void ILayout.SetItemProperties(object itemContainer, ItemContainerProperties options)
		{
			_helper.SetItemProperties(itemContainer, options);
		}

		ItemContainerProperties ILayout.GetItemProperties(object itemContainer)
		{
			return _helper.GetItemProperties(itemContainer);
		}

		void ILayout.InitializeNew()
		{
		}

		void ILayout.SetRightToLeft(RightToLeft rightToLeft)
		{
			_helper.SetRightToLeft(rightToLeft);
		}

		object ILayout.PopulateItemContainer(string id, object source)
		{
			return _helper.PopulateItemContainer(id, source);
		}

		void ISupportInitialize.BeginInit()
		{
			_helper.BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			_helper.EndInit();
		}

	}

	/// <summary>
	/// The panel FlowLayout creates for itself; its control collection receives the owning layout
	/// after construction.
	/// </summary>
	internal class DashboardFlowLayoutControl : FlowLayoutPanel
	{
		private ILayout _layout;

		public DashboardFlowLayoutControl(ILayout layout)
		{
			_layout = layout;
			((DashboardLayoutControlCollection)Controls).Layout = layout;
		}

		protected override ControlCollection CreateControlsInstance()
		{
			// Mono builds the collection inside Control's constructor, before _layout is set.
			return new DashboardLayoutControlCollection(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}

			// Ignores the assigned value, so the panel always fills its parent.
			set
			{
				base.Dock = DockStyle.Fill;
			}
		}
	}
}
