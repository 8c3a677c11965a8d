using C1.Win.C1Themes.Shared;
using System;

#if GRIDDLL || GROUPPANELDLL || FLEXGRIDMAIN
using SmartAssembly.Attributes;
#endif

#if GRIDDLL
[assembly: DoNotObfuscate]
#endif

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Defines the basic appearance factors of style to be applied to the <see cref="C1FlexGridGroupPanel"/>.
    /// </summary>
    public class BaseGroupStyle : BaseContentStyle
    {
        private string c_root = "C1FlexGrid\\C1FlexGridGroupPanel\\";

        internal BaseGroupStyle(string name) : base(name)
        {
            Init();
        }

        internal BaseGroupStyle(Framework.Style style) : base(style)
        {
            Init();
        }

        internal BaseGroupStyle(Framework.Style style, string name) : base(style, name)
        {
            Init();
        }

        private void Init()
        {
            Style.WordWrap = false;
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
                GroupStyle tp = ((GroupPanelStyles)ThemeProvider.DefaultTheme).Group;
                switch (Name)
                {
                    case "Group":
                        return tp;
                    case @"Group\Hot":
                        return tp.Hot;
                    case @"Group\Pressed":
                        return tp.Pressed;
                    case @"Group\Disabled":
                        return tp.Disabled;
                    default:
                        throw new Exception("Unknown style name!");
                }
            }
        }
    }
}
