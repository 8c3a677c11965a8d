using System.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Xunit;

public class DesignToolsTests
{
    // A ribbon dropped on the surface gets its default tabs, groups and tools from the design
    // assembly's embedded tool list, through the initializer its attribute table registers.
    [Fact]
    public void NewRichTextBoxRibbonIsFilledWithTheDefaultTools()
    {
        MetadataStore.LoadDesignAssembly(typeof(BELVIVAN.RichTextBox.Ribbon.DesignTools.ProvideAttributeTable).Assembly);
        var context = new EditingContext();

        var ribbon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxRibbon"), CreateOptions.InitializeDefaults);

        Assert.Equal("Top", ribbon.Properties["VerticalAlignment"].ComputedValue);
        var tabs = ribbon.Content.Collection.ToList();
        Assert.Equal(new object[] { "Home", "Insert", "View" }, tabs.Select(t => t.Properties["Header"].ComputedValue));
        Assert.All(tabs, t => Assert.Equal("BELVIVAN.Ribbon.RibbonTabItem", t.ItemType.FullName));
        var font = tabs[0].Content.Collection[0];
        Assert.Equal("Font", font.Properties["Header"].ComputedValue);
        Assert.Equal(
            new[] { "BELVIVAN.RichTextBox.Ribbon.C1FontFamilyTool", "BELVIVAN.RichTextBox.Ribbon.C1FontSizeTool", "BELVIVAN.Ribbon.C1ToolStrip" },
            font.Content.Collection.Select(i => i.ItemType.FullName));
        var strip = font.Content.Collection[2].Content.Collection;
        Assert.Equal("BELVIVAN.RichTextBox.Ribbon.C1BoldTool", strip[0].ItemType.FullName);
        Assert.Equal("BELVIVAN.Ribbon.C1ToolSeparator", strip[4].ItemType.FullName);
    }

    // The grid's Common panel offers the filter-row command that fits the grid: enabling inserts
    // a filter row first in Rows, and then the panel offers disabling, which removes it again.
    [Fact]
    public void GridPanelTogglesTheFilterRow()
    {
        var grid = new ModelItem(new EditingContext(), new TypeDefinition("BELVIVAN.Grid.FlexGrid"), null);
        var rows = grid.Properties["Rows"].Collection;
        rows.Add(ModelFactory.CreateItem(grid.Context, new TypeIdentifier("BELVIVAN.Grid.GridRow")));

        var enable = FilterCommand(grid);
        Assert.Equal("Enable Filter Row", enable.DisplayName);
        enable.Command.Execute(enable.CommandParameter);
        Assert.Equal(2, rows.Count);
        Assert.Equal("BELVIVAN.Grid.GridFilterRow", rows[0].ItemType.FullName);
        Assert.Equal(true, rows[0].Properties["AutoComplete"].ComputedValue);
        Assert.Equal("Enter text to filter", rows[0].Properties["Placeholder"].ComputedValue);

        var disable = FilterCommand(grid);
        Assert.Equal("Disable Filter Row", disable.DisplayName);
        disable.Command.Execute(disable.CommandParameter);
        Assert.Equal(new[] { "BELVIVAN.Grid.GridRow" }, rows.Select(r => r.ItemType.FullName));
    }

    // A headered content control dropped on the surface starts with no content, so it still takes
    // the child the user drops on it next. (The core table names WPF editors, which Mono can't
    // load, so the initializer it registers for the control is run here as the host runs it.)
    [Fact]
    public void NewHeaderedContentControlTakesADroppedChild()
    {
        var adapter = new BELVIVAN.Core.DesignTools.ContentControlParentAdapter();
        var initializer = adapter.GetType().Assembly.GetType("BELVIVAN.Core.DesignTools.ContentControlInitializer", true);
        var control = new ModelItem(new EditingContext(), new TypeDefinition("BELVIVAN.Core.C1HeaderedContentControl"), null);
        ((DefaultInitializer)System.Activator.CreateInstance(initializer, true)).InitializeDefaults(control);
        var child = ModelFactory.CreateItem(control.Context, new TypeIdentifier("System.Windows.Controls.Button"));

        Assert.True(adapter.CanParent(control, new TypeIdentifier("System.Windows.Controls.Button")));
        adapter.Parent(control, child);
        Assert.Same(child, control.Content.Value);
    }

    // The dock control's Add Docking Tab command adds a group holding a tab control with one tab,
    // headed "1".
    [Fact]
    public void AddDockingTabAddsATab()
    {
        var dock = new ModelItem(new EditingContext(), new TypeDefinition("BELVIVAN.Docking.C1DockControl"), null);
        var panel = new BELVIVAN.Docking.DesignTools.DockControlSuggestedActionProvider { ModelItem = dock };
        panel.Initialize();
        var add = panel.Groups.SelectMany(g => g.Actions).OfType<CommandAction>().Single(a => a.DisplayName == "Add Docking Tab");
        add.Command.Execute(add.CommandParameter);

        var tabControl = dock.Properties["Items"].Collection.Single().Properties["Items"].Collection.Single();
        Assert.Equal("BELVIVAN.Docking.C1DockTabControl", tabControl.ItemType.FullName);
        var tab = tabControl.Properties["Items"].Collection.Single();
        Assert.Equal("BELVIVAN.Docking.C1DockTabItem", tab.ItemType.FullName);
        Assert.Equal("1", tab.Properties["Header"].ComputedValue);
    }

    static CommandAction FilterCommand(ModelItem grid)
    {
        var panel = new BELVIVAN.Grid.DesignTools.FlexGridSuggestedActionProvider { ModelItem = grid };
        panel.Initialize();
        return panel.Groups.SelectMany(g => g.Actions).OfType<CommandAction>().Single();
    }
}
