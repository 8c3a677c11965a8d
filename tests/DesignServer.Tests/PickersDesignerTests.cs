using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input.Pickers;
using C1.Win.Input.Pickers.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class PickersDesignerTests
{
    [Fact]
    public void ColorPickerDroppedGetsItsDesignerWhichSizesOnlyItsWidthWhileAutoSized()
    {
        var host = new DesignerHost(typeof(C1ColorPickerDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(400, 400);
        var picker = host.Drop<C1ColorPicker>();
        var designer = Assert.IsType<C1ColorPickerDesigner>(host.GetDesigner(picker));

        Assert.True(picker.AutoSize);
        Assert.Equal(SelectionRules.None, designer.SelectionRules & (SelectionRules.TopSizeable | SelectionRules.BottomSizeable));
        Assert.NotEqual(SelectionRules.None, designer.SelectionRules & SelectionRules.RightSizeable);
        picker.AutoSize = false;
        Assert.NotEqual(SelectionRules.None, designer.SelectionRules & SelectionRules.BottomSizeable);
    }
}
