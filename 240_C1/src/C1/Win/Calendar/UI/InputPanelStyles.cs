/*
 * Defines theme styles for the input panel's buttons and text boxes on a shared base holding back,
 * border and fore colors, each tied to a root path given at construction. ButtonStyle and
 * TextBoxStyle add nested hot-state styles. Their ApplyToStyle copies their own values into a
 * Framework.Style, then copies each nested style into the matching sub-style of that target.
 * CalendarTheme creates one of each and exposes them internally.
 */
using System.Drawing;
using System.Reflection;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;
using SmartAssembly.Attributes;

namespace C1.Win.Calendar.UI
{
    [DoNotObfuscate, Obfuscation(Exclude=true, ApplyToMembers=false)]
    internal class BaseCommonElementStyle : BaseC1FrameworkStyle
    {
        internal BaseCommonElementStyle(string root)
        {
            Root = root;
        }

        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public virtual Color BackColor
        {
            get
            {
                // A brush provider, when set, supplies the reported color. Assigning BackColor
                // clears the provider, so from then on the explicitly assigned color is returned.
                if (BackBrushProvider != null)
                    return BackBrushProvider.BackColor;
                return (Color)GetProperty(nameof(BackColor));
            }
            set
            {
                BackBrushProvider = null;
                SetProperty(value, nameof(BackColor));
            }
        }

        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public virtual Color BorderColor
        {
            get { return (Color)GetProperty(nameof(BorderColor)); }
            set { SetProperty(value, nameof(BorderColor)); }
        }

        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public Color ForeColor
        {
            get { return (Color)GetProperty(nameof(ForeColor)); }
            set { SetProperty(value, nameof(ForeColor)); }
        }
    }

    /// <exclude/>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class ButtonStyle : BaseCommonElementStyle
    {
        internal ButtonStyle()
            : base(@"GaldaZoPanel\Elements\Buttons\Default")
        {
            // Each hot state gets its own root path, separate from the default button's, and its
            // own color values.
            Hot = new BaseCommonElementStyle(@"GaldaZoPanel\Elements\Buttons\Hot");
            HotPressed = new BaseCommonElementStyle(@"GaldaZoPanel\Elements\Buttons\HotPressed");
        }

        /// <exclude />
        [DoNotObfuscate, Obfuscation(Exclude=true)]
        public BaseCommonElementStyle Hot
        {
            get { return (BaseCommonElementStyle)GetProperty(nameof(Hot)); }
            set { SetProperty(value, nameof(Hot)); }
        }

        /// <exclude />
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public BaseCommonElementStyle HotPressed
        {
            get { return (BaseCommonElementStyle)GetProperty(nameof(HotPressed)); }
            set { SetProperty(value, nameof(HotPressed)); }
        }

        /// <exclude/>
        public override bool ApplyToStyle(Framework.Style dst)
        {
            // apply base properties
            base.ApplyToStyle(dst);

            // hot
            if (dst.Hot == null)
                dst.Hot = new Framework.Style();
            (Hot).ApplyToStyle(dst.Hot);

            // hot pressed
            if (dst.HotPressed == null)
                dst.HotPressed = new Framework.Style();
            (HotPressed).ApplyToStyle(dst.HotPressed);

            // dst.Hot and dst.HotPressed are created only when null; otherwise the nested styles
            // are applied onto the existing sub-styles. The base call's return value is ignored
            // and the result is always true.
            return true;
        }
    }

    /// <exclude/>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class TextBoxStyle : BaseCommonElementStyle
    {
        internal TextBoxStyle()
            : base(@"GaldaZoPanel\Elements\EditBox\Default")
        {
            // Text boxes get a hot state only, with no hot-pressed style unlike buttons, so
            // ApplyToStyle fills dst.Hot alone.
            Hot = new BaseCommonElementStyle(@"GaldaZoPanel\Elements\EditBox\Hot");
        }

        /// <exclude />
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public BaseCommonElementStyle Hot
        {
            get { return (BaseCommonElementStyle)GetProperty(nameof(Hot)); }
            set { SetProperty(value, nameof(Hot)); }
        }

        /// <exclude/>
        public override bool ApplyToStyle(Framework.Style dst)
        {
            // apply base properties
            base.ApplyToStyle(dst);

            // hot
            if (dst.Hot == null)
                dst.Hot = new Framework.Style();
            (Hot).ApplyToStyle(dst.Hot);

            // Mirrors ButtonStyle.ApplyToStyle: dst.Hot is created when null, and true is returned
            // whatever the base call gave.
            return true;
        }
    }
}
