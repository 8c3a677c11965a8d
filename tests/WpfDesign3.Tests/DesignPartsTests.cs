using System.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Xunit;

public class DesignPartsTests
{
    // A tool strip dropped on the surface gets three groups of two buttons, a separator between
    // groups, through the initializers the ribbon design assembly's table registers.
    [Fact]
    public void NewToolStripGetsThreeButtonGroups()
    {
        MetadataStore.LoadDesignAssembly(typeof(BELVIVAN.Ribbon.DesignTools.ProvideAttributeTable).Assembly);

        var strip = ModelFactory.CreateItem(new EditingContext(), new TypeIdentifier("BELVIVAN.Ribbon.C1ToolStrip"), CreateOptions.InitializeDefaults);

        var items = strip.Content.Collection.ToList();
        Assert.Equal(
            new[] { "Button 1", "Button 2", null, "Button 1", "Button 2", null, "Button 1", "Button 2" },
            items.Select(i => (string)i.Properties["Label"].ComputedValue));
        Assert.Equal("BELVIVAN.Ribbon.C1ToolSeparator", items[2].ItemType.FullName);
        Assert.Equal("BELVIVAN.Core.C1IconTemplate.Asterisk", items[0].Properties["IconTemplate"].Value.Properties["Member"].ComputedValue);
        Assert.Equal("Top", strip.Properties["VerticalAlignment"].ComputedValue);
    }

    // The rich text box panel offers the toolbar only once the project references the toolbar
    // assembly; the toolbar it adds beside the box is bound to it by name.
    [Fact]
    public void RichTextBoxPanelAddsToolbarOnlyWithItsAssembly()
    {
        var context = new EditingContext();
        var form = new ModelItem(context, new TypeDefinition("System.Windows.Controls.Grid"), null);
        var box = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.RichTextBox.C1RichTextBox"));
        box.Properties["Name"].SetValue("rtb");
        form.Content.Collection.Add(box);

        Assert.Equal("Add RichTextBoxToolbar Assembly", BehaviourCommand(box).DisplayName);

        context.Items.SetValue(new AssemblyReferences(new[] { new AssemblyIdentifier("BELVIVAN.RichTextBox.Toolbar.4.6.2", "Toolbar.dll") }));
        var add = BehaviourCommand(box);
        Assert.Equal("Add RichTextBoxToolbar", add.DisplayName);
        add.Command.Execute(add.CommandParameter);

        var toolbar = form.Content.Collection[1];
        Assert.Equal("BELVIVAN.RichTextBox.C1RichTextBoxToolbar", toolbar.ItemType.FullName);
        Assert.Equal("{Binding ElementName=rtb}", toolbar.Properties["RichTextBox"].ComputedValue);
    }

    static CommandAction BehaviourCommand(ModelItem box)
    {
        var panel = new BELVIVAN.RichTextBox.Design.RichTextBoxSuggestedActionProvider { ModelItem = box };
        panel.Initialize();
        return panel.Groups.SelectMany(g => g.Actions).OfType<CommandAction>().Single();
    }
}
