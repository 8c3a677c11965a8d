using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Sizer;
using C1.Win.Sizer.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class SizerDesignerTests
{
    static (DesignerHost host, C1Sizer sizer, Button[] buttons) Create()
    {
        var host = new DesignerHost(typeof(C1SizerDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(600, 400);
        var sizer = host.Drop<C1Sizer>();
        sizer.Size = new Size(200, 100);
        var buttons = new[] { new Rectangle(10, 10, 80, 30), new Rectangle(100, 50, 90, 40) }.Select(bounds =>
        {
            var button = (Button)host.CreateComponent(typeof(Button));
            sizer.Controls.Add(button);
            button.Bounds = bounds;
            return button;
        }).ToArray();
        return (host, sizer, buttons);
    }

    [Fact]
    public void AutoGridVerbLinesUpWithControlsAndUndoes()
    {
        var (host, sizer, _) = Create();
        var verb = ((ComponentDesigner)host.GetDesigner(sizer)).Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Auto Grid");

        verb.Invoke();
        Assert.Equal("10,30,10,40,10|10,80,10,90,10", sizer.GridDefinition);

        host.Undo();
        Assert.Equal("100|200", sizer.GridDefinition);
    }

    [Fact]
    public void DroppingASizerLightTurnsOnAutoResizeOfTheForm()
    {
        var host = new DesignerHost(typeof(C1SizerDesigner).Assembly);
        var form = (Form)host.CreateComponent(typeof(Form));
        var sizer = host.Drop<C1SizerLight>();
        Assert.True(sizer.GetAutoResize(form));
    }

    [Fact]
    public void GridKeepsControlsInTheirCellsUntilTheirLineIsRemoved()
    {
        var (host, sizer, buttons) = Create();
        host.SendRequest<AutoGenerateResponse>("Sizer/AutoGenerate", new AutoGenerateRequest(sizer));
        host.SendRequest<SetColSizesResponse>("Sizer/SetColSizes", new SetColSizesRequest(sizer, new[] { 20, 80, 10, 80, 10 }));
        Assert.Equal(new Rectangle(110, 50, 80, 40), buttons[1].Bounds);

        sizer.Width = 400;
        Assert.Equal(new Rectangle(40, 10, 160, 30), buttons[0].Bounds);

        host.SendRequest<RemoveColResponse>("Sizer/RemoveCol", new RemoveColRequest(sizer, 1));
        var cols = host.SendRequest<GetColsResponse>("Sizer/GetCols", new GetColsRequest(sizer)).Bands;
        Assert.Equal(new[] { 200, 20, 160, 20 }, cols.Select(b => b.Size));
        sizer.Width = 200;
        Assert.Equal(new Rectangle(40, 10, 160, 30), buttons[0].Bounds);
    }
}
