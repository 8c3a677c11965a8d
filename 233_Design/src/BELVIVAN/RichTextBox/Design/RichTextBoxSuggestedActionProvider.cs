/*
 * Builds the designer's "General" suggested-actions panel for the rich text box. The panel has a
 * ViewMode property action and a single Behaviour command. When the toolbar assembly is already
 * referenced, the command creates a toolbar element bound by element name to the selected control
 * and adds it to the parent's content. Otherwise the command finds the toolbar DLL through a
 * registry folder or a fixed fallback folder and sets an assembly reference item in the editing
 * context.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Linq;
using System.Collections.Generic;

namespace BELVIVAN.RichTextBox.Design
{
    /// <summary>
    /// A suggested actions provider for the <see cref="C1RichTextBox"/> class.
    /// </summary>
    public class RichTextBoxSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Caches the base provider's token values so the custom tokens below are placed directly
        /// after them, for example a base of 100 gives groups 101 and 102.
        /// </summary>
        static private int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        static private int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);
        internal static ActionToken Token_Property_ViewMode = new ActionToken(TokenPropertyContent + 1);

        public override string Header
        {
            get { return "General"; }
        }

        public override void Initialize()
        {
            ShowNameProperty = true;
            base.Initialize();           

            AddGroup(new ActionGroup(Token_Group_General,
                new PropertyAction(Token_Property_ViewMode, "ViewMode")));

            // add names of C1 assemblies you want to reference
            bool hasToolbarAssembly = ContainsAssembly(this.ModelItem, "BELVIVAN.RichTextBox.Toolbar.4.6.2");
            // The choice is made once per Initialize, so after the reference is added, the
            // add-toolbar command appears only when Initialize runs again.
            if (hasToolbarAssembly)
            {
                AddGroup(new ActionGroup(Token_Group_Behaviour,
                    new CommandAction("Add RichTextBoxToolbar", new AddRichTextBoxToolbarCommand(), ModelItem)));
            }
            else
            {
                AddGroup(new ActionGroup(Token_Group_Behaviour,
                    new CommandAction("Add RichTextBoxToolbar Assembly", new AddRichTextBoxToolbarDllCommand(), ModelItem)));
            }
        }

        private bool ContainsAssembly(ModelItem modelItem, string assemblyName)
        {
            // Reads the AssemblyReferences item from the editing context and matches names with
            // exact, case-sensitive string equality, so the version suffix in the name must match
            // too.
            AssemblyReferences assemblyReferences = ModelItem.Context.Items.GetValue<AssemblyReferences>();
            return assemblyReferences.ReferencedAssemblies.Any(r => r.Name == assemblyName);
        }

        /// <summary>
        /// CanExecute returns true, so the action is always enabled, and any failure is handled
        /// inside Execute.
        /// </summary>
        internal class AddRichTextBoxToolbarDllCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // Does nothing unless the command parameter is a ModelItem.
                if (parameter is ModelItem modelItem)
                {
                    // EN-735 the registry key holds the path to the referenced assemblies
                    RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\.NETFramework\v4.6.2\AssemblyFoldersEx\C1StudioWPF");
                    string c1RichTextBoxToolBarPath = null;
                    if (registryKey != null)
                    {
                        // Uses the key's default value as the folder; a missing key or a null or
                        // empty value falls through to the fixed folder below.
                        c1RichTextBoxToolBarPath = registryKey.GetValue("")?.ToString();
                        registryKey.Close();
                    }
                    if (string.IsNullOrEmpty(c1RichTextBoxToolBarPath))
                    {
                        c1RichTextBoxToolBarPath = @"C:\Program Files (x86)\VelteNor\WPF Edition\bin\v452";
                    }
                    string c1RichTextBoxToolBarAssemblyPath = Path.Combine(c1RichTextBoxToolBarPath, "BELVIVAN.RichTextBox.Toolbar.4.6.2.dll");
                    // If the DLL is absent, an error box is shown and the model is left untouched.
                    if (!File.Exists(c1RichTextBoxToolBarAssemblyPath))
                    {
                        MessageBox.Show("The RichTextBoxToolbar assembly is not found. Please add it and try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    // The context change is made inside an edit scope and committed by Complete
                    // before the scope is disposed.
                    using (var scope = modelItem.BeginEdit())
                    {
                        AssemblyIdentifier assemblyIdentifier = new AssemblyIdentifier("BELVIVAN.RichTextBox.Toolbar.4.6.2", c1RichTextBoxToolBarAssemblyPath);
                        List<AssemblyIdentifier> assemblies = new List<AssemblyIdentifier>();
                        assemblies.Add(assemblyIdentifier);
                        AssemblyReferences assemblyReferences = new AssemblyReferences(assemblies);
                        // Publishes an AssemblyReferences item that holds only the toolbar
                        // assembly.
                        modelItem.Context.Items.SetValue(assemblyReferences);
                        scope.Complete();
                    }
                }
            }
        }

        internal class AddRichTextBoxToolbarCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                if (parameter is ModelItem modelItem)
                {
                    // The toolbar is created in the parent's context because it is added as a
                    // sibling of the rich text box.
                    var c1RichTextBoxToolbar = ModelFactory.CreateItem(modelItem.Parent.Context, new TypeIdentifier("BELVIVAN.RichTextBox.C1RichTextBoxToolbar"));
                    // Builds binding markup from the control's computed Name; a name of rtb1 gives
                    // "{Binding ElementName=rtb1}", and a null name gives "{Binding
                    // ElementName=}".
                    c1RichTextBoxToolbar.Properties["RichTextBox"].SetValue("{Binding ElementName=" + modelItem.Properties["Name"].ComputedValue + "}");

                    // Requires a parent whose Content property holds a collection, such as a
                    // panel's children.
                    modelItem.Parent.Content.Collection.Add(c1RichTextBoxToolbar);
                }
            }
        }
    }
}
