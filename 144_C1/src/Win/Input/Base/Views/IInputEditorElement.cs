/*
 * Exposes an editor element's style and read-only bounds, its underlying Element, and an
 * ApplyStyle step that takes no arguments.
 */
namespace C1.Win.Input.Base.Views
{
    using C1.Framework;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Framework.Accessibility;

    public interface IInputEditorElement
    {
        Style Style { get; set; }
        Rectangle Bounds { get; }

        Element GetElement();

        void ApplyStyle();
    }
}
