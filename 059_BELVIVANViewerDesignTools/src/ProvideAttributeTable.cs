/*
 * Registers design-time metadata for the viewer's controls, naming each type by string. Three
 * toolbar and bar controls are hidden from the toolbox. FlexViewer is given the suggested-action
 * provider and a documentation link.
 */
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

namespace BELVIVAN.Viewer.DesignTools
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Types are named by strings here, so a misspelt name is not caught at compile time.
            Builder.AddCustomAttributes(
                "BELVIVAN.Viewer.MainToolbar",
                new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes(
                "BELVIVAN.Viewer.NotificationBar",
                new ToolboxBrowsableAttribute(false));
            Builder.AddCustomAttributes(
                "BELVIVAN.Viewer.SearchToolbar",
                new ToolboxBrowsableAttribute(false));

            Builder.AddCustomAttributes(
                "BELVIVAN.Viewer.FlexViewer",
                new FeatureAttribute(typeof(FlexViewerSuggestedActionProvider)));

            // This is a second call for the same type name, and it adds one more attribute to
            // FlexViewer.
            Builder.AddCustomAttributes(
                "BELVIVAN.Viewer.FlexViewer",
                new DocumentationAttribute("https://docs.example/wpf/flexviewer/FlexViewerforWPF.html"));
        }
    }
}
