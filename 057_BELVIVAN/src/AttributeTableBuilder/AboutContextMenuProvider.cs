/*
 * Adds an "About" item to the designer context menu for the primary selection and shows an about
 * box for the selected control through reflection. The constructor registers the action and
 * relabels it from the selection's type name whenever item status is updated. ShowAboutBox finds
 * the assembly with the licensing types, resolves the selected item's runtime Type from the
 * control assembly or a sibling assembly derived from the type name, then calls a static
 * ShowAboutBox method with that Type and a null license argument. If ProviderInfo or its
 * ShowAboutBox method is not found, nothing is shown.
 */
using System;
using System.Reflection;

using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

    class AboutContextMenuProvider : Microsoft.VisualStudio.DesignTools.Extensibility.Interaction.PrimarySelectionContextMenuProvider
    {
        public AboutContextMenuProvider()
        {
            var aboutAction = new MenuAction("About");
            aboutAction.Execute += ShowAboutBox;
            Items.Add(aboutAction);
            // The label follows the selected type's short name, e.g. a selected C1Gauge gives
            // "About C1Gauge..."; with no primary selection the previous label stays.
            UpdateItemStatus += delegate(object s, MenuActionEventArgs e)
            {
                if (e.Selection != null && e.Selection.PrimarySelection != null)
                    aboutAction.DisplayName = string.Format("About {0}...", ((TypeIdentifier)e.Selection.PrimarySelection.ItemType).Name);
            };
        }

        void ShowAboutBox(object sender, MenuActionEventArgs e)
        {
            if (e.Selection != null && e.Selection.PrimarySelection != null)
            {
                Assembly asmC1 = null;
                // Selected types are looked up in this control assembly first, before any sibling
                // assembly.
                var assembly = ProvideAttributeTableBase.GetC1ControlAssembly(this.GetType().Assembly);
                // The licensing types are looked up in the "BELVIVAN.4.6.2" assembly; the comparison
                // ignores case, and the control assembly is reused when it already is that one.
                if (0 != string.Compare(assembly.GetName().Name, "BELVIVAN.4.6.2", true))
                {
                    asmC1 = ProvideAttributeTableBase.GetAssemblyByName("BELVIVAN.4.6.2");
                }
                else
                {
                    asmC1 = assembly;
                } 

                Type providerInfoType = asmC1.GetType("C1.Util.Licensing.ProviderInfo");
                if (providerInfoType != null)
                {
                    Type licenseInfoType = asmC1.GetType("C1.Util.Licensing.LicenseInfo");
                    // Only a static method of either visibility whose parameters are exactly
                    // (Type, LicenseInfo) matches; otherwise mi is null.
                    MethodInfo mi = providerInfoType.GetMethod(
                                      "ShowAboutBox",
                                      BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
                                      null,
                                      new Type[] { typeof(Type), licenseInfoType.GetTypeInfo() },
                                      null);
                    
                    var typeName = e.Selection.PrimarySelection.ItemType.FullName;
                    var type = assembly.GetType(typeName);
                    if (type == null)
                    {
                        string assemblyName;
                        // These two types live in assemblies not named after their namespace, so
                        // they are mapped by hand.
                        if (typeName.Equals("BELVIVAN.FlexGrid.C1FlexSheet"))
                        {
                            assemblyName = "BELVIVAN.FlexSheet";
                        }
                        else if (typeName.Equals("BELVIVAN.Chart.Finance.C1FinancialChart"))
                        {
                            assemblyName = "BELVIVAN.FinancialChart";
                        }
                        else
                        {
                            // Falls back to the namespace as the assembly name, e.g.
                            // "BELVIVAN.Gauge.C1Gauge" gives "BELVIVAN.Gauge", then
                            // "BELVIVAN.Gauge.4.6.2" is loaded.
                            assemblyName = typeName.Substring(0, typeName.LastIndexOf("."));
                        }

                        type = ProvideAttributeTableBase.GetAssemblyByName(assemblyName + ".4.6.2").GetType(typeName);
                        // RichTextBox types missing from the main assembly are tried once more in
                        // the toolbar assembly.
                        if (type == null && assemblyName.Equals("BELVIVAN.RichTextBox"))
                        {
                            type = ProvideAttributeTableBase.GetAssemblyByName("BELVIVAN.RichTextBox.Toolbar.4.6.2").GetType(typeName);
                        }
                    }

                    if (mi == null)
                    {
                        return;
                    }

                    // The target is null because the method is static, and null is passed for the
                    // LicenseInfo parameter.
                    mi.Invoke(null, new object[] { type, null });
                }
            }
        }
    }
