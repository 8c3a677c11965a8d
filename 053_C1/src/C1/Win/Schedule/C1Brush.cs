/*
 * Turns the shared schedule brush description (style, fore color and back color) into a GDI+ Brush
 * for Windows Forms drawing, and back again. BrushInternal creates the GDI+ brush lazily from
 * Style, ForeColor and BackColor and caches it. OnPropertyChanged disposes and clears that cache
 * so the next read rebuilds it. Assigning a Brush runs the reverse mapping through
 * SetStyleFromBrush and keeps the given object as the cache. Serialization stores only the style
 * and the colors that style uses.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;
using C1.Schedule;

namespace C1.Win.Schedule
{
    /// <summary>
    /// Contains definition of a brush.
    /// </summary>
    [Serializable]
    public class C1Brush : C1.Schedule.C1Brush, ISerializable
    {
        #region fields

        /// <summary>
        /// Cached GDI+ brush owned by this instance, or the shared Brushes.Transparent for style
        /// None. A null value means it must be rebuilt on the next read.
        /// </summary>
        private Brush _brush;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Brush"/> class.
        /// </summary>
        public C1Brush()
            : base()
        {
        }

        #endregion constructors

        #region protected override methods

        /// <summary>
        /// Releases the cached brush when a property changes.
        /// </summary>
        protected override void OnPropertyChanged()
        {
            var brush = _brush;
            // The shared transparent brush from the Brushes class is excluded because system
            // brushes may not be disposed. Every other cached brush, including one assigned from
            // outside, is disposed here.
            if (brush != null && brush != Brushes.Transparent)
            {
                brush.Dispose();
            }
            _brush = null;
        }

        #endregion protected override methods

        #region properties

        /// <summary>
        /// Gets the Brush associated with the current <see cref="C1Brush"/> and properties.
        /// </summary>
        public Brush Brush
        {
            // Reading the property creates the cached brush if needed. The returned object stays
            // usable only until the next property change disposes it.
            get { return BrushInternal; }
        }

        internal Brush BrushInternal
        {
            get
            {
                if (_brush == null)
                {
                    // This mapping must mirror the reverse switch in SetStyleFromBrush so a brush
                    // round-trips. For example, DottedGrid draws as HatchStyle.Wave and is read
                    // back as DottedGrid.
                    switch (Style)
                    {
                        case C1BrushStyleEnum.None:
                            _brush = Brushes.Transparent;
                            break;
                        case C1BrushStyleEnum.BackwardDiagonal:
                            _brush = new HatchBrush(HatchStyle.BackwardDiagonal, ForeColor, BackColor);
                            break;
                        case C1BrushStyleEnum.Cross:
                            _brush = new HatchBrush(HatchStyle.Cross, ForeColor, BackColor);
                            break;
                        case C1BrushStyleEnum.DiagonalCross:
                            _brush = new HatchBrush(HatchStyle.DiagonalCross, ForeColor, BackColor);
                            break;
                        case C1BrushStyleEnum.ForwardDiagonal:
                            _brush = new HatchBrush(HatchStyle.ForwardDiagonal, ForeColor, BackColor);
                            break;
                        case C1BrushStyleEnum.Horizontal:
                            _brush = new HatchBrush(HatchStyle.Horizontal, ForeColor, BackColor);
                            break;
                        case C1BrushStyleEnum.Vertical:
                            _brush = new HatchBrush(HatchStyle.Vertical, ForeColor, BackColor);
                            break;
                        case C1BrushStyleEnum.DottedGrid:
                            _brush = new HatchBrush(HatchStyle.Wave, ForeColor, BackColor);
                            break;
                        case C1BrushStyleEnum.DottedDiamond:
                            _brush = new HatchBrush(HatchStyle.ZigZag, ForeColor, BackColor);
                            break;
                        case C1BrushStyleEnum.Percent10:
                            _brush = new HatchBrush(HatchStyle.Percent20, ForeColor, BackColor);
                            break;
                        default:
                            // Solid and any unlisted style use only BackColor; ForeColor is
                            // ignored.
                            _brush = new SolidBrush(BackColor);
                            break;
                    }
                }
                return _brush;
            }
            set
            {
                // Takes ownership of the assigned brush: it becomes the cache and is disposed on
                // the next property change, unless it is Brushes.Transparent.
                InitFromBrush(value);
            }
        }

        #endregion properties

        #region private methods

        private void InitFromBrush(Brush brush)
        {
            // Releases the previous cache before the style is rewritten.
            OnPropertyChanged();

            SetStyleFromBrush(brush);
            // Stored last, so if the style and color setters raise OnPropertyChanged, the incoming
            // brush is not disposed.
            _brush = brush;
        }

        /// <summary>
        /// Resets to Solid with both colors at zero ARGB, then refines the result.
        /// Brushes.Transparent becomes None, a SolidBrush sets only BackColor, and a HatchBrush
        /// copies both colors and maps its hatch style. Any other brush type keeps the Solid reset;
        /// for example, a gradient brush reads back as a solid brush with zero colors.
        /// </summary>
        private void SetStyleFromBrush(Brush brush)
        {
            Style = C1BrushStyleEnum.Solid;
            ForeColor = Color.FromArgb(0);
            BackColor = Color.FromArgb(0);
            if (brush.Equals(Brushes.Transparent))
            {
                Style = C1BrushStyleEnum.None;
                return;
            }
            if (brush is SolidBrush)
            {
                BackColor = ((SolidBrush)brush).Color;
                return;
            }
            if (brush is HatchBrush)
            {
                ForeColor = ((HatchBrush)brush).ForegroundColor;
                BackColor = ((HatchBrush)brush).BackgroundColor;
                switch (((HatchBrush)brush).HatchStyle)
                {
                    case HatchStyle.BackwardDiagonal:
                        Style = C1BrushStyleEnum.BackwardDiagonal;
                        return;
                    case HatchStyle.Cross:
                        Style = C1BrushStyleEnum.Cross;
                        return;
                    case HatchStyle.DiagonalCross:
                        Style = C1BrushStyleEnum.DiagonalCross;
                        return;
                    case HatchStyle.ForwardDiagonal:
                        Style = C1BrushStyleEnum.ForwardDiagonal;
                        return;
                    case HatchStyle.Horizontal:
                        Style = C1BrushStyleEnum.Horizontal;
                        return;
                    case HatchStyle.Vertical:
                        Style = C1BrushStyleEnum.Vertical;
                        return;
                    case HatchStyle.Wave:
                        Style = C1BrushStyleEnum.DottedGrid;
                        return;
                    case HatchStyle.ZigZag:
                        Style = C1BrushStyleEnum.DottedDiamond;
                        return;
                    case HatchStyle.Percent20:
                        Style = C1BrushStyleEnum.Percent10;
                        return;
                    default:
                        break;
                }
                // Unmapped hatch styles keep their colors but become ForwardDiagonal. Once the
                // cache is rebuilt, a HatchStyle.Weave brush therefore draws as a forward diagonal
                // hatch.
                Style = C1BrushStyleEnum.ForwardDiagonal;
            }
        }

        #endregion private methods

        #region public override methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">Object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise - false.</returns>
        public override bool Equals(object obj)
        {
            // Compares the underlying GDI+ brushes, building them if needed. When the argument is
            // not a C1Brush, it is compared with this instance's brush directly.
            C1Brush other = obj as C1Brush;
            return other != null ? Brush.Equals(other.Brush) : Brush.Equals(obj);
        }

        /// <summary>
        /// Returns a hash code for the current instance.
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>. </returns>
        public override int GetHashCode()
        {
            // Hashes the same underlying brush that Equals compares, so equal instances hash
            // alike.
            return Brush.GetHashCode();
        }
        #endregion public override methods

        #region ISerializable interface implementation

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes only what the style needs: None stores the style alone, Solid adds backColor,
            // and hatch styles also add foreColor.
            info.AddValue("style", Style, typeof(C1BrushStyleEnum));
            if (Style != C1BrushStyleEnum.None)
            {
                info.AddValue("backColor", GetARGBstring(BackColor));
                if (Style != C1BrushStyleEnum.Solid)
                {
                    info.AddValue("foreColor", GetARGBstring(ForeColor));
                }
            }
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        protected C1Brush(SerializationInfo info, StreamingContext context)
        {
            // Reads back the same conditional set of values that GetObjectData writes. Colors that
            // were not stored keep the values set during base construction.
            Style = (C1BrushStyleEnum)info.GetValue("style", typeof(C1BrushStyleEnum));
            if (Style != C1BrushStyleEnum.None)
            {
                string color = info.GetString("backColor");
                BackColor = ParseARGBString(color);
                if (Style != C1BrushStyleEnum.Solid)
                {
                    color = info.GetString("foreColor");
                    ForeColor = ParseARGBString(color);
                }
            }
            // Clears any cache so the brush is built from the restored values on first use.
            OnPropertyChanged();
        }

        #endregion ISerializable interface implementation
    }
}
