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
        /// Represents the Cartesian coordinates.
        /// </summary>
        public class CartesianCoordinateSystem : ICoordinateSystem, IMapProjection
        {
            private DPIAwareRect _limitBounds = DPIAwareRect.Empty;
            private DPIAwareRect _actualLimitBounds = DPIAwareRect.Empty;
            private static readonly DPIAwareRect FallbackLimitBounds = new DPIAwareRect(-180, -90, 360, 180);
            #region ** options
            private IMapUnit _unit = MapUnit.Meter;
            #endregion ** options
            /// <summary>
            /// Occurs when the value of the coordinate system changed.
            /// </summary>
            public event EventHandler<EventArgs> ValueChanged;

            /// <summary>
            /// Gets or sets the limit bounds that this coordinate system supports.
            /// </summary>
            [C1Category("Misc")]
            [C1Description("CartesianCoordinateSystem.LimitBounds", "Gets or sets the limit bounds that this coordinate system supports.")]
            public DPIAwareRect LimitBounds
            {
                get { return _limitBounds; }
                set
                {
                    _limitBounds = value;
                }
            }

            [Obfuscation(Exclude = true)]
            private bool ShouldSerializeLimitBounds()
            {
                return !_limitBounds.IsEmpty;
            }

            [Obfuscation(Exclude = true)]
            private void ResetLimitBounds()
            {
                _limitBounds = DPIAwareRect.Empty;
            }

            internal DPIAwareRect ActualLimitBounds
            {
                get
                {
                    if (!_actualLimitBounds.IsEmpty)
                    {
                        return _actualLimitBounds;
                    }
                    if (!_limitBounds.IsEmpty)
                    {
                        return _limitBounds;
                    }
                    return FallbackLimitBounds;
                }
                set { _actualLimitBounds = value; }
            }

            /// <summary>
            /// Gets or sets the unit used by this coordinate system.
            /// </summary>
            [C1Category("Misc")]
            [C1Description("CartesianCoordinateSystem.Unit", "Gets or sets the unit used by this coordinate system.")]
            [TypeConverter(typeof(C1.Win.Map.Design.MapUnitConverter))]
            public IMapUnit Unit
            {
                get { return _unit; }
                set
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException();
                    }
                    _unit = value;
                    OnValueChanged();
                }
            }

            [Obfuscation(Exclude = true)]
            private bool ShouldSerializeUnit()
            {
                return _unit != MapUnit.Meter;
            }

            [Obfuscation(Exclude = true)]
            private void ResetUnit()
            {
                _unit = MapUnit.Meter;
            }

            #region ICoordinateSystem
            public double Distance(DPIAwarePoint longLat1, DPIAwarePoint longLat2)
            {
                var deltaX = longLat1.X - longLat2.X;
                var deltaY = longLat1.Y - longLat2.Y;
                var unitDistance = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                return unitDistance * _unit.MetersPerUnit;
            }
            #endregion ICoordinateSystem

            #region IMapProjection
            public bool IsParallelCurved()
            {
                return false;
            }

            public bool IsMeridianCurved()
            {
                return false;
            }

            public DPIAwarePoint Project(DPIAwarePoint longLat)
            {
                var boundsOffset = this.ActualLimitBounds;
                return new DPIAwarePoint(
                    (longLat.X - boundsOffset.X) / boundsOffset.Width,
                    (longLat.Y - boundsOffset.Y) / boundsOffset.Height);
            }

            public DPIAwarePoint Unproject(DPIAwarePoint point)
            {
                var boundsOffset = this.ActualLimitBounds;
                var multiplier = new DPIAwarePoint(boundsOffset.X + boundsOffset.Width * point.X,
                    boundsOffset.Y + boundsOffset.Height * point.Y);
                return multiplier;
            }
            #endregion IMapProjection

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
