using System.ComponentModel;
using System.Linq;
using C1.Win.RulesManager;
using C1.Win.RulesManager.Design.Server.Editors;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

// The rules manager control's designer and its design server's editors of the rule model.
public class RulesManagerDesignerTests
{
    [Fact]
    public void RangesEditorAddsEachOfferedRangeKindAndUndoTakesThemOut()
    {
        var ui = new Host.EditorUI(editor =>
        {
            foreach (var type in editor.NewItemTypes)
                editor.AddNew(type);
        });
        var host = new DesignerHost(typeof(SelectionRangeUITypeEditor).Assembly);
        host.AddService(typeof(Microsoft.DotNet.DesignTools.Editors.ICollectionEditorUI), ui);
        var rule = new Rule { Name = "Low stock" };

        Assert.True(host.EditProperty(rule, TypeDescriptor.GetProperties(rule)["AppliesTo"]));
        Assert.IsType<SelectionRangeUITypeEditor>(ui.Editor);
        Assert.Equal(new[] { typeof(FieldRange), typeof(ItemRange), typeof(CustomItemRange) },
            rule.AppliesTo.Select(r => r.GetType()));

        host.Undo();
        Assert.Empty(rule.AppliesTo);
    }

    [Fact]
    public void RemoveRulesActionClearsTheRulesAsOneUndoableStep()
    {
        var host = new DesignerHost(typeof(SelectionRangeUITypeEditor).Assembly);
        ((System.Windows.Forms.Form)host.CreateComponent(typeof(System.Windows.Forms.Form))).ClientSize = new System.Drawing.Size(400, 300);
        var manager = host.Drop<C1RulesManager>();
        manager.Rules.Add(new Rule { Name = "Expensive", Expression = "=[CurrentValue] > 10" });
        var designer = (C1.Win.RulesManager.Design.Server.Designers.C1RulesManagerDesigner)host.GetDesigner(manager);

        designer.RemoveRules();
        Assert.Empty(manager.Rules);
        Assert.Equal("RemoveRules", host.UndoSteps.Last());

        host.Undo();
        Assert.Equal("Expensive", manager.Rules.Single().Name);
    }
}
