/*
 * Supplies default content when a BELVIVAN C1Ribbon is first created on a designer surface. After
 * the base initializer runs, it builds a Home tab with a Clipboard group and a Font group, fills
 * them with labelled buttons and their icons, attaches the tab and sets two ribbon properties.
 * Every object is a ModelItem created through ModelFactory against the same EditingContext, and
 * its properties are set by name, so all changes go through the designer's model. Items are
 * assembled bottom-up (icon into template, template into button, button into group, group into
 * tab), and the finished tab is attached to the ribbon only at the end. Types and properties are
 * given as name strings, so the compiler will not catch a renamed type or property.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.Ribbon.DesignTools
{
    /// <summary>
    /// Designer hook that fills in a newly created control; it holds no state of its own, and all
    /// of its work happens in the single override below.
    /// </summary>
    internal class RibbonInitializer : DefaultInitializer
    {
        /// <summary>
        /// The guard below compares the exact full type name, so a class derived from C1Ribbon
        /// fails the check and gets only the base defaults, not the Home tab. Each value is passed
        /// as a string, in the form it would take as a XAML attribute, such as "Home", "Medium",
        /// "Red" or "False".
        /// </summary>
        public override void InitializeDefaults(ModelItem ribbon, EditingContext context)
        {
            // let base do its thing
            base.InitializeDefaults(ribbon, context);

            // only if dragging an actual C1Ribbon
            if (ribbon.ItemType.FullName != "BELVIVAN.Ribbon.C1Ribbon") return;

            // insert a Home tab in the ribbon
            var tab = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonTabItem"));
            // The tab is still detached here; it becomes part of the ribbon only when it is added
            // to the ribbon's content collection after both groups are filled.
            tab.Properties["Header"].SetValue("Home");

            // add Clipboard and Font groups to the tab
            var clipboard = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonGroup"));
            // Clipboard gets no size definition, so its buttons keep whatever sizing the group
            // uses by default; only Font is configured below.
            clipboard.Properties["Header"].SetValue("Clipboard");
            var font = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonGroup"));
            font.Properties["Header"].SetValue("Font");
            // One group size definition holding a single control size definition whose IconSize is
            // Medium. It is set on the Font group only, so that group's six buttons are sized
            // differently from the three Clipboard buttons.
            var sizes = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonGroupSizeDefinition"));
            var normalButtons = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonControlSizeDefinition"));
            normalButtons.Properties["IconSize"].SetValue("Medium");
            sizes.Content.Collection.Add(normalButtons);
            // The size-definition item itself is the property value. The control size definition
            // had to be added to its content before this point.
            font.Properties["GroupSizeDefinitions"].SetValue(sizes);

            // add buttons to the clipboard group
            var paste = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            paste.Properties["Label"].SetValue("Paste");
            // Each plain icon follows the same three steps: a path icon holding geometry Data,
            // wrapped as the Content of a C1IconTemplate, which is then set as the button's
            // IconTemplate.
            var pasteIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
            // The geometry string is kept exactly as given. This icon sets only Data and no
            // ViewBox. The same is true of the copy, cut, grow, shrink and bold icons; only the
            // parts of the two composite icons set one.
            pasteIcon.Properties["Data"].SetValue("M336,64h-64V32c0-17.6-14.4-32-32-32h-64c-17.602,0-32,14.4-32,32v32H80v64h256V64z M240,64h-64V32.057c0.017-0.019,0.036-0.039,0.057-0.057h63.884c0.021,0.018,0.041,0.038,0.059,0.057V64z M400,160V80c0-8.8-7.199-16-16-16h-32v32h16v64H176v224H48V96h16V64H32c-8.801,0-16,7.2-16,16v320c0,8.8,7.199,16,16,16h144v96h224l96-96V160H400z M400,466.745V416h50.744L400,466.745z M464,384h-96v96H208V192h256V384z");
            var pasteIconTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            pasteIconTemplate.Content.SetValue(pasteIcon);
            paste.Properties["IconTemplate"].SetValue(pasteIconTemplate);

            // Built in the same way as Paste: label, path icon, template, IconTemplate.
            var copy = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            copy.Properties["Label"].SetValue("Copy");
            var copyIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
            copyIcon.Properties["Data"].SetValue("M416,128h-96V96L224,0H0v384h192v128h320V224L416,128z M416,173.255L466.744,224H416V173.255z M224,45.255L274.745,96H224V45.255z M32,32h160v96h96v224H32V32z M480,480H224v-96h96V160h64v96h96V480z");
            var copyIconTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            copyIconTemplate.Content.SetValue(copyIcon);
            copy.Properties["IconTemplate"].SetValue(copyIconTemplate);

            // Built in the same way as Paste: label, path icon, template, IconTemplate.
            var cut = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            cut.Properties["Label"].SetValue("Cut");
            var cutIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
            cutIcon.Properties["Data"].SetValue("M398.638,309.175c-34.2,0-64.1,19.2-79.3,47.4l-52.4-99.3l119.7-227.7c5.2-9.4,2.1-21.9-8.3-27.1c-9.4-5.2-21.9-2.1-27.1,8.3l-107,203.5l-106.6-202.5c-5.2-9.4-16.7-13.5-27.1-8.3c-9.4,5.2-13.5,16.7-8.3,27.1l119.7,226.2        l-52.2,99.2c-15.4-27.9-45-46.8-79-46.8c-49.7,0-90.1,40.4-90.1,90.1s40.4,90.1,90.1,90.1c37.1,0,69.1-22.6,82.9-54.7l71-135.2        l69.5,131.2c12.8,34.2,45.8,58.6,84.5,58.6c49.7,0,90.1-40.4,90.1-90.1S448.337,309.175,398.638,309.175z M90.738,448.475        c-27.1,0-49.1-22-49.1-49.1s22-49.1,49.1-49.1s49.1,22,49.1,49.1S117.838,448.475,90.738,448.475z M398.638,448.475        c-27.1,0-49.1-22-49.1-49.1s22-49.1,49.1-49.1s49.1,22,49.1,49.1S425.737,448.475,398.638,448.475z");
            var cutIconTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            cutIconTemplate.Content.SetValue(cutIcon);
            cut.Properties["IconTemplate"].SetValue(cutIconTemplate);

            // Items appear in the group in the order they are added: Paste, then Copy, then Cut.
            clipboard.Content.Collection.Add(paste);
            clipboard.Content.Collection.Add(copy);
            clipboard.Content.Collection.Add(cut);

            // add buttons to the font group
            var growFont = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            growFont.Properties["Label"].SetValue("Grow Font");
            var growFontIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
            growFontIcon.Properties["Data"].SetValue("M7.4970145,2.1403799 L4.1504855,9.4415856 10.843558,9.4415856 z M13.434122,0.00033855756 C13.572473,-0.0052229784 13.725244,0.058104155 13.830254,0.16311431 L15.496998,1.8293145 14.711415,2.6148977 13.993057,1.8965404 13.993057,5 12.881894,5 12.881894,1.9187579 12.187417,2.6298909 11.392374,1.8537395 13.040227,0.16755771 C13.144118,0.061458283 13.285795,0.00088325932 13.434122,0.00033855756 z M7.4970145,3.1677896E-09 C7.7431393,3.1677896E-09 7.9666233,0.14354308 8.0692377,0.36702706 L14.993996,15.475592 13.849517,16 11.420199,10.700665 3.5731792,10.700665 1.1444788,16 0,15.475592 6.9247909,0.36702706 C7.0274053,0.14354308 7.2508893,3.1677896E-09 7.4970145,3.1677896E-09 z");
            var growFontIconTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            growFontIconTemplate.Content.SetValue(growFontIcon);
            growFont.Properties["IconTemplate"].SetValue(growFontIconTemplate);

            // Built in the same way as Grow Font.
            var shrinkFont = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            shrinkFont.Properties["Label"].SetValue("Shrink Font");
            var shrinkFontIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
            shrinkFontIcon.Properties["Data"].SetValue("M5.6227608,6.0560567 L3.4992347,10.888023 7.7462864,10.887998 z M5.6227608,4 C5.8073545,4 5.9749675,4.1076573 6.051928,4.2752705 L11.245497,15.606693 10.065153,16 8.2431641,12.025498 3.0018699,12.025498 1.1803446,16 0,15.606693 5.193593,4.2752705 C5.2705541,4.1076573 5.4381671,4 5.6227608,4 z M11.007645,0 L12.118808,0 12.118808,3.1034596 12.837166,2.3851023 13.622748,3.1706855 11.956004,4.8368857 C11.850994,4.9418958 11.698223,5.005223 11.559873,4.9996614 11.411545,4.9991168 11.269869,4.9385417 11.165977,4.8324423 L9.5181246,3.1462607 10.313168,2.3701091 11.007645,3.0812421 z");
            var shrinkFontIconTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            shrinkFontIconTemplate.Content.SetValue(shrinkFontIcon);
            shrinkFont.Properties["IconTemplate"].SetValue(shrinkFontIconTemplate);

            // This button's icon is a C1CompositeIcon with two child icons, each with its own
            // ViewBox, wrapped in a single template.
            var fontColor = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            fontColor.Properties["Label"].SetValue("Font Color");
            var composite = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1CompositeIcon"));
            var aIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
            // A ViewBox string is x,y,width,height, giving the region of the icon's own
            // coordinates that is mapped onto the drawn area.
            aIcon.Properties["ViewBox"].SetValue("0,0,469,700");
            aIcon.Properties["Data"].SetValue("M256.19,30.729 C253.031,23.849 246.151,19.43 238.574,19.43 230.997,19.43 224.117,23.849 220.958,30.729 L7.777,495.849 56.226506,511.993 130.99451,348.852 346.13349,348.852 420.92049,511.993 469.37,495.849 256.19,30.729 z M151.40981,302.1621 L238.574,103.82479 325.73819,302.1611 z");
            var bar = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PolygonIcon"));
            bar.Properties["ViewBox"].SetValue("0,0,16,16");
            // In the 16 by 16 ViewBox these four points make a rectangle the full 16 units wide,
            // from y 12.778 to 16. That is a strip 3.222 units tall along the bottom edge, about a
            // fifth of the height.
            bar.Properties["Points"].SetValue("0,12.778 16,12.778 16,16 0,16");
            // A named colour given as a string; Red here, and Yellow for the Highlight bar.
            bar.Properties["Foreground"].SetValue("Red");
            composite.Content.Collection.Add(aIcon);
            composite.Content.Collection.Add(bar);
            var compositeTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            compositeTemplate.Content.SetValue(composite);
            fontColor.Properties["IconTemplate"].SetValue(compositeTemplate);

            var highlight = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            highlight.Properties["Label"].SetValue("Highlight");
            // Built in the same way as the Font Color composite, with a different path and bar
            // colour.
            var compositeh = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1CompositeIcon"));
            var hIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
            // The ViewBox starts at 1811,257 and reaches 1811+419 = 2230 across and 257+443 = 700
            // down. This frames the area where the path's large coordinates lie, so they need no
            // shifting.
            hIcon.Properties["ViewBox"].SetValue("1811,257,419,443");
            hIcon.Properties["Data"].SetValue("M1863.146,512.188l-7.173,81.357l-47.076,47.076l72.528,30.103l24.709-24.709l83.479-7.36l240.154-259.953  L2123.1,272.034L1863.146,512.188z M1952.711,617.908l-36.82,3.202l-35.2-35.199l3.202-36.821L1952.711,617.908z M2188.274,379.068  l-207.841,227.641l-85.342-85.342l227.641-207.841L2188.274,379.068z");
            var hBar = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PolygonIcon"));
            hBar.Properties["ViewBox"].SetValue("0,0,16,16");
            // Same bottom strip as the Font Color bar: the full width, 3.222 units tall, at the
            // bottom of a 16 by 16 box.
            hBar.Properties["Points"].SetValue("0,12.778 16,12.778 16,16 0,16");
            hBar.Properties["Foreground"].SetValue("Yellow");
            // Here the bar is added before the path, the reverse of the Font Color composite; the
            // collection keeps the order in which items are added.
            compositeh.Content.Collection.Add(hBar);
            compositeh.Content.Collection.Add(hIcon);
            var compositehTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            compositehTemplate.Content.SetValue(compositeh);
            highlight.Properties["IconTemplate"].SetValue(compositehTemplate);

            // Built in the same way as the Clipboard buttons.
            var bold = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            bold.Properties["Label"].SetValue("Bold");
            var boldIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PathIcon"));
            boldIcon.Properties["Data"].SetValue("M198.102,134.449c15.233-11.431,28.497-29.829,28.497-59.239v-0.753c0-18.694-6.274-34.93-18.649-48.258  c-0.059-0.064-0.12-0.127-0.181-0.189C191.021,8.994,165.96,0,135.294,0H49.656c-4.971,0-9,4.029-9,9v263.332c0,4.971,4.029,9,9,9  h90.331c29.385,0,54.297-7.214,72.043-20.863c18.741-14.414,28.647-35.157,28.647-59.988v-0.753  C240.677,170.226,226.043,147.94,198.102,134.449z M140.709,236.624H86.813v-74.919h48.842c19.735,0,35.34,3.551,45.129,10.27  c8.757,6.011,13.015,14.474,13.015,25.872v0.752C193.799,232.919,156.671,236.624,140.709,236.624z M130.58,117.372H86.813V44.709  h45.955c29.839,0,46.952,12.351,46.952,33.886v0.752C179.719,112.432,148.932,117.372,130.58,117.372z");
            var boldIconTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            boldIconTemplate.Content.SetValue(boldIcon);
            bold.Properties["IconTemplate"].SetValue(boldIconTemplate);

            var italic = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ButtonTool"));
            italic.Properties["Label"].SetValue("Italic");
            // Unlike the other single icons, this is a polygon given by a Points list of x,y pairs
            // rather than path Data; no ViewBox is set on it.
            var italicIcon = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1PolygonIcon"));
            italicIcon.Properties["Points"].SetValue("1502.13,0 1502.13,97.586 1658.97,97.586 1354.679,894.543 1160.577,894.543 1160.577,992.129 1615.981,992.129 1615.981,894.543 1459.14,894.543 1763.431,97.586 1957.534,97.586 1957.534,0");
            var italicIconTemplate = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Core.C1IconTemplate"));
            italicIconTemplate.Content.SetValue(italicIcon);
            italic.Properties["IconTemplate"].SetValue(italicIconTemplate);

            // This sets the order of the Font group: Grow Font, Shrink Font, Font Color,
            // Highlight, Bold, Italic.
            font.Content.Collection.Add(growFont);
            font.Content.Collection.Add(shrinkFont);
            font.Content.Collection.Add(fontColor);
            font.Content.Collection.Add(highlight);
            font.Content.Collection.Add(bold);
            font.Content.Collection.Add(italic);

            // Clipboard is added first, so it comes before Font on the tab. Each group is complete
            // before it is added, so adding the tab to the ribbon brings in the whole tree in one
            // step.
            tab.Content.Collection.Add(clipboard);
            tab.Content.Collection.Add(font);

            // then add it to the ribbon
            ribbon.Content.Collection.Add(tab);

            // also set VerticalAlignment to Top
            ribbon.Properties["VerticalAlignment"].SetValue("Top");

            // set IsCollapsed to false (for best exprenece at design time)
            ribbon.Properties["IsCollapsed"].SetValue("False");
        }
    }
}
