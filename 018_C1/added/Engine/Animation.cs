// The engine's chart animation (FlexChart hands its load/update animation to it and the plotters ask it
// for the values of the current frame); no file holds it, so it is written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
    public partial class AnimationOptions
    {
        /// <summary>Timer interval of an animation frame, in milliseconds.</summary>
        public const int Interval = 20;

        int _duration = 400;

        /// <summary>Gets or sets the length of the animation, in milliseconds.</summary>
        [System.ComponentModel.DefaultValue(400)]
        public int Duration
        {
            get { return _duration; }
            set { _duration = Math.Max(Interval, value); }
        }
    }

    public partial class AnimationLoadOptions : AnimationOptions
    {
    }

    public partial class PieAnimationOptions : AnimationOptions
    {
    }

    // The pie chart's animation: on load the slices open from zero sweep, on update the values move
    // from the previous ones.
    internal class PieAnimationHelper : AnimationHelperBase
    {
        readonly IAnimatedPieChart _chart;
        double[] _last, _from;
        bool _loaded, _isLoad;

        public PieAnimationHelper(IAnimatedPieChart chart)
        {
            _chart = chart;
            LoadOptions = new PieAnimationOptions();
            Position = 1.0;
        }

        public PieAnimationOptions LoadOptions { get; private set; }

        public double Position { get; private set; }

        /// <summary>Position of a load animation (1 when the running animation is an update).</summary>
        public double PositionLoad
        {
            get { return _isLoad ? Position : 1.0; }
            set { if (_isLoad) Position = value; }
        }

        /// <summary>Position of an update animation (1 when the running animation is the load).</summary>
        public double PositionUpdate
        {
            get { return _isLoad ? 1.0 : Position; }
            set { if (!_isLoad) Position = value; }
        }

        public void StartAnimation()
        {
            _isLoad = !_loaded;
            _loaded = true;
            _from = _last;
            var on = _isLoad ? (Settings & AnimationSettings.Load) != 0 : (Settings & AnimationSettings.Update) != 0;
            Position = on ? 0.0 : 1.0;
        }

        public void StopAnimation()
        {
            Position = 1.0;
        }

        public bool Tick()
        {
            var opts = _isLoad ? (AnimationOptions)LoadOptions : UpdateOptions;
            Position = Math.Min(1.0, Position + (double)AnimationOptions.Interval / opts.Duration);
            return Position < 1.0;
        }

        public double[] TransformValues(double[] values)
        {
            _last = values;
            if (values == null || Position >= 1.0 || _isLoad || _from == null)
                return values;
            var res = new double[values.Length];
            for (int i = 0; i < res.Length; i++)
            {
                double v0 = i < _from.Length ? _from[i] : 0;
                res[i] = v0 + (values[i] - v0) * Position;
            }
            return res;
        }

        public void Transform(PieSlice slice)
        {
            if (_isLoad && Position < 1.0)
            {
                slice.Angle *= Position;
                slice.Sweep *= Position;
            }
        }
    }

    public class AnimationTransformEventArgs : EventArgs
    {
        internal AnimationTransformEventArgs(ISeries series, AxisType axisType, double[] values, double position)
        {
            Series = series;
            AxisType = axisType;
            Values = values;
            Position = position;
        }

        public ISeries Series { get; private set; }
        public AxisType AxisType { get; private set; }
        /// <summary>Gets or sets the values drawn in this frame.</summary>
        public double[] Values { get; set; }
        /// <summary>Gets the animation position from 0 to 1.</summary>
        public double Position { get; private set; }
    }

    internal class AnimationHelper : AnimationHelperBase
    {
        readonly IChart _chart;
        readonly Dictionary<ISeries, double[]> _last = new Dictionary<ISeries, double[]>();
        readonly Dictionary<ISeries, double[]> _from = new Dictionary<ISeries, double[]>();
        bool _loaded;
        bool _isLoad;

        public AnimationHelper(IChart chart)
        {
            _chart = chart;
            LoadOptions = new AnimationLoadOptions();
            Position = 1.0;
        }

        public event EventHandler<AnimationTransformEventArgs> AnimationTransform;

        public AnimationLoadOptions LoadOptions { get; private set; }

        public bool AnimateAxes
        {
            get { return (Settings & AnimationSettings.Axes) != 0; }
        }

        /// <summary>Animation position from 0 (start) to 1 (finished).</summary>
        public double Position { get; private set; }

        /// <summary>Position of a load animation (1 when the running animation is an update).</summary>
        public double PositionLoad
        {
            get { return _isLoad ? Position : 1.0; }
            set { if (_isLoad) Position = value; }
        }

        /// <summary>Position of an update animation (1 when the running animation is the load).</summary>
        public double PositionUpdate
        {
            get { return _isLoad ? 1.0 : Position; }
            set { if (!_isLoad) Position = value; }
        }

        public void StartAnimation()
        {
            // The first animation is the load animation, later ones are updates; each is on only
            // where its setting is.
            _isLoad = !_loaded;
            _loaded = true;
            var on = _isLoad ? (Settings & AnimationSettings.Load) != 0 : (Settings & AnimationSettings.Update) != 0;
            _from.Clear();
            foreach (var kv in _last)
                _from[kv.Key] = kv.Value;
            Position = on || AnimateAxes ? 0.0 : 1.0;
        }

        public void StopAnimation()
        {
            Position = 1.0;
        }

        // After the series collection changes the stored values belong to other series.
        public void SeriesChanged()
        {
            _last.Clear();
        }

        /// <summary>Moves to the next frame; false when the animation has ended.</summary>
        public bool Tick()
        {
            var opts = _isLoad ? LoadOptions : UpdateOptions;
            Position = Math.Min(1.0, Position + (double)AnimationOptions.Interval / opts.Duration);
            return Position < 1.0;
        }

        public double[] TransformValues(double[] values, AxisType atype, ISeries ser)
        {
            if (values == null)
                return null;
            if (atype == AxisType.Y)
                _last[ser] = values;
            if (Position >= 1.0 || atype != AxisType.Y)
                return values;
            // Y values move from the previous frame's values (zero on load) to the new ones.
            double[] from;
            _from.TryGetValue(ser, out from);
            var res = new double[values.Length];
            for (int i = 0; i < res.Length; i++)
            {
                double v0 = from != null && i < from.Length && !_isLoad ? from[i] : 0;
                res[i] = v0 + (values[i] - v0) * Position;
            }
            var handler = AnimationTransform;
            if (handler != null)
            {
                var e = new AnimationTransformEventArgs(ser, atype, res, Position);
                handler(_chart, e);
                res = e.Values;
            }
            return res;
        }

        public ISeries[] GetSeries()
        {
            return _chart.Series.ToArray();
        }

        public bool IsVisible(ISeries ser)
        {
            var sb = ser as SeriesBase;
            return sb == null || sb.Visibility == SeriesVisibility.Visible || sb.Visibility == SeriesVisibility.Plot;
        }
    }

    internal static class ColorExtensions
    {
        public static System.Drawing.Color FromArgb(int argb)
        {
            return System.Drawing.Color.FromArgb(argb);
        }

        public static int ToArgb(System.Drawing.Color color)
        {
            return color.ToArgb();
        }
    }
}

namespace C1.Chart
{
    // Settings of the force layout that places data labels in LabelPosition.Auto.
    internal class ForceOptions
    {
        public int MaxLabels = 200;
        public double LinkDistance = 10;
        public double LinkStrength = 1;
        public double CollideStrength = 1;
        public int CollideIterations = 1;
        public double CollideRadius = 1;
        public double XForce = 0;
        public double YForce = 0;
    }
}
