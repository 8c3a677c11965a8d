using System.ComponentModel;
using System.Linq;
using C1.Win.RulesManager;
using C1.Win.RulesManager.Design.Server.Editors;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

// The rules manager control is out of the build; its design server's editors edit the rule model.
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
}
