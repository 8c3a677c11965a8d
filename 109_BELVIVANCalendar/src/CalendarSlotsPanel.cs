using C1.CodeGeneration;
using C1.ScheduleCore;
using BELVIVAN.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Calendar
{
    [C1Control(CheckLicense = false, SetDefaultStyleKey = false)]
    public abstract partial class CalendarSlotsPanel<S> : C1WrapPanel
        where S : C1Calendar.CalendarSlotInfo
    {
        #region fields

        /// <summary>
        /// The calendar handling this slot
        /// </summary>
        public C1Calendar Calendar { get; internal set; }

        /// <summary>
        /// When false, Refresh clears all children and builds new containers each time instead of
        /// reusing them.
        /// </summary>
        private bool Recycle = true;
        /// <summary>
        /// Containers that were children at the start of a Refresh and have not yet been matched to
        /// a slot. They stay in the panel as children; leftovers are hidden, not removed.
        /// </summary>
        private List<CalendarSlotPresenter> RecycleQueue { get; set; }

        /// <summary>
        /// Gets the area outside of this panel were we are overlapping the PART_Panel.
        /// </summary>
        public Thickness Overflow { get; private set; }

        /// <summary>
        /// Gets the overflow relative to the start (left or top depending on the calendar orientation) of <see cref="Panel"/> in pixels.
        /// </summary>
        public double StartOverflow
        {
            get
            {
                if (Calendar.Orientation == Orientation.Horizontal)
                {
                    return Overflow.Left;
                }
                else
                {
                    return Overflow.Top;
                }
            }
        }

        /// <summary>
        /// Gets the overflow relative to the end (right or bottom depending on the calendar orientation) of <see cref="Panel"/> in pixels.
        /// </summary>
        public double EndOverflow
        {
            get
            {
                if (Calendar.Orientation == Orientation.Horizontal)
                {
                    return Overflow.Right;
                }
                else
                {
                    return Overflow.Bottom;
                }
            }
        }

        [C1DependencyProperty]
        private int _rows = 1;

        [C1DependencyProperty]
        private int _columns = 1;
        #endregion

        #region Model

        /// <summary>
        /// The recycle list must exist before the first Refresh, which reads it without a null
        /// check.
        /// </summary>
        private void InitializeModel()
        {
            RecycleQueue = new List<CalendarSlotPresenter>();
        }

        /// <summary>
        /// Disposes the recycled containers and then every child. A recycled container is still a
        /// child, so it can be disposed twice here.
        /// </summary>
        private void FinalizeModel()
        {
            this.Calendar = null;
            if (RecycleQueue != null)
            {
                foreach (CalendarSlotPresenter presenter in RecycleQueue)
                {
                    presenter.Dispose();
                }
                RecycleQueue.Clear();
                RecycleQueue = null;
            }

            foreach (FrameworkElement child in this.Children())
            {
                ((CalendarSlotPresenter)child).Dispose();
            }
            this.ClearChildren();
        }

        #endregion

        #region PanelMethods

        /// <summary>
        /// Gets an enumerable collection of <see cref="C1Calendar.CalendarSlotInfo"/> used by this panel.
        /// </summary>
        /// <returns>The slots to use in this panel.</returns>
        protected abstract IEnumerable<S> GetSlots();


        /// <summary>
        /// Create one element of the wrap panel. To create the content, use the <see cref="CreateContent(S)"/> method.
        /// </summary>
        /// <returns>The <see cref="CalendarSlotPresenter"/> to add to the panel.</returns>
        protected virtual CalendarSlotPresenter CreateContainer()
        {
            return new CalendarSlotPresenter();
        }

        /// <summary>
        /// Create the content to use to fill the content of <see cref="CalendarSlotPresenter"/>
        /// </summary>
        /// <param name="slot">The associated slot</param>
        /// <returns>The UI to put into the <see cref="CalendarSlotPresenter"/></returns>
        protected virtual FrameworkElement CreateContent(S slot)
        {
            return null;
        }

        /// <summary>
        /// Before add the presenter to the panel, prepare it with styles and other.
        /// </summary>
        /// <param name="container">The <see cref="CalendarSlotPresenter"/> to prepare.</param>
        /// <param name="slot">The associated slot.</param>
        protected virtual void PrepareContainer(CalendarSlotPresenter container, S slot)
        {
        }

        /// <summary>
        /// Update the content of the panel.
        /// </summary>
        /// <param name="keepSlotContent">true to keep the cell content, false to rewrite it.</param>
        public void Refresh(bool keepSlotContent = false)
        {
            // Every current child is queued once; Contains prevents duplicates from an earlier
            // Refresh whose leftovers were never removed.
            if (Recycle)
            {
                foreach (CalendarSlotPresenter otherChild in this.Children())
                {
                    if (!this.RecycleQueue.Contains(otherChild))
                    {
                        this.RecycleQueue.Add(otherChild);
                    }
                }
            }
            else
            {
                this.ClearChildren();
            }

            var slotQueue = new Queue<S>();

            // Re-use the slot presenters by putting their content to the
            // [new/recycled] queue.
            foreach (S slot in this.GetSlots())
            {
                if (Recycle)
                {
                    // First pass: a container that already showed an equal slot is reused for it.
                    // This keeps the same cell at the same place across refreshes.
                    var cell = this.RecycleQueue.FirstOrDefault(c => c.Slot != null && c.Slot.Equals(slot));
                    if (cell != null)
                    {
                        RecycleQueue.Remove(cell);
                        cell.Slot = slot;
                        cell.SetAlpha(1);
                        if (!keepSlotContent)
                        {
                            // With keepSlotContent set, a matched cell keeps its old content and
                            // only its slot and style are updated.
                            cell.Content = CreateContent(slot);
                        }
                        this.PrepareContainer(cell, slot);
                        continue;
                    }
                }
                // Slots with no matching container wait for the second pass, so they can take any
                // leftover container.
                slotQueue.Enqueue(slot);
            }

            // If there is still children to process, recycle them.
            foreach (S slotInfo in slotQueue)
            {
                CalendarSlotPresenter slotPresenter;
                // Second pass: leftover containers are reused in list order. A new container is
                // created and added only when none remain.
                if (Recycle && RecycleQueue.Count > 0)
                {
                    slotPresenter = RecycleQueue[0];
                    RecycleQueue.RemoveAt(0);
                    slotPresenter.SetAlpha(1);
                }
                else
                {
                    slotPresenter = CreateContainer();
                    this.AddChild(slotPresenter);
                }

                slotPresenter.Slot = slotInfo;
                slotPresenter.Content = this.CreateContent(slotInfo);
                this.PrepareContainer(slotPresenter, slotInfo);
            }

            if (Recycle)
            {
                // Containers that were not reused are hidden with alpha 0 and lose their slot, so
                // Layout skips them. They stay as children, so later refreshes can reuse them.
                this.InvalidateArrange();

                // Clean the unused children
                foreach (CalendarSlotPresenter slotPresenter in this.RecycleQueue)
                {
                    slotPresenter.SetAlpha(0);
                    slotPresenter.Slot = null;
                }
            }
        }

        /// <summary>
        /// When overridden, measures the size of the control and returns the desired size. The desired size can then be used to call the <see cref="M:BELVIVAN.Core.ControlEx.ArrangeOverride(System.Windows.Size)"/> method.
        /// </summary>
        /// <param name="availableSize">The available size.</param>
        /// <returns>
        /// The desired size.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            return GetIntrinsicContentSize(availableSize);
        }

        /// <summary>
        /// When overridden, arranges and resizes child controls.
        /// </summary>
        /// <param name="finalSize">The size that this method should use to arrange its child controls.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            finalSize = this.Layout(finalSize);
            return finalSize;
        }

        /// <summary>
        /// Gets the size requested by this panel.
        /// </summary>
        /// <param name="availableSize">The space available for the panel to arrange its content.</param>
        /// <returns>The size requested by this panel.</returns>
        private Size GetIntrinsicContentSize(Size availableSize)
        {
            // An infinite available size is passed through unchanged, so children measure without
            // a limit.
            var itemMaxWidth = double.IsInfinity(availableSize.Width) ? double.PositiveInfinity : availableSize.Width / Columns;
            var itemMaxHeight = double.IsInfinity(availableSize.Height) ? double.PositiveInfinity : availableSize.Height / Rows;

            double maxItemWidth = 0d;
            double maxItemHeight = 0d;
            foreach (FrameworkElement obj in this.Children())
            {
                var slot = (CalendarSlotPresenter)obj;
                Size cellSize = slot.GetMeasureSize(
                    new Size(itemMaxWidth, itemMaxHeight),
                    true,
                    true);
                maxItemWidth = Math.Max(maxItemWidth, cellSize.Width);
                maxItemHeight = Math.Max(maxItemHeight, cellSize.Height);
            }
            // Every cell takes the size of the largest child, capped at its share of the available
            // space. Example: 3 columns, 300 available, largest child 120 wide gives 100 * 3 =
            // 300.
            return new Size(Math.Min(itemMaxWidth, maxItemWidth) * Columns, Math.Min(itemMaxHeight, maxItemHeight) * Rows);
        }


        /// <summary>
        /// Layout panel's children.
        /// </summary>
        /// <param name="finalSize">The available space.</param>
        /// <returns>The resulting desired size.</returns>
        private Size Layout(Size finalSize)
        {
            // With layout rounding, whole pixels are used, so cell edges fall on pixel boundaries.
            double width = UseLayoutRounding ? Math.Floor(finalSize.Width) : finalSize.Width;
            double height = UseLayoutRounding ? Math.Floor(finalSize.Height) : finalSize.Height;


            // Bounds start at 0, so the overflow below is only measured outward from the first
            // cell and the last row and column.
            int minRow = 0, maxRow = 0, minCol = 0, maxCol = 0;
            // Because some render is too big, we need to leave the space for it and overlap the others children
            foreach (CalendarSlotPresenter child in this.Children())
            {
                // A null slot means a hidden recycled container; it is not arranged and does not
                // widen the bounds.
                if (child.Slot == null)
                {
                    continue;
                }

                int row = child.Slot.Row;
                int col = child.Slot.Column;
                minRow = Math.Min(minRow, row);
                maxRow = Math.Max(maxRow, row);
                minCol = Math.Min(minCol, col);
                maxCol = Math.Max(maxCol, col);

                // Row and column may lie outside 0..Rows-1 and 0..Columns-1. Such a cell is placed
                // outside the panel, and the overflow below measures that spill.
                Rect finalPosition = new Rect(
                    GetItemOffset(width, Columns, col),
                    GetItemOffset(height, Rows, row),
                    GetItemSize(width, Columns, col),
                    GetItemSize(height, Rows, row));
                child.Arrange(finalPosition);
            }

            // Compute the overflow to apply to the container panel
            // to fix clipping on boundaries.
            double leftOverflow = Math.Max(0, -GetItemOffset(width, Columns, minCol));
            // maxCol + 1 gives the far edge of the last column; only the part beyond the panel
            // width counts.
            double rightOverflow = Math.Max(0, GetItemOffset(width, Columns, maxCol + 1) - width);
            double topOverflow = Math.Max(0, -GetItemOffset(height, Rows, minRow));
            double bottomOverflow = Math.Max(0, GetItemOffset(height, Rows, maxRow + 1) - height);
            Overflow = ThicknessEx.Create(leftOverflow, topOverflow, rightOverflow, bottomOverflow);

            return finalSize;
        }

        /// <summary>
        /// Gets the width or height of the item at the index.
        /// </summary>
        /// <param name="totalLength">The length available.</param>
        /// <param name="itemsCount">The number of item to split the available length.</param>
        /// <param name="index">The index of the requested item.</param>
        /// <returns>The width or height (depending if this is a horizontal calendar or not) of the item.</returns>
        double GetItemSize(double totalLength, int itemsCount, int index)
        {
            if (UseLayoutRounding)
            {
                // Each cell takes the floored share, and the last cell in each group takes the
                // remainder. Example: 100 over 3 gives 33, 33, 34.
                double itemLength = Math.Floor(totalLength / itemsCount);
                // AbsMod makes negative or out-of-range indexes repeat the same column pattern, so
                // an index of -1 is sized like the last column.
                if ((index.AbsMod(itemsCount)) == itemsCount - 1)
                {
                    return totalLength - itemLength * (itemsCount - 1);
                }

                return itemLength;
            }

            return totalLength / itemsCount;
        }

        /// <summary>
        /// Gets the horizontal or vertical offset of the item at the index.
        /// </summary>
        /// <param name="totalLength">The length available.</param>
        /// <param name="itemsCount">The number of item to split the available length.</param>
        /// <param name="index">The index of the requested item.</param>
        /// <returns>The horizontal or vertical offset of the item.</returns>
        double GetItemOffset(double totalLength, int itemsCount, int index)
        {
            if (UseLayoutRounding)
            {
                double itemLength = Math.Floor(totalLength / itemsCount);
                // The whole-group part moves by full spans, and the rest adds floored cell widths.
                // Example: total 100, 3 items, index 4 gives 100 + 33 = 133; index -1 gives -100 +
                // 66 = -34.
                return (Math.Floor((double)index / itemsCount) * totalLength)
                    + ((index.AbsMod(itemsCount)) * itemLength);
            }

            // Without rounding the offset is linear, so negative indexes give negative offsets.
            return (totalLength / itemsCount) * index;
        }

        #endregion
    }
}
