using C1.Win.Map.Localization;
using System;
using System.ComponentModel;
using System.Reflection;
#if !WPF
using DPIAwarePoint = C1.Win.Interop.Point;
using DPIAwareRect = C1.Win.Interop.Rect;
namespace C1
#else
using DPIAwarePoint = BELVIVAN.Interop.Point;
using DPIAwareRect = BELVIVAN.Interop.Rect;
namespace BELVIVAN
#endif
{
    namespace FlexMap
    {
        /// <summary>
        /// Represents the geographic coordinates system.
        /// </summary>
        public class GeographicCoordinateSystem : ICoordinateSystem, IMapProjection
        {
            private static readonly DPIAwareRect _limitBounds = DPIAwareRect.FromLTRB(-180d, -90d, 180d, 90d);
            private IMapProjection _projection = new MercatorProjection();

            /// <summary>
            /// Occurs when the value of the coordinate system changed.
            /// </summary>
            public event EventHandler<EventArgs> ValueChanged;

            /// <summary>
            /// Gets or sets the projection used for this coordinate system.
            /// </summary>
            [C1Category("Misc")]
            [C1Description("GeographicCoordinateSystem.Projection", "Gets or sets the projection used for this coordinate system.")]
            [NotifyParentProperty(true)]
            [TypeConverter(typeof(C1.Win.Map.Design.ProjectionConverter))]
            public IMapProjection Projection
            {
                get { return _projection; }
                set
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException();
                    }
                    _projection = value;
                    OnValueChanged();
                }
            }

            [Obfuscation(Exclude = true)]
            private bool ShouldSerializeProjection()
            {
                return !(_projection is MercatorProjection);
            }

            [Obfuscation(Exclude = true)]
            private void ResetProjection()
            {
                _projection = new MercatorProjection();
            }

            /// <summary>
            /// Gets the limit bounds that this coordinate system supports.
            /// </summary>
            [C1Category("Misc")]
            [C1Description("GeographicCoordinateSystem.LimitBounds", "Gets the limit bounds that this coordinate system supports.")]
            [Browsable(false)]
            public DPIAwareRect LimitBounds
            {
                get { return _limitBounds; }
            }

            #region IMapProjection
            /// <summary>
            /// Determines whether the parallel line is curved.
            /// </summary>
            /// <returns><see langword="True"/> if the parallel is curved; otherwise, <see langword="false"/>.</returns>
            public bool IsParallelCurved()
            {
                return _projection.IsParallelCurved();
            }

            /// <summary>
            /// Determines whether the meridian line is curved.
            /// </summary>
            /// <returns><see langword="True"/> if the meridian is curved; otherwise, <see langword="false"/>.</returns>
            public bool IsMeridianCurved()
            {
                return _projection.IsMeridianCurved();
            }

            /// <summary>
            /// Transforms the geographic coordinates to Cartesian coordinates.
            /// </summary>
            /// <param name="longLat">The geographic coordinates.</param>
            /// <returns>The Cartesian coordinates.</returns>
            public DPIAwarePoint Project(DPIAwarePoint longLat)
            {
                return _projection.Project(longLat);
            }

            /// <summary>
            /// Transforms the Cartesian coordinates to geographic coordinates.
            /// </summary>
            /// <param name="point">The Cartesian coordinates.</param>
            /// <returns>The geographic coordinates.</returns>
            public DPIAwarePoint Unproject(DPIAwarePoint point)
            {
                return _projection.Unproject(point);
            }
            #endregion IMapProjection

            internal bool IsDefault
            {
                get
                {
                    return !this.ShouldSerializeProjection();
                }
            }

            #region ICoordinateSystem
            public double Distance(DPIAwarePoint longLat1, DPIAwarePoint longLat2)
            {
                var latDistanceRadians = (longLat2.Y - longLat1.Y) * 0.017453292519943295;
                var lonDistanceRadians = (longLat2.X - longLat1.X) * 0.017453292519943295;
                var a = Math.Sin(latDistanceRadians * 0.5) * Math.Sin(latDistanceRadians * 0.5) +
                    Math.Cos(longLat1.Y * 0.017453292519943295) *
                    Math.Cos(longLat2.Y * 0.017453292519943295) *
                    Math.Sin(lonDistanceRadians * 0.5) * Math.Sin(lonDistanceRadians * 0.5);
                var c = 2d * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1d - a));
                return 6378137d * c;
            }
            #endregion ICoordinateSystem

            private void OnValueChanged()
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
