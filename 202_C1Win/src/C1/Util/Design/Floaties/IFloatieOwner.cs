/*
 * Contract a floatie uses with its owner: the owner supplies selection, inside-owner, opacity,
 * control, position and form details, and is told when the floatie shows or hides.
 */
namespace C1.Util.Design.Floaties
{
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;

    internal interface IFloatieOwner
    {
        bool ControlSelected { get; }

        IDesignerEventService DesignerEventService { get; }

        bool InsideOwner { get; }

        double Opacity { get; }

        Control Control { get; }

        Point Position { get; }

        Form OwnerForm { get; }

        void OnFloatieHidden();

        void OnFloatieShowing();
    }
}
