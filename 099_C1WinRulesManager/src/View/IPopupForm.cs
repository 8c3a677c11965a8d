using System;

namespace C1.Win.RulesManager.View
{
    /// <summary>
    /// Defines basic interface for popup window that contains rule option element with opened drop-down list.
    /// </summary>
    internal interface IPopupForm : IDisposable
    {
        /// <summary>
        /// Occurs when <see cref="IPopupForm.Visible"/> property is changed.
        /// </summary>
        event EventHandler VisibleChanged;

        /// <summary>
        /// Gets the openness of this popup window.
        /// </summary>
        bool Visible { get; }

        /// <summary>
        /// Shows this popup window.
        /// </summary>
        void OpenPopup();

        /// <summary>
        /// Hides this popup window.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets the source element.
        /// </summary>
        C1.Framework.Element Owner { get; }
    }
}
