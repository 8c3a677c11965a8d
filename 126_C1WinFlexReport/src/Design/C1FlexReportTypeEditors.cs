/*
 * Property-grid support for the report's chart settings. A converter hides either the 2D or the 3D
 * chart properties depending on the chart's visualization type. Collection editors raise an
 * editing flag around the stock collection editor and notify the collection after it closes.
 * Painters draw palette, gradient and hatch previews in the grid's value box. A drop-down
 * check-list editor handles flag enumerations. The gradient and hatch painters find their colors
 * in sibling properties of the edited object, looked up by name, and the flags editor rebuilds one
 * combined bit value on every click to keep its check boxes consistent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.FlexReport.Chart;


namespace C1.Win.FlexReport.Design
{
    #region ChartFieldTypeConverter

    /// <summary>
    /// Expandable converter whose property list depends on the current VisualizationType value of
    /// the chart object.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ChartFieldTypeConverter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection props = base.GetProperties(context, value, attributes);
            // Copies the base descriptors into a writable collection (the false argument), because
            // the collection returned by the base may not allow Remove.
            PropertyDescriptorCollection newProps = new PropertyDescriptorCollection(props.Cast<PropertyDescriptor>().ToArray(), false);

            PropertyDescriptor visualTypePropertyDescriptor = props["VisualizationType"];
            if (visualTypePropertyDescriptor != null)
            {
                // When the chart is Visual2D, the 3D properties are hidden; any other
                // visualization type hides the 2D ones. Names not present on the object are
                // ignored.
                string[] propNames = (ChartVisualizationType.Visual2D ==
                    (ChartVisualizationType) visualTypePropertyDescriptor.GetValue(value)) ? Chart3DProperties :
                    Chart2DProperties;
                foreach (string propName in propNames)
                {
                    PropertyDescriptor pd = newProps[propName];
                    if (pd != null)
                        newProps.Remove(pd);
                }
            }

            return newProps;
        }

        static readonly string[] Chart2DProperties = { "ChartArea2D", "ChartGroups2D", "VisualEffects" };
        static readonly string[] Chart3DProperties = { "ChartArea3D", "ChartGroups3D" };
    }
    #endregion //ChartFieldTypeConverter

    #region ChartCollectionEditor
    /// <summary>
    /// Wraps an existing collection editor, reusing its edit style and dialog, and marks the edited
    /// collection as being edited for the duration of the dialog.
    /// </summary>
    internal class ChartCollectionEditor : UITypeEditor
    {
        private readonly UITypeEditor _baseEditor;

        public ChartCollectionEditor(UITypeEditor baseEditor)
        {
            _baseEditor = baseEditor;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return _baseEditor.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        { 
            // The value must implement IChartEditingNotify. OnEditing is true only while the
            // wrapped editor runs and is reset to false once it returns normally.
            IChartEditingNotify chartEditingNotify = value as IChartEditingNotify;
            chartEditingNotify.OnEditing = true;
            object localValue = _baseEditor.EditValue(context, provider, value);
            chartEditingNotify.OnEditing = false;
            return localValue;
        }
    }
    #endregion //ChartCollectionEditor

    #region ChartDataGroupsCollectionEditor
    internal class ChartDataGroupsCollectionEditor : ChartCollectionEditor
    {
        /// <summary>
        /// The wrapped editor is whatever editor is registered for the generic chart collection
        /// type, so the dialog stays standard and this subclass only adds the change notification.
        /// </summary>
        public ChartDataGroupsCollectionEditor()
            : base(TypeDescriptor.GetEditor(typeof(ChartObjectCollection<ChartDataGroup>), typeof(UITypeEditor)) as UITypeEditor)
        { }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // After the dialog, the returned collection is told it changed, whether or not the
            // user altered anything.
            object localValue = base.EditValue(context, provider, value);
            (localValue as ChartDataGroupsCollection).OnCollectionChanged();
            return localValue;
        }
    }
    #endregion //ChartDataGroupsCollectionEditor

    #region ChartDataSeriesCollectionEditor
    internal class ChartDataSeriesCollectionEditor : ChartCollectionEditor
    {
        public ChartDataSeriesCollectionEditor()
            : base(TypeDescriptor.GetEditor(typeof(ChartObjectCollection<ChartDataSeries>), typeof(UITypeEditor)) as UITypeEditor)
        { }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        { 
            object localValue = base.EditValue(context, provider, value);
            (localValue as ChartDataSeriesCollection).OnCollectionChanged();
            return localValue;
        }
    }
    #endregion // ChartDataSeriesCollectionEditor

    #region ChartColorGenerationEditor
    /// <summary>
    /// Paints a small preview of the selected color-generation mode next to its value in the
    /// property grid.
    /// </summary>
    internal class ChartColorGenerationEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        // Paint a representation of the value (the chart palette)
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is ChartColorGeneration)
                PaintItemValue(e.Graphics, e.Bounds, (ChartColorGeneration)e.Value);
        }

        private static void PaintItemValue(Graphics g, Rectangle bounds, ChartColorGeneration colorgen)
        {
            // The two custom modes have no fixed palette, so they show a centred "C" on white;
            // every other mode shows swatches from its palette.
            if (ChartColorGeneration.CustomByDataColor != colorgen && ChartColorGeneration.CustomByPalette != colorgen)
            {
                Color[] clrs = ColorPalette.GetColors(colorgen);
                if (clrs != null)
                {
                    // Six equal swatches share the width; for example, a 20-pixel box gives w = 3,
                    // so the strip covers 18 pixels starting one pixel in from the left.
                    int w = bounds.Width / 6;
                    int h = bounds.Height;
                    int x = bounds.Left + 1;
                    int y = bounds.Top;
                    // Samples palette entries 4 through 9, so GetColors must return at least ten
                    // colors for any mode that reaches this loop.
                    for (int i = 4; i < 10; i++)
                    {
                        using (Brush brush = new SolidBrush(clrs[i]))
                        {
                            g.FillRectangle(brush, x, y, w, h);
                            x += w;
                        }
                    }
                }
            }
            else
            {
                using (Font font = new Font("Arial", 8))
                {
                    SizeF sz = g.MeasureString("C", font);
                    // Centres the glyph: with a 20x12 box and a 6x12 measured size, the point is
                    // (Left + 7, Top + 0).
                    PointF pt = new PointF(bounds.Left + (bounds.Width - sz.Width) / 2, bounds.Top + (bounds.Height - (int)sz.Height) / 2);
                    g.FillRectangle(Brushes.White, bounds);
                    g.DrawString("C", font, Brushes.Black, pt);
                }
            }
        }
    }
    #endregion // ChartColorGenerationEditor

    #region ChartGradientStyleEditor

    internal class ChartGradientStyleEditor : UITypeEditor
    {
        /// <summary>
        /// No preview is painted when the grid edits several objects at once and Instance is an
        /// array.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return !context.Instance.GetType().IsArray;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Color color1 = Color.Black;
            Color color2 = Color.White;
            ChartGradientStyle style = (ChartGradientStyle)e.Value;
            // Without a context, the preview uses the defaults of black to white.
            object instance = e.Context == null ? null : e.Context.Instance;
            if (instance != null)
            {
                PropertyDescriptorCollection propDescs = TypeDescriptor.GetProperties(instance);
                // Color1 comes from BackColor or else Color1, and color2 from BackColor2 or else
                // Color2; the instance must expose one of each pair, because the descriptors are
                // used without a null check.
                PropertyDescriptor color1pd = propDescs["BackColor"] ?? propDescs["Color1"];
                PropertyDescriptor color2pd = propDescs["BackColor2"];
                if (color2pd == null)
                {
                    color2pd = propDescs["Color2"];
                }
                color1 = (Color)color1pd.GetValue(instance);
                color2 = (Color)color2pd.GetValue(instance);
            }
            Brush brush;
            // A None style, or a missing second color, paints a plain fill of the first color.
            if (style == ChartGradientStyle.None || color2.IsEmpty)
            {
                brush = new SolidBrush(color1);
            }
            else
            {
                brush = CreateGradientBrush(color1, color2, e.Bounds, style);
            }
            // CreateGradientBrush returns null for empty colors, tiny rectangles or unknown
            // styles, and then nothing is painted.
            if (brush == null) return;
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();
        }

        /// <summary>
        /// The linear styles only set begin and end points and fall through to the
        /// LinearGradientBrush at the end; the path styles build and return their own
        /// PathGradientBrush, with color1 as the centre color.
        /// </summary>
        public static Brush CreateGradientBrush(Color color1, Color color2, Rectangle r, ChartGradientStyle gradtype)
        {
            Point ptbegin = Point.Empty;
            Point ptend = Point.Empty;
            // Rejects empty colors and rectangles one pixel or less wide or high, returning null
            // so the caller skips painting.
            if (color1.IsEmpty || color2.IsEmpty || r.Width <= 1 || r.Height <= 1) return null;
            switch (gradtype)
            {
                // Horizontal runs along the top edge from left to right; Vertical runs down the
                // left edge from top to bottom.
                case ChartGradientStyle.Horizontal:
                    ptbegin.X = r.Left;
                    ptbegin.Y = r.Top;
                    ptend.X = r.Right;
                    ptend.Y = r.Top;
                    break;
                case ChartGradientStyle.Vertical:
                    ptbegin.X = r.Left;
                    ptbegin.Y = r.Top;
                    ptend.X = r.Left;
                    ptend.Y = r.Bottom;
                    break;
                // Diagonal goes from the bottom-left corner to the top-right corner; DiagonalBack
                // goes from top-left to bottom-right.
                case ChartGradientStyle.Diagonal:
                    ptbegin.X = r.Left;
                    ptbegin.Y = r.Bottom;
                    ptend.X = r.Right;
                    ptend.Y = r.Top;
                    break;
                case ChartGradientStyle.DiagonalBack:
                    ptbegin.X = r.Left;
                    ptbegin.Y = r.Top;
                    ptend.X = r.Right;
                    ptend.Y = r.Bottom;
                    break;
                case ChartGradientStyle.Radial:
                    {
                        // Sizes an ellipse around the rectangle that keeps its aspect ratio and
                        // contains its corners. For a 40x20 box: k = 4, sizex = 20, sizey = 10
                        // squared to 100, so xw = (int)sqrt(400 + 400) + 1 = 29 and yw =
                        // (int)sqrt(100 + 100) + 1 = 15, giving a 58x30 ellipse that reaches past
                        // every corner.
                        int midx = (r.Left + r.Right) / 2;
                        int midy = (r.Top + r.Bottom) / 2;
                        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                        double k = (double)r.Width / r.Height;
                        k = k * k;
                        double sizex = r.Width / 2;
                        double val1 = sizex * sizex;
                        double sizey = r.Height / 2;
                        sizey = sizey * sizey;
                        int xw = (int)(Math.Sqrt(val1 + k * sizey)) + 1;
                        int yw = (int)(Math.Sqrt(val1 / k + sizey)) + 1;
                        path.AddEllipse(midx - xw, midy - yw, xw * 2, yw * 2);
                        System.Drawing.Drawing2D.PathGradientBrush br = new System.Drawing.Drawing2D.PathGradientBrush(path);
                        // The path is disposed right after the brush is built from it.
                        path.Dispose();
                        br.CenterPoint = new PointF(midx, midy);
                        br.CenterColor = color1;
                        br.SurroundColors = new[] { color2 };
                        return br;
                    }
                case ChartGradientStyle.FromCenter:
                    {
                        // Color1 sits at the centre and fades to color2 at all four corners.
                        System.Drawing.Drawing2D.PathGradientBrush br = new System.Drawing.Drawing2D.PathGradientBrush(new[]{
									new Point(r.Left, r.Top), 
									new Point(r.Left, r.Bottom), 
									new Point(r.Right, r.Bottom), 
									new Point(r.Right, r.Top)
								});
                        br.CenterPoint = new PointF((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
                        br.CenterColor = color1;
                        br.SurroundColors = new[] { color2, color2, color2, color2 };
                        return br;
                    }
                case ChartGradientStyle.VerticalCenter:
                    {
                        int midy = (r.Top + r.Bottom) / 2;
                        // The midpoints of the left and right edges also take color1, so a
                        // horizontal band of color1 through the middle fades to color2 toward the
                        // top and bottom corners.
                        System.Drawing.Drawing2D.PathGradientBrush br = new System.Drawing.Drawing2D.PathGradientBrush(new[]{
									new Point(r.Left, r.Top),
									new Point(r.Left, midy), 
									new Point(r.Left, r.Bottom), 
									new Point(r.Right, r.Bottom), 
									new Point(r.Right, midy),
									new Point(r.Right, r.Top)
								});
                        br.CenterColor = color1;
                        br.SurroundColors = new[] { color2, color1, color2, color2, color1, color2 };
                        return br;
                    }
                case ChartGradientStyle.HorizontalCenter:
                    {
                        int midx = (r.Left + r.Right) / 2;
                        // The midpoints of the top and bottom edges take color1, giving a vertical
                        // band of color1 that fades to color2 toward the left and right corners.
                        System.Drawing.Drawing2D.PathGradientBrush br = new System.Drawing.Drawing2D.PathGradientBrush(new[]{
									new Point(r.Left, r.Top), 
									new Point(r.Left, r.Bottom), 
									new Point(midx, r.Bottom),
									new Point(r.Right, r.Bottom),
									new Point(r.Right, r.Top),
									new Point(midx, r.Top)
								});
                        br.CenterColor = color1;
                        br.SurroundColors = new[] { color2, color2, color1, color2, color2, color1 };
                        return br;
                    }
                case ChartGradientStyle.DiagonalCenter:
                    {
                        // The top-left and bottom-right corners take color1, so the band of color1
                        // follows that diagonal and fades toward the other two corners.
                        System.Drawing.Drawing2D.PathGradientBrush br = new System.Drawing.Drawing2D.PathGradientBrush(new[]{
									new Point(r.Left, r.Top), 
									new Point(r.Left, r.Bottom), 
									new Point(r.Right, r.Bottom), 
									new Point(r.Right, r.Top)
								});
                        br.CenterColor = color1;
                        br.SurroundColors = new[] { color1, color2, color1, color2 };
                        return br;
                    }
                case ChartGradientStyle.DiagonalBackCenter:
                    {
                        // The bottom-left and top-right corners take color1, putting the band of
                        // color1 on the opposite diagonal.
                        System.Drawing.Drawing2D.PathGradientBrush br = new System.Drawing.Drawing2D.PathGradientBrush(new[]{
									new Point(r.Left, r.Top), 
									new Point(r.Left, r.Bottom), 
									new Point(r.Right, r.Bottom), 
									new Point(r.Right, r.Top)
								});
                        br.CenterColor = color1;
                        br.SurroundColors = new[] { color2, color1, color2, color1 };
                        return br;
                    }
                default:
                    return null;
            }
            // Reached only by the four linear styles, using the endpoints chosen above.
            return new System.Drawing.Drawing2D.LinearGradientBrush(ptbegin, ptend, color1, color2);
        }
    }
    #endregion // ChartGradientStyleEditor

    #region ChartHatchStyleEditor

    /// <summary>
    /// Paints the selected hatch pattern, using the edited object's own colors, next to the value
    /// in the property grid.
    /// </summary>
    internal class ChartHatchStyleEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return !context.Instance.GetType().IsArray;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Color color1 = Color.Black;
            Color color2 = Color.White;
            ChartHatchStyle style = (ChartHatchStyle)e.Value;
            object instance = e.Context == null ? null : e.Context.Instance;
            if (instance != null)
            {
                PropertyDescriptorCollection propDescs = TypeDescriptor.GetProperties(instance);
                PropertyDescriptor color1pd = propDescs["BackColor"] ?? propDescs["Color1"];
                PropertyDescriptor color2pd = propDescs["BackColor2"];
                if (color2pd == null)
                {
                    // When no second back color exists, the pattern color falls back to Color2 and
                    // then ForeColor; as with the gradient editor, a matching property must exist.
                    color2pd = propDescs["Color2"] ?? propDescs["ForeColor"];
                }
                color1 = (Color)color1pd.GetValue(instance);
                color2 = (Color)color2pd.GetValue(instance);
            }
            Brush brush;
            if (style == ChartHatchStyle.None || color2.IsEmpty)
            {
                brush = new SolidBrush(color1);
            }
            else
            {
                // The pattern lines use color2 over a background of color1; the cast requires
                // ChartHatchStyle values other than None to share their numbers with HatchStyle.
                brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)style, color2, color1);
            }
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();
        }
    }
    #endregion // ChartHatchStyleEditor

    #region FlagsEditor
    /// <summary>
    /// Drop-down editor for flag enumerations. A single CheckedListBox is reused across edits and
    /// refilled each time; _cancel records an Escape press, and _checking suppresses the ItemCheck
    /// events raised by its own updates.
    /// </summary>
    internal class FlagsEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _edSvc;
        private readonly CheckedListBox _listBox;
        private bool _cancel;
        private bool _checking;

        public FlagsEditor()
        {
            _listBox = new CheckedListBox
            {
                BorderStyle = BorderStyle.None,
                CheckOnClick = true,
                ThreeDCheckBoxes = false,
            };
            _listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
            _listBox.ItemCheck += new ItemCheckEventHandler(_listBox_ItemCheck);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            // A null value is treated as 0. Without a property descriptor or an editor service,
            // the value is returned unchanged.
            if (value == null) value = 0;
            if (ctx.PropertyDescriptor == null) return value;

            _edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (_edSvc == null) return value;

            _listBox.Items.Clear();

            // The (int) casts require an enum whose values convert to int. The zero member is
            // skipped because it cannot be toggled. An item is checked only when all of its bits
            // are set: for A=1, B=2, C=4 and a value of 3, A and B are checked and C is not.
            foreach (object item in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
            {
                if ((int)item == 0) continue;
                CheckState state = ((int)value & (int)item) == (int)item ? CheckState.Checked : CheckState.Unchecked;
                _listBox.Items.Add(item, state);
            }

            _cancel = false;
            // Blocks until the drop-down closes, through Enter, Escape or the user clicking away.
            _edSvc.DropDownControl(_listBox);
            // Escape keeps the original value, ignoring any clicks made before it.
            if (_cancel) return value;

            var sb = new System.Text.StringBuilder();
            foreach (var o in _listBox.CheckedItems)
            {
                if (sb.Length > 0) sb.Append(", ");
                sb.Append(o);
            }
            // Checked names are joined as "A, B", the form the property's enum converter parses
            // back into a combined value; with nothing checked, "0" yields the zero value.
            string s = sb.Length > 0 ? sb.ToString() : "0";
            return ctx.PropertyDescriptor.Converter.ConvertFrom(s);
        }

        private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            // Enter closes the drop-down and keeps the checked state; Escape also sets _cancel so
            // that EditValue discards the changes.
            if (ch == (char)Keys.Enter)
            {
                if (_edSvc != null) _edSvc.CloseDropDown();
            }
            else if (ch == (char)Keys.Escape)
            {
                _cancel = true;
                if (_edSvc != null) _edSvc.CloseDropDown();
            }
        }

        private void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // SetItemChecked below raises ItemCheck again, so the flag makes those nested events
            // pass through without recomputing.
            if (!_checking)
            {
                _checking = true;

                // get current flags
                int flags = _listBox.Items
                    .Cast<object>()
                    .Where((t, i) => i != e.Index && _listBox.GetItemChecked(i))
                    .Aggregate(0, (current, t) => current | (int)t);

                // update to include selected item
                flags = e.NewValue == CheckState.Checked
                            ? flags | (int)_listBox.Items[e.Index]
                            : flags & ~(int)_listBox.Items[e.Index];

                // update list items
                for (int i = 0; i < _listBox.Items.Count; i++)
                {
                    // Re-derives every box from the combined value, so composite members follow
                    // their parts: in the example above, value 2 leaves only B checked and clears
                    // AB.
                    bool state = (flags & (int)_listBox.Items[i]) == (int)_listBox.Items[i];
                    _listBox.SetItemChecked(i, state);
                }

                _checking = false;
            }
        }
    }
    #endregion
}
