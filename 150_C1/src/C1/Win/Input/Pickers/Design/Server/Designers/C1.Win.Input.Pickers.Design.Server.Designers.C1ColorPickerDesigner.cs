/*
 * Defines the color picker's design-time designer as an empty subclass, so all of its behaviour
 * comes from C1TextEditorBaseDesigner.
 */
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

using C1.Design;
using C1.Win.Input.Pickers;
using C1.Win.Input.Design.Server.Designers;

using Microsoft.DotNet.DesignTools.Designers.Actions;

namespace C1.Win.Input.Pickers.Design.Server.Designers
{
    class C1ColorPickerDesigner : C1TextEditorBaseDesigner
    {
    }
}
