// The design-server base of the input editors' designers (C1.Win.Input.Design.Server, in no part), written from the
// pickers' designers (150) that derive from it, with its sizing rule (the designers' shared C1.Design namespace).
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Design.Server.Designers.Generic;
using Microsoft.DotNet.DesignTools.Designers;

namespace C1.Win.Input.Design.Server.Designers
{
    /// <summary>
    /// The designer of a one-line text editor: while the control sizes itself (AutoSize) its height follows its text,
    /// so only its width can be dragged.
    /// </summary>
    internal class C1TextEditorBaseDesigner : C1ControlDesigner
    {
        public override SelectionRules SelectionRules => C1.Design.TextEditorSizing.Restrict(base.SelectionRules, Component);
    }
}

namespace C1.Design
{
    /// <summary>The sizing rule of one-line text editors on the design surface.</summary>
    internal static class TextEditorSizing
    {
        /// <summary>Takes the vertical sizing away from an editor that sizes itself (AutoSize).</summary>
        public static SelectionRules Restrict(SelectionRules rules, IComponent component)
        {
            if (component is Control control && control.AutoSize)
                rules &= ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
            return rules;
        }
    }
}
