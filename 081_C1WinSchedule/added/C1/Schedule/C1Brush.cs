// Schedule data layer: no part of the tree holds the C1.Schedule classes; written from the callers in
// 053_C1 (C1.Win.Schedule.C1Brush, C1ScheduleStorage) and 081_C1WinSchedule.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace C1.Schedule
{
    /// <summary>
    /// Specifies the fill style of a <see cref="C1Brush"/>.
    /// </summary>
    public enum C1BrushStyleEnum
    {
        None, Solid, BackwardDiagonal, Cross, DiagonalCross, ForwardDiagonal, Horizontal, Vertical,
        DottedGrid, DottedDiamond, Percent10, Percent20, Wave, ZigZag, Empty
    }

    /// <summary>
    /// Contains definition of a platform-independent brush: style and colors.
    /// </summary>
    [Serializable]
    public partial class C1Brush
    {
        private C1BrushStyleEnum _style = C1BrushStyleEnum.Solid;
        private Color _foreColor;
        private Color _backColor;

        public C1Brush()
        {
        }

        public C1BrushStyleEnum Style
        {
            get { return _style; }
            set { _style = value; }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Hook for derived brushes to drop what they built from Style and the colors. The setters do not
        /// call it: the platform brush adopts an outside brush by setting them (C1.Win.Schedule.C1Brush.InitFromBrush)
        /// and calls it itself where its cache must go.
        /// </summary>
        protected virtual void OnPropertyChanged()
        {
        }

        /// <summary>
        /// Returns the color as an "AARRGGBB" hex string.
        /// </summary>
        protected static string GetARGBstring(Color color)
        {
            return color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses a string written by <see cref="GetARGBstring"/>.
        /// </summary>
        protected static Color ParseARGBString(string value)
        {
            return Color.FromArgb(int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Creates brushes of the platform brush type registered by the platform assembly.
    /// </summary>
    public static class C1BrushFactory
    {
        private static Func<C1Brush> _create = () => new C1Brush();

        public static void Register<T>() where T : C1Brush, new()
        {
            _create = () => new T();
        }

        public static C1Brush CreateBrush()
        {
            return _create();
        }
    }
}
