/*
 * Supplies designer defaults for two ribbon model items. A new tool strip is filled with three
 * groups of two buttons, with separators between groups, and is aligned to the top. A new tool
 * button gets a label and an icon template, and its explicit size is cleared.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Ribbon.DesignTools
{
    internal class ToolStripInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem toolStrip, EditingContext context)
        {
            for (int i = 1; i <= 3; i++)
            {
                // A separator is added only when the strip already has items. On an empty strip
                // you get button, button, separator, button, button, separator, button, button,
                // which is 8 items. If the strip already had content, 9 items are added.
                if (toolStrip.Content.Collection.Count > 0)
                {
                    ModelItem separator = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ToolSeparator"), CreateOptions.InitializeDefaults);
                    toolStrip.Content.Collection.Add(separator);
                }
                // The counter restarts for each group, so every group is labelled "Button 1" and
                // "Button 2".
                for (int j = 1; j <= 2; j++)
                {
                    ModelItem button = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"), CreateOptions.InitializeDefaults);
                    button.Properties["Label"].SetValue(string.Format("Button {0}", j));
                    toolStrip.Content.Collection.Add(button);
                }
            }

            toolStrip.Properties["VerticalAlignment"].SetValue("Top");
        }
    }

    internal class ToolButtonInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem toolButton, EditingContext context)
        {
            // The base defaults run first, so the values set below override them for these
            // properties.
            base.InitializeDefaults(toolButton, context);
            
            // This refers to the static Asterisk member of C1IconTemplate rather than creating a
            // new template instance.
            var defaultIconTemplate = ModelFactory.CreateStaticMemberItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"), "Asterisk");

            toolButton.Properties["Height"].ClearValue();
            toolButton.Properties["Width"].ClearValue();
            toolButton.Properties["Label"].SetValue("Button");
            toolButton.Properties["IconTemplate"].SetValue(defaultIconTemplate);
        }

    }
}
