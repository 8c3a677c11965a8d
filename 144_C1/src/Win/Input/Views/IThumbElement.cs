/*
 * Slider thumb view with an integer position, a double value and a path; IsUpper tells which of
 * the two thumbs it is.
 */
using System;
using C1.Framework;
using C1.Win.Input.Base.Views;
using System.Drawing.Drawing2D;

namespace C1.Win.Input.Views
{
    internal interface IThumbElement : IInputView, IDisposable
    {
        int Position { get; set; }

        double Value { get; set; }

        GraphicsPath Path { get; set; }

        bool IsUpper { get; }
    }
}
