/*
 * Attaches design-time metadata to the color picker control type, keyed by its full type name. The
 * metadata covers a default-width initializer, property-grid visibility and categories, a
 * suggested-actions panel and a help link. ProvideAttributeTable's hook fills the builder. The
 * FeatureAttribute entries name ColorPickerInitializer and ColorPickerSuggestedActionProvider so
 * the designer can create them. The provider offsets its action tokens from the base token values
 * so its group and properties get their own identifiers.
 */
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.ColorPicker.DesignTools
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Every registration here names the target by the same full-name string rather than by
            // a Type, so each one must be kept in step if that name changes.
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", new Attribute[]
            {
                new FeatureAttribute(typeof(ColorPickerInitializer))
            });
            // Hide
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "Palette", BrowsableAttribute.No);

            // Categories
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "DropDownDirection", CategoryAttribute.Layout);
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "DropDownHeader", CategoryAttribute.Layout);
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "Mode", CategoryAttribute.Layout);
            // This property and ValidationDecoratorStyle get two attributes: the Layout category
            // and the Advanced editor-browsable state.
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "ColorContainerStyle",
                                        CategoryAttribute.Layout,
                                        new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "ValidationDecoratorStyle",
                                        CategoryAttribute.Layout,
                                        new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "IsDropDownOpen", 
                                        CategoryAttribute.Behavior);
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "ShowAlphaChannel", CategoryAttribute.Behavior);
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "ShowRecentColors", CategoryAttribute.Behavior);
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "SelectedColor", CategoryAttribute.Data);
            // SelectedBrush goes to the Brushes category from CategoryAttributeEx instead of one
            // of the standard categories.
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", "SelectedBrush", CategoryAttributeEx.Brushes);
            
            // SuggestActions
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", new Attribute[]
            {
                new FeatureAttribute(typeof(ColorPickerSuggestedActionProvider))
            });
            // Help
            Builder.AddCustomAttributes("BELVIVAN.ColorPicker.C1ColorPicker", new DocumentationAttribute("https://docs.vendor.example/wpf/online-colorpicker5/overview.html"));
        }
    }

    internal class ColorPickerInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            // Width is written after the base defaults run, so it is the last Width value set
            // during this initialization.
            base.InitializeDefaults(item);
            item.Properties["Width"].SetValue(50d);
        }
    }

    public class ColorPickerSuggestedActionProvider : SuggestedActionProvider
    {
        #region TAG Definition
        /// <summary>
        /// Static fields initialize in text order, so this base value is read before
        /// Token_Group_General uses it; moving it below would make the offset start from 0. The
        /// group token is this base + 1.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);

        /// <summary>
        /// The property tokens are this base plus 1, 2 and 3; with a base of N, Mode is N+1,
        /// DropDownDirection N+2 and ShowRecentColors N+3.
        /// </summary>
        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_Mode = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_DropDownDirection = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_ShowRecentColors = new ActionToken(TokenPropertyContent + 3);

        #endregion

        public override string Header
        {
            get
            {
                return "Common";
            }
        }

        public override void Initialize()
        {
            // The flag is set before base.Initialize() runs, not after it.
            ShowNameProperty = true;

            base.Initialize();

            // The single group lists its actions in the order Mode, DropDownDirection,
            // ShowRecentColors. Each property name string must match a property of the control.
            AddGroup(new ActionGroup(Token_Group_General,
                        new ActionBase[]
                        {
                            new PropertyAction(Token_Property_Mode, "Mode"),
                            new PropertyAction(Token_Property_DropDownDirection, "DropDownDirection"),
                            new PropertyAction(Token_Property_ShowRecentColors, "ShowRecentColors")
                        }
                    ));
        }
    }
}
