/*
 * Represents one stop of a gradient, with a position and a factor clamped to 0..1, a color and a
 * free tag. Color and Factor changes notify the owning GradientPointCollection, which passes them
 * on to its control. A Position change re-sorts the owner instead, and its Sort sends the notice
 * after reordering.
 */
namespace GardeRel.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class GradientPoint
    {
        /// <summary>
        /// Set only by the collection when the point is added, replaced or removed; while it is
        /// null, changes notify nobody.
        /// </summary>
        private GradientPointCollection _owner = null;
        private float _position;
        private float _factor;
        private Color _color;
        private Object _tag = null;

        protected virtual void NotifyOwner()
        {
            if (_owner != null)
                _owner.NotifyOwner();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientPointCollection Owner
        {
            get
            {
                return _owner;
            }
            internal set
            {
                _owner = value;
            }
        }

        public float Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Out-of-range values are clamped, not rejected, so 1.3 becomes 1 and -0.2 becomes
                // 0, and an unchanged result neither sorts nor notifies.
                value = Math.Min(1, Math.Max(0, value));
                if (_position == value)
                    return;
                _position = value;
                if (_owner != null)
                    _owner.Sort();
            }
        }

        public float Factor
        {
            get
            {
                return _factor;
            }
            set
            {
                value = Math.Min(1, Math.Max(0, value));
                if (_factor == value)
                    return;
                _factor = value;
                NotifyOwner();

            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (_color == value)
                    return;
                _color = value;
                NotifyOwner();
            }
        }

        public Object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                // Tag changes send no notice.
                _tag = value;
            }
        }
    }
}
