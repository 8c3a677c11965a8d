using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data for the <see cref="TouchToolkit.ManipulationInertiaStarting"/> event.
    /// </summary>
    public class ManipulationInertiaStartingEventArgs : TouchRoutedEventArgs
    {
        /// <summary>
        /// Total change since the manipulation started, as opposed to the per-event change held in
        /// _deltaTranslation.
        /// </summary>
        ManipulationDelta _deltaCumulative;
        ManipulationDelta _deltaTranslation;
        PointerDeviceType _device;
        ManipulationVelocities _velocities;
        InertiaExpansionBehavior _expansion;
        InertiaRotationBehavior _rotation;
        InertiaTranslationBehavior _translation;

        /// <summary>
        /// The three behavior objects are stored as given, so any change a handler makes to them is
        /// seen by whoever keeps the same instances.
        /// </summary>
        internal ManipulationInertiaStartingEventArgs(
            ManipulationDelta cumulative,
            ManipulationDelta delta,
            PointerDeviceType device,
            ManipulationVelocities velocities,
            InertiaExpansionBehavior expansion,
            InertiaRotationBehavior rotation,
            InertiaTranslationBehavior translation)
            : base()
        {
            _deltaCumulative = cumulative;
            _deltaTranslation = delta;
            _device = device;
            _velocities = velocities;
            _expansion = expansion;
            _rotation = rotation;
            _translation = translation;
        }

        /// <summary>
        ///  Cumulative difference between the manipulation and its starting point.
        /// </summary>
        public ManipulationDelta Cumulative
        {
            get
            {
                return _deltaCumulative;
            }
        }

        /// <summary>
        ///  The incremental difference between this and the last <see cref="ManipulationDelta"/> event.
        /// </summary>
        public ManipulationDelta Delta
        {
            get
            {
                return _deltaTranslation;
            }
        }

        /// <summary>
        ///  Identifies the type of device initiating the manipulation.
        /// </summary>
        public PointerDeviceType PointerDeviceType
        {
            get
            {
                return _device;
            }
        }

        /// <summary>
        /// Velocities of the manipulation.
        /// </summary>
        public ManipulationVelocities Velocities
        {
            get
            {
                return _velocities;
            }
        }

        /// <summary>
        ///  Inertia behavior for expansion.
        /// </summary>
        public InertiaExpansionBehavior ExpansionBehavior
        {
            get
            {
                return _expansion;
            }
            // Handlers edit the Desired* values on the behavior object itself; only internal code
            // may replace the whole object.
            internal set { _expansion = value; }
        }

        /// <summary>
        ///  Inertia behavior for rotation.
        /// </summary>
        public InertiaRotationBehavior RotationBehavior
        {
            get
            {
                return _rotation;
            }
            internal set { _rotation = value; }
        }

        /// <summary>
        ///  Inertia behavior for translation.
        /// </summary>
        public InertiaTranslationBehavior TranslationBehavior
        {
            get
            {
                return _translation;
            }
            internal set { _translation = value; }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="TouchToolKit.ManipulationStarted"/> event.
    /// </summary>
    public class ManipulationStartedEventArgs : TouchRoutedEventArgs
    {
        ManipulationDelta _deltaCumulative;
        int _pointerCount;
        Point _targetPos;
        PointerDeviceType _device;
        /// <summary>
        /// Stays false until a handler calls Complete, so by default the manipulation goes on.
        /// </summary>
        bool _isComplete = false;

        internal ManipulationStartedEventArgs(
            int pointerCount,
            ManipulationDelta cumulative,
            Point pt,
            PointerDeviceType device)
            : base()
        {
            _pointerCount = pointerCount;
            _deltaCumulative = cumulative;
            _targetPos = pt;
            _device = device;
        }

        /// <summary>
        ///  Cumulative changes caused by the manipulation.
        /// </summary>
        public ManipulationDelta Cumulative
        {
            get
            {
                return _deltaCumulative;
            }
        }

        /// <summary>
        ///  The initial position of the manipulation.
        /// </summary>
        /// <value>A <see cref="Point" /> that contains the x-coordinate and y-coordinate of the
        /// initial position.</value>
        public Point Position
        {
            get
            {
                return _targetPos;
            }
        }

        /// <summary>
        ///  Identifies the type of device initiating the manipulation.
        /// </summary>
        public PointerDeviceType PointerDeviceType
        {
            get
            {
                return _device;
            }
        }

        /// <summary>
        ///  Number of contacts initiating the manipulation.
        /// </summary>
        public int PointerCount
        {
            get
            {
                return _pointerCount;
            }
        }

        /// <summary>
        /// The dispatcher reads this after raising the event to decide whether to keep processing
        /// the manipulation.
        /// </summary>
        internal bool IsComplete
        {
            get
            {
                return _isComplete;
            }
            set
            {
                _isComplete = value;
            }
        }

        /// <summary>
        /// Prevents that the manipulation will be processed.
        /// </summary>
        public void Complete()
        {
            // Only sets the flag; nothing is stopped until the dispatcher checks IsComplete.
            this.IsComplete = true;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="TouchToolKit.ManipulationStarting"/> event.
    /// </summary>
    public class ManipulationStartingEventArgs : TouchRoutedEventArgs
    {
        internal ManipulationStartingEventArgs(
            ManipulationModes modes,
            ManipulationPivot pivot,
            Point pt,
            PointerDeviceType device)
            : base()
        {
            // Mode and Pivot have public setters so a Starting handler can narrow the allowed
            // manipulations or move the pivot before the manipulation begins.
            this.Mode = modes;
            this.Pivot = pivot;
            this.Position = pt;
            this.PointerDeviceType = device;
        }

        /// <summary>
        /// Supported manipulations.
        /// </summary>
        public ManipulationModes Mode { get; set; }

        /// <summary>
        /// Pivot point for rotations
        /// </summary>
        public ManipulationPivot Pivot { get; set; }

        /// <summary>
        /// The initial position of the manipulation.
        /// </summary>
        public Point Position { get; private set; }

        /// <summary>
        /// PenDeviceType of the pointer on touch or pen device
        /// </summary>
        public PointerDeviceType PointerDeviceType { get; private set; }
    }

    /// <summary>
    /// Inertia behavior of expansions.
    /// </summary>
    public sealed class InertiaExpansionBehavior
    {
        /// <summary>
        /// NaN means "not set by a handler"; IsDefault and DecelerationInternal both rely on NaN as
        /// that marker.
        /// </summary>
        float _desiredDeceleration = float.NaN;
        float _desiredExpansion = float.NaN;

        double _initExpansion;
        double _decelerationInternal;

        /// <summary>
        /// initialExpansion is the expansion velocity at release, used to turn a desired total
        /// expansion into a deceleration.
        /// </summary>
        internal InertiaExpansionBehavior(double initialExpansion)
            : base()
        {
            _initExpansion = initialExpansion;
        }
        /// <summary>
        /// Precedence: DesiredExpansion wins when set and non-zero, then DesiredDeceleration, then
        /// the value set internally.
        /// </summary>
        internal double DecelerationInternal
        {
            get
            {
                // Zero is skipped because it would divide by zero below.
                if (!float.IsNaN(DesiredExpansion) && DesiredExpansion != 0.0f)
                {
                    // Constant deceleration that stops after distance d from speed v0 is v0²/(2d);
                    // e.g. v0 = 4, d = 8 gives 0.5*16/8 = 1.
                    return 0.5 * _initExpansion * _initExpansion / DesiredExpansion;
                }
                else if (!float.IsNaN(DesiredDeceleration))
                {
                    return DesiredDeceleration;
                }
                else
                    return _decelerationInternal;
            }
            set
            {
                this._decelerationInternal = value;
            }
        }

        /// <summary>
        ///  The linear deceleration ratio for expansion.
        /// </summary>
        public float DesiredDeceleration
        {
            get
            {
                return _desiredDeceleration;
            }
            set
            {
                _desiredDeceleration = value;
            }
        }

        /// <summary>
        ///  Expected expansion after manipulation inertia is completed.
        /// </summary>
        public float DesiredExpansion
        {
            get
            {
                return _desiredExpansion;
            }

            set
            {
                _desiredExpansion = value;
            }
        }

        /// <summary>
        /// _decelerationInternal is not copied, so a clone starts with 0 there until it is set
        /// again.
        /// </summary>
        internal InertiaExpansionBehavior Clone()
        {
            return new InertiaExpansionBehavior(this._initExpansion)
            {
                DesiredDeceleration = this.DesiredDeceleration,
                DesiredExpansion = this.DesiredExpansion
            };
        }
        /// <summary>
        /// True only when a handler has set neither desired value.
        /// </summary>
        internal bool IsDefault { get { return float.IsNaN(this.DesiredDeceleration) && float.IsNaN(this.DesiredExpansion); } }
    }

    /// <summary>
    /// Inertia behavior of rotations
    /// </summary>
    public sealed class InertiaRotationBehavior
    {
        float _desiredDeceleration = float.NaN;
        float _desiredRotation = float.NaN;

        double _initRotation;
        double _decelerationInternal;

        internal InertiaRotationBehavior(double initialRotation)
            : base()
        {
            _initRotation = initialRotation;
        }
        /// <summary>
        /// Same precedence as in InertiaExpansionBehavior: DesiredRotation, then
        /// DesiredDeceleration, then the internal value.
        /// </summary>
        internal double DecelerationInternal
        {
            get
            {
                if (!float.IsNaN(DesiredRotation) && DesiredRotation != 0.0f)
                {
                    // v0²/(2d) again; initial rate 2 with a desired rotation of 1 gives 0.5*4/1 =
                    // 2.
                    return 0.5 * _initRotation * _initRotation / DesiredRotation;
                }
                else if (!float.IsNaN(DesiredDeceleration))
                {
                    return DesiredDeceleration;
                }
                else
                    return _decelerationInternal;
            }
            set
            {
                this._decelerationInternal = value;
            }
        }
        /// <summary>
        ///  The linear deceleration ratio for the rotation rate.
        /// </summary>
        public float DesiredDeceleration
        {
            get
            {
                return _desiredDeceleration;
            }
            set
            {
                _desiredDeceleration = value;
            }
        }

        /// <summary>
        ///  Expected rotation after manipulation inertia has completed.
        /// </summary>
        public float DesiredRotation
        {
            get
            {
                return _desiredRotation;
            }
            set
            {
                _desiredRotation = value;
            }
        }

        /// <summary>
        /// The internal deceleration is not carried over to the copy.
        /// </summary>
        internal InertiaRotationBehavior Clone()
        {
            return new InertiaRotationBehavior(this._initRotation)
            {
                DesiredDeceleration = this.DesiredDeceleration,
                DesiredRotation = this.DesiredRotation
            };
        }
        internal bool IsDefault { get { return float.IsNaN(this.DesiredDeceleration) && float.IsNaN(this.DesiredRotation); } }
    }

    /// <summary>
    /// Inertia behavior of translations (screen coordinates)
    /// </summary>
    /// <remarks>コンポーネント内で利用するだけなので，一番単純な実装を行った．</remarks>
    public sealed class InertiaTranslationBehavior
    {
        /// <summary>
        /// Kept as double while the public properties are float; the float casts keep NaN, so
        /// IsDefault still works.
        /// </summary>
        double _desiredDeceleration = double.NaN;
        double _desiredDisplacement = double.NaN;

        double _initVelx;
        double _initVely;
        /// <summary>
        /// Speed magnitude at release, used to split one scalar deceleration across the two axes.
        /// </summary>
        double _initVelmag;

        /// <summary>
        /// NaN here, unlike the 0 used by the expansion and rotation classes, so an unset internal
        /// value falls through to zero X/Y deceleration.
        /// </summary>
        double _decelerationInternal = double.NaN;

        internal InertiaTranslationBehavior(double initialVelocityX, double initialVelocityY)
            : base()
        {
            this._initVelx = initialVelocityX;
            this._initVely = initialVelocityY;
            // Both axis decelerations start at zero until a setter calls setDeceleration.
            this.XDeceleration = 0.0;
            this.YDeceleration = 0.0;
            // If both velocities are 0 this is 0; the divisions in setDeceleration then give NaN
            // or infinity.
            _initVelmag = Math.Sqrt(_initVelx * _initVelx + _initVely * _initVely);
        }
        /// <summary>
        /// The linear deceleration ratio in terms of Inertia Translation.
        /// </summary>
        public float DesiredDeceleration
        {
            get
            {
                return (float)_desiredDeceleration;
            }
            set
            {
                _desiredDeceleration = value;
                // Each setter recomputes the per-axis values so XDeceleration and YDeceleration
                // never go stale.
                setDeceleration();
            }
        }

        /// <summary>
        ///  Translations that are expected after manipulation inertia has completed.
        /// </summary>
        public float DesiredDisplacement
        {
            get
            {
                return (float)_desiredDisplacement;
            }
            set
            {
                _desiredDisplacement = value;
                setDeceleration();
            }
        }

        internal double DecelerationInternal
        {
            get
            {
                // With no handler values, the internally set deceleration is used; otherwise
                // DesiredDeceleration, which may still be NaN when only DesiredDisplacement is
                // set.
                if (IsDefault)
                {
                    return _decelerationInternal;
                }
                return DesiredDeceleration;
            }
            set
            {
                _decelerationInternal = value;
                setDeceleration();
            }
        }

        /// <summary>
        /// Splits the deceleration over the axes in proportion to each velocity component, so the
        /// motion slows along a straight line.
        /// </summary>
        private void setDeceleration()
        {
            if (!double.IsNaN(DesiredDisplacement) && DesiredDisplacement != 0.0)
            {
                // Per axis: |vx|·|v|/(2d). For v = (3,4), |v| = 5, d = 10: X = 0.5*5*3/10 = 0.75
                // and Y = 1.0.
                XDeceleration = 0.5 * _initVelmag * Math.Abs(this._initVelx) / DesiredDisplacement;
                YDeceleration = 0.5 * _initVelmag * Math.Abs(this._initVely) / DesiredDisplacement;
                return;
            }
            else if (!double.IsNaN(DecelerationInternal) && DecelerationInternal != 0.0)
            {
                // Scales by |vx|/|v|; for deceleration 5 and v = (3,4) this gives X = 3 and Y = 4.
                XDeceleration = DecelerationInternal * Math.Abs(this._initVelx) / _initVelmag;
                YDeceleration = DecelerationInternal * Math.Abs(this._initVely) / _initVelmag;
            }
            else
            {
                XDeceleration = 0.0;
                YDeceleration = 0.0;
            }
        }

        internal double XDeceleration { get; private set; }
        internal double YDeceleration { get; private set; }

        /// <summary>
        /// Setting DesiredDeceleration first and then DesiredDisplacement lets the displacement
        /// path win in setDeceleration, matching the original.
        /// </summary>
        internal InertiaTranslationBehavior Clone()
        {
            return new InertiaTranslationBehavior(this._initVelx, this._initVely)
            {
                DesiredDeceleration = this.DesiredDeceleration,
                DesiredDisplacement = this.DesiredDisplacement
            };
        }
        /// <summary>
        /// Compares the float-cast values; NaN is preserved across the cast.
        /// </summary>
        internal bool IsDefault { get { return double.IsNaN(this.DesiredDeceleration) && double.IsNaN(this.DesiredDisplacement); } }
    }


    /// <summary>
    /// Indicates the velocities of the manipulation
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ManipulationVelocities
    {
        VelocityHistory _deltaVelocities;
        /// <summary>
        /// Null means not yet computed; the nullable fields act as lazy caches.
        /// </summary>
        PointF? _linear = null;
        float? _angular = null;
        float? _expansion = null;

        /// <summary>
        /// Values are computed from the history on first read and then fixed for this instance.
        /// </summary>
        internal ManipulationVelocities(VelocityHistory deltaVelocities)
            : base()
        {
            _deltaVelocities = deltaVelocities;
        }
        /// <summary>
        /// Fixed values for inertia, where no history is needed; the fields are set so the lazy
        /// path never runs.
        /// </summary>
        internal ManipulationVelocities(double lx, double ly, double angular, double expansion)
        {
            _linear = new PointF((float)lx, (float)ly);
            _angular = (float)angular;
            _expansion = (float)expansion;
        }

        /// <summary>
        /// The linear velocity in terms of the manipulation.
        /// </summary>
        /// <remarks>If Inertia is not active, the value is based on current manipulation parameters.</remarks>
        public PointF Linear
        {
            get
            {
                if (_linear == null)
                {
                    // The first read snapshots the history; later changes to the history are not
                    // reflected.
                    _linear = new PointF(
                        (float)_deltaVelocities.ComputeVelocity(VelocityAxis.linearX),
                        (float)_deltaVelocities.ComputeVelocity(VelocityAxis.linearY)
                        );
                }
                return _linear.Value;
            }
        }

        /// <summary>
        /// The angular velocity in terms of a manipulation.
        /// </summary>
        /// <remarks>If Inertia is not active, the value is based on current manipulation parameters.</remarks>
        public float Angular
        {
            get
            {
                if (_angular == null)
                {
                    _angular = (float)_deltaVelocities.ComputeVelocity(VelocityAxis.angular);
                }
                return _angular.Value;
            }
        }

        /// <summary>
        /// The linear rate of expansion in terms of the manipulation.
        /// </summary>
        /// <remarks>If Inertia is not active, the value is based on current manipulation parameters.</remarks>
        public float Expansion
        {
            get
            {
                if (_expansion == null)
                {
                    _expansion = (float)_deltaVelocities.ComputeVelocity(VelocityAxis.expansion);
                }
                return _expansion.Value;
            }
        }
    }

    /// <summary>
    /// Represents a pivot in a manipulation.
    /// </summary>
    public sealed class ManipulationPivot
    {
        Point _center;
        float _radius;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManipulationPivot"/> class.
        /// </summary>
        public ManipulationPivot()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ManipulationPivot"/> class.
        /// </summary>
        /// <param name="center">Center point of the pivot.</param>
        /// <param name="radius">Radius of the pivot.</param>
        public ManipulationPivot(Point center, double radius)
        {
            // The radius is stored as float, so double precision beyond float is lost.
            this.Center = center;
            this.Radius = (float)radius;
        }
        /// <summary>
        /// The center point of the pivot.
        /// </summary>
        public Point Center
        {
            get { return _center; }
            set { _center = value; }
        }

        /// <summary>
        /// The radius of the pivot.
        /// </summary>
        public float Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }
    }
}
