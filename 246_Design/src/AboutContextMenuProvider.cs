using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using System;

internal class AboutContextMenuProvider : PrimarySelectionContextMenuProvider
{
    public AboutContextMenuProvider()
    {
        MenuAction title = new MenuAction("About");
        title.Execute += ShowAboutBox;
        this.Items.Add(title);

        this.UpdateItemStatus += delegate(Object s, MenuActionEventArgs e)
        {
            // Runs each time the menu is refreshed, so the label always names the currently
            // selected control's type.
            if (e.Selection != null && e.Selection.PrimarySelection != null)
                title.DisplayName = string.Format("About {0}...", e.Selection.PrimarySelection.ItemType.Name);
        };
    }

    private void ShowAboutBox(object sender, MenuActionEventArgs e)
    {
        // The menu can run with nothing selected; without this check the type lookups below would
        // dereference null.
        if (e.Selection != null && e.Selection.PrimarySelection != null)
        {
            System.Reflection.Assembly c1AssemblyReference = null;

            //Get the assembly of this context provider which contains C1 controls
            System.Reflection.Assembly c1Controls = this.GetType().Assembly;

            //If the controls are in a design assembly we will go find the UI assembly as this contains licensing code
            System.Reflection.Assembly c1ControlsUI = ProvideAttributeTableBase.GetC1ControlAssembly(c1Controls);

            //If we are on a design assembly go find the UI assembly
            if (string.Compare(c1ControlsUI.GetName().Name, "BELVIVAN.4.6.2", true) != 0)
                c1AssemblyReference = ProvideAttributeTableBase.GetAssemblyByName("BELVIVAN.4.6.2");
            else
                c1AssemblyReference = c1ControlsUI;

            //Get the licensing provider type from the assembly with our licensing code
            Type c1UtilProviderInfoType = c1AssemblyReference.GetType("C1.Util.Licensing.ProviderInfo");

            if (c1UtilProviderInfoType != null)
            {
                Type c1UtilLicenseInfoType = c1AssemblyReference.GetType("C1.Util.Licensing.LicenseInfo");

                // Both static and non-public methods are searched, and the overload is matched
                // exactly on (Type, LicenseInfo), so a renamed or re-signatured method yields null
                // and the dialog silently never opens.
                System.Reflection.MethodInfo aboutBoxMethod = c1UtilProviderInfoType.GetMethod("ShowAboutBox", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static,
                    null,
                    new Type[] { typeof(Type), System.Reflection.IntrospectionExtensions.GetTypeInfo(c1UtilLicenseInfoType) },
                    null);

                string controlClassName = e.Selection.PrimarySelection.ItemType.FullName;
                Type controlType = c1ControlsUI.GetType(controlClassName);

                if (controlType == null)
                {
                    string assemblyName;

                    // These two controls live in assemblies whose names do not match their
                    // namespaces, so the namespace rule below would look in the wrong assembly.
                    if (controlClassName.Equals("BELVIVAN.FlexGrid.C1FlexSheet"))
                    {
                        assemblyName = "BELVIVAN.FlexSheet";
                    }
                    else if (controlClassName.Equals("BELVIVAN.Chart.Finance.C1FinancialChart"))
                    {
                        assemblyName = "BELVIVAN.FinancialChart";
                    }
                    else
                    {
                        // Uses the namespace as the assembly name, e.g. "BELVIVAN.Chart.C1Chart"
                        // gives "BELVIVAN.Chart"; a name with no dot makes LastIndexOf return -1 and
                        // Substring throw.
                        assemblyName = controlClassName.Substring(0, controlClassName.LastIndexOf("."));
                    }
                    System.Reflection.Assembly asm = ProvideAttributeTableBase.GetAssemblyByName(assemblyName + ".4.6.2");
                    controlType = asm.GetType(controlClassName);
                    //C1FormattedTextBox is located in a special assembly
                    if (controlType == null && assemblyName.Equals("BELVIVAN.RichTextBox"))
                    {
                        asm = ProvideAttributeTableBase.GetAssemblyByName("BELVIVAN.RichTextBox.Toolbar.4.6.2");
                        controlType = asm.GetType(controlClassName);
                    }
                }
                //If we found the aboutBoxMethod call it
                if (aboutBoxMethod != null)
                    aboutBoxMethod.Invoke(null, new object[] { controlType, null });
            }
        }
    }
}
