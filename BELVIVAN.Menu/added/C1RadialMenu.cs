// Written from 034's design table, the only place that names the radial menu: C1RadialMenu (Items of
// C1RadialMenuItem, ItemsSource, AccentBrush, placed in a C1ContextMenu), C1RadialMenuItem (Header, ToolTip,
// Items, and the CheckArc, OuterArc and ExpandArc the template draws, kept out of markup), C1RadialColorItem
// (Brush, Color, Items of brushes and colours) and C1RadialNumericItem (PointerStyle, MarkStyle, Items of
// numbers); no part holds the radial menu.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BELVIVAN.Core;

namespace BELVIVAN.Menu
{
    /// <summary>
    /// A circular menu whose items share the circle in equal sectors.
    /// </summary>
    public class C1RadialMenu : ItemsControl
    {
        /// <summary>Identifies the <see cref="AccentBrush"/> dependency property.</summary>
        public static readonly DependencyProperty AccentBrushProperty = DependencyPropertyEx.Register<C1RadialMenu, Brush>(
            nameof(AccentBrush), null);

        static C1RadialMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialMenu), new FrameworkPropertyMetadata(typeof(C1RadialMenu)));
        }

        /// <summary>
        /// Gets or sets the brush of the menu's rim and of its checked marks.
        /// </summary>
        public Brush AccentBrush
        {
            get { return (Brush)GetValue(AccentBrushProperty); }
            set { SetValue(AccentBrushProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1RadialMenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1RadialMenuItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            UpdateSectors();
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateSectors();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdateSectors();
        }

        // Gives each item an equal sector of the circle, the first starting at the top and going clockwise.
        private void UpdateSectors()
        {
            int count = Items.Count;
            double radius = Math.Min(ActualWidth, ActualHeight) / 2;
            if (count == 0 || radius <= 0)
            {
                return;
            }
            double sweep = 360.0 / count;
            for (int i = 0; i < count; i++)
            {
                var container = ItemContainerGenerator.ContainerFromIndex(i) as C1RadialMenuItem;
                container?.SetSector(-90 + i * sweep, sweep, radius);
            }
        }
    }

    /// <summary>
    /// An item of a <see cref="C1RadialMenu"/>; it takes one sector of the circle.
    /// </summary>
    public class C1RadialMenuItem : C1MenuItem
    {
        // Fractions of the menu's radius: the rim holds the expand button; the check mark is the band just inside it.
        private const double RimInner = 0.8;
        private const double CheckInner = 0.76;

        private static readonly DependencyPropertyKey CheckArcPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(CheckArc), typeof(Geometry), typeof(C1RadialMenuItem), new PropertyMetadata(null));
        private static readonly DependencyPropertyKey OuterArcPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(OuterArc), typeof(Geometry), typeof(C1RadialMenuItem), new PropertyMetadata(null));
        private static readonly DependencyPropertyKey ExpandArcPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(ExpandArc), typeof(Geometry), typeof(C1RadialMenuItem), new PropertyMetadata(null));

        /// <summary>Identifies the <see cref="CheckArc"/> dependency property.</summary>
        public static readonly DependencyProperty CheckArcProperty = CheckArcPropertyKey.DependencyProperty;
        /// <summary>Identifies the <see cref="OuterArc"/> dependency property.</summary>
        public static readonly DependencyProperty OuterArcProperty = OuterArcPropertyKey.DependencyProperty;
        /// <summary>Identifies the <see cref="ExpandArc"/> dependency property.</summary>
        public static readonly DependencyProperty ExpandArcProperty = ExpandArcPropertyKey.DependencyProperty;

        static C1RadialMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialMenuItem), new FrameworkPropertyMetadata(typeof(C1RadialMenuItem)));
        }

        /// <summary>
        /// Gets the band of the item's sector that marks it checked.
        /// </summary>
        public Geometry CheckArc
        {
            get { return (Geometry)GetValue(CheckArcProperty); }
        }

        /// <summary>
        /// Gets the rim of the item's sector.
        /// </summary>
        public Geometry OuterArc
        {
            get { return (Geometry)GetValue(OuterArcProperty); }
        }

        /// <summary>
        /// Gets the rim of the item's sector that opens its sub-items, or null when it has none.
        /// </summary>
        public Geometry ExpandArc
        {
            get { return (Geometry)GetValue(ExpandArcProperty); }
        }

        // The sector last given by the menu, kept so the expand arc follows changes of the sub-items.
        private double _startAngle, _sweep, _radius;

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1RadialMenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1RadialMenuItem;
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (_radius > 0)
            {
                SetValue(ExpandArcPropertyKey, HasItems ? RingSector(_startAngle, _sweep, _radius * RimInner, _radius) : null);
            }
        }

        // Places the item in the sector from startAngle over sweep degrees of a circle of the given radius.
        internal void SetSector(double startAngle, double sweep, double radius)
        {
            _startAngle = startAngle;
            _sweep = sweep;
            _radius = radius;
            SetValue(OuterArcPropertyKey, RingSector(startAngle, sweep, radius * RimInner, radius));
            SetValue(CheckArcPropertyKey, RingSector(startAngle, sweep, radius * CheckInner, radius * RimInner));
            SetValue(ExpandArcPropertyKey, HasItems ? RingSector(startAngle, sweep, radius * RimInner, radius) : null);
        }

        // The part of the ring between the two radii over the sector, centred at (outer, outer).
        internal static Geometry RingSector(double startAngle, double sweep, double inner, double outer)
        {
            var center = new Point(outer, outer);
            double end = startAngle + sweep;
            bool large = sweep > 180;
            var figure = new PathFigure { StartPoint = OnCircle(center, outer, startAngle), IsClosed = true };
            figure.Segments.Add(new ArcSegment(OnCircle(center, outer, end), new Size(outer, outer), 0, large, SweepDirection.Clockwise, true));
            figure.Segments.Add(new LineSegment(OnCircle(center, inner, end), true));
            figure.Segments.Add(new ArcSegment(OnCircle(center, inner, startAngle), new Size(inner, inner), 0, large, SweepDirection.Counterclockwise, true));
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        private static Point OnCircle(Point center, double radius, double degrees)
        {
            double radians = degrees * Math.PI / 180;
            return new Point(center.X + radius * Math.Cos(radians), center.Y + radius * Math.Sin(radians));
        }
    }

    /// <summary>
    /// A radial item that picks a colour from its sub-items (brushes or colours).
    /// </summary>
    public class C1RadialColorItem : C1RadialMenuItem
    {
        /// <summary>Identifies the <see cref="Brush"/> dependency property.</summary>
        public static readonly DependencyProperty BrushProperty = DependencyPropertyEx.Register<C1RadialColorItem, Brush>(
            nameof(Brush), null, null, (c, o, n) => c.OnBrushChanged(n));

        /// <summary>Identifies the <see cref="Color"/> dependency property.</summary>
        public static readonly DependencyProperty ColorProperty = DependencyPropertyEx.Register<C1RadialColorItem, Color>(
            nameof(Color), Colors.Transparent, null, (c, o, n) => c.OnColorChanged(n));

        /// <summary>
        /// Gets or sets the item's brush; a solid brush sets <see cref="Color"/> too.
        /// </summary>
        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item's colour; it sets <see cref="Brush"/> to a solid brush of that colour.
        /// </summary>
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1RadialColorItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var colorItem = element as C1RadialColorItem;
            if (colorItem != null && colorItem != item)
            {
                if (item is Color)
                {
                    colorItem.Color = (Color)item;
                }
                else if (item is Brush)
                {
                    colorItem.Brush = (Brush)item;
                }
            }
        }

        protected override void OnClick()
        {
            // A sub-item's colour becomes the colour of the item that holds it.
            var parent = ParentItem as C1RadialColorItem;
            if (parent != null)
            {
                parent.Brush = Brush;
            }
            base.OnClick();
        }

        private void OnBrushChanged(Brush brush)
        {
            var solid = brush as SolidColorBrush;
            if (solid != null && solid.Color != Color)
            {
                Color = solid.Color;
            }
        }

        private void OnColorChanged(Color color)
        {
            var solid = Brush as SolidColorBrush;
            if (solid == null || solid.Color != color)
            {
                Brush = new SolidColorBrush(color);
            }
        }
    }

    /// <summary>
    /// A radial item that shows its sub-items (numbers) as marks around a dial with a pointer.
    /// </summary>
    public class C1RadialNumericItem : C1RadialMenuItem
    {
        /// <summary>Identifies the <see cref="PointerStyle"/> dependency property.</summary>
        public static readonly DependencyProperty PointerStyleProperty = DependencyPropertyEx.Register<C1RadialNumericItem, Style>(
            nameof(PointerStyle), null);

        /// <summary>Identifies the <see cref="MarkStyle"/> dependency property.</summary>
        public static readonly DependencyProperty MarkStyleProperty = DependencyPropertyEx.Register<C1RadialNumericItem, Style>(
            nameof(MarkStyle), null);

        /// <summary>
        /// Gets or sets the style of the dial's pointer.
        /// </summary>
        public Style PointerStyle
        {
            get { return (Style)GetValue(PointerStyleProperty); }
            set { SetValue(PointerStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the dial's marks, one per number.
        /// </summary>
        public Style MarkStyle
        {
            get { return (Style)GetValue(MarkStyleProperty); }
            set { SetValue(MarkStyleProperty, value); }
        }
    }
}
