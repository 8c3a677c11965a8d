namespace C1.Util.Styles
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Drawing.Printing;

    using System.Windows.Forms;

    using C1.Util.Styles.Borders;
    using C1.Util.Localization;
    // StyleContext
    // This object holds a collection of styles.
    // This corresponds to the CSS root tree node that holds pointers to the
    // head(s) of all the style trees(s).
    /// <summary>
    /// The StyleContext class acts as a container for a collection of
    /// Styles, and handles the many tasks associated with rendering
    /// and managing a set of styles.
    /// </summary>
    internal class StyleContext
    {
        protected internal Style m_BaseStyle; // The root style, the one parent of all the other styles contained in context
        protected internal Hashtable m_Styles; // A collection of named style objects
        protected internal SizeF m_limits;     // Used by some sizing functions
        private int _uniqueNameCache;

        /// <summary>
        /// Creates a new empty StyleContext.
        /// </summary>
        public StyleContext()
        {
            m_Styles = new Hashtable();
            // The base style has no parent, so it ends every attribute inheritance chain. It must
            // get its attributes before any lookup reaches it.
            m_BaseStyle = new Style(this, "Base", null);            
            SetBaseAttributes();
        }

        /// <summary>
        /// Sets the inital attribues for the base style.
        /// </summary>
        public virtual void SetBaseAttributes()
        {
            // Hashtable.Add throws if the key exists, so calling this method a second time on the
            // same base style throws.
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.BackColor.ToString(), SystemBrushes.Window);	
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.ForeColor.ToString(), SystemBrushes.WindowText);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Opaque.ToString(), true);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Font.ToString(), Control.DefaultFont);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Trimming.ToString(), StringTrimming.EllipsisCharacter);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Wrap.ToString(), true);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.VerticalText.ToString(), false);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Margins.ToString(), new Margins(0,0,0,0));
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Padding.ToString(), new Margins(0,0,0,0));
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Border.ToString(), new Borders.Border());
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.AlignHorz.ToString(), AlignHorzEnum.General);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.AlignVert.ToString(), AlignVertEnum.Top);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.AlignImage.ToString(), AlignImageEnum.Left);
            // Spacing is stored as a boxed int. Other code reads it with an (int) unboxing cast,
            // so it must stay an int.
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Spacing.ToString(), 2);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Rotation.ToString(), RotationEnum.Rotate0);	
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.BackColor2.ToString(), Color.Empty);	
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.GradientStyle.ToString(), GradientStyleEnum.None);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.HatchStyle.ToString(), HatchStyleEnum.None);	
        }

        /// <summary>
        /// Integer division.
        /// </summary>
        /// <param name="num">The dividend.</param>
        /// <param name="dvr">The divisor.</param>
        /// <returns>An int.</returns>
        internal int intDiv(int num, int dvr)
        {	
            // A zero divisor throws DivideByZeroException.
            return num/dvr;       
        }

        /// <summary>
        /// Convenience function to return half of it's input value.
        /// </summary>
        /// <param name="num">An int value to be halved.</param>
        internal int half(int num)
        {	
            // The result truncates toward zero, so half(5) = 2 and half(-5) = -2.
            return intDiv(num ,2);           
        }

        /// <summary>
        /// The cast truncates toward zero: 2.9f gives 2 and -2.9f gives -2.
        /// </summary>
        internal int asInt(float fval)
        {
            return (int) fval;
        }

        internal int asInt(double fval)
        {
            return (int) fval;
        }

        /// <summary>
        /// Adds an attribute to the base style.
        /// </summary>
        /// <param name="attname">The attribute name to add.</param>
        /// <param name="attval">The attribute value to add.</param>
        protected virtual void AddBaseAttribute(string attname, object attval)
        {
            m_BaseStyle.m_Atts.Add(attname, attval);
        }
        ////////////////////////
        #region Events
        public event StyleEventHandler StyleChanged;

        public virtual void OnStyleChanged(StyleEventArgs e)
        {
            // The null check means raising the event with no subscribers does nothing.
            if (StyleChanged != null) 
            {				
                StyleChanged(this, e);
            }		
        }

        public virtual void NotifyChange(string message)
        {
            StyleEventArgs e = new StyleEventArgs(message);
            OnStyleChanged(e);
        }
        #endregion
        ////////////////////////
        #region Style Tables
        /// <summary>
        /// Add a new style to the list of styles in this context.
        /// </summary>
        /// <param name="name">The style name.</param>
        /// <param name="parent">The parent style.</param>
        public Style AddStyle(string name, Style parent)   
        {
            // A null name gets the next free "StyleN". An explicit name resets the counter, so the
            // next generated name searches again from Style1.
            if (name == null)
            {
                name = CreateUniqueName(); 
            }
            else
            {
                clearUniqueNameCache();
            }
            Style s = new Style(this, name, parent);
            // Hashtable.Add throws on a duplicate name, so names must be unique within the
            // context.
            m_Styles.Add(name, s);
            return s;
        }

        /// <summary>
        /// Add a new style to the list of styles in this context.
        /// </summary>
        /// <param name="name">The style name.</param>
        /// <param name="parent">The parent style name.</param>
        public Style AddStyle(string name, string parent)   
        {	
            return AddStyle(name, GetStyle(parent));
        }

        /// <summary>
        /// Add a new style to the list of styles in this context.
        /// </summary>
        /// <param name="name">The style name.</param>
        public Style AddStyle(string name)
        {	
            return AddStyle(name, (Style)null);
        }

        /// <summary>
        /// Add a new style to the list of styles in this context.
        /// </summary>
        public Style AddStyle()
        {		
            return AddStyle(null, (Style)null);
        }

        /// <summary>
        /// Removes a style from the list of styles in this context.
        /// </summary>
        /// <param name="name">The style name.</param>
        public void RemoveStyle(string name)
        {		
            RemoveStyle(GetStyle(name));
        }

        /// <summary>
        /// Removes a style from the list of styles in this context.
        /// </summary>
        /// <param name="s">The style.</param>
        public void RemoveStyle(Style s)
        {	
            // Any child of s is reattached to the parent of s before s is removed, so the
            // inheritance chain stays unbroken. The child gets a null parent if s was a root.
            Style parent = s.GetParent();
 
            //remove s from its children
            foreach (Style c in GetStyles())
            {
                if (c.GetParent() == s)
                { // c has a parent that is s, so set c's parent to s's parent
                    c.SetParent(parent);
                }
            }            

            string name = s.GetName();
            m_Styles.Remove(name);
            clearUniqueNameCache();
            NotifyChange("removed " + name);
        }

        /// <summary>
        /// Remove all style from the list of styles in this context.
        /// </summary>
        public void Clear()
        {		
            // The base style is not stored in m_Styles, so it survives Clear.
            m_Styles.Clear();
            clearUniqueNameCache();
            NotifyChange("clear all styles");
        }


        /// <summary>
        /// The count of styles in this context.
        /// </summary>
        /// <returns>The count as an int.</returns>
        public int Count()
        {
            return m_Styles.Count;
        }

        /// <summary>
        /// Gets the root style in this context.
        /// </summary>
        /// <returns>The root style.</returns>
        public Style GetBaseStyle()
        {
            return m_BaseStyle;
        }

        /// <summary>
        /// Gets the named style in this context.
        /// </summary>
        /// <param name="name">The style name.</param>
        /// <returns>The requested style.</returns>
        /// <exception cref="ArgumentException">
        ///		Thrown when the requested style is undefined.
        /// </exception>
        public Style GetStyle(string name)
        {
            // Lookup of an unknown name throws. HasStyle is the non-throwing check.
            if (((Style)m_Styles[name]) == null) 
            {
                throw new ArgumentException(C1Localizer.GetString("Style") + " '" + name + "' " + C1Localizer.GetString("not defined"));
            }	
            return (Style)(m_Styles[name]);		
        }

        /// <summary>
        /// Determines if a named style exists in this context.
        /// </summary>
        /// <param name="name">The style name to look for.</param>
        /// <returns>True if the style is found.</returns>
        public bool HasStyle(string name) 
        {
            return m_Styles.Contains(name);
        }

        /// <summary>
        /// Gets all the styles in this context.
        /// </summary>
        /// <returns>A collection of styles.</returns>
        public ICollection GetStyles()
        {
            return m_Styles.Values;
        }
        #endregion

        #region Rendering and Sizing Overridable stuff
        /// <summary>
        /// Finds the the largest inner rectangle given an outside one 
        /// considering border, margins and padding.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="r">The rectangle to work with.</param>
        /// <returns>A rectangle with the 'innermost' bounds.</returns>
        public virtual Rectangle GetInnermostRect(Style s, Rectangle r)
        {	
            // move to inside of margin 
            Margins margin = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            // The margin is removed first, then the border, then the padding, matching the order
            // Render uses.
            r = InnerRect(r, margin);

            // move to inside of border
            Border border = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            // Border insets apply only when a border style is set. Margins and padding always
            // apply.
            if (border.BorderStyle != BorderStyleEnum.None)
            {
                r = border.InnerRect(r);
            }

            // move to inside of padding 
            margin = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            r = InnerRect(r, margin);

            return r;
        }

        Brush CreateGradientBrush(Style s, Rectangle r, GradientStyleEnum gradtype)
        {
            // The cast requires the BackColor attribute to be a SolidBrush. Any other brush type
            // throws here.
            Color color1 = ((SolidBrush)s.GetAttribute(StyleAttributesEnum.BackColor)).Color;
            Color color2 = (Color)s.GetAttribute(StyleAttributesEnum.BackColor2);
            // Offset(-1,-1) followed by Inflate(1,1) moves Left and Top out by 2 while Right and
            // Bottom stay where they were. For r = (10, 10, 100, 50) the brush rectangle becomes
            // (8, 8, 102, 52).
            r.Offset(-1,-1); 
            r.Inflate(1,1);
            return CreateGradientBrush(color1, color2, r, gradtype);
        }

        Brush CreateHatchBrush(Style s, HatchStyleEnum hatchstyle)
        {
            Color color1 = ((SolidBrush)s.GetAttribute(StyleAttributesEnum.BackColor)).Color;
            Color color2 = (Color)s.GetAttribute(StyleAttributesEnum.BackColor2);
            if (hatchstyle == HatchStyleEnum.None || color2.IsEmpty)
            {
                return null;
            }
            // color2 is the hatch line color and color1, the BackColor, is the background. A hatch
            // is drawn only when HatchStyle is set and BackColor2 is not Color.Empty.
            return new HatchBrush((HatchStyle)hatchstyle, color2, color1);
        }

        /// <summary>
        /// Creates a gradient brush or a path gradient brush.
        /// </summary>
        /// <param name="color1">The first color.</param>
        /// <param name="color2">The second color.</param>
        /// <param name="r">The rectangle to fill.</param>
        /// <param name="gradtype">The gradient style.</param>
        /// <returns>The gradient brush to use.</returns>
        public static Brush CreateGradientBrush(Color color1, Color color2, Rectangle r, GradientStyleEnum gradtype)
        {
            Point start=Point.Empty, end=Point.Empty;
            Point[] pp = new Point[4];
            Point center = Point.Empty;
            int cx, cy;
            float cxf, cyf;
            float rw, rh;
            double k, l, m, n;
            PathGradientBrush pb = null;		
            Color[] colorarray;
			
            // A null return means "no gradient". The callers in Render and RenderNoBorder then
            // fill with the plain BackColor brush. A missing second color or a rectangle 1 pixel
            // or less in either direction gives this fallback.
            if (color1.IsEmpty || color2.IsEmpty || 
                r.Width <= 1 || r.Height <= 1)
            {
                return null;
            }
            // Only the linear styles break out of the switch to reach the LinearGradientBrush at
            // the end. Every path style returns its own brush. Any other value returns null.
            switch(gradtype)
            {
                case GradientStyleEnum.Horizontal:
                    start.X = r.Left;
                    start.Y = r.Top;
                    end.X = r.Right;
                    end.Y = r.Top;
                    break;
                case GradientStyleEnum.Vertical:
                    start.X = r.Left;
                    start.Y = r.Top;
                    end.X = r.Left;
                    end.Y = r.Bottom;
                    break;
                case GradientStyleEnum.Diagonal:
                    start.X = r.Left;
                    start.Y = r.Bottom;
                    end.X = r.Right;
                    end.Y = r.Top;
                    break;
                case GradientStyleEnum.DiagonalBack:
                    start.X = r.Left;
                    start.Y = r.Top;
                    end.X = r.Right;
                    end.Y = r.Bottom;
                    break;
                case GradientStyleEnum.Radial:
                    cx = (r.Left + r.Right) / 2;
                    cy = (r.Top + r.Bottom)/2; 
                    GraphicsPath path = new GraphicsPath();
                    m = ((double)r.Width) / ((double)r.Height);
                    m *= m;
                    // l and k are halved with integer division before they are widened to double.
                    // An odd width such as 101 gives l = 50, not 50.5.
                    l  = r.Width / 2;
                    n  = l * l;
                    k = r.Height / 2;
                    k *= k;
                    // The ellipse keeps the aspect ratio of r and passes through its corners, so
                    // the radial fill covers the whole rectangle. For r = 100x50: m = 4, l = 50, n
                    // = 2500, k = 625. That gives w = sqrt(2500 + 4*625) + 1 = 71 and h =
                    // sqrt(2500/4 + 625) + 1 = 36. The corner (50, 25) then lies on the ellipse,
                    // because 2500/5000 + 625/1250 = 1. The +1 pushes the ellipse just past the
                    // corners.
                    int w = (int)Math.Sqrt(n + m*k) + 1;
                    int h = (int)Math.Sqrt(n/m + k) + 1;				
                    path.AddEllipse(cx - w, cy - h, w * 2, h * 2);
                    pb = new PathGradientBrush(path); 
                    path.Dispose();
                    pb.CenterPoint = new PointF(cx, cy);
                    pb.CenterColor = color1;		
                    colorarray = new Color[1];
                    colorarray[0] = color2;
                    pb.SurroundColors = colorarray;
                    return pb;

                case GradientStyleEnum.FromCenter:
                    pp[0].X = r.Left;
                    pp[0].Y = r.Top;
                    pp[1].X = r.Left;
                    pp[1].Y = r.Bottom;
                    pp[2].X = r.Right;
                    pp[2].Y = r.Bottom;
                    pp[3].X = r.Right;
                    pp[3].Y = r.Top;
                    pb = new PathGradientBrush(pp);
                    cxf = (r.Left + r.Right)/2;
                    cyf = (r.Top + r.Bottom)/2;
                    pb.CenterPoint = new PointF(cxf, cyf);
                    pb.CenterColor = color1;		
                    colorarray = new Color[4];
                    colorarray[0] = color2;
                    colorarray[1] = color2;
                    colorarray[2] = color2;
                    colorarray[3] = color2;
                    pb.SurroundColors = colorarray;
                    return pb;

                // The six points put color1 at the middle of the left and right edges and color2
                // at the corners. The result is a band that is brightest along the horizontal
                // centre line.
                case GradientStyleEnum.VerticalCenter:					
                    pp = new Point[6];
                    pp[0].X = r.Left;
                    pp[0].Y = r.Top;
                    pp[1].X = r.Left;
                    pp[1].Y = (r.Top + r.Bottom)/2;
                    pp[2].X = r.Left;
                    pp[2].Y = r.Bottom;
                    pp[3].X = r.Right;
                    pp[3].Y = r.Bottom;
                    pp[4].X = r.Right;
                    pp[4].Y = (r.Top + r.Bottom)/2;
                    pp[5].X = r.Right;
                    pp[5].Y = r.Top;
                    pb = new PathGradientBrush(pp);
                    pb.CenterColor = color1;		
                    colorarray = new Color[6];
                    colorarray[0] = color2;
                    colorarray[1] = color1;
                    colorarray[2] = color2;
                    colorarray[3] = color2;
                    colorarray[4] = color1;
                    colorarray[5] = color2;
                    pb.SurroundColors = colorarray;
                    return pb;

                // Here color1 sits at the middle of the top and bottom edges, giving a band along
                // the vertical centre line.
                case GradientStyleEnum.HorizontalCenter:
                    pp = new Point[6];
                    pp[0].X = r.Left;
                    pp[0].Y = r.Top;
                    pp[1].X = r.Left;
                    pp[1].Y = r.Bottom;
                    pp[2].X = (r.Left + r.Right)/2;
                    pp[2].Y = r.Bottom;
                    pp[3].X = r.Right;
                    pp[3].Y = r.Bottom;
                    pp[4].X = r.Right;
                    pp[4].Y = r.Top;
                    pp[5].X = (r.Left + r.Right)/2;
                    pp[5].Y = r.Top;
                    pb = new PathGradientBrush(pp);
                    pb.CenterColor = color1;		
                    colorarray = new Color[6];
                    colorarray[0] = color2;
                    colorarray[1] = color2;
                    colorarray[2] = color1;
                    colorarray[3] = color2;
                    colorarray[4] = color2;
                    colorarray[5] = color1;
                    pb.SurroundColors = colorarray;
                    return pb;

                // color1 at the top-left and bottom-right corners and color2 at the other two
                // corners produce a diagonal band.
                case GradientStyleEnum.DiagonalCenter:
                    pp[0].X = r.Left;
                    pp[0].Y = r.Top;
                    pp[1].X = r.Left;
                    pp[1].Y = r.Bottom;
                    pp[2].X = r.Right;
                    pp[2].Y = r.Bottom;
                    pp[3].X = r.Right;
                    pp[3].Y = r.Top;
                    pb = new PathGradientBrush(pp);
                    pb.CenterColor = color1;		
                    colorarray = new Color[4];
                    colorarray[0] = color1;
                    colorarray[1] = color2;
                    colorarray[2] = color1;
                    colorarray[3] = color2;
                    pb.SurroundColors = colorarray;
                    return pb;

                // This is the mirror of DiagonalCenter: color1 sits at the bottom-left and
                // top-right corners.
                case GradientStyleEnum.DiagonalBackCenter:
                    pp[0].X = r.Left;
                    pp[0].Y = r.Top;
                    pp[1].X = r.Left;
                    pp[1].Y = r.Bottom;
                    pp[2].X = r.Right;
                    pp[2].Y = r.Bottom;
                    pp[3].X = r.Right;
                    pp[3].Y = r.Top;
                    pb = new PathGradientBrush(pp);
                    pb.CenterColor = color1;		
                    colorarray = new Color[4];
                    colorarray[0] = color2;
                    colorarray[1] = color1;
                    colorarray[2] = color2;
                    colorarray[3] = color1;
                    pb.SurroundColors = colorarray;
                    return pb;
				
                default:
                    return null;

            }
            return new LinearGradientBrush(start, end, color1, color2);
        }

        /// <summary>
        /// Walks up the parent chain until it finds a non-transparent color for the named
        /// attribute. The result is Transparent if every ancestor is transparent. If the attribute
        /// is not a SolidBrush, the cast throws and the loop stops, returning the last color it
        /// read, which is Transparent on the first step.
        /// </summary>
        private Color _resolveColor(Style s, string cname)
        {
            Color c = Color.Transparent;
            do
            {
                try
                {
                    c = ((SolidBrush) s.GetAttribute(cname)).Color;
                }
                catch (Exception)
                {
                    break;
                }
                // The parent is reached only when the current color is Transparent.
                if (c.Equals(Color.Transparent)) s = s.GetParent();
            } while ((s != null) && (c.Equals(Color.Transparent)));

            return c;
        }

        /// <summary>
        /// A Transparent border color stands for "inherit". Solid, rounded and fillet borders take
        /// the resolved ForeColor; other styles take the resolved BackColor. The method returns
        /// true only when it actually changed b.Color, which tells the caller it must put
        /// Transparent back afterwards.
        /// </summary>
        private bool UpdateTransparentColor(Style s, Border b)
        {
            if (b.Color.Equals(Color.Transparent))
            {
                Color c = b.Color;
                switch (b.BorderStyle)
                {
                    case BorderStyleEnum.Solid:
                    case BorderStyleEnum.RoundedSolid:
                    case BorderStyleEnum.Fillet:
                        c = _resolveColor(s, StyleAttributesEnum.ForeColor.ToString());
                        break;

                    default:
                        c = _resolveColor(s, StyleAttributesEnum.BackColor.ToString());
                        break;
                }
                // The method reports a change only when the resolved color differs from the one
                // already set.
                if (!b.Color.Equals(c))
                {
                    b.Color = c;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws the border with this style's border, margin and padding
        /// attributes on the given rectangle using the Graphics, without
        /// drawing any content or background.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The G to use.</param>
        /// <param name="r">The rectangle to draw on.</param>
        public virtual void RenderBorder(Style s, Graphics g, Rectangle r)
        {
            Margins margin;

            // move to inside of margin 
            margin = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            r = InnerRect(r, margin);

            // build it out
            Border border = (Border)s.GetAttribute(StyleAttributesEnum.Border);            			
            border.Render(g, r);
        }

        /// <summary>
        /// Draws the given content with this style's border, margin, padding
        /// and content attributes on the given rectangle using the Graphics
        /// object.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The graphic to use.</param>
        /// <param name="r">The rectangle to draw in.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="img">The image to draw.</param>
        public virtual void RenderNoBorder(Style s, Graphics g, Rectangle r, string str, Image img)
        {			
            // some variables we'll need
            Brush brush=null;
            Brush gradbrush=null;

            Border border = (Border)s.GetAttribute(StyleAttributesEnum.Border);

            // by this point, the backcolor has been filled do the entire
            // area of the label, ignoring any borders or margins. 
            if ((bool)s.GetAttribute(StyleAttributesEnum.Opaque))
            {
                GradientStyleEnum gradstyle = (GradientStyleEnum)s.GetAttribute(StyleAttributesEnum.GradientStyle);
                HatchStyleEnum hatchstyle = (HatchStyleEnum)s.GetAttribute(StyleAttributesEnum.HatchStyle);
                if (gradstyle != GradientStyleEnum.None)
                {
                    gradbrush = CreateGradientBrush(s, r, gradstyle);
                }
                else
                {
                    gradbrush = CreateHatchBrush(s, hatchstyle);
                }
                
                if (gradbrush == null)
                {
                    // just paint the background
                    brush = (Brush)s.GetAttribute(StyleAttributesEnum.BackColor);			
                    border.FillRectangle(g, brush, r);					
                }
                else
                {
                    // paint gradient
                    border.FillRectangle(g, gradbrush, r);
                    gradbrush.Dispose();
                }
            }

            // move to inside of margin 
            Margins margin = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            r = InnerRect(r, margin);

            // The border object comes from the style's attributes, so the temporary color would
            // otherwise stick to the style. Line 637 puts Transparent back once the border has
            // been used.
            bool resetTransparentBorder = UpdateTransparentColor(s, border);
            // move to inside of border
            if (border.BorderStyle != BorderStyleEnum.None)
            {
                r = border.InnerRect(r);
            }
            if(resetTransparentBorder) border.Color = Color.Transparent;

            // move to inside of padding
            margin = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            r = InnerRect(r, margin);

            // paint the content
            RenderContent(s, g, r, str, img);
        }


        /// <summary>
        /// Draws the given content with this style's border, margin, padding
        /// and content attributes on the given rectangle using the Graphics
        /// object.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The Graphics to use.</param>
        /// <param name="r">The rectangle to draw in.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="img">The image to draw.</param>
        public virtual void Render(Style s, Graphics g, Rectangle r, string str, Image img)
        {
            Render(s, g, r, str, img, double.NaN);
        }

        /// <summary>
        /// Draws the given content with this style's border, margin, padding
        /// and content attributes on the given rectangle using the Graphics
        /// object.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The Graphics to use.</param>
        /// <param name="r">The rectangle to draw in.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="img">The image to draw.</param>
        /// <param name="orientationAngle">The angle in degrees of the minor axis with respect to the ScreenOrientation.Angle0.</param>
        public virtual void Render(Style s, Graphics g, Rectangle r, string str, Image img, double orientationAngle)
        {
            // A NaN pivot makes Render use the default pivot at the left-edge midpoint.
            Render(s, g, r, str, img, orientationAngle, new PointF(float.NaN, float.NaN));
        }

        /// <summary>
        /// Draws the given content with this style's border, margin, padding
        /// and content attributes on the given rectangle using the Graphics
        /// object.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The Graphics to use.</param>
        /// <param name="r">The rectangle to draw in.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="img">The image to draw.</param>
        /// <param name="orientationAngle">The orientation angle applied to the graphics.</param>
        /// <param name="orientationPivot">The orientation pivot.</param>
        public virtual void Render(Style s, Graphics g, Rectangle r, string str, Image img, double orientationAngle, PointF orientationPivot)
        {
            // some variables we'll need
            Brush brush=null;
            Brush gradbrush=null;

            Border border = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            GraphicsState gs = null;
            Matrix m = null;
            // NaN means no orientation. The graphics state is saved and the transform rotated only
            // when a real angle is given, and both are restored at the end.
            if (!double.IsNaN(orientationAngle))
            {
                gs = g.Save();
                // The clone is disposed at the end, after all drawing.
                m = g.Transform.Clone();
                RectangleF rr = r;
                // With no pivot given, rotation is about the midpoint of the left edge of r.
                PointF pivot =
                    float.IsNaN(orientationPivot.X) || float.IsNaN(orientationPivot.Y) ?
                    new PointF(r.X, r.Y + .5f * r.Height) :
                    orientationPivot;
                float angle = (float)orientationAngle;
                m.RotateAt(angle, pivot);
                // The angle is normalised to [0, 360) only for the flip test; the matrix already
                // holds the raw angle. Angles strictly between 90 and 270 get an extra 180 degree
                // turn about the centre of r, so text is never drawn upside down. For -120, the
                // normalised angle is 240 and the content is flipped.
                if (angle < 0)
                    angle += 360;
                if (angle > 90 && angle < 270)
                {
                    PointF center = new PointF(r.Left + r.Width / 2, r.Top + r.Height / 2);
                    m.RotateAt(180f, center);
                }
                g.Transform = m;
            }
            // by this point, the backcolor has been filled do the entire
            // area of the label, ignoring any borders or margins. 
            if ((bool)s.GetAttribute(StyleAttributesEnum.Opaque))
            {
                GradientStyleEnum gradstyle = (GradientStyleEnum)s.GetAttribute(StyleAttributesEnum.GradientStyle);
                HatchStyleEnum hatchstyle = (HatchStyleEnum)s.GetAttribute(StyleAttributesEnum.HatchStyle);
                if (gradstyle != GradientStyleEnum.None)
                {
                    gradbrush = CreateGradientBrush(s, r, gradstyle);
                }
                else
                {
                    gradbrush = CreateHatchBrush(s, hatchstyle);
                }
                
                if (gradbrush == null)
                {
                    // just paint the background
                    brush = (Brush)s.GetAttribute(StyleAttributesEnum.BackColor);			
                    border.FillRectangle(g, brush, r);					
                }
                else
                {
                    // paint gradient
                    border.FillRectangle(g, gradbrush, r);
                    gradbrush.Dispose();
                }
            }

            // move to inside of margin 
            Margins margin = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            r = InnerRect(r, margin);

            // The same temporary color substitution as in RenderNoBorder. Here the border is
            // actually painted with the resolved color before line 760 restores Transparent.
            bool resetTransparentBorder = UpdateTransparentColor(s, border);
            // paint the border
            border.Render(g, r);
            if (border.BorderStyle != BorderStyleEnum.None)
            {
                r = border.InnerRect(r);
            }
            if (resetTransparentBorder) border.Color = Color.Transparent;

            // move to inside of padding
            margin = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            r = InnerRect(r, margin);

            // paint the content
            RenderContent(s, g, r, str, img, double.IsNaN(orientationAngle));
            // The cloned matrix is disposed and the saved state restored only after all drawing,
            // so the background, border and content all use the rotated transform.
            if (m != null)
            {
                m.Dispose();
            }
            if (gs != null)
            {
                g.Restore(gs);
            }
        }

        /// <summary>
        /// Draws the content with this style's border, margin, padding
        /// and content attributes on the given rectangle using the Graphics
        /// object.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The Graphics to use.</param>
        /// <param name="r">The rectangle to draw in.</param>
        /// <param name="str">The string to draw.</param>
        public virtual void Render(Style s, Graphics g, Rectangle r, string str)
        {
            Render(s, g, r, str, null);
        }

        /// <summary>
        /// Draws the content with this style's border, margin, padding
        /// and content attributes on the given rectangle using the Graphics
        /// object.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The Graphics to use.</param>
        /// <param name="r">The rectangle to draw in.</param>
        /// <param name="img">The image to draw.</param>
        public virtual void Render(Style s, Graphics g, Rectangle r, Image img)
        {
            Render(s, g, r, null, img);
        }

        /// <summary>
        /// Gets the size of the string according to the StringFormat and 
        /// Font given and taking any word wrap, rotation and margins into 
        /// account.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The Graphics to use.</param>
        /// <param name="sz">The size limit of the rectangle that might contain
        /// the strings.</param>
        /// <param name="str">The string to measure.</param>
        /// <param name="img">The image to measure.</param>
        /// <returns>The size of the string that will be drawn.</returns>
        public virtual SizeF GetContentSize(Style s, Graphics g, SizeF sz, 
            string str, Image img)
        {	
            SizeF ctlSz = SizeF.Empty;
            SizeF inSz = sz;

            // range check it
            if (sz.Height < 0 || sz.Height >= 10000)
            {
                sz.Height = m_limits.Height;
            }

            if (sz.Width < 0 || sz.Width >= 10000)
            {
                sz.Width = m_limits.Width;
            }

            Margins margin = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            ctlSz.Width += margin.Left + margin.Right;
            ctlSz.Height += margin.Top + margin.Bottom;

            margin = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            ctlSz.Width += margin.Left + margin.Right;
            ctlSz.Height += margin.Top + margin.Bottom;

            // There is no indication in DrawString of how tall the font is, so
            // we'll need to measure it anyway.
            if (str!=null && str.Length>0) 
            {											
                Font fnt = (Font)s.GetAttribute(StyleAttributesEnum.Font);
                UpdateStringFormat(s, str, g, fnt); 	
                RotationEnum r = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
                // For 90 and 270 degree rotation the layout box is measured with width and height
                // swapped, and the result is swapped back. A 50-wide, 200-high limit is measured
                // as 200 wide by 50 high. The inner checks repeat the outer condition and are
                // always true here.
                if (r == RotationEnum.Rotate90 || r == RotationEnum.Rotate270)
                {
                    float t;
                    if (r == RotationEnum.Rotate90 || r == RotationEnum.Rotate270)
                    {
                        t = sz.Height; sz.Height = sz.Width; sz.Width = t;
                    }
                    sz = g.MeasureString(str, fnt, sz, m_Format); // real text size
                    if (r == RotationEnum.Rotate90 || r == RotationEnum.Rotate270)
                    {
                        t = sz.Height; sz.Height = sz.Width; sz.Width = t;
                    }
                }
                else
                {
                    sz = g.MeasureString(str, fnt, sz, m_Format); // real text size
                }
                // Rounding up keeps fractional text sizes from being truncated when the callers
                // cast to int.
                sz.Width = (float)Math.Ceiling(sz.Width);
                sz.Height = (float)Math.Ceiling(sz.Height);
                ctlSz.Width += sz.Width;
                ctlSz.Height += sz.Height;
            }
            if (img != null) 
            {				
                // account for image
                AlignImageEnum ai = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
                int spc = (int) s.GetAttribute(StyleAttributesEnum.Spacing);
                // Spacing is added once, between the image and the text.
                if (ai==AlignImageEnum.Left || ai==AlignImageEnum.Right)
                {
                    ctlSz.Width += img.Width+spc;
                    // For a side image, only the part of the image height that exceeds the text
                    // height is added. A 40-high image next to 15-high text adds 25.
                    if (img.Height>sz.Height) 
                    {
                        ctlSz.Height += img.Height-sz.Height;
                    }
                } 
                else 
                    if (ai==AlignImageEnum.Top || ai==AlignImageEnum.Bottom)
                {
                    // Top and Bottom alignment stack the image and text, adding the image height
                    // plus Spacing.
                    ctlSz.Height += img.Height+spc;
                    if (img.Width>sz.Width) 
                    {
                        ctlSz.Width += img.Width-sz.Width;
                    }
                } 
                else 
                    if (ai==AlignImageEnum.Scale)
                {
                    // Scale sizes the image from the caller's original limit inSz, not the clamped
                    // one, and grows ctlSz to at least that size. A negative or unbounded limit
                    // therefore feeds straight into this calculation.
                    SizeF imgsz = img.Size;
                    // Scale ignores the size of the string
                    sz = inSz;
                    // Fits the image inside inSz while keeping its proportions. A 200x100 limit
                    // and a 50x50 image give 100x100.
                    if (sz.Width*img.Height > sz.Height*img.Width)
                    {
                        sz.Width = sz.Height * img.Width / img.Height;
                    }
                    else
                    {
                        sz.Height = sz.Width * img.Height / img.Width;
                    }
                    // With no margins, padding or text, the scaled image size is the whole result.
                    if (ctlSz.IsEmpty)
                    {
                        ctlSz = sz;
                    }
                    else
                    {
                        if (ctlSz.Width < sz.Width)
                        {
                            ctlSz.Width = sz.Width;
                        }
                        if (ctlSz.Height < sz.Height)
                        {
                            ctlSz.Height = sz.Height;
                        }
                    }
                }
            }
            return ctlSz;
        }    	

        /// <summary>
        /// Gets the width of the content according to the StringFormat and
        /// widthfont given and taking any word wrap, rotation and margins into
        /// account.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="height">The height limit of the rectangle that might contain
        /// the strings.</param>
        /// <param name="str">The string to measure.</param>
        /// <param name="img">The image to measure.</param>
        /// <returns>The width of the string that will be drawn.</returns>
        /// <remarks>
        /// If you specify the size of the border in the style, this function 
        /// will take those properties into account when determining the actual
        /// width of the content box.
        /// </remarks>
        public virtual int GetContentWidth(Style s, Graphics g, int height, string str, Image img)
        {	
            // The cast truncates the width, which is already rounded up for text.
            return (int)GetContentSize(s, g, new SizeF(-1, height), str, img).Width;
        }


        /// <summary>
        /// Gets the width of the content according to the StringFormat and
        /// widthfont given and taking any word wrap, rotation and margins into
        /// account.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="str">The string to measure.</param>
        /// <param name="img">The image to measure.</param>
        /// <returns>The width of the string that will be drawn.</returns>
        /// <remarks>
        /// If you specify the size of the border in the style, this function 
        /// will take those properties into account when determining the actual
        /// width of the content box.
        /// </remarks>
        public virtual int GetContentWidth(Style s, Graphics g, string str, Image img)
        {	
            return (int)GetContentSize(s, g, new SizeF(-1, -1), str, img).Width;
        }

        /// <summary>
        /// Gets the width of the block according to the StringFormat and
        /// widthfont given and taking any word wrap, rotation and margins into
        /// account.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="height">The height limit of the rectangle that might contain
        /// the strings.</param>
        /// <param name="str">The string to measure.</param>
        /// <param name="img">The image to measure.</param>
        /// <returns>The width of the string that will be drawn.</returns>
        public virtual int GetWidth(Style s, Graphics g, int height, string str, Image img)
        {	
            // calculate 'entire border' width
            int wid = GetContentWidth(s, g, height, str, img);
            Border border = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            if (border.BorderStyle != BorderStyleEnum.None)
            {
                Margins bm = border.GetInsets();
                // The radius added is capped at the content width. Margins, border insets and
                // radius are all added to the content width.
                int bradius = Math.Min(border.GetMaxRadius(), wid);
                wid += bm.Left + bm.Right + bradius;
            }
            return wid;
        }    	

        /// <summary>
        /// Gets the width of the block according to the StringFormat and
        /// widthfont given and taking any word wrap, rotation and margins into
        /// account.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="str">The string to measure.</param>
        /// <param name="img">The image to measure.</param>
        /// <returns>The width of the string that will be drawn.</returns>
        public virtual int GetWidth(Style s, Graphics g, string str, Image img)
        {	
            // Passing -1 means no height limit; GetContentSize then uses m_limits.
            return GetWidth(s, g, -1, str, img);
        }

        /// <summary>
        /// Gets the height of the content according to the StringFormat and 
        /// heightfont given and taking any word wrap, rotation and margins 
        /// into account.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="wid">The width limit of the rectangle that might contain
        /// the strings.</param>
        /// <param name="str">The string to measure.</param>
        /// <param name="img">The image to measure.</param>
        /// <returns>The height of the string that will be drawn.</returns>
        /// <remarks>
        /// If you specify the size of the border in the style, this function 
        /// will take those properties into account when determining the actual
        /// height of the content box.
        /// </remarks>
        public virtual int GetContentHeight(Style s, Graphics g, int wid, string str, Image img)
        {	
            // Width -1 means unlimited width, which falls back to m_limits.
            return (int)GetContentSize(s, g, new SizeF(wid,-1), str, img).Height;
        }

        /// <summary>
        /// Gets the height of the block according to the StringFormat and 
        /// heightfont given and taking any word wrap, rotation and margins into
        /// account.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="wid">The width limit of the rectangle that might contain
        /// the strings.</param>
        /// <param name="str">The string to measure.</param>
        /// <param name="img">The image to measure.</param>
        /// <returns>The height of the string that will be drawn.</returns>
        public virtual int GetHeight(Style s, Graphics g, int wid, string str, Image img)
        {	
            // calculate 'entire border' height
            int hei = GetContentHeight(s, g, wid, str, img);
            Border border = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            if (border.BorderStyle != BorderStyleEnum.None)
            {
                Margins bm = border.GetInsets();
                // Height caps the radius at half the content height. GetSize, by contrast, adds
                // the full radius to the height and twice the radius to the width.
                int bradius = Math.Min(border.GetMaxRadius(), hei/2);
                // Border insets are added only when a border is set.
                hei += bm.Top + bm.Bottom + bradius;
            }            
            return hei;
        }    	

        /// <summary>
        /// Gets the rectangle containing the string according to the string's size,
        /// the StringFormat, Font and any word wrap, rotation or margins.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="sz">The size limit of the rectangle that might contain
        /// the strings.</param>
        /// <param name="str">The string to measure.</param>
        /// <param name="img">The image to measure.</param>
        /// <returns>A rectangle with the greatest height and width of the text 
        /// or border.</returns>
        public virtual SizeF GetSize(Style s, Graphics g, SizeF sz, string str, Image img)
        {	
            SizeF sf = GetContentSize(s, g, sz, str, img);		
            Border border = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            if (border.BorderStyle != BorderStyleEnum.None)
            {
                Margins bm = border.GetInsets();
                int bradius = border.GetMaxRadius();
                sf.Width += bm.Left + bm.Right + bradius*2;
                // Height adds the radius once, width twice.
                sf.Height += bm.Top + bm.Bottom + bradius;
            }	    
            return sf; 
        }

        /// <summary>
        /// Renders the String and respective Image to the g Graphics, drawing
        /// a string according to the Margins, StringFormat and Font and any
        /// word wrap, rotation and margins. Also considers the given image.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="r">The rectangle to draw the content on.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="img">The image to draw.</param>
        public virtual void RenderContent(Style s, Graphics g, Rectangle r, string str, Image img)
        {
            // This overload always honors the style's Rotation attribute.
            RenderContent(s, g, r, str, img, true);
        }

        /// <summary>
        /// Renders the String and respective Image to the g Graphics, drawing
        /// a string according to the Margins, StringFormat and Font and any
        /// word wrap, rotation and margins. Also considers the given image.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="r">The rectangle to draw the content on.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="img">The image to draw.</param>
        /// <param name="honorRotation">Should the rotation attribute be honored.</param>
        public virtual void RenderContent(Style s, Graphics g, Rectangle r, string str, Image img, bool honorRotation)
        {
            // A margin, border or padding larger than the box makes r empty or negative, and then
            // nothing is drawn.
            if (r.Width <= 0 || r.Height <= 0) return;

            bool hasImage = (img != null);
            bool hasString = (str!=null && str.Length > 0);
            // With no image and no text there is nothing to draw.
            if (!(hasImage || hasString)) return;
                        	
            // draw main image		
            if (hasImage) 
            {
                RenderImage(s, g, r, img);
            }
            
            // The image is drawn first in the full rectangle. Only then is the text rectangle
            // reduced to leave room beside or below it.
            if (hasImage && hasString)	
            {
                r = GetTextRectangle(s, r, img);
            }

            // draw the string
            if (hasString)			
            {			
                RenderString(s, g, r, str, honorRotation);
            }
        }


        /// <summary>
        /// Renders the image to the g Graphics according to the r Rectangle and
        /// the Image attributes.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="r">The rectangle to draw the content on.</param>
        /// <param name="img">The image to draw.</param>
        public virtual void RenderImage(Style s, Graphics g, Rectangle r, Image img)
        {			
            AlignImageEnum imagealign = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);		
            switch (imagealign)
            {
                case AlignImageEnum.Stretch:
                    // The image is stretched to r, ignoring its proportions.
                    g.DrawImage(img, r);
                    break;

                case AlignImageEnum.Tile:
                    // Tiling fills r with repeated copies of the image from the brush origin.
                    TextureBrush imgBrush = new TextureBrush(img);	    
                    g.FillRectangle(imgBrush, r);							
                    break;

                // Hide reserves no space and draws nothing.
                case AlignImageEnum.Hide:
                    break;

                default:
                    Rectangle imgrect = GetImageRectangle(s, r, img);
                    if (imgrect.Width > 0 && imgrect.Height > 0) 
                    {
                        // Only Scale resizes the image. The other alignments copy a source region
                        // of the same size as imgrect from the top-left of the image, so an image
                        // larger than r is cropped, not shrunk.
                        if (imagealign == AlignImageEnum.Scale) 
                        {
                            g.DrawImage(img, imgrect);
                        } 
                        else 
                        {
                            // The source region starts at the image's top-left corner, so a
                            // cropped image keeps its top-left part.
                            Rectangle imgsrcrect = new Rectangle(0, 0, 
                                imgrect.Width, imgrect.Height);
                            g.DrawImage(img, imgrect,  imgsrcrect, GraphicsUnit.Pixel);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Renders the string according to the given StringFormat, Font and 
        /// wordwrap, rotation and margins and the r Rectangle.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="r">The rectangle to draw the string on.</param>
        /// <param name="str">The string to draw.</param>
        public virtual void RenderString(Style s, Graphics g, Rectangle r, string str)
        {
            // This overload honors rotation.
            RenderString(s, g, r, str, true);
        }

        /// <summary>
        /// Renders the string according to the given StringFormat, Font and 
        /// wordwrap, rotation and margins and the r Rectangle.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="g">The The Graphics to use.</param>
        /// <param name="r">The rectangle to draw the string on.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="honorRotation">Should the rotation attribute be honored.</param>
        public virtual void RenderString(Style s, Graphics g, Rectangle r, string str, bool honorRotation)
        {			
            // str must not be null here. The RenderContent overloads check for null first.
            if (str.Length == 0 || r.Width <= 0 || r.Height <= 0) return;

            Font fnt = (Font)s.GetAttribute(StyleAttributesEnum.Font);
            Brush fntcolor = (Brush)s.GetAttribute(StyleAttributesEnum.ForeColor);
            UpdateStringFormat(s, str, g, fnt);
            // With honorRotation false the style's rotation is treated as 0.
            RotationEnum rot = honorRotation ? (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation) : RotationEnum.Rotate0;
            // DirectionVertical text gets small fixed pixel nudges in each branch below.
            bool hasNoClip = (m_Format.FormatFlags & StringFormatFlags.DirectionVertical) != 0;

            if (honorRotation && rot != RotationEnum.Rotate0)
            {
                GraphicsState gs = g.Save();
                // The matrix is a clone, so disposing it leaves the graphics transform intact.
                Matrix m = g.Transform.Clone();
                
                // For 90 and 270 degrees the layout box keeps the same centre but has width and
                // height swapped, so after rotation it covers r. For r = (0, 0, 100, 20) the
                // centre is (50, 10) and rr becomes (40, -40, 20, 100).
                RectangleF rr = r;
                PointF center = new PointF(r.X + .5f*r.Width, r.Y + .5f * r.Height);

                float angle = 0f;
                switch (rot)
                {
                    case RotationEnum.Rotate90:
                        angle = 90f;
                        rr.Width = r.Height;
                        rr.X = center.X - rr.Width/2;
                        rr.Height = r.Width;
                        rr.Y = center.Y - rr.Height/2;
                        // At 90 degrees vertical text moves 2 pixels down.
                        if (hasNoClip) rr.Y += 2f;
                        break;

                    case RotationEnum.Rotate180:
                        // 180 degrees keeps the box size, and vertical text moves 3 pixels left.
                        angle = 180f;
                        if (hasNoClip) rr.X -= 3f;
                        break;

                    case RotationEnum.Rotate270:
                        angle = 270f;
                        rr.Width = r.Height;
                        rr.X = center.X - rr.Width/2;
                        rr.Height = r.Width;
                        rr.Y = center.Y - rr.Height/2;
                        // At 270 degrees vertical text moves 1 pixel left and 1 pixel down.
                        if (hasNoClip)
                        {
                            rr.X -= 1f;
                            rr.Y += 1f;
                        }
                        break;
                }
                // Rotating about the centre of r keeps the rotated text inside the original box.
                // The state is saved before and restored after, so the caller's transform is left
                // unchanged.
                m.RotateAt(angle, center);
                g.Transform = m;                
                g.DrawString(str, fnt, fntcolor, rr, m_Format);
                m.Dispose();
                // Restore undoes the rotation that was set before drawing.
                g.Restore(gs);
            }
            else
            {
                // Unrotated vertical text is shifted 2 pixels left.
                if (hasNoClip) r.X -= 2;
                g.DrawString(str, fnt, fntcolor, r, m_Format);
            }
        }
        #endregion
        /////
        #region Rendering and Sizing Utility Methods
        private void clearUniqueNameCache()
        {
            _uniqueNameCache = 0;
        }
        /// <summary>
        /// Create a new style unique name. By default it 
        /// "Style###" where ### is an increasing integer.
        /// </summary>
        /// <returns>The newly created style name as a string.</returns>
        protected virtual string CreateUniqueName()
        {
            // The search resumes after the last number handed out. Adding or removing any named
            // style resets it, because a freed name may be reused.
            int num = _uniqueNameCache;
            string name = null;
            do
            {
                num++; 
                name = "Style" + num;
            } while (this.HasStyle(name));
            _uniqueNameCache = num;
            return name;
        }


        /// <summary>
        /// Considers the AlignImage attribute and calculates the size of the
        /// drawable image area.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="r">The rectangle to draw within.</param>
        /// <param name="img">The image to draw.</param>
        /// <returns>The bounding rectangle for the image.</returns>
        protected virtual Rectangle GetImageRectangle(Style s, Rectangle r, Image img)
        {
            AlignImageEnum imgalign = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);		
            if (imgalign == AlignImageEnum.Hide || 
                imgalign == AlignImageEnum.Stretch || 
                imgalign == AlignImageEnum.Tile) 
            {
                return r;
            }
            //
            Rectangle imgrect = r;
            Size imgsz = img.Size;

            // For the fixed alignments the image box is capped at the image size. Any leftover
            // space is split by the offsets below.
            if (imgsz.Width < imgrect.Width)
            {
                imgrect.Width = imgsz.Width;
            }

            if (imgsz.Height < imgrect.Height)
            {
                imgrect.Height = imgsz.Height;
            }

            // set so image is left/right centered of top/bottom centered
            int heightdiff = r.Height - imgrect.Height;
            int widthdiff = r.Width - imgrect.Width;

            switch (imgalign)
            {
                case AlignImageEnum.Left:
                    imgrect.Offset(0, half(heightdiff));
                    break;

                case AlignImageEnum.Top:
                    imgrect.Offset(half(widthdiff), 0);
                    break;

                case AlignImageEnum.Right:
                    // A Right-aligned image sits against the right edge and is centred vertically.
                    imgrect.Offset(widthdiff, half(heightdiff));
                    break;

                case AlignImageEnum.Bottom:
                    // A Bottom-aligned image sits against the bottom edge and is centred
                    // horizontally.
                    imgrect.Offset(half(widthdiff), heightdiff);
                    break;

                case AlignImageEnum.Center:
                    imgrect.Offset(half(widthdiff), half(heightdiff));
                    break;

                case AlignImageEnum.Scale:
                    // First fit the image inside r keeping its proportions.
                    if (imgrect.Width*imgsz.Height > imgrect.Height*imgsz.Width)
                    {
                        imgrect.Width = intDiv(imgrect.Height * imgsz.Width, imgsz.Height);
                    }
                    else
                    {
                        imgrect.Height = intDiv(imgrect.Width * imgsz.Height, imgsz.Width);
                    }
                    // at this point the image is contained if it is small, or scaled
                    // as well as it would fit without losing proportionality
                    //
                    // now, if either width or height are less than r,
                    // scale it up so neither are
                    // (but not in proportion)
                    if (imgrect.Width < r.Width && imgrect.Height < r.Height)
                    {
                        int t = imgrect.Height;
                        // t keeps the original height, because the width is computed from it after
                        // Height has been reassigned.
                        imgrect.Height = (r.Width * imgrect.Height) / imgrect.Width;
                        if (imgrect.Height <= r.Height)
                        {
                            imgrect.Width = r.Width;
                        }
                        else
                        {
                            imgrect.Width = (imgrect.Width * r.Height) / t;
                            imgrect.Height = r.Height;
                        }
                    }

                    // center it
                    heightdiff = r.Height - imgrect.Height;
                    widthdiff = r.Width - imgrect.Width;
                    imgrect.Offset(half(widthdiff), half(heightdiff));
                    break;
            }	
            return imgrect;
        }	

        /// <summary>
        /// Informs the caller of the area needed to draw the String considering 
        /// wordwrap, rotation, images and margins. This function considers 
        /// the existence of an image and modifies the bounds of the drawing 
        /// area accordingly.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="r">The rectangle to draw within.</param>
        /// <param name="img">The image to draw.</param>
        /// <returns>The bounding rectangle for text.</returns>
        protected virtual Rectangle GetTextRectangle(Style s, Rectangle r, Image img)
        {	
            AlignImageEnum imgalign = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
            // A stretched or tiled image fills the whole box, so the text is drawn over it in the
            // full rectangle.
            if (imgalign == AlignImageEnum.Stretch || imgalign == AlignImageEnum.Tile)
            {
                return r;
            }
            int spc = (int) s.GetAttribute(StyleAttributesEnum.Spacing);
            // The gap includes Spacing after the image size.
            int spcw = img.Width + spc;
            int spch = img.Height + spc;

            // Left and Top move the text past the image plus Spacing. Right and Bottom only
            // shorten the text box. Center, Scale and Hide leave the text rectangle as it is, so
            // the text overlaps the image.
            switch (imgalign)
            {
                case AlignImageEnum.Left:
                    r.X += spcw;
                    r.Width -= spcw;
                    break;

                case AlignImageEnum.Top:
                    r.Y += spch;
                    r.Height -= spch;
                    break;

                case AlignImageEnum.Right:
                    r.Width -= spcw;
                    break;

                case AlignImageEnum.Bottom:
                    r.Height -= spch;
                    break;
            }	
            return r;
        }
        #endregion        
        #region Some statics
        /// <summary>
        /// This StringFormat is static, so every StyleContext shares the one instance.
        /// UpdateStringFormat overwrites all of its settings on each call, so a measure or draw
        /// call must run directly after its own UpdateStringFormat. Nothing else may change the
        /// format in between.
        /// </summary>
        protected internal static StringFormat m_Format = new StringFormat();

        /// <summary>
        /// Center is returned unchanged; only Near and Far are swapped.
        /// </summary>
        StringAlignment flipAlignment(StringAlignment sa)
        { 
            if (sa == StringAlignment.Near)
            {
                sa = StringAlignment.Far;
            }
            else if (sa == StringAlignment.Far)
            {
                sa = StringAlignment.Near;
            }
            return sa;
        }

        /// <summary>
        /// This returns the shared static format, so its contents change with the next update for
        /// any style.
        /// </summary>
        internal StringFormat GetStringFormat(Style s, string str, Graphics g, Font f)
        {
            UpdateStringFormat(s, str, g, f);
            return m_Format;
        }
        
        /// <summary>
        /// Updates all the format attributes as necessary for the strings string
        /// format, such as wrapping, vertical text, alignment and rotation.
        /// </summary>
        /// <param name="s">The style.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="g">The Graphics to use.</param>
        /// <param name="f">The font to use.</param>
        protected virtual void UpdateStringFormat(Style s, string str, Graphics g, Font f)
        {
            m_Format.Trimming = (StringTrimming)s.GetAttribute(StyleAttributesEnum.Trimming);

            // All flags are reset first, so settings from an earlier style never carry over into
            // the shared format.
            m_Format.FormatFlags = (StringFormatFlags)0;
            if (((bool)s.GetAttribute(StyleAttributesEnum.Wrap)))
            {	// don't limit the number of characters/lines
                m_Format.FormatFlags &= ~StringFormatFlags.NoWrap;
            }
            else
            {	// dont wrap at all
                m_Format.FormatFlags |= StringFormatFlags.NoWrap;
            }

            bool vertbit = (bool)s.GetAttribute(StyleAttributesEnum.VerticalText);
            if (vertbit)
            {					
                m_Format.FormatFlags |= StringFormatFlags.DirectionVertical;					
            }
            else
            {					
                m_Format.FormatFlags &= ~StringFormatFlags.DirectionVertical;
            }		

            AlignHorzEnum ha = (AlignHorzEnum)s.GetAttribute(StyleAttributesEnum.AlignHorz);
            AlignVertEnum va = (AlignVertEnum)s.GetAttribute(StyleAttributesEnum.AlignVert);
            RotationEnum rot = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
            switch(rot)
            {
                case RotationEnum.Rotate0:
                case RotationEnum.Rotate180:
                    switch (ha)
                    {
                        case AlignHorzEnum.Near:
                            m_Format.Alignment = StringAlignment.Near;
                            break;

                        case AlignHorzEnum.Far:
                            m_Format.Alignment = StringAlignment.Far;
                            break;

                        case AlignHorzEnum.Center:
                            m_Format.Alignment = StringAlignment.Center;
                            break;

                        // Justify falls back to Near, because StringAlignment has no justified
                        // value.
                        case AlignHorzEnum.Justify:
                            m_Format.Alignment = StringAlignment.Near;
                            break;

                        case AlignHorzEnum.General:
                            m_Format.Alignment = GetGeneralAlignment(s, str);
                            break;
                    }

                    switch(va)
                    {
                        case AlignVertEnum.Top:
                            m_Format.LineAlignment = StringAlignment.Near;
                            break;

                        case AlignVertEnum.Center:
                            m_Format.LineAlignment = StringAlignment.Center;
                            break;

                        case AlignVertEnum.Bottom:
                            m_Format.LineAlignment = StringAlignment.Far;
                            break;
                    }
                    break;

                // At 90 and 270 degrees the horizontal setting drives LineAlignment and the
                // vertical setting drives Alignment, because the text runs across the box. Near
                // and Far are swapped here.
                case RotationEnum.Rotate90:
                case RotationEnum.Rotate270:
                    switch (ha)
                    {
                        case AlignHorzEnum.Near:
                            m_Format.LineAlignment = StringAlignment.Far;
                            break;

                        case AlignHorzEnum.Far:
                            m_Format.LineAlignment = StringAlignment.Near;
                            break;

                        case AlignHorzEnum.Center:
                            m_Format.LineAlignment = StringAlignment.Center;
                            break;

                        // Rotated Justify maps to Far, matching the Near-to-Far swap for rotated
                        // text.
                        case AlignHorzEnum.Justify:
                            m_Format.LineAlignment = StringAlignment.Far;
                            break;

                        case AlignHorzEnum.General:
                            m_Format.LineAlignment = GetGeneralAlignment(s, str);
                            break;
                    }

                    switch(va)
                    {
                        case AlignVertEnum.Top:
                            m_Format.Alignment = StringAlignment.Near;
                            break;

                        case AlignVertEnum.Center:
                            m_Format.Alignment = StringAlignment.Center;
                            break;

                        case AlignVertEnum.Bottom:
                            m_Format.Alignment = StringAlignment.Far;
                            // Rotation values other than the four listed leave the alignments from
                            // the previous call in place.
                            break;
                    }		
                    break;
            }

            // Vertical text swaps the two alignments again.
            if (vertbit)
            {
                StringAlignment t = m_Format.Alignment;
                m_Format.Alignment = m_Format.LineAlignment;
                m_Format.LineAlignment = t;
            }

            // At 180 and 270 degrees both alignments are mirrored, because the drawing is turned
            // around. For 270 this mirroring comes on top of the swap made above.
            if (rot==RotationEnum.Rotate180 || rot==RotationEnum.Rotate270)
            {
                m_Format.Alignment = flipAlignment(m_Format.Alignment);
                m_Format.LineAlignment = flipAlignment(m_Format.LineAlignment);
            }

            // Tab stops are set at every 8 space-widths of the current font. This measures with g,
            // so a Graphics is needed even for a format query.
            SizeF sz = g.MeasureString(" ", f);
            m_Format.SetTabStops(0.0f, new float[]{8.0f * sz.Width});
        }

        internal StringAlignment _getGeneralAlignment(string s)
        {
            double dbl;
            // e.g., if AlighHorz is general and it's a number, then right align
            // note that this assumes, no thousands separator; no units, etc
            if (Double.TryParse(s, System.Globalization.NumberStyles.Any, 
                System.Globalization.CultureInfo.CurrentCulture,
                out dbl))
            {
                return StringAlignment.Far;
            }
            else
            {
                return StringAlignment.Near;
            }
        }

        /// <summary>
        /// A helper function for when AlignHorz is set to "General" and
        /// another point of override if your application works with numbers written
        /// as text. 
        /// </summary>
        /// <returns>A StringAlignment enum value.</returns>
        protected virtual StringAlignment GetGeneralAlignment(string s)
        {
            return _getGeneralAlignment(s);
        }

        /// <summary>
        /// The helper function for when AlignHorz is set to "General" and
        /// also handles the rotation. This allows you to override the
        /// string-only alignment function and have rotation go along with it.
        /// </summary>
        /// <returns>A StringAlignment enum value.</returns>
        protected virtual StringAlignment GetGeneralAlignment(Style s, string str)
        {
            StringAlignment haval = _getGeneralAlignment(str);

            RotationEnum rot = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
            // For 90 and 270 degrees the General result is mirrored here, before
            // UpdateStringFormat applies its own rotation handling.
            if (rot == RotationEnum.Rotate90 || rot == RotationEnum.Rotate270) 
            {
                haval = flipAlignment(haval);
            }
            return haval;
        }

        /// <summary>
        /// Static to create an inner rectangle given an outer one and a margin.
        /// </summary>
        /// <param name="r">The outer rectangle.</param>
        /// <param name="m">The margin.</param>
        /// <returns>The resulting inner rectangle.</returns>
        public  static Rectangle InnerRect(Rectangle r, Margins m)
        {
            // There is no clamping. Margins wider than r give a negative width or height, which
            // the drawing methods treat as nothing to draw.
            r.X += m.Left;
            r.Y += m.Top;
            r.Width -= m.Left + m.Right;
            r.Height -= m.Top + m.Bottom;
            return r;
        }	
        #endregion
    }
}
