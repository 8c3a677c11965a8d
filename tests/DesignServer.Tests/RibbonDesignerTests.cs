extern alias SystemDesign;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Microsoft.DotNet.DesignTools.Services;
using Microsoft.DotNet.DesignTools.TypeRouting;
using Xunit;

/// <summary>
/// The ribbon's (202) designers are in-process WinForms designers (System.Design); the stand-in host
/// creates them from the names the ribbon's [Designer] attributes give, routed to the ribbon's own types.
/// </summary>
public class RibbonDesignerTests
{
    [ExportTypeRoutingDefinitionProvider]
    public class RibbonDesignerRoutes : TypeRoutingDefinitionProvider
    {
        public override IEnumerable<TypeRoutingDefinition> GetDefinitions()
        {
            foreach (var name in new[] { "C1RibbonDesigner", "RibbonTabDesigner", "RibbonGroupDesigner", "RibbonItemDesigner" })
            {
                var fullName = "C1.Win.C1Ribbon.Design." + name;
                yield return new TypeRoutingDefinition(TypeRoutingKind.Designer, fullName, typeof(C1Ribbon).Assembly.GetType(fullName, true));
            }
        }
    }

    /// <summary>Drops a ribbon on a form as the toolbox does: created, placed and laid out by its designer in one transaction.</summary>
    private static C1Ribbon DropRibbon(DesignerHost host)
    {
        try { new C1Ribbon().Dispose(); } catch (LicenseException) { }
        using (var transaction = host.CreateTransaction("Create C1Ribbon"))
        {
            var ribbon = (C1Ribbon)host.CreateComponent(typeof(C1Ribbon));
            // The Office styles draw with theme images the tree does not hold (README).
            ribbon.VisualStyle = VisualStyle.Custom;
            ((Control)host.RootComponent).Controls.Add(ribbon);
            ((SystemDesign::System.ComponentModel.Design.ComponentDesigner)host.GetDesigner(ribbon)).InitializeNewComponent(null);
            transaction.Commit();
            return ribbon;
        }
    }

    [Fact]
    public void DroppedRibbonGetsATabWithAGroupAndItsSmartTagChangeUndoes()
    {
        var host = new DesignerHost(typeof(RibbonDesignerTests).Assembly);
        host.CreateComponent(typeof(Form));
        var ribbon = DropRibbon(host);

        var designer = host.GetDesigner(ribbon);
        Assert.Equal("C1.Win.C1Ribbon.Design.C1RibbonDesigner", designer.GetType().FullName);
        var tab = Assert.Single(ribbon.Tabs.Cast<RibbonTab>());
        Assert.Single(tab.Groups.Cast<RibbonGroup>());
        Assert.Same(tab, ribbon.SelectedTab);

        // The smart tag's "Hide Tab Header Row" sets the ribbon's property as one undo step.
        var actions = ((SystemDesign::System.ComponentModel.Design.ComponentDesigner)designer).ActionLists[0];
        Assert.Contains(actions.GetSortedActionItems().OfType<SystemDesign::System.ComponentModel.Design.DesignerActionPropertyItem>(), i => i.MemberName == "HideTabHeaderRow");
        TypeDescriptor.GetProperties(actions)["HideTabHeaderRow"].SetValue(actions, true);
        Assert.True(ribbon.HideTabHeaderRow);

        host.Undo();
        Assert.False(ribbon.HideTabHeaderRow);
    }

    /// <summary>The editor service of the property grid: answers the tooltip dialog with the given text and OK.</summary>
    private sealed class TooltipDialog : IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
    {
        private readonly DesignerHost _host;
        private readonly string _text;
        public TooltipDialog(DesignerHost host, string text) { _host = host; _text = text; }
        public string Shown;
        public object GetService(Type serviceType) => serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : _host.GetService(serviceType);
        public DialogResult ShowDialog(Form dialog)
        {
            var editValue = dialog.GetType().GetProperty("EditValue");
            Shown = (string)editValue.GetValue(dialog);
            editValue.SetValue(dialog, _text);
            return DialogResult.OK;
        }
        public void DropDownControl(Control control) { }
        public void CloseDropDown() { }
    }

    [Fact]
    public void TabToolTipEditorReturnsTheDialogsText()
    {
        var host = new DesignerHost(typeof(RibbonDesignerTests).Assembly);
        host.CreateComponent(typeof(Form));
        var ribbon = DropRibbon(host);
        var tab = ribbon.Tabs[0];
        host.Container.Add(tab, "ribbonTab1");
        tab.ToolTip = "Home";

        var property = TypeDescriptor.GetProperties(tab)["ToolTip"];
        var editor = (System.Drawing.Design.UITypeEditor)property.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
        Assert.Equal("C1.Win.C1Ribbon.Design.ToolTipEditor", editor.GetType().FullName);
        var dialog = new TooltipDialog(host, "<b>Home</b> tab");
        var value = editor.EditValue(new Context(host, tab, property), dialog, tab.ToolTip);

        Assert.Equal("Home", dialog.Shown);
        Assert.Equal("<b>Home</b> tab", value);
        Assert.False(host.InTransaction);
    }

    private sealed class Context : ITypeDescriptorContext
    {
        private readonly DesignerHost _host;
        public Context(DesignerHost host, object instance, PropertyDescriptor property) { _host = host; Instance = instance; PropertyDescriptor = property; }
        public IContainer Container => _host.Container;
        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public bool OnComponentChanging() => true;
        public void OnComponentChanged() { }
        public object GetService(Type serviceType) => _host.GetService(serviceType);
    }
}
