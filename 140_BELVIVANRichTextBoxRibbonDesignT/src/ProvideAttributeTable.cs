/*
 * Gives the ribbon and tool-strip controls their design-time behaviour and registers it.
 * AttributeTableHook attaches each feature by type-name string. The initializers rebuild a
 * control's content from an XML file embedded in this assembly. The same ResetTools methods also
 * run from the Reset Tools context-menu entries and from the confirmed Generate All commands, so
 * every path produces the same default layout. The action providers order their groups and
 * property editors with tokens counted upward from the base class's Token_Group_Specific and
 * Token_Property_Content values.
 */
using System;
using BELVIVAN.Core.DesignTools;
using BELVIVAN.RichTextBox.Ribbon.DesignTools.Resources;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows.Input;
using System.Xml.Linq;

namespace BELVIVAN.RichTextBox.Ribbon.DesignTools
{
    /// <summary>
    /// Manage attribute table for BELVIVAN.RichTextBox.Ribbon.DesignTools.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Controls are named by full type-name strings, not typeof, so a control type renamed
        /// elsewhere must be renamed here as well. Each control gets an initializer, a reset
        /// context menu, a Binding and a Common action provider, and a documentation attribute.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxRibbon", new FeatureAttribute(typeof(RichTextBoxRibbonInitializer)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxRibbon", new FeatureAttribute(typeof(RichTextBoxRibbonResetToolsContextMenuProvider)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxToolStrip", new FeatureAttribute(typeof(RichTextBoxToolStripInitializer)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxToolStrip", new FeatureAttribute(typeof(RichTextBoxToolStripResetToolsContextMenuProvider)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxRibbon", new FeatureAttribute(typeof(RichTextBoxRibbonBindingSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxRibbon", new FeatureAttribute(typeof(RichTextBoxRibbonSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxRibbon", new DocumentationAttribute("https://docs.example/wpf/online-richtextbox/richtextbox-ribbon.html"));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxToolStrip", new FeatureAttribute(typeof(RichTextBoxToolStripBindingSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxToolStrip", new FeatureAttribute(typeof(RichTextBoxToolStripSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.RichTextBox.Ribbon.C1RichTextBoxToolStrip", new DocumentationAttribute("https://docs.example/wpf/online-richtextbox/richtextbox-toolstrip.html"));
        }
    }

    /// <summary>
    /// Fills a newly created ribbon with its default alignment and the tab, group and tool tree
    /// described by the embedded ribbon XML.
    /// </summary>
    class RichTextBoxRibbonInitializer : DefaultInitializer
    {
        /// <summary>
        /// Sets VerticalAlignment before building the tools, and passes it as the string "Top"
        /// rather than an enum value.
        /// </summary>
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            var richTextBoxRibbon = item;

            richTextBoxRibbon.Properties["VerticalAlignment"].SetValue("Top");

            ResetTools(item, context);
        }

        /// <summary>
        /// Rebuilds the tree bottom-up in document order. For each RibbonTabItem it builds the
        /// groups. For each group it fills in size definitions, tool strips and tools, then appends
        /// the group to its tab and the tab to the ribbon. A missing Header or Size attribute makes
        /// Attribute return null, so reading its Value throws.
        /// </summary>
        internal static void ResetTools(ModelItem item, EditingContext context)
        {
            // Existing content is cleared before the resource is read, so if loading or parsing
            // throws, the ribbon is left empty.
            item.Content.Collection.Clear();

            // The manifest resource name is the default namespace plus the folder path plus the
            // file name; renaming or moving the XML file means changing this string.
            XElement tools = XDocument.Load(typeof(RichTextBoxRibbonInitializer).Assembly.GetManifestResourceStream(@"BELVIVAN.RichTextBox.Ribbon.DesignTools.Resources.DefaultRibbonTools.xml")).Root;

            // Only direct root children named RibbonTabItem become tabs; any other root element is
            // skipped.
            foreach (var tabElem in tools.Elements("RibbonTabItem"))
            {
                string tabHeader = tabElem.Attribute("Header").Value;
                ModelItem ribbonTab = ModelFactory.CreateItem(context, new TypeIdentifier(@"BELVIVAN.Ribbon.RibbonTabItem"));
                ribbonTab.Properties["Header"].SetValue(tabHeader);

                foreach (var groupElem in tabElem.Elements("RibbonGroup"))
                {
                    string groupHeader = groupElem.Attribute("Header").Value;
                    ModelItem ribbonGroup = ModelFactory.CreateItem(context, new TypeIdentifier(@"BELVIVAN.Ribbon.RibbonGroup"));
                    ribbonGroup.Properties["Header"].SetValue(groupHeader);

                    // Every direct child of a group falls into one of three cases: a
                    // size-definition block, a nested tool strip, or a single tool handed to
                    // AddTool.
                    foreach (XElement elem in groupElem.Elements())
                    {
                        if (elem.Name == "RibbonGroup.GroupSizeDefinitions")
                        {
                            // Inside the size block, only RibbonGroupSizeDefinition children are
                            // used, and inside those only RibbonToolSizeDefinition children. Other
                            // element names are ignored.
                            foreach (var groupSizeDef in elem.Elements())
                            {
                                if (groupSizeDef.Name == "RibbonGroupSizeDefinition")
                                {
                                    ModelItem ribbonGroupSize = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonGroupSizeDefinition"));

                                    foreach (var toolSizeDef in groupSizeDef.Elements())
                                    {
                                        if (toolSizeDef.Name == "RibbonToolSizeDefinition")
                                        {
                                            ModelItem ribbonToolSize = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonToolSizeDefinition"));
                                            // The Size attribute is copied as a raw string onto
                                            // the tool size definition, in the order the tools
                                            // appear.
                                            ribbonToolSize.Properties["Size"].SetValue(toolSizeDef.Attribute("Size").Value);
                                            ribbonGroupSize.Content.Collection.Add(ribbonToolSize);
                                        }
                                    }

                                    // Size definitions go into the GroupSizeDefinitions collection
                                    // rather than Content, so they do not appear among the group's
                                    // tools.
                                    ribbonGroup.Properties["GroupSizeDefinitions"].Collection.Add(ribbonGroupSize);
                                }
                            }
                        }
                        else if (elem.Name == "C1ToolStrip")
                        {
                            // Each tool inside a nested tool-strip element is added to a new tool
                            // strip, which then becomes one content item of the group.
                            var toolStrip = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ToolStrip"));

                            foreach (var toolElem in elem.Elements())
                            {
                                AddTool(toolStrip, toolElem, context);
                            }

                            ribbonGroup.Content.Collection.Add(toolStrip);
                        }
                        else
                        {
                            // Any unrecognised element name is treated as a tool type name; see
                            // AddTool.
                            AddTool(ribbonGroup, elem, context);
                        }
                    }

                    ribbonTab.Content.Collection.Add(ribbonGroup);
                }

                // The tab is appended only after all its groups are built, so tabs keep the order
                // they have in the XML.
                item.Content.Collection.Add(ribbonTab);
            }
        }

        /// <summary>
        /// Separators come from the BELVIVAN.Ribbon namespace; every other tool name is looked up in
        /// BELVIVAN.RichTextBox.Ribbon, so the XML element name must equal a type name there.
        /// </summary>
        internal static void AddTool(ModelItem item, XElement elem, EditingContext context)
        {
            // XName comparison also matches the namespace, so this only recognises an unqualified
            // separator element.
            if (elem.Name == "C1ToolSeparator")
            {
                ModelItem toolSeparator = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.Ribbon.C1ToolSeparator"));

                item.Content.Collection.Add(toolSeparator);
            }
            else
            {
                // LocalName drops any XML namespace, so a qualified element still maps to the
                // unqualified type name.
                ModelItem tool = ModelFactory.CreateItem(context, new TypeIdentifier("BELVIVAN.RichTextBox.Ribbon." + elem.Name.LocalName));

                if (tool != null)
                {
                    item.Content.Collection.Add(tool);
                }
            }
        }
    }

    /// <summary>
    /// Fills a tool strip with the flat list of tools from the embedded tool-strip XML. Unlike the
    /// ribbon initializer, it sets no properties first.
    /// </summary>
    class RichTextBoxToolStripInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            ResetTools(item, context);
        }

        /// <summary>
        /// Every root child is handed to the ribbon initializer's AddTool, so the two controls
        /// share one rule for separators and tool type names. Nesting is not supported here.
        /// </summary>
        internal static void ResetTools(ModelItem item, EditingContext context)
        {
            // As with the ribbon, content is cleared before the file is read, so a load failure
            // leaves the tool strip empty.
            item.Content.Collection.Clear();

            XElement tools = XDocument.Load(typeof(RichTextBoxToolStripInitializer).Assembly.GetManifestResourceStream(@"BELVIVAN.RichTextBox.Ribbon.DesignTools.Resources.DefaultToolStripTools.xml")).Root;

            foreach (var toolElem in tools.Elements())
            {
                RichTextBoxRibbonInitializer.AddTool(item, toolElem, context);
            }
        }
    }

    /// <summary>
    /// Adds a Reset Tools entry to the designer context menu, labelled from the resource file.
    /// </summary>
    class RichTextBoxRibbonResetToolsContextMenuProvider : PrimarySelectionContextMenuProvider
    {
        public RichTextBoxRibbonResetToolsContextMenuProvider()
        {
            var resetToolsAction = new MenuAction(Resources.Resources.ResetToolsLabel);
            resetToolsAction.Execute += OnResetTools;
            this.Items.Add(resetToolsAction);
        }

        /// <summary>
        /// Only the primary selection is reset; other items selected with it are left unchanged.
        /// </summary>
        private void OnResetTools(object sender, MenuActionEventArgs e)
        {
            RichTextBoxRibbonInitializer.ResetTools(e.Selection.PrimarySelection, e.Context);
        }
    }

    /// <summary>
    /// Tool-strip counterpart of the ribbon reset menu; it calls the tool-strip ResetTools instead.
    /// </summary>
    class RichTextBoxToolStripResetToolsContextMenuProvider : PrimarySelectionContextMenuProvider
    {
        public RichTextBoxToolStripResetToolsContextMenuProvider()
        {
            var resetToolsAction = new MenuAction(Resources.Resources.ResetToolsLabel);
            resetToolsAction.Execute += OnResetTools;
            this.Items.Add(resetToolsAction);
        }

        private void OnResetTools(object sender, MenuActionEventArgs e)
        {
            RichTextBoxToolStripInitializer.ResetTools(e.Selection.PrimarySelection, e.Context);
        }
    }

    /// <summary>
    /// The Binding panel for the ribbon exposes only an editor for its Items property.
    /// </summary>
    public class RichTextBoxRibbonBindingSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get
            {
                return "Binding";
            }
        }
        public override void Initialize()
        {
            base.Initialize();

            AddGroup(new ActionGroup(
                Token_Group_General,
                new PropertyAction(Token_Property_Items, "Items")));
        }
        #region Token definition

        /// <summary>
        /// Static initializers run in textual order, so this field must stay above the token built
        /// from it. If moved below, the token would be computed from the default zero.
        /// </summary>
        static readonly int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        /// <summary>
        /// This token is one past the base specific-group token, which puts the group after the
        /// base class's own groups.
        /// </summary>
        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);

        static readonly int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        internal static ActionToken Token_Property_Items = new ActionToken(TokenPropertyContent + 1);
        #endregion
    }

    /// <summary>
    /// The Common panel for the ribbon. It offers layout property editors, commands to add a tab or
    /// regenerate all items, and a link that opens the full property list.
    /// </summary>
    public class RichTextBoxRibbonSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get
            {
                return "Common";
            }
        }
        public override void Initialize()
        {
            // The flag is assigned before base.Initialize() runs; the Binding providers leave it
            // at its default.
            ShowNameProperty = true;
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_General, new ActionBase[]
            {
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")}));
            // Simulates an F4 key press, the key the View All Properties link relies on, instead
            // of opening a window directly.
            var showPropertiesAction = new LinkAction("View All Properties", () => BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(Key.F4));

            AddGroup(new ActionGroup(Token_Group_Behaviour, new

            ActionBase[]
            {
                new CommandAction("Add Ribbon Tab", new AddRibbonTabCommand(), ModelItem),
                new CommandAction("Generate All Ribbon Items", new GenerateAllRibbonItemsCommand(), ModelItem),
                showPropertiesAction
            }));
        }

        internal class AddRibbonTabCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }
            /// <summary>
            /// Adds one tab containing one group to the Items collection. The tab header numbers
            /// from the current count: with two existing items, the new tab is titled "Header 3".
            /// Numbers can repeat if tabs were removed or renamed earlier.
            /// </summary>
            public void Execute(object parameter)
            {
                var item = parameter as ModelItem;

                if (item != null)
                {
                    ModelItem ribbonTab = ModelFactory.CreateItem(item.Context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonTabItem"));
                    // The group is created in the new tab's context and is attached to the tab's
                    // Groups collection before the tab joins the ribbon.
                    ModelItem ribbonGroup = ModelFactory.CreateItem(ribbonTab.Context, new TypeIdentifier("BELVIVAN.Ribbon.RibbonGroup"));
                    ribbonTab.Properties["Header"].SetValue(string.Format("Header {0}", item.Properties["Items"].Collection.Count + 1));
                    ribbonGroup.Properties["Header"].SetValue("Header 1");
                    ribbonTab.Properties["Groups"].Collection.Add(ribbonGroup);
                    item.Properties["Items"].Collection.Add(ribbonTab);
                }
            }
        }

        internal class GenerateAllRibbonItemsCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Asks for confirmation first, because ResetTools clears the ribbon's content before
            /// rebuilding it.
            /// </summary>
            public void Execute(object parameter)
            {
                var item = parameter as ModelItem;
                if (item != null)
                {
                    string message = "Generating the default ribbon items will replace all current items. Do you want to proceed?";

                    // Only an explicit Yes runs the reset; No, or closing the box, leaves the
                    // items unchanged.
                    if (System.Windows.MessageBox.Show(message, "Warning", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Yes)
                    {
                        RichTextBoxRibbonInitializer.ResetTools(item, item.Context);
                    }
                }
            }
        }

        #region Token definition
        static readonly int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        /// <summary>
        /// The General and Behaviour groups are one and two past the base specific-group token, so
        /// General is listed before Behaviour.
        /// </summary>
        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);

        static readonly int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        /// <summary>
        /// The property tokens number the editors one to four past the content-property token,
        /// following the order Margin, Padding, HorizontalAlignment, VerticalAlignment.
        /// </summary>
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 4);
        #endregion
    }

    /// <summary>
    /// Tool-strip copy of the ribbon's Binding panel, with its own token fields so the two classes
    /// are independent.
    /// </summary>
    public class RichTextBoxToolStripBindingSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get
            {
                return "Binding";
            }
        }
        public override void Initialize()
        {
            base.Initialize();

            AddGroup(new ActionGroup(
                Token_Group_General,
                new PropertyAction(Token_Property_Items, "Items")));
        }
        #region Token definition

        static readonly int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);

        static readonly int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        internal static ActionToken Token_Property_Items = new ActionToken(TokenPropertyContent + 1);
        #endregion
    }

    /// <summary>
    /// The Common panel for the tool strip. Compared with the ribbon panel, it adds an editor for
    /// the RichTextBox property and has no Add Ribbon Tab command.
    /// </summary>
    public class RichTextBoxToolStripSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get
            {
                return "Common";
            }
        }
        public override void Initialize()
        {
            ShowNameProperty = true;
            base.Initialize();

            AddGroup(new ActionGroup(Token_Group_General, new ActionBase[]
            {
                new PropertyAction(Token_Property_RichTextBox, "RichTextBox"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")}));
            var showPropertiesAction = new LinkAction("View All Properties", () => BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(Key.F4));

            // The Behaviour group holds the regenerate command and the link, in that order.
            AddGroup(new ActionGroup(Token_Group_Behaviour, new
ActionBase[]
            {
                new CommandAction("Generate All ToolStrip Items", new GenerateAllToolStripItemsCommand(), ModelItem),
                showPropertiesAction
            }));
        }

        internal class GenerateAllToolStripItemsCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }
            /// <summary>
            /// Same confirmation flow as the ribbon command, but it rebuilds the flat tool list
            /// from the tool-strip XML.
            /// </summary>
            public void Execute(object parameter)
            {
                var item = parameter as ModelItem;
                if (item != null)
                {
                    string message = "Generating the default toolstrip items will replace all current items. Do you want to proceed?";

                    if (System.Windows.MessageBox.Show(message, "Warning", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Yes)
                    {
                        RichTextBoxToolStripInitializer.ResetTools(item, item.Context);
                    }
                }
            }
        }

        #region Token definition
        static readonly int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);

        static readonly int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        /// <summary>
        /// RichTextBox takes the first slot past the content-property token, so the other four
        /// editors each move down one position compared with the ribbon panel.
        /// </summary>
        internal static ActionToken Token_Property_RichTextBox = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 5);
        #endregion
    }
}
