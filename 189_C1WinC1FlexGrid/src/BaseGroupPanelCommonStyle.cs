/*
 * Wraps a framework style for the group panel's common area and for its hot and disabled states,
 * building the theme lookup root from the style name. DefaultStyle maps "Common", "Common\Hot" and
 * "Common\Disabled" to the matching parts of the provider's default theme and throws for any other
 * name.
 */
namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Class BaseGroupPanelCommonStyle contains groupPanel common base style which defined display attributes for element.
    /// </summary>
    public class BaseGroupPanelCommonStyle : BaseContentStyle
    {
        #region ** ctor

        internal BaseGroupPanelCommonStyle(string name) : base(name)
        {
            Init();
            // When only a name is given, the style is replaced by a CommonGroupPanelStyle, which
            // the derived class casts to for DragMarkerColor. The constructors that take a style
            // keep the one passed in.
            Style = new CommonGroupPanelStyle(name);
        }

        internal BaseGroupPanelCommonStyle(C1.Framework.Style style)
            : base(style)
        {
            Init();
        }
        internal BaseGroupPanelCommonStyle(C1.Framework.Style style, string name)
            : base(style, name)
        {
            Init();
        }

        private string c_root = @"C1FlexGrid\C1FlexGridGroupPanel\";
        private void Init()
        {
            // For example, "Common" gives the root C1FlexGrid\C1FlexGridGroupPanel\Common.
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

                GroupPanelCommonStyle defStyle = ((GroupPanelStyles)ThemeProvider.DefaultTheme).Common;
                switch (Name)
                {
                    case ("Common"):
                        return defStyle;
                    case ("Common\\Hot"):
                        return defStyle.Hot;
                    case ("Common\\Disabled"):
                        return defStyle.Disabled;
                    default:
                        throw new System.Exception("Unknown style name!");
                }
            }
        }

        #endregion
    }
}
