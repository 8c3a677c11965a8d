/*
 * Stacks C1Expander children along one axis: top to bottom when ExpandDirection is Down or Up, and
 * left to right otherwise. The measure pass sizes collapsed children first, each with unbounded
 * space along the axis, then splits the space they leave equally among the expanded children. The
 * arrange pass redoes that split from the collapsed children's DesiredSize values and places the
 * children one after another. Fill and ExpandDirection feed both passes, so changing either reruns
 * layout.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using C1.CodeGeneration;
using C1.WinUI.Core;

namespace C1.WinUI.Accordion
{
	/// <summary>
	/// Hosts C1Expander items in a <see cref="C1Accordion"/> control.
	/// </summary>
	[C1Control(SetDefaultStyleKey = false, CheckLicense = false)]
	public class AccordionPanel : Panel, IComponent, IDisposable
	{
		// FILL PROPERTY

		#region Fill DependencyProperty (public bool Fill { get; set; })

		/// <summary>
		/// Identifies the <see cref="Fill"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FillProperty =
			DependencyPropertyEx.Register<AccordionPanel, bool>(
				nameof(Fill),
				false,
				null,
				(c, o, n) => OnFillChanged(c, o, n),
				false);

		/// <summary>
		/// Gets or sets a value specifying whether expanded <see cref="C1Expander"/> items should 
		/// stretch to fill the remaining space.
		/// </summary>
		public bool Fill
		{
			get => (bool)GetValue(FillProperty);
			set => SetValue(FillProperty, value);
		}

		private static void OnFillChanged(AccordionPanel c, bool o, bool n)
		{
			// Invalidating measure is enough, because arrange always follows a new measure pass
			// and Fill is read during arrange.
			c.InvalidateMeasure();
		}

		#endregion

		// EXPANDDIRECTION PROPERTY

		#region ExpandDirection DependencyProperty (public ExpandDirection ExpandDirection { get; set; })

		/// <summary>
		/// Identifies the <see cref="ExpandDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandDirectionProperty =
			DependencyPropertyEx.Register<AccordionPanel, ExpandDirection>(
				nameof(ExpandDirection),
				ExpandDirection.Down,
				null,
				(c, o, n) => OnExpandDirectionChanged(c, o, n),
				false);

		/// <summary>
		/// Gets or sets a value specifying how the items expand when an item is made visible.
		/// </summary>
		public ExpandDirection ExpandDirection
		{
			get => (ExpandDirection)GetValue(ExpandDirectionProperty);
			set => SetValue(ExpandDirectionProperty, value);
		}

		/// <summary>
		/// Up and Down stack children vertically, and Left and Right stack them horizontally.
		/// </summary>
		private bool IsVertical => ExpandDirection == ExpandDirection.Down || ExpandDirection == ExpandDirection.Up;

		private static void OnExpandDirectionChanged(AccordionPanel c, ExpandDirection o, ExpandDirection n)
		{
			// The foreach cast requires every child to be a C1Expander, and any other child
			// throws. Pushing the direction down keeps each expander's own layout consistent with
			// the panel axis.
			foreach (C1Expander element in c.Children)
			{
				element.ExpandDirection = c.ExpandDirection;
			}

			c.InvalidateMeasure();
		}

        #endregion

        protected override Size MeasureOverride(Size availableSize)
        {
            var fill = Fill;

            double desiredWidth = 0d;
            double desiredHeight = 0d;

            var constraintSize = availableSize;
            var constraintWidth = constraintSize.Width;
            var constraintHeight = constraintSize.Height;

            if (IsVertical)
            {
                foreach (C1Expander element in Children)
                {
                    if (!element.IsExpanded)
                    {
                        // Infinite height lets a collapsed item report its natural height. That
                        // height is then subtracted from what remains for the expanded items.
                        var availableBoxSize = new Size(constraintWidth, double.PositiveInfinity);
                        element.Measure(availableBoxSize);
                        var measureSize = element.DesiredSize;

                        desiredWidth = Math.Max(desiredWidth, measureSize.Width);
                        desiredHeight = desiredHeight + measureSize.Height;
                        // This can go negative when the collapsed items alone overflow the
                        // available height, and the Max(0d, …) below clamps it.
                        constraintHeight -= measureSize.Height;
                    }
                }

                var expandedCount = Children.Cast<C1Expander>().Count(item => item.IsExpanded);
                // Max(1, …) avoids dividing by zero when nothing is expanded. For example, 500
                // available, two collapsed headers of 40 each, and two expanded items give (500 -
                // 80) / 2 = 210 per item. An infinite available height leaves the share infinite.
                var expandedHeight = Math.Max(0d, constraintHeight / Math.Max(1, expandedCount));

                foreach (C1Expander element in Children)
                {
                    if (element.IsExpanded)
                    {
                        var availableBoxSize = new Size(constraintWidth, expandedHeight);
                        element.Measure(availableBoxSize);
                        var boxSize = element.DesiredSize;

                        desiredWidth = Math.Max(desiredWidth, boxSize.Width);
                        // This adds each expanded item's desired height rather than its full
                        // share, so without Fill the panel can request less than is available.
                        desiredHeight = desiredHeight + boxSize.Height;
                    }
                }
            }
            else
            {
                foreach (C1Expander element in Children)
                {
                    if (!element.IsExpanded)
                    {
                        // This mirrors the vertical case with width as the stacking axis.
                        // Collapsed items get infinite width, and each one's width comes off the
                        // constraint.
                        var availableBoxSize = new Size(double.PositiveInfinity, constraintHeight);
                        element.Measure(availableBoxSize);
                        var measureSize = element.DesiredSize;
                        desiredWidth = desiredWidth + measureSize.Width;
                        desiredHeight = Math.Max(desiredHeight, measureSize.Height);
                        constraintWidth -= measureSize.Width;

                    }
                }

                var expandedCount = Children.Cast<C1Expander>().Count(item => item.IsExpanded);
                // The remaining width is split evenly and clamped at zero, in the same way as the
                // vertical share.
                var expandedWidth = Math.Max(0d, constraintWidth / Math.Max(1, expandedCount));

                foreach (C1Expander element in Children)
                {
                    if (element.IsExpanded)
                    {
                        var availableBoxSize = new Size(expandedWidth, constraintHeight);
                        element.Measure(availableBoxSize);
                        var boxSize = element.DesiredSize;

                        desiredWidth = desiredWidth + boxSize.Width;
                        desiredHeight = Math.Max(desiredHeight, boxSize.Height);
                    }
                }
            }

            return new Size(desiredWidth, desiredHeight);
        }


        protected override Size ArrangeOverride(Size finalSize)
        {
            var fill = Fill;

            double x = 0d;

            // Arrange reads DesiredSize from the last measure pass, so it relies on measure having
            // run with the same children.
            var expandedCount = Children.Cast<C1Expander>().Count(item => item.IsExpanded);
            if (IsVertical)
            {
                var nonExpandedHeight = Children.Cast<C1Expander>().Where(item => !item.IsExpanded).Sum(item => item.DesiredSize.Height);

                double expandedHeight = 0;

                if (expandedCount > 0)
                {
                    // The share is computed only when something is expanded. For example, a final
                    // height of 500 with 80 taken by collapsed items and two expanded items gives
                    // 210 each.
                    expandedHeight = Math.Max(0d, finalSize.Height - nonExpandedHeight) / expandedCount;
                }

                foreach (C1Expander element in Children)
                {
                    // With Fill, every expanded item gets the full share. Without it, the share
                    // caps the desired size: a desired 150 stays 150, and a desired 300 becomes
                    // 210. Collapsed items always get their desired height.
                    var height = element.IsExpanded ? (fill ? expandedHeight : Math.Min(element.DesiredSize.Height, expandedHeight)) : element.DesiredSize.Height;

                    var box = new Size(finalSize.Width, height);
                    // x is the running offset along the stacking axis and is used as the Y
                    // coordinate here. Each item gets the full panel width.
                    element.Arrange(new Rect(new Point(0, x), box));

                    x += box.Height;
                }
            }
            else
            {
                var nonExpandedWidth = Children.Cast<C1Expander>().Where(item => !item.IsExpanded).Sum(item => item.DesiredSize.Width);

                double expandedWidth = 0;

                if (expandedCount > 0)
                {
                    expandedWidth = Math.Max(0d, finalSize.Width - nonExpandedWidth) / expandedCount;
                }

                foreach (C1Expander element in Children)
                {
                    var width = element.IsExpanded ? ((fill ? expandedWidth : Math.Min(element.DesiredSize.Width, expandedWidth))) : element.DesiredSize.Width;

                    var box = new Size(width, finalSize.Height);
                    element.Arrange(new Rect(new Point(x, 0), box));

                    // The offset grows by the arranged width, so the items sit side by side with
                    // no gaps.
                    x += box.Width;
                }
            }


            // The full final size is reported even when the children use less of it.
            return finalSize;
        }

        /// <summary>
        /// This is set when the template is applied and cleared by Dispose.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal C1.WinUI.Core.ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccordionPanel"/> class.
        /// </summary>
        public AccordionPanel()
        {
            this.Theme = ThemeEx.ForContext(this);
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        #region IDisposable

        public bool IsDisposed { get; private set; }
        public ISite Site { get; set; }

        public event EventHandler Disposed;

        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            // Disposed is raised on every call, including repeated ones.
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
