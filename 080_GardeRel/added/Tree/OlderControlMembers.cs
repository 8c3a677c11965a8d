// Members of the older input (GaldaZo) and command (CalviNix) libraries that the theme tree,
// its drop-down forms and the background editors set in their designer code, on the built 144 and 111
// controls that lack them (written from the callers; C# extension properties). Where the built control has the
// same setting under another form it is read and written there (a label's or check box's border, a numeric
// editor's buttons); the visual styles, tab styles and rendering switches, which the built controls take from
// their themes instead, are kept per control for the code that reads them back.
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Command;
using C1.Win.Input;

namespace GardeRel.Controls.ThemeTree
{
    /// <summary>The docking tab's tab style (read for C1.Win.CalviNix.TabStyleEnum).</summary>
    public enum CommandTabStyle
    {
        Default,
        Angled,
        Office2003,
        Office2007,
        Office2010,
        Sloping,
        Rounded,
        WindowsXP
    }

    /// <summary>The grid's visual style (read for C1.Win.C1FlexGrid.VisualStyle; ThemeFlexGrid.VisualStyle).</summary>
    public enum GridVisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        Office2010Blue,
        Office2010Black,
        Office2010Silver
    }

    /// <summary>The settings the built controls have no member for, kept per control.</summary>
    internal static class OlderControlSettings
    {
        private static readonly ConditionalWeakTable<object, Dictionary<string, object>> s_Values
            = new ConditionalWeakTable<object, Dictionary<string, object>>();

        public static T Get<T>(object control, string name, T defaultValue)
        {
            Dictionary<string, object> values;
            object value;
            if (s_Values.TryGetValue(control, out values) && values.TryGetValue(name, out value))
                return (T)value;
            return defaultValue;
        }

        public static void Set<T>(object control, string name, T value)
        {
            s_Values.GetOrCreateValue(control)[name] = value;
        }

        /// <summary>The buttons shown, read from the buttons' settings.</summary>
        public static DropDownControlButtonFlags GetVisibleButtons(C1.Win.Input.ButtonsSettings settings)
        {
            var flags = DropDownControlButtonFlags.None;
            if (settings.UpDownButton.Visible) flags |= DropDownControlButtonFlags.UpDown;
            if (settings.DropDownButton.Visible) flags |= DropDownControlButtonFlags.DropDown;
            if (settings.ModalButton.Visible) flags |= DropDownControlButtonFlags.Modal;
            if (settings.CustomButton.Visible) flags |= DropDownControlButtonFlags.Custom;
            return flags;
        }

        /// <summary>Shows the buttons the flags name and hides the others.</summary>
        public static void SetVisibleButtons(C1.Win.Input.ButtonsSettings settings, DropDownControlButtonFlags value)
        {
            settings.UpDownButton.Visible = (value & DropDownControlButtonFlags.UpDown) != 0;
            settings.DropDownButton.Visible = (value & DropDownControlButtonFlags.DropDown) != 0;
            settings.ModalButton.Visible = (value & DropDownControlButtonFlags.Modal) != 0;
            settings.CustomButton.Visible = (value & DropDownControlButtonFlags.Custom) != 0;
        }

        /// <summary>No border for None, a one-pixel one for the others.</summary>
        public static Thickness ToBorder(BorderStyle value)
        {
            return value == BorderStyle.None ? Thickness.Empty : new Thickness(1);
        }
    }

}

namespace GardeRel
{
    using GardeRel.Controls.ThemeTree;

    /// <summary>In the designer's root namespace, so that every designer file that sets these finds them.</summary>
    public static class OlderControlMembers
    {
        extension(C1DockingTab tab)
        {
            public CommandVisualStyle VisualStyle
            {
                get { return OlderControlSettings.Get(tab, "VisualStyle", CommandVisualStyle.Office2010Blue); }
                set { OlderControlSettings.Set(tab, "VisualStyle", value); }
            }

            public CommandVisualStyle VisualStyleBase
            {
                get { return OlderControlSettings.Get(tab, "VisualStyleBase", CommandVisualStyle.Office2010Blue); }
                set { OlderControlSettings.Set(tab, "VisualStyleBase", value); }
            }

            public CommandTabStyle TabStyle
            {
                get { return OlderControlSettings.Get(tab, "TabStyle", CommandTabStyle.Default); }
                set { OlderControlSettings.Set(tab, "TabStyle", value); }
            }
        }

        extension(CalviNixMenu menu)
        {
            public CommandVisualStyle VisualStyleBase
            {
                get { return OlderControlSettings.Get(menu, "VisualStyleBase", CommandVisualStyle.Office2010Blue); }
                set { OlderControlSettings.Set(menu, "VisualStyleBase", value); }
            }
        }

        extension(CalviNixHolder holder)
        {
            public CommandVisualStyle VisualStyle
            {
                get { return OlderControlSettings.Get(holder, "VisualStyle", CommandVisualStyle.Office2010Blue); }
                set { OlderControlSettings.Set(holder, "VisualStyle", value); }
            }
        }

        extension(C1Button button)
        {
            public bool UseVisualStyleBackColor
            {
                get { return OlderControlSettings.Get(button, "UseVisualStyleBackColor", false); }
                set { OlderControlSettings.Set(button, "UseVisualStyleBackColor", value); }
            }
        }

        extension(C1CheckBox checkBox)
        {
            public bool UseVisualStyleBackColor
            {
                get { return OlderControlSettings.Get(checkBox, "UseVisualStyleBackColor", false); }
                set { OlderControlSettings.Set(checkBox, "UseVisualStyleBackColor", value); }
            }

            /// <summary>The border of the check box drawn as a button.</summary>
            public BorderStyle BorderStyle
            {
                get { return OlderControlSettings.Get(checkBox, "BorderStyle", BorderStyle.FixedSingle); }
                set
                {
                    OlderControlSettings.Set(checkBox, "BorderStyle", value);
                    checkBox.Styles.Button.Border = OlderControlSettings.ToBorder(value);
                }
            }

            /// <summary>The border colour of the check box drawn as a button.</summary>
            public Color BorderColor
            {
                get { return checkBox.Styles.Button.Default.BorderColor; }
                set { checkBox.Styles.Button.Default.BorderColor = value; }
            }
        }

        extension(C1Label label)
        {
            public BorderStyle BorderStyle
            {
                get { return OlderControlSettings.Get(label, "BorderStyle", BorderStyle.None); }
                set
                {
                    OlderControlSettings.Set(label, "BorderStyle", value);
                    label.Styles.Border = OlderControlSettings.ToBorder(value);
                }
            }

            /// <summary>Whether the text is the label's own rather than a bound value's.</summary>
            public bool TextDetached
            {
                get { return OlderControlSettings.Get(label, "TextDetached", false); }
                set { OlderControlSettings.Set(label, "TextDetached", value); }
            }

            public bool UseCompatibleTextRendering
            {
                get { return OlderControlSettings.Get(label, "UseCompatibleTextRendering", false); }
                set { OlderControlSettings.Set(label, "UseCompatibleTextRendering", value); }
            }
        }

        extension(C1NumericEdit edit)
        {
            /// <summary>Whether the drop-down opens as the control takes the focus.</summary>
            public bool AutoOpen
            {
                get { return OlderControlSettings.Get(edit, "AutoOpen", false); }
                set { OlderControlSettings.Set(edit, "AutoOpen", value); }
            }

            public Padding ImagePadding
            {
                get { return OlderControlSettings.Get(edit, "ImagePadding", Padding.Empty); }
                set { OlderControlSettings.Set(edit, "ImagePadding", value); }
            }

            public DropDownControlButtonFlags VisibleButtons
            {
                get { return OlderControlSettings.GetVisibleButtons(edit.ButtonsSettings); }
                set { OlderControlSettings.SetVisibleButtons(edit.ButtonsSettings, value); }
            }

            public Color ImageTransparentColor
            {
                get { return OlderControlSettings.Get(edit, "ImageTransparentColor", Color.Empty); }
                set { OlderControlSettings.Set(edit, "ImageTransparentColor", value); }
            }
        }

        extension(C1ComboBox comboBox)
        {
            public Padding ImagePadding
            {
                get { return OlderControlSettings.Get(comboBox, "ImagePadding", Padding.Empty); }
                set { OlderControlSettings.Set(comboBox, "ImagePadding", value); }
            }

            public Color ImageTransparentColor
            {
                get { return OlderControlSettings.Get(comboBox, "ImageTransparentColor", Color.Empty); }
                set { OlderControlSettings.Set(comboBox, "ImageTransparentColor", value); }
            }
        }
    }
}
