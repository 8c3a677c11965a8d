/*
 * Adapts a FlowLayoutPanel to the ILayout contract, forwarding most work (selection, ids, bounds,
 * item creation, options, theme, maximize) to a ControlLayoutHelper that shares this class's
 * placeholder panel. Item order is simply the panel's child order, so drag-and-drop is done by
 * moving child indexes. During a drag, SetPlaceholderAt swaps the dragged container out for the
 * placeholder, then moves the placeholder among the children, and finally puts the container back
 * at the placeholder's index. GetItemContainerOnPoint finds the drop target by stepping back along
 * the flow direction. SaveLayout and LoadLayout store each item's Id, Bounds and ChildIndex as
 * XML, and loading runs inside BeginInit/EndInit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;

using C1.Win.Layout.Styles;

namespace C1.Win.Layout
{
    /// <summary>
    /// The FlowLayout class implements the FlowLayoutPanel
    /// </summary>
    public class FlowLayout : ILayout, ISupportInitialize
    {
        /// <summary>
        /// The panel whose child order defines the layout; it is either created here or supplied by
        /// the caller.
        /// </summary>
        FlowLayoutPanel _container;
        ControlLayoutHelper _helper;

        internal ControlLayoutHelper Helper
        {
            get { return _helper; }
        }

        Panel _placeHolder = new Panel();
        /// <summary>
        /// Pointer distance to the placeholder along the flow axis, taken at the last
        /// SetPlaceholderAt call; it is used to tell a deliberate move from jitter.
        /// </summary>
        int _distance;
        /// <summary>
        /// The control the placeholder last swapped places with; swapping again with the same
        /// control needs the pointer to move farther away first.
        /// </summary>
        Control _lastExchanged;

        internal FlowLayout()
        {
            // The panel gets this layout so that its control collection is built around it.
            _container = new DashboardFlowLayoutControl(this);
            _helper = new ControlLayoutHelper(this, _placeHolder, new DashboardControlCollection(), false);
        }

        /// <summary>
        /// Supports the FlowLayout user interface defined by a given dashboard.
        /// </summary>
        /// <param name="container">The control defining the dashboard.</param>
        public FlowLayout(FlowLayoutPanel container)
        {
            _container = container;
            _helper = new ControlLayoutHelper(this, _placeHolder, new DashboardControlCollection(), false);
        }

        /// <summary>
        /// Only the axis the panel flows along counts: for (10,5) and (40,90) the result is 30 for
        /// LeftToRight or RightToLeft, and 85 for TopDown or BottomUp.
        /// </summary>
        int GetDistance(Point point1, Point point2)
        {
            int dx = Math.Abs(point2.X - point1.X);
            int dy = Math.Abs(point2.Y - point1.Y);

            if (_container.FlowDirection == FlowDirection.LeftToRight
                || _container.FlowDirection == FlowDirection.RightToLeft)
                return dx;

            return dy;
        }

        #region ILayout

        void ILayout.SetParent(System.Windows.Forms.Control parent, bool attaching)
        {
            _helper.SetParent(parent, attaching);
        }

        void ILayout.SetDelegates(AddRemoveItemContainerDelegate add, AddRemoveItemContainerDelegate remove, SynchronizeItemContainerDelegate sync)
        {
            _helper.SetDelegates(add, remove, sync);
        }

        IList ILayout.LayoutItemContainers
        {
            get { return _container.Controls; }
        }

        DashboardCollection ILayout.Items
        {
            get { return _helper.Items; }
        }

        object ILayout.Container
        {
            get { return _container; }
        }

        // returns the itemContainer on the given point
        object ILayout.GetItemContainerOnPoint(Point pt)
        {
            // When the point falls in a gap, it moves one pixel at a time back toward the start of
            // the flow until a visible child is hit. For LeftToRight at X=50 it tries 49, 48 and
            // so on; once X reaches 0 the loop stops without testing it and returns null.
            Control ctrl = null;
            bool cancel = true;
            while (cancel && (ctrl = _container.GetChildAtPoint(pt,
                GetChildAtPointSkip.Invisible)) == null)
            {

                switch (_container.FlowDirection)
                {
                    case FlowDirection.LeftToRight:
                        pt.X -= 1;
                        cancel = pt.X > 0;
                        break;

                    case FlowDirection.RightToLeft:
                        pt.X += 1;
                        cancel = pt.X < _container.Width;
                        break;

                    case FlowDirection.TopDown:
                        pt.Y -= 1;
                        cancel = pt.Y > 0;
                        break;

                    case FlowDirection.BottomUp:
                        pt.Y += 1;
                        cancel = pt.Y < _container.Height;
                        break;
                }

            }

            return ctrl;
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

        void ILayout.SetPlaceholderAt(object element, Point pt)
        {
            // element is a placeholder? done!
            Control ctrl = element as Control;
            // The point is already over the placeholder, so there is nothing to move.
            if (ctrl == _placeHolder)
                return;

            // get the control on the point (if not already)
            if (ctrl == null)
            {
                if (pt.IsEmpty)
                    return;
                ctrl = ((ILayout)this).GetItemContainerOnPoint(pt) as Control;
            }
            if (ctrl == null)
                return;

            int index;

            // the mouse is over a itemContainer?
            if (ctrl.Parent == _container)
            {
                index = _container.Controls.IndexOf(ctrl);

                // _placeHolder no added
                if (_placeHolder.Parent != _container)
                {
                    // replace the _placeHolder with the itemContainer and set bounds
                    ctrl.Parent = null;
                    _placeHolder.Parent = _container;
                    _placeHolder.Bounds = ctrl.Bounds;
                    _container.Controls.SetChildIndex(_placeHolder, index);

                    _distance = GetDistance(pt, _placeHolder.Location);
                    return;
                }

                // setted in place?
                if (_container.Controls.IndexOf(_placeHolder) == index)
                    return;

                // exchange only if is a deliberate move
                if (GetDistance(pt, _placeHolder.Location) > _distance || ctrl != _lastExchanged)
                {
                    _container.Controls.SetChildIndex(_placeHolder, index);
                    _lastExchanged = ctrl;
                }
                _distance = GetDistance(pt, _placeHolder.Location);
            }
            else
            {
                // Drop: the dragged container takes the placeholder's index and the placeholder
                // leaves the panel.
                index = _container.Controls.IndexOf(_placeHolder);

                _placeHolder.Parent = null;
                ctrl.Parent = _container;
                _container.Controls.SetChildIndex(ctrl, index);
            }
        }

        // determine in which direction the Control can be dragged (DragType)
        DragType ILayout.CanDrag(object itemContainer, Point pt)
        {
            // Every container can be moved. One resize edge runs across the flow (Bottom, or Top
            // for BottomUp) and one side edge follows RightToLeft. For example, TopDown with
            // RightToLeft.No gives Drag|Bottom|Right. The result is masked with what the helper
            // allows for this container.
            DragType dragType = DragType.Drag;

            // add direction
            if (_container.FlowDirection == FlowDirection.BottomUp)
                dragType |= DragType.Top | (_container.RightToLeft == RightToLeft.Yes ? DragType.Left : DragType.Right);
            else
                if (_container.FlowDirection == FlowDirection.RightToLeft)
                    dragType |= DragType.Bottom | (_container.RightToLeft == RightToLeft.Yes ? DragType.Right : DragType.Left);
                else
                    dragType |= DragType.Bottom | (_container.RightToLeft == RightToLeft.Yes ? DragType.Left : DragType.Right);

            return( _helper.CanDrag(itemContainer, pt) & dragType);

        }

        // Provides physical dimensions of a specified itemContainer's container element (Rectangle)
        Rectangle ILayout.GetBounds(object itemContainer)
        {
            return _helper.GetBounds(itemContainer);
        }

        // Physically resize a supplied itemContainer's container (bool)
        bool ILayout.SetBounds(object itemContainer, Rectangle bounds, DragType dragType)
        {
            return _helper.SetBounds(itemContainer, bounds);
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

        void ILayout.UseTheme(Styles.DashboardTheme theme)
        {
            _helper.Theme = theme;
            // Only the panel background changes here; containers and the placeholder pick up the
            // theme in UpdateStyle.
            _container.BackColor = _helper.Theme.Common.BackColor;            
        }

        void ILayout.UpdateStyle()
        {
            // style for ItemContainers
            foreach (DashboardItem item in ((ILayout)this).Items )
            {
                Control itemContainer = item.ItemContainer as Control;

                itemContainer.BackColor = _helper.Theme.ItemContainer.BackColor;
                itemContainer.Padding = _helper.Theme.ItemContainer.Padding;
                itemContainer.Margin = _helper.Theme.ItemContainer.Margins;
            }

            // Style for placeholder
            _placeHolder.BackColor = _helper.Theme.ItemContainer.PlaceHolderColor;

            _container.BackColor = _helper.Theme.Common.BackColor;
            _container.Padding = _helper.Theme.Common.Padding;
            _container.Margin = _helper.Theme.Common.Margins;
        }

        void ILayout.SaveLayout(XmlNode node)
        {
            ILayout layout = this as ILayout;
            XmlDocument doc = node.OwnerDocument;
            // Output shape: FlowLayout > DashboardItems > Item with Id, Bounds and ChildIndex
            // attributes. Bounds use the invariant form so the saved value parses the same in any
            // culture.
            XmlElement xmlLayout = doc.CreateElement("FlowLayout");

            XmlElement xmlItems = doc.CreateElement("DashboardItems");

            foreach (DashboardItem item in layout.Items)
            {
                Control ctrl = item.ItemContainer as Control;
                XmlElement xmlItem = doc.CreateElement("Item");
                xmlItem.SetAttribute("Id", item.Id);

                xmlItem.SetAttribute("Bounds", 
                    new RectangleConverter().ConvertToInvariantString(layout.GetBounds(ctrl)));

                // GetChildIndex throws ArgumentException when the control is not in the panel, so
                // every item's container must be a child here.
                int i = _container.Controls.GetChildIndex(ctrl);
                xmlItem.SetAttribute("ChildIndex", 
                    i.ToString(System.Globalization.CultureInfo.InvariantCulture));

                xmlItems.AppendChild(xmlItem);
            }

            xmlLayout.AppendChild(xmlItems);
            node.AppendChild(xmlLayout);
        }
        
        void ILayout.LoadLayout(XmlNode node)
        {
            ISupportInitialize isi = this as ISupportInitialize;
            isi.BeginInit();

            ILayout layout = this as ILayout;

            // The node passed in must hold a DashboardItems child; ids with no matching container
            // are skipped.
            XmlNode xmlItems = node.SelectSingleNode("DashboardItems");
            FlowLayoutPanel container = layout.Container as FlowLayoutPanel;
            foreach (XmlNode xmlItem in xmlItems.ChildNodes)
            {
                Control ctrl = layout.FindItemContainer(
                    xmlItem.Attributes["Id"].Value) as Control;
                

                if (ctrl != null)
                {
                    int i = int.Parse(xmlItem.Attributes["ChildIndex"].Value, 
                        System.Globalization.CultureInfo.InvariantCulture);
                    
                    // A container that is known by id but is not in the panel is skipped. Child
                    // indexes are applied in the order the items were saved.
                    if (_container.Controls.Contains(ctrl))
                    {
                        _container.Controls.SetChildIndex(ctrl, i);
                        Rectangle layoutBounds = GridLayout.ParseBounds(
                            xmlItem.Attributes["Bounds"].Value);
                        ctrl.Bounds = layoutBounds;
                    }                    
                }
            }

            // Items is marked dirty after EndInit so the changed order and bounds are picked up.
            isi.EndInit();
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
            _helper.SetRightToLeft( rightToLeft);
        }

        object ILayout.PopulateItemContainer(string id, object source)
        {
            return _helper.PopulateItemContainer(id, source);
        }
        #endregion

        #region ISupportInitialize
        void ISupportInitialize.BeginInit()
        {
            _helper.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            _helper.EndInit();
        }
        #endregion
    }
}
