/*
 * Maps the theme paths that command controls ask for onto the paths that exist in a CalviNix
 * theme, then reads fonts, colors, integers, enums, booleans, paddings, images and brushes through
 * a wrapped C1ThemeProxy. Each public reader first sends its path through GetRealPath. GetRealPath
 * returns the target of an exact key in a static path table; failing that, it swaps a prefix
 * ending in a Border segment for that prefix's target. The table is built on the first lookup from
 * any instance and is shared by all of them. A path that matches neither rule reaches the proxy
 * unchanged, so paths already in theme layout still read straight from the theme.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
    /// <summary>
    /// Implements ICommandThemeProxy by forwarding every read to one C1ThemeProxy; that proxy is
    /// the only per-instance state, while the path table is static and shared.
    /// </summary>
    internal class CalviNixThemeProxy : ICommandThemeProxy
    {
        /// <summary>
        /// Returns the wrapped proxy itself, and reads made through it skip GetRealPath, so callers
        /// using it directly must pass paths already in the theme's own layout.
        /// </summary>
        public C1ThemeProxy ThemeProxy {
            get {
                return _themeProxy;
            }
        }
        /// <summary>
        /// Wraps the given theme object once; every reader on this instance goes through the
        /// resulting proxy.
        /// </summary>
        internal CalviNixThemeProxy(object theme) : base() {
            _themeProxy = new C1ThemeProxy(theme);
        }

        /// <summary>
        /// Assigned only in the constructor and never replaced, so all reads of one instance target
        /// the same theme.
        /// </summary>
        private readonly C1ThemeProxy _themeProxy;

        /// <summary>
        /// Stays null until the first PathDictionary access creates and fills it; read it only
        /// through that property so the table is populated before any lookup.
        /// </summary>
        private static Dictionary<string, string> s_pathDictionary;
        private static readonly List<string> s_endings = new List<string>();
        /// <summary>
        /// Rewrites a path whose prefix, up to and including the last occurrence of middle minus
        /// its trailing backslash, is a dictionary key. The key's target replaces the prefix and
        /// the rest of the path is kept. For example,
        /// "CalviNix\C1ToolBar\Internal\Bar\Border\Color" with middle "\Border\" becomes
        /// "CalviNix\C1ToolBar\Bar\Border\Color". On no match, path is left untouched and false is
        /// returned.
        /// </summary>
        private static bool SearchSubPath(string middle, ref string path)
        {
            // Ordinal search for the last occurrence, so the split happens at the deepest
            // "\Border\" segment and letter case must match exactly.
            int index = path.LastIndexOf(middle, StringComparison.Ordinal);
            if (index > -1)
            {
                // Moves index from the start of middle to its trailing backslash; in the summary's
                // example "\Border\" (8 characters) starts at 31, so index becomes 31 + 8 - 1 =
                // 38.
                index = index + middle.Length - 1;
                // Remove(38) keeps characters 0 to 37, giving
                // "CalviNix\C1ToolBar\Internal\Bar\Border", which is exactly the form the table
                // keys use.
                string subPath = path.Remove(index);
                // The ending keeps its leading backslash, "\Color" in the example, so appending it
                // to the target needs no separator of its own.
                string ending = path.Substring(index);
                // Only this exact prefix is looked up and shorter ancestors are not tried, so a
                // key must end precisely at the Border segment to take part in the rewrite.
                if (PathDictionary.ContainsKey(subPath))
                {
                    // path is a ref parameter, so the caller's variable is rewritten here;
                    // GetRealPath relies on that and ignores the return value.
                    path = PathDictionary[subPath] + ending;
                    return true;
                }
            }
            // Reached both when middle is absent and when the prefix is not a key; in either case
            // path keeps the value it came in with.
            return false;
        }
        /// <summary>
        /// Resolves the path that every public reader uses. Exact keys win over the Border rewrite,
        /// so a full path listed in the table is never split. For example,
        /// "CalviNix\C1ToolBar\Internal\Bar\Corners" is a key and returns
        /// "CalviNix\C1ToolBar\Bar\Corners" directly.
        /// </summary>
        private static string GetRealPath(string path)
        {
            // The dictionary uses the default string comparer, which is ordinal and case
            // sensitive, so keys must match character for character; a null path makes ContainsKey
            // throw ArgumentNullException.
            if (PathDictionary.ContainsKey(path))
                return PathDictionary[path];
            else
            {
                // Example: "CalviNix\CalviNixMenu\Internal\Buttons\Hot\Border\Left" has no exact
                // key. Its prefix "CalviNix\CalviNixMenu\Internal\Buttons\Hot\Border" is a key, so
                // the path becomes "CalviNix\CalviNixMenu\Item\Hot\Border\Left".
                SearchSubPath("\\Border\\", ref path);
            }
            // Returns the Border-rewritten path or the input as given; a path matching neither
            // rule still reaches the theme, just without translation.
            return path;
        }
        /// <summary>
        /// Creates and fills the shared table on first access; later calls from any instance return
        /// the same dictionary.
        /// </summary>
        private static Dictionary<string, string> PathDictionary
        {
            get
            {
                if (s_pathDictionary == null)
                {
                    s_pathDictionary = new Dictionary<string, string>();
                    InitPathDictionary(s_pathDictionary);
                }
                return s_pathDictionary;
            }
        }

        /// <summary>
        /// Tests the translated path, so asking about an Internal path reports whether its target
        /// exists in the theme.
        /// </summary>
        public bool HasValue(string path)
        {
            path = GetRealPath(path);
            return _themeProxy.HasValue(path);
        }

        /// <summary>
        /// Applies the same translation, so the subtree checked for C1ToolBar's
        /// "...\Internal\Buttons\Hot\Border" is the one under
        /// "CalviNix\C1ToolBar\Button\Hot\Border".
        /// </summary>
        public bool IsTreeEmpty(string path)
        {
            path = GetRealPath(path);
            return _themeProxy.IsTreeEmpty(path);
        }
        /// <summary>
        /// Only the path is translated; what is returned when the translated path has no font is
        /// left to the wrapped proxy.
        /// </summary>
        public Font GetFont(string path)
        {
            path = GetRealPath(path);
            return _themeProxy.GetFont(path);
        }

        /// <summary>
        /// defaultFont is passed on untouched; how it combines with the theme's font at the
        /// translated path is decided by the wrapped proxy.
        /// </summary>
        public Font GetMergedFont(string path, Font defaultFont)
        {
            path = GetRealPath(path);
            return _themeProxy.GetMergedFont(path, defaultFont);
        }

        /// <summary>
        /// defaultValue goes to the proxy unchanged, and this class never substitutes a value of
        /// its own.
        /// </summary>
        public Font GetFont(string path, Font defaultValue)
        {
            path = GetRealPath(path);
            return _themeProxy.GetFont(path, defaultValue);
        }

        /// <summary>
        /// Color reads make up most of the table, e.g.
        /// "CalviNix\C1ToolBar\Internal\Buttons\Normal\Arrow" reads
        /// "CalviNix\C1ToolBar\Bar\Arrow\Default\Color".
        /// </summary>
        public Color GetColor(string path)
        {
            path = GetRealPath(path);
            return _themeProxy.GetColor(path);
        }

        /// <summary>
        /// Same translation as the overload above, with defaultValue handed on as is.
        /// </summary>
        public Color GetColor(string path, Color defaultValue)
        {
            path = GetRealPath(path);
            return _themeProxy.GetColor(path, defaultValue);
        }

        /// <summary>
        /// Integer reads follow the same order: exact key first, then the Border prefix, then the
        /// path itself.
        /// </summary>
        public int GetInt(string path)
        {
            path = GetRealPath(path);
            return _themeProxy.GetInt(path);
        }

        public int GetInt(string path, int defaultValue)
        {
            path = GetRealPath(path);
            return _themeProxy.GetInt(path, defaultValue);
        }

        /// <summary>
        /// T is passed straight through as the proxy's type argument; this method adds no
        /// constraint on it.
        /// </summary>
        public T GetEnum<T>(string path, T defaultValue)
        {
            path = GetRealPath(path);
            return _themeProxy.GetEnum<T>(path, defaultValue);
        }

        /// <summary>
        /// Hands the wrapped proxy, not this instance, together with the already translated path.
        /// The helper therefore works on the target path without this class's table. For example,
        /// C1ToolBar's "...\Internal\Buttons\Hot\TopDownColors\Background" builds its brush from
        /// "CalviNix\C1ToolBar\Button\Hot\Background".
        /// </summary>
        public ThemeBrushBase CreateThemeBrush(string path)
        {
            path = GetRealPath(path);
            return ThemeBrushHelper.CreateThemeBrush(_themeProxy, path);
        }

        /// <summary>
        /// The boolean default is forwarded unchanged; only the path is rewritten.
        /// </summary>
        public bool GetBool(string path, bool defaultValue)
        {
            path = GetRealPath(path);
            return _themeProxy.GetBool(path, defaultValue);
        }

        /// <summary>
        /// A Border sub-path such as "CalviNix\C1ToolBar\Internal\Bar\Border\Thickness" is read as
        /// "CalviNix\C1ToolBar\Bar\Border\Thickness" through the prefix rewrite.
        /// </summary>
        public Padding GetThickness(string path, Padding defaultValue)
        {
            path = GetRealPath(path);
            return _themeProxy.GetThickness(path, defaultValue);
        }
        /// <summary>
        /// Passes null as the fallback argument, so this overload offers callers no default image
        /// of their own.
        /// </summary>
        public Image GetImage(string path)
        {
            path = GetRealPath(path);
            return _themeProxy.GetImage(path, null);
        }


        /// <summary>
        /// Fills the table with entries that map internal control paths to theme paths, grouped by
        /// control prefix. Add throws ArgumentException on a repeated key, so each key may appear
        /// only once, while targets may repeat freely.
        /// </summary>
        private static void InitPathDictionary(Dictionary<string, string> pathDictionary)
        {

            /// C1ToolBar
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Bar\Corners", @"CalviNix\C1ToolBar\Bar\Corners");
            // With this key, "CalviNix\C1ToolBar\Internal\Bar\Border\Top" resolves to
            // "CalviNix\C1ToolBar\Bar\Border\Top" through the sub-path search.
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Bar\Border", @"CalviNix\C1ToolBar\Bar\Border");
            // TopDownColors entries drop that segment, collapsing the two-level Internal path onto
            // a single Background node in the theme.
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Bar\TopDownColors\Background", @"CalviNix\C1ToolBar\Bar\Background");
            // Targets may lie in another branch: the toolbar's menu main area reads the Container
            // back color.
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Menu\MainArea", @"CalviNix\C1ToolBar\Container\BackColor");
            // Arrow colors for each button state land under Bar\Arrow\<state> rather than under
            // Button, so arrow colors and button state settings sit in separate theme nodes.
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Normal\Arrow", @"CalviNix\C1ToolBar\Bar\Arrow\Default\Color");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Normal\OuterBorder", @"CalviNix\C1ToolBar\Bar\SeparatorColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Normal\InnerBorder", @"CalviNix\C1ToolBar\Bar\SeparatorShadowColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Normal\ArrowShadow", @"CalviNix\C1ToolBar\Bar\Arrow\Default\ShadowColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Normal\Text", @"CalviNix\C1ToolBar\Button\Default\ForeColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Normal\TopDownColors\Background", @"CalviNix\C1ToolBar\Button\Default\Background");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Normal\Corners", @"CalviNix\C1ToolBar\Button\Default\Corners");
            // Keys ending in Border serve both rules: the exact path maps here, and deeper paths
            // such as "...\Normal\Border\Top" are rewritten to
            // "CalviNix\C1ToolBar\Button\Default\Border\Top".
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Normal\Border", @"CalviNix\C1ToolBar\Button\Default\Border");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Hot\Text", @"CalviNix\C1ToolBar\Button\Hot\ForeColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Hot\TopDownColors\Background", @"CalviNix\C1ToolBar\Button\Hot\Background");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Hot\Corners", @"CalviNix\C1ToolBar\Button\Hot\Corners");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Hot\Border", @"CalviNix\C1ToolBar\Button\Hot\Border");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Hot\Arrow", @"CalviNix\C1ToolBar\Bar\Arrow\Hot\Color");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Hot\ArrowShadow", @"CalviNix\C1ToolBar\Bar\Arrow\Hot\ShadowColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Pressed\Arrow", @"CalviNix\C1ToolBar\Bar\Arrow\Pressed\Color");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Pressed\ArrowShadow", @"CalviNix\C1ToolBar\Bar\Arrow\Pressed\ShadowColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Bar\SeparatorColor", @"CalviNix\C1ToolBar\Bar\SeparatorColor");
            // Several source paths share one target: the Normal, Hot and Pressed outer borders all
            // read Bar\SeparatorColor.
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Hot\OuterBorder", @"CalviNix\C1ToolBar\Bar\SeparatorColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Pressed\OuterBorder", @"CalviNix\C1ToolBar\Bar\SeparatorColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Pressed\Text", @"CalviNix\C1ToolBar\Button\Pressed\ForeColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Pressed\TopDownColors\Background", @"CalviNix\C1ToolBar\Button\Pressed\Background");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Pressed\Corners", @"CalviNix\C1ToolBar\Button\Pressed\Corners");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Pressed\Border", @"CalviNix\C1ToolBar\Button\Pressed\Border");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Checked\Text", @"CalviNix\C1ToolBar\Button\Checked\ForeColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Checked\TopDownColors\Background", @"CalviNix\C1ToolBar\Button\Checked\Background");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Checked\Corners", @"CalviNix\C1ToolBar\Button\Checked\Corners");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Checked\Border", @"CalviNix\C1ToolBar\Button\Checked\Border");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\HotChecked\Text", @"CalviNix\C1ToolBar\Button\HotChecked\ForeColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\HotChecked\TopDownColors\Background", @"CalviNix\C1ToolBar\Button\HotChecked\Background");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\HotChecked\Corners", @"CalviNix\C1ToolBar\Button\HotChecked\Corners");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\HotChecked\Border", @"CalviNix\C1ToolBar\Button\HotChecked\Border");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Disabled\Text", @"CalviNix\C1ToolBar\Button\Disabled\ForeColor");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Disabled\TopDownColors\Background", @"CalviNix\C1ToolBar\Button\Disabled\Background");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Disabled\Corners", @"CalviNix\C1ToolBar\Button\Disabled\Corners");
            pathDictionary.Add(@"CalviNix\C1ToolBar\Internal\Buttons\Disabled\Border", @"CalviNix\C1ToolBar\Button\Disabled\Border");
            /// C1MainMenu
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Menu\MainArea", @"CalviNix\C1MainMenu\Bar\BackColor");
            // C1MainMenu maps Buttons states onto Item states; its Disabled group has no
            // TopDownColors entry, so that path reaches the theme untranslated.
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Menu\MainText", @"CalviNix\C1MainMenu\Item\Default\ForeColor");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Hot\Text", @"CalviNix\C1MainMenu\Item\Hot\ForeColor");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Hot\TopDownColors\Background", @"CalviNix\C1MainMenu\Item\Hot\Background");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Hot\Corners", @"CalviNix\C1MainMenu\Item\Hot\Corners");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Hot\Border", @"CalviNix\C1MainMenu\Item\Hot\Border");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Pressed\Text", @"CalviNix\C1MainMenu\Item\Pressed\ForeColor");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Pressed\TopDownColors\Background", @"CalviNix\C1MainMenu\Item\Pressed\Background");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Pressed\Corners", @"CalviNix\C1MainMenu\Item\Pressed\Corners");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Pressed\Border", @"CalviNix\C1MainMenu\Item\Pressed\Border");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Checked\Text", @"CalviNix\C1MainMenu\Item\Checked\ForeColor");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Checked\TopDownColors\Background", @"CalviNix\C1MainMenu\Item\Checked\Background");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Checked\Corners", @"CalviNix\C1MainMenu\Item\Checked\Corners");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Checked\Border", @"CalviNix\C1MainMenu\Item\Checked\Border");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\HotChecked\Text", @"CalviNix\C1MainMenu\Item\HotChecked\ForeColor");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\HotChecked\TopDownColors\Background", @"CalviNix\C1MainMenu\Item\HotChecked\Background");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\HotChecked\Corners", @"CalviNix\C1MainMenu\Item\HotChecked\Corners");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\HotChecked\Border", @"CalviNix\C1MainMenu\Item\HotChecked\Border");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Disabled\Text", @"CalviNix\C1MainMenu\Item\Disabled\ForeColor");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Disabled\Corners", @"CalviNix\C1MainMenu\Item\Disabled\Corners");
            pathDictionary.Add(@"CalviNix\C1MainMenu\Internal\Buttons\Disabled\Border", @"CalviNix\C1MainMenu\Item\Disabled\Border");
            /// CalviNixMenu
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\Border", @"CalviNix\CalviNixMenu\Bar\BorderColor");
            // Through the Menu\Border key above, a deeper path like
            // "CalviNix\CalviNixMenu\Internal\Menu\Border\Top" becomes
            // "CalviNix\CalviNixMenu\Bar\BorderColor\Top" by the prefix rewrite.
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\ImageBarArea", @"CalviNix\CalviNixMenu\Bar\ImageBarColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\Separator", @"CalviNix\CalviNixMenu\Bar\SeparatorColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\CheckBorder", @"CalviNix\CalviNixMenu\Item\Check\BorderColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\CheckArea", @"CalviNix\CalviNixMenu\Item\Check\BackColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\CheckMark", @"CalviNix\CalviNixMenu\Item\Check\ForeColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\ItemArea", @"CalviNix\CalviNixMenu\Bar\BackColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\SubmenuArrow", @"CalviNix\CalviNixMenu\Item\SubMenuArrowColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\MainArea", @"CalviNix\CalviNixMenu\Bar\BackColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Menu\MainText", @"CalviNix\CalviNixMenu\Item\Default\ForeColor");
            // Normal button text and MainText both read Item\Default\ForeColor, so one theme value
            // drives both.
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Normal\Text", @"CalviNix\CalviNixMenu\Item\Default\ForeColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Normal\OuterBorder", @"CalviNix\CalviNixMenu\Bar\BorderColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Normal\Corners", @"CalviNix\CalviNixMenu\Item\Default\Corners");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Normal\Border", @"CalviNix\CalviNixMenu\Item\Default\Border");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Hot\Text", @"CalviNix\CalviNixMenu\Item\Hot\ForeColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Hot\TopDownColors\Background", @"CalviNix\CalviNixMenu\Item\Hot\Background");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Hot\Corners", @"CalviNix\CalviNixMenu\Item\Hot\Corners");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Hot\Border", @"CalviNix\CalviNixMenu\Item\Hot\Border");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Pressed\Text", @"CalviNix\CalviNixMenu\Item\Pressed\ForeColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Pressed\TopDownColors\Background", @"CalviNix\CalviNixMenu\Item\Pressed\Background");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Pressed\Corners", @"CalviNix\CalviNixMenu\Item\Pressed\Corners");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Pressed\Border", @"CalviNix\CalviNixMenu\Item\Pressed\Border");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Checked\Text", @"CalviNix\CalviNixMenu\Item\Checked\ForeColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Checked\TopDownColors\Background", @"CalviNix\CalviNixMenu\Item\Checked\Background");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Checked\Corners", @"CalviNix\CalviNixMenu\Item\Checked\Corners");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Checked\Border", @"CalviNix\CalviNixMenu\Item\Checked\Border");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\HotChecked\Text", @"CalviNix\CalviNixMenu\Item\HotChecked\ForeColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\HotChecked\TopDownColors\Background", @"CalviNix\CalviNixMenu\Item\HotChecked\Background");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\HotChecked\Corners", @"CalviNix\CalviNixMenu\Item\HotChecked\Corners");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\HotChecked\Border", @"CalviNix\CalviNixMenu\Item\HotChecked\Border");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Disabled\Text", @"CalviNix\CalviNixMenu\Item\Disabled\ForeColor");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Disabled\TopDownColors\Background", @"CalviNix\CalviNixMenu\Item\Disabled\Background");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Disabled\Corners", @"CalviNix\CalviNixMenu\Item\Disabled\Corners");
            pathDictionary.Add(@"CalviNix\CalviNixMenu\Internal\Buttons\Disabled\Border", @"CalviNix\CalviNixMenu\Item\Disabled\Border");
            ///C1DockingTab
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\Border", @"CalviNix\CalviNixMenu\Bar\BorderColor");
            // C1DockingTab menu paths resolve into the CalviNixMenu branch, so those CalviNixMenu
            // theme values style docking tab menus as well.
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\ImageBarArea", @"CalviNix\CalviNixMenu\Bar\ImageBarColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\Separator", @"CalviNix\CalviNixMenu\Bar\SeparatorColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\CheckBorder", @"CalviNix\CalviNixMenu\Item\Check\BorderColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\CheckArea", @"CalviNix\CalviNixMenu\Item\Check\BackColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\CheckMark", @"CalviNix\CalviNixMenu\Item\Check\ForeColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\ItemArea", @"CalviNix\CalviNixMenu\Bar\BackColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\SubmenuArrow", @"CalviNix\CalviNixMenu\Item\SubMenuArrowColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\MainArea", @"CalviNix\CalviNixMenu\Bar\BackColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Menu\MainText", @"CalviNix\CalviNixMenu\Item\Default\ForeColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Normal\OuterBorder", @"CalviNix\CalviNixMenu\Bar\BorderColor");
            // Tab states map onto Unpinned and UnpinnedSelected nodes, and SelBorderColors'
            // BackColor and BackColor2 split into BorderColor and BorderColor2.
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Normal\TopDownColors\Background", @"CalviNix\C1DockingTab\Tabs\Unpinned\Background");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Normal\SelBorderColors\BackColor", @"CalviNix\C1DockingTab\Tabs\Unpinned\BorderColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Normal\SelBorderColors\BackColor2", @"CalviNix\C1DockingTab\Tabs\Unpinned\BorderColor2");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Hot\TopDownColors\Background", @"CalviNix\CalviNixMenu\Item\Hot\Background");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\HotChecked\TopDownColors\Background", @"CalviNix\C1DockingTab\Tabs\UnpinnedSelected\Background");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\HotChecked\SelBorderColors\BackColor", @"CalviNix\C1DockingTab\Tabs\UnpinnedSelected\BorderColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\HotChecked\SelBorderColors\BackColor2", @"CalviNix\C1DockingTab\Tabs\UnpinnedSelected\BorderColor2");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Pressed\Text", @"CalviNix\CalviNixMenu\Item\Pressed\ForeColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Pressed\TopDownColors\Background", @"CalviNix\CalviNixMenu\Item\Pressed\Background");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Checked\Text", @"CalviNix\C1DockingTab\Tabs\Selected\ForeColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\Buttons\Checked\TopDownColors\Background", @"CalviNix\C1DockingTab\Tabs\Selected\Background");
            // These keys repeat the control name under Internal and resolve to nodes under
            // Tabs\TabArea, Tabs\Selected and Tabs\Default; Checked text and TabForeSelColor share
            // Tabs\Selected\ForeColor.
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\C1DockingTab\Tabs\TabAreaBackColor", @"CalviNix\C1DockingTab\Tabs\TabArea\BackColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\C1DockingTab\Tabs\TabForeSelColor", @"CalviNix\C1DockingTab\Tabs\Selected\ForeColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\C1DockingTab\Tabs\TabForeColor", @"CalviNix\C1DockingTab\Tabs\Default\ForeColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\C1DockingTab\Tabs\TabBorderSelColor", @"CalviNix\C1DockingTab\Tabs\Selected\BorderColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\C1DockingTab\Tabs\TabBorderHiColor", @"CalviNix\C1DockingTab\Tabs\TabArea\BorderColor");
            pathDictionary.Add(@"CalviNix\C1DockingTab\Internal\C1DockingTab\Tabs\TabSelColors\Background", @"CalviNix\C1DockingTab\Tabs\Selected\Background");

            ///C1OutBar
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\C1NavBar\BorderColor", @"CalviNix\C1OutBar\BorderColor");
            // C1OutBar maps Buttons states onto Page\Title states, text to ForeColor and
            // TopDownColors\Background to Background.
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Normal\Text", @"CalviNix\C1OutBar\Page\Title\Default\ForeColor");
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Normal\TopDownColors\Background", @"CalviNix\C1OutBar\Page\Title\Default\Background");
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Hot\Text", @"CalviNix\C1OutBar\Page\Title\Hot\ForeColor");
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Hot\TopDownColors\Background", @"CalviNix\C1OutBar\Page\Title\Hot\Background");
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Pressed\Text", @"CalviNix\C1OutBar\Page\Title\Pressed\ForeColor");
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Pressed\TopDownColors\Background", @"CalviNix\C1OutBar\Page\Title\Pressed\Background");
            // The Checked state reads C1ToolBar's checked button nodes, so those toolbar theme
            // values style both controls.
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Checked\Text", @"CalviNix\C1ToolBar\Button\Checked\ForeColor");
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Checked\TopDownColors\Background", @"CalviNix\C1ToolBar\Button\Checked\Background");
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Disabled\Text", @"CalviNix\C1OutBar\Page\Title\Disabled\ForeColor");
            pathDictionary.Add(@"CalviNix\C1OutBar\Internal\Buttons\Disabled\TopDownColors\Background", @"CalviNix\C1OutBar\Page\Title\Disabled\Background");

            ///Preparing endings
            s_endings.Add(@"\Color");
            s_endings.Add(@"\BorderEdges");
            s_endings.Add(@"\Thickness");
            s_endings.Add(@"\Left");
            s_endings.Add(@"\Top");
            s_endings.Add(@"\Right");
            s_endings.Add(@"\Bottom");
        }
    }
}
