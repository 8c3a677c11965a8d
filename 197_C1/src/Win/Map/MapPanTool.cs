/*
 * Holds the settings of the map's pan control: a speed, a style for the pan panel, a style for its
 * marker, and the radii the control is laid out with. The constructor links both styles to this
 * tool through SetNotify, and the style setters move that link when a style object is replaced.
 * Pan offsets reach listeners through OnPan, which wraps them in PanEventArgs and raises the Pan
 * event. ShouldSerialize and Reset extend the chain inherited from MapSubItem and MapVisualItem
 * with this tool's own settings.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Map.Localization;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents the map pan tool.
    /// </summary>
    public class MapPanTool : MapSubItem
    {
        /// <summary>
        /// Preferred radius of the pan control in pixels; MinRadius is the smallest radius it may
        /// shrink to.
        /// </summary>
        internal const float BestRadius = 30f;
        internal const float MinRadius = 15;
        internal const float MarkerRadius = 5f;

        /// <summary>
        /// Default pan speed. ShouldSerialize and Reset compare against and restore this value, and
        /// the DefaultValue attribute on Speed uses it too.
        /// </summary>
        private const float DefSpeed = 1.5f;

        /// <summary>
        /// Set once in the constructor and only handed to the tracker in CreateTracker.
        /// </summary>
        private readonly C1Map _parentMap;
        private float _speed = DefSpeed;

        /// <summary>
        /// Not readonly because the PanStyle setter swaps the instance. It is never null, since the
        /// constructor creates it and the setter rejects null.
        /// </summary>
        private Style _panStyle = new Style();
        private Style _markerStyle = new Style();

        internal MapPanTool(C1Map map)
        {
            _parentMap = map;

            _panStyle.SetNotify(this);
            _markerStyle.SetNotify(this);
        }

        /// <summary>
        /// Gets or sets the moving speed of the pan action.
        /// </summary>
        [C1Category(C1Category.Behavior)]
        [C1Description("MapPanTool.Speed", "Gets or sets the moving speed of the pan action.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefSpeed)]
        public float Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                // Exact float comparison. Any other value, including zero or a negative number, is
                // stored with no range check.
                if (_speed == value)
                {
                    return;
                }
                _speed = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the pan panel.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapPanTool.PanStyle", "Gets or sets the style of the pan panel.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style PanStyle
        {
            get
            {
                return _panStyle;
            }
            set
            {
                // Rejecting null keeps ShouldSerializePanStyle and ResetPanStyle free of null
                // checks.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                if (_panStyle == value)
                {
                    return;
                }

                // The outgoing style is detached before the new one is linked, so only the current
                // style stays tied to this tool. NotifyChanges then reports the swap.
                if (_panStyle != null)
                {
                    _panStyle.SetNotify(null);
                }

                _panStyle = value;
                if (_panStyle != null)
                {
                    _panStyle.SetNotify(this);
                }

                NotifyChanges();
            }
        }

        /// <summary>
        /// The WinForms property system finds this method and ResetPanStyle by name. ResetPanStyle
        /// restores the existing Style in place rather than creating a new one, so the SetNotify
        /// link survives.
        /// </summary>
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializePanStyle()
        {
            return _panStyle.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetPanStyle()
        {
            _panStyle.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the style of the marker.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapPanTool.MarkerStyle", "Gets or sets the style of the marker.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style MarkerStyle
        {
            get
            {
                return _markerStyle;
            }
            set
            {
                // Same rules as PanStyle: null throws, the same instance is a no-op, and otherwise
                // the link moves from the old style to the new one.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                if (_markerStyle == value)
                {
                    return;
                }

                if (_markerStyle != null)
                {
                    _markerStyle.SetNotify(null);
                }

                _markerStyle = value;
                if (_markerStyle != null)
                {
                    _markerStyle.SetNotify(this);
                }

                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeMarkerStyle()
        {
            return _markerStyle.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetMarkerStyle()
        {
            _markerStyle.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Raised by OnPan. When no handler is attached, OnPan returns without creating event args.
        /// </summary>
        internal event EventHandler<PanEventArgs> Pan;

        internal void OnPan(float dx, float dy)
        {
            if (Pan != null)
            {
                // The offsets pass through unchanged: OnPan(3, -2) gives handlers X = 3 and Y =
                // -2.
                Pan(this, new PanEventArgs(dx, dy));
            }
        }

        internal override MapItemTracker CreateTracker()
        {
            // Called through MapSubItem.Tracker, which caches the result, so this runs once per
            // tool.
            return new PanToolTracker(this._parentMap, this);
        }

        internal override bool ShouldSerialize()
        {
            // True if any inherited setting is non-default, or Speed is not 1.5, or either style
            // has non-default content. Evaluation stops at the first true term.
            return base.ShouldSerialize() || this._speed != DefSpeed || ShouldSerializePanStyle() ||
                   ShouldSerializeMarkerStyle();
        }

        internal override void Reset()
        {
            // Inherited members are reset first. Speed is then written to the field directly,
            // while each style reset calls NotifyChanges.
            base.Reset();
            this._speed = DefSpeed;

            ResetPanStyle();
            ResetMarkerStyle();
        }
    }

    /// <summary>
    /// Carries one pan offset from OnPan to Pan handlers. Both values are set in the constructor
    /// and are read-only outside this class.
    /// </summary>
    internal class PanEventArgs : EventArgs
    {
        public PanEventArgs(float dx, float dy)
        {
            X = dx;
            Y = dy;
        }

        public float X { get; private set; }

        public float Y { get; private set; }
    }
}
