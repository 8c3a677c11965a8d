using System.ComponentModel;
using System.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Xunit;

public class AttributeTableTests
{
    // The designer loads the TreeView design assembly by its [ProvideMetadata]: the table holds the
    // template's toolbox entry (through BELVIVAN.Core.DesignTools' base) and what the hook adds.
    [Fact]
    public void TreeViewDesignAssemblyTableHoldsToolboxAndFeatures()
    {
        var asm = typeof(BELVIVAN.TreeView.DesignTools.ProvideAttributeTable).Assembly;
        var table = MetadataStore.LoadDesignAssembly(asm).Single();

        var treeView = table.GetCustomAttributes("BELVIVAN.TreeView.C1TreeView").ToList();
        var category = treeView.OfType<ToolboxCategoryAttribute>().Single();
        Assert.Equal("VelteNor", category.CategoryPath);
        Assert.True(category.AlwaysShows);
        Assert.True(treeView.OfType<ToolboxBrowsableAttribute>().Single().Browsable);
        Assert.Equal("Hierarchical list of expandable items.", treeView.OfType<DescriptionAttribute>().Single().Description);
        Assert.Equal(
            new[] { "TreeViewInitializer", "TreeViewParentAdapter", "TreeViewBindingSuggestedActionProvider", "TreeViewSuggestedActionProvider" },
            treeView.OfType<FeatureAttribute>().Select(f => f.FeatureProviderType.Name));

        var items = table.GetCustomAttributes("BELVIVAN.TreeView.C1TreeView", "Items").ToList();
        Assert.Equal(new[] { "BELVIVAN.TreeView.C1TreeViewItem" }, items.OfType<NewItemTypesAttribute>().Single().Types);
        Assert.Equal("Data", items.OfType<CategoryAttribute>().Single().Category);
    }
}
