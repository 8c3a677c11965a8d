using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
    internal class TreeMapItem
    {
        /// <summary>
        /// Constructor for a TreeMapItem
        /// </summary>
        /// <param name="treemap">The tree map that owns the item.</param>
        /// <param name="titleSize">The size of the title area.</param>
        public TreeMapItem(ITreeMap treemap,double titleSize=20)
        {
            Treemap = treemap;       
            
            _titleSize = titleSize;
            // Both strokes start as the packed ARGB value 0xFFFF0000, an opaque red, until the
            // owner sets real brushes.
            TitleStroke = Stroke = 0xFFFF0000u;          
            // Max starts at the lowest and Min at the highest double, so the first child value
            // compared replaces both.
            Max = double.MinValue;
            Min = double.MaxValue;
            Items = new List<TreeMapItem>();
        }

        /// <summary>
        /// Draw item
        /// </summary>
        public void Draw(IRenderEngine engine)
        {
            _Rect rect = this.Rect;
            double l = rect.Left;
            double t = rect.Top;
            double w = rect.Width;
            double h = rect.Height;
            // Rect removes a margin, so small items can end up with zero size and are skipped
            // without calling the node events.
            if (w <= 0 || h <= 0)
                return;
            // Thickness 0 means the stroke colour set below does not show in the drawn rect.
            engine.SetStrokeThickness(0);
            if (this.IsTitle)
            {
                engine.SetFill(TitleFill);
                engine.SetStroke(TitleStroke);
            }
            else
            {
                engine.SetFill(Fill);
                engine.SetStroke(Stroke);
            }
            // The rendering callback runs after the brushes are set and before the rect, so it can
            // change them; the rendered callback runs after the rect is drawn.
            Treemap.OnNodeRendering(engine,Item,l,t,w,h,Depth,IsTitle);
            engine.DrawRect(l, t, w, h);
            Treemap.OnNodeRendered(engine, Item, l, t, w, h,Depth, IsTitle);
        }

        public _Rect ItemsRect
        {
            get
            {             
                _Rect rect =this.Rect;
                _Rect r = this._rect;
                // Top-level items (Depth 1) keep a 2-unit margin on every side, deeper items 0.5.
                double offset = Depth == 1 ? 2 : .5;
                if (this.IsTitle)
                {
                    if (this.Type == TreeMapType.Horizontal)
                    {
                        // For a horizontal title the children sit to the right of the title strip,
                        // one unit past it. For example, a 200-wide rect at depth 1 with a 20
                        // title gives a strip 20 wide and 156 left for children.
                        return new _Rect(rect.Left + rect.Width + 1, rect.Top , r.Width - rect.Width-offset*2, rect.Height + 1);
                    }
                    else
                    {
                        return new _Rect(rect.Left, rect.Top + rect.Height + 1,rect.Width+1, r.Height - rect.Height - offset * 2);
                    }
                    
                }
                // Items that are not titles have no child area and get an empty rect.
                return new _Rect(0, 0, 0, 0);
            }
        }

        public _Rect Rect
        {
            get
            {                          
                    _Rect rect = this._rect;
                    double offset = Depth == 1 ? 2 : .5;
                    double w = rect.Width;
                    double h = rect.Height;
                    double l = rect.Left;
                    double t = rect.Top;
                    if (this.IsTitle)
                    {
                        if (this.Type == TreeMapType.Horizontal)
                        {
                            // The title strip is capped at _titleSize but never narrower than it,
                            // even when the rect is smaller, so it can overhang a narrow item.
                            w = rect.Width > _titleSize ? _titleSize : w;
                            w = Math.Max(_titleSize, w - 2 * offset);
                            h = h > offset * 2 ? h - offset * 2 : 0;
                        }
                        else
                        {
                            h = rect.Height > _titleSize ? _titleSize : h;
                            h = Math.Max(_titleSize, h - 2 * offset);
                            w = w > offset * 2 ? w - offset * 2 : 0;
                        }
                        l = l + offset;
                        t = t + offset;
                    }
                    else
                    {
                        // A side no larger than the two margins becomes 0 rather than negative,
                        // which makes Draw skip the item.
                        w = w > (offset * 2) ? w - offset * 2 : 0;
                        h = h > (offset * 2) ? h - offset * 2 : 0;
                    }
                    
                    return new _Rect(l, t, w, h);

                
            }
            set
            {
                // Rect reads back with margins removed, so the value read is not the value that
                // was set.
                if (value != this._rect)
                {
                    _rect = value;
                }
            }
        }

        double _titleSize=24;
        bool _isTitle;
        _Rect _rect;
        /// <summary>
        /// Label for a TreeMapItem
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Value for a TreeMapItem
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Parent object associate with the item
        /// </summary>
        public TreeMapItem Parent { get; set; }

        /// <summary>
        /// The child items of this item
        /// </summary>
        public List<TreeMapItem> Items { get; private set; }

        /// <summary>
        /// Minimum value within all the child items
        /// </summary>
        /// <value>The min.</value>
        public double Min { get; set; }

        /// <summary>
        /// Maximum value within all the child items
        /// </summary>
        /// <value>The max.</value>
        public double Max { get; set; }


        /// <summary>
        /// Gets or sets the fill used when the item is a title
        /// </summary>
        public object TitleFill { get; set; }

        public object TitleStroke { get; set; }

        public object Fill { get; set; }

        public object Stroke { get; set; }

        public TreeMapType Type { get; set; }
              
        
        /// <summary>
        /// Layout Engine of the TreeMap
        /// </summary>
        public ITreeMap Treemap { get; private set; }
        
       

        /// <summary>
        /// Whether or not this item is represents a title (group label)
        /// </summary>
        public bool IsTitle
        {
            get {
               
                return _isTitle; 
            }
            set
            {
                if (value != this._isTitle)
                {
                    _isTitle = value;
                }
            }
        }

        public int Depth { get; set; }

        public object Item { get; set; }


    }
}
