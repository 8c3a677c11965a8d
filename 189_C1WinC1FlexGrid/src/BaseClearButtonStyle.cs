/*
 * Wraps a framework style for the group panel's clear button and for its hot and disabled states.
 * Word wrap is turned off, and the theme lookup root is built from the style name. DefaultStyle
 * maps "ClearButton" to the ClearButton style of the provider's default theme. It maps
 * "ClearButton\Hot" and "ClearButton\Disabled" to that style's Hot and Disabled.
 */
using System;
using System.Drawing.Design;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Class BaseClearButtonStyle contains clearbutton base style which defined display attributes for element.
    /// </summary>
    public class BaseClearButtonStyle : BaseContentStyle
    {
        #region ** ctor

        internal BaseClearButtonStyle(string name) : base(name)
        {
            Init();
        }

        internal BaseClearButtonStyle(C1.Framework.Style style)
            : base(style)
        {
            Init();
        }
        internal BaseClearButtonStyle(C1.Framework.Style style, string name)
            : base(style, name)
        {
            Init();
        }

        private string c_root = @"C1FlexGrid\C1FlexGridGroupPanel\";
        private void Init()
        {
            Style.WordWrap = false;
            // For the name "ClearButton\Hot", Root becomes
            // C1FlexGrid\C1FlexGridGroupPanel\ClearButton\Hot; theme keys are formed by appending
            // to it.
            Root = c_root + Name;
        }
        internal override BasePropStyle DefaultStyle
        {
            get
            {
                if (ThemeProvider == null)
                {
                    return null;
                }
                ClearButtonStyle defStyle = ((GroupPanelStyles)ThemeProvider.DefaultTheme).ClearButton;
                switch (Name)
                {
                    case ("ClearButton"):
                        return defStyle;
                    case ("ClearButton\\Hot"):
                        return defStyle.Hot;
                    case ("ClearButton\\Disabled"):
                        return defStyle.Disabled;
                    default:
                        // Any other name throws, so a wrapper must carry one of the three names
                        // above before DefaultStyle is read.
                        throw new Exception("Unknown style name!");
                }
            }
        }

        #endregion
    }
}
