namespace C1.Win.Input.Base.Views
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Defines an UI representation of the GaldaZo checkbox controls.
    /// </summary>
    internal interface ICheckBoxBaseView : IButtonBaseView
    {
        /// <summary>
        /// Gets or sets the alignment checkbox Picture.
        /// </summary>
        ContentAlignment CheckAlign { get; set; }

        /// <summary>
        /// Gets or sets the controls appearance.
        /// </summary>
        Appearance Appearance { get; set; }
    }
}
