/*
 * Holds the settings of the map's zoom control: its orientation, one style each for the buttons,
 * the track and the thumb, and internal size constants. The constructor links all three styles to
 * this tool through SetNotify. Each style setter rejects null, moves the link from the old style
 * to the new one, and calls NotifyChanges. Zoom levels reach listeners through OnZoomChanged,
 * which raises ZoomChanged with a ZoomEventArgs. CreateTracker supplies a ZoomToolTracker that
 * MapSubItem.Tracker caches, and ShouldSerialize and Reset extend the inherited chain with the
 * orientation and the three styles.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Map.Localization;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents the map zoom tool.
    /// </summary>
    public class MapZoomTool : MapSubItem
    {
        /// <summary>
        /// Not read inside this class. They are internal so other code in the assembly can use
        /// them.
        /// </summary>
        internal const float BestButtonWidth = 20f;
        internal const float MinButtonWidth = 12f;
        internal const float BestBarHeight = 100f;
        internal const float BarShift = 4f;
        internal const float ThumbWidth = 12f;

        /// <summary>
        /// Vertical unless changed. ShouldSerialize and Reset compare against and restore it.
        /// </summary>
        private const Orientation DefOrientation = Orientation.Vertical;

        /// <summary>
        /// Kept only to hand to ZoomToolTracker in CreateTracker.
        /// </summary>
        private readonly C1Map _parentMap;
        private Orientation _orientation = DefOrientation;

        /// <summary>
        /// Not readonly because the matching setters swap the instances. None of the three is ever
        /// null, since the constructor creates them and the setters reject null.
        /// </summary>
        private Style _buttonStyle = new Style();
        private Style _trackStyle = new Style();
        private Style _thumbStyle = new Style();

        internal MapZoomTool(C1Map map)
        {
            _parentMap = map;

            _buttonStyle.SetNotify(this);
            _trackStyle.SetNotify(this);
            _thumbStyle.SetNotify(this);
        }

        /// <summary>
        /// Gets or sets the orientation of the zoom tool.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapZoomTool.Orientation", "Gets or sets the orientation of the zoom tool.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefOrientation)]
        public Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                // Any Orientation value is stored. Only an unchanged value skips NotifyChanges.
                if (_orientation == value)
                {
                    return;
                }
                _orientation = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the style of the increase and decrease buttons.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapZoomTool.ButtonStyle", "Gets or sets the style of the increase and decrease buttons.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style ButtonStyle
        {
            get
            {
                return _buttonStyle;
            }
            set
            {
                // Refusing null keeps ShouldSerializeButtonStyle and ResetButtonStyle free of null
                // checks.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                if (_buttonStyle == value)
                {
                    return;
                }

                // The old style is detached before the new one is linked, so only the current
                // button style stays tied to this tool.
                if (_buttonStyle != null)
                {
                    _buttonStyle.SetNotify(null);
                }

                _buttonStyle = value;
                if (_buttonStyle != null)
                {
                    _buttonStyle.SetNotify(this);
                }

                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeButtonStyle()
        {
            return _buttonStyle.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetButtonStyle()
        {
            // Restores the existing instance in place, so its link to this tool stays, then
            // reports a change even if nothing differed.
            _buttonStyle.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the style of the track bar.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapZoomTool.TrackStyle", "Gets or sets the style of the track bar.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style TrackStyle
        {
            get
            {
                return _trackStyle;
            }
            set
            {
                if (value == null)
                {
                    // Same null, same-instance and relinking rules as ButtonStyle.
                    throw new ArgumentNullException();
                }

                if (_trackStyle == value)
                {
                    return;
                }

                if (_trackStyle != null)
                {
                    _trackStyle.SetNotify(null);
                }

                _trackStyle = value;
                if (_trackStyle != null)
                {
                    _trackStyle.SetNotify(this);
                }

                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeTrackStyle()
        {
            return _trackStyle.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetTrackStyle()
        {
            _trackStyle.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the style of the thumb button.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapZoomTool.ThumbStyle", "Gets or sets the style of the thumb button.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style ThumbStyle
        {
            get
            {
                return _thumbStyle;
            }
            set
            {
                if (value == null)
                {
                    // Same null, same-instance and relinking rules as ButtonStyle, applied to the
                    // thumb style.
                    throw new ArgumentNullException();
                }

                if (_thumbStyle == value)
                {
                    return;
                }

                if (_thumbStyle != null)
                {
                    _thumbStyle.SetNotify(null);
                }

                _thumbStyle = value;
                if (_thumbStyle != null)
                {
                    _thumbStyle.SetNotify(this);
                }

                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeThumbStyle()
        {
            return _thumbStyle.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetThumbStyle()
        {
            _thumbStyle.Reset();
            NotifyChanges();
        }

        internal event EventHandler<ZoomEventArgs> ZoomChanged;

        /// <summary>
        /// With no handler attached, nothing is allocated. Otherwise the value passes through
        /// unchanged: OnZoomChanged(3.5) gives handlers Zoom = 3.5.
        /// </summary>
        internal void OnZoomChanged(double zoom)
        {
            if (ZoomChanged != null)
            {
                ZoomChanged(this, new ZoomEventArgs(zoom));
            }
        }

        internal override MapItemTracker CreateTracker()
        {
            // Called through MapSubItem.Tracker, which caches the result. The tracker receives
            // both the map and this tool.
            return new ZoomToolTracker(this._parentMap, this);
        }

        internal override bool ShouldSerialize()
        {
            // Any true term makes the tool serializable. The style checks run only when the
            // inherited settings and the orientation are still at their defaults.
            return base.ShouldSerialize() || this._orientation != DefOrientation
                || ShouldSerializeButtonStyle() || ShouldSerializeTrackStyle() || ShouldSerializeThumbStyle();
        }

        internal override void Reset()
        {
            // Orientation is set by field without a notification, while each of the three style
            // resets calls NotifyChanges.
            base.Reset();
            this._orientation = DefOrientation;

            ResetButtonStyle();
            ResetTrackStyle();
            ResetThumbStyle();
        }
    }

    /// <summary>
    /// Zoom is set once in the constructor and is read-only outside this class.
    /// </summary>
    internal class ZoomEventArgs : EventArgs
    {
        public ZoomEventArgs(double zoom)
        {
            Zoom = zoom;
        }

        public double Zoom { get; private set; }
    }
}
