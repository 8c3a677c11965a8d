namespace C1.Win.Input.Base.Views
{
    using System;
    using C1.Framework;
    using C1.Win.Themes;

    /// <summary>
    /// Defines an UI representation of the GaldaZo control.
    /// </summary>
    internal interface IButtonBaseView : IContentView, IInputView, IDisposable
    {
        /// <summary>
        /// Gets or sets the content style of the element.
        /// </summary>
        C1.Framework.Style ContentStyle { get; set; }
        /// <summary>
        /// Gets or sets whether button gets pressed.
        /// </summary>
        bool IsPressed { get; set; }

        /// <summary>
        /// Gets or sets whether mouse is over button and button can be pressed.
        /// </summary>
        bool IsHot { get; set; }

        /// <summary>
        /// Gets or sets whether button is default state.
        /// </summary>
        bool IsDefault { get; set; }

        /// <summary>
        /// Requests a redraw of entire element.
        /// </summary>
        void Invalidate();
    }
}
