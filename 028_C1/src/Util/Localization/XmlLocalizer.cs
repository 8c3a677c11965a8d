/*
 * Applies translated captions to a WinForms control tree from an embedded XML resource named
 * "<TypeName>.Localize.xml" in the control's assembly. The culture comes from the current UI
 * culture, or from the localizer's language when a localizer is given. Lookup falls back from a
 * full culture to its two-letter form, and from "nb" or "nn" to "no". Each element under the
 * matching culture node names a control or tool strip item and supplies text and/or '|'-separated
 * list items, optionally passed through the localizer. Child controls from the same assembly are
 * then localized from their own type's resource.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Xml.XPath;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.Resources;

namespace C1.Util.Localization
{
    internal class XmlLocalizer
    {
        public static bool LocalizeControl(ICustomLocalizer localizer, Control control)
        {
            var culture = System.Globalization.CultureInfo.CurrentUICulture.Name;
            // Hong Kong and Macau share the Traditional Chinese resources.
            if (culture == "zh-TW" || culture == "zh-HK" || culture == "zh-MO")
                culture = "zh-TW";
            // An explicit localizer language overrides the UI culture; languages not listed leave
            // the culture unchanged.
            if (null != localizer)
            {
                switch (localizer.GetLanguage())
                {
                    case Language.Arabic: culture = "ar"; break;
                    case Language.Czech: culture = "cs"; break;
                    case Language.Danish: culture = "da"; break;
                    case Language.Dutch: culture = "nl"; break;
                    case Language.English: culture = "en"; break;
                    case Language.Finnish: culture = "fi"; break;
                    case Language.French: culture = "fr"; break;
                    case Language.German: culture = "de"; break;
                    case Language.Greek: culture = "el"; break;
                    case Language.Hebrew: culture = "he"; break;
                    case Language.Italian: culture = "it"; break;
                    case Language.Japanese: culture = "ja"; break;
                    case Language.Norwegian: culture = "no"; break;
                    case Language.Polish: culture = "pl"; break;
                    case Language.Portuguese: culture = "pt"; break;
                    case Language.Russian: culture = "ru"; break;
                    case Language.Slovak: culture = "sk"; break;
                    case Language.Spanish: culture = "es"; break;
                    case Language.Swedish: culture = "sv"; break;
                    case Language.Chinese: culture = "zh"; break;
                    case Language.ChineseTraditional: culture = "zh-TW"; break;
                    case Language.Turkish: culture = "tr"; break;
                    case Language.Persian: culture = "fa"; break;
                    case Language.Korean: culture = "ko"; break;
                    case Language.Hungarian: culture = "hu"; break;
                }
            }
            return LocalizeControl(localizer, control, culture);
        }

        /// <summary>
        /// Returns false when no resource matches the culture or its fallbacks; child controls are
        /// then not visited.
        /// </summary>
        static bool LocalizeControl(ICustomLocalizer localizer, Control control, string culture)
        {
            var node = GetLocalizationResources(control, culture);
            // Example: "de-AT" finds nothing, so the lookup is retried with "de".
            if (node == null && culture.Length > 2)
            {
                culture = culture.Substring(0, 2);
                node = GetLocalizationResources(control, culture);
            }
            if (node == null)
            {
                // "nb-NO" is first cut to "nb" and then retried as "no".
                if (culture == "nb" || culture == "nn") node = GetLocalizationResources(control, "no");
            }
            if (node == null) return false;

            foreach (XmlNode child in node.ChildNodes)
            {
                // Each element must carry a name attribute matching a control or item name;
                // elements with no match are skipped.
                var name = child.Attributes["name"].Value;
                var ctrlItem = FindControl(control, name);
                if (ctrlItem != null)
                {
                    var attribute = child.Attributes["text"];
                    if (attribute != null)
                    {
                        // The localizer receives the default text, the element's name, the root
                        // control and the target component, and returns the text to apply.
                        var text = (null != localizer) ? localizer.GetLocalizedString(attribute.Value, name, control, ctrlItem.Component) : attribute.Value;
                        ctrlItem.Text = text;
                    }
                    attribute = child.Attributes["items"];
                    if (attribute != null)
                    {
                        var items = (null != localizer) ? localizer.GetLocalizedString(attribute.Value, name, control, ctrlItem.Component) : attribute.Value;
                        // List items use the same localizer path as text, then are split by
                        // SetItems.
                        ctrlItem.SetItems(items);
                    }
                }
            }

            // localize child controls.
            var childAssembly = control.GetType().Assembly;
            // Recurses only into direct children whose type comes from the parent's assembly;
            // other children are left untouched.
            foreach (Control ctrl in control.Controls)
            {
                if (ctrl.GetType().Assembly != childAssembly)
                    continue;

                // The child's result is ignored; a child with no resource simply keeps its text.
                LocalizeControl(localizer, ctrl, culture);
            }
            return true;
        }

        /// <summary>
        /// Uniform wrapper over either a Control or a ToolStripItem; exactly one of the two fields
        /// is set.
        /// </summary>
        class ControlItem
        {
            Control _ctl;
            ToolStripItem _tsi;
            public ControlItem(Control ctl) { _ctl = ctl; }
            public ControlItem(ToolStripItem tsi) { _tsi = tsi; }

            public Component Component { get { return (_ctl == null) ? (Component)_tsi : (Component)_ctl; } } 

            public string Text
            {
                set
                {
                    if (_ctl != null)
                        _ctl.Text = value;
                    else
                        _tsi.Text = value;
                }
            }

            /// <summary>
            /// Replaces list items only when the count matches, so positions stay aligned. For
            /// example, "A|B|C" replaces a three-item combo box, while a two-item combo box is left
            /// as is. Control types other than ComboBox and ListBox are ignored.
            /// </summary>
            public void SetItems(string items)
            {
                var arr = items.Split('|');
                var cb = _ctl as ComboBox;
                if (null != cb)
                {
                    if (cb.Items.Count == arr.Length)
                    {
                        cb.Items.Clear();
                        cb.Items.AddRange(arr);
                    }
                    return;
                }
                var lb = _ctl as ListBox;
                if (null != lb)
                {
                    if (lb.Items.Count == arr.Length)
                    {
                        lb.Items.Clear();
                        lb.Items.AddRange(arr);
                    }
                    return;
                }
                // unknown type of the control.
            }
        }

        /// <summary>
        /// Searches every nested control by name first. It then looks only in tool strips that are
        /// direct children of the control, checking their items and one level of drop-down items.
        /// </summary>
        static ControlItem FindControl(Control control, string name)
        {
            // control
            var arr = control.Controls.Find(name, true);
            if (arr.Length > 0)
                return new ControlItem(arr[0]);

            // toolstrip items
            foreach (Control ctl in control.Controls)
            {
                var ts = ctl as ToolStrip;
                if (ts != null)
                {
                    // find in ToolStripItems
                    var tsi = ts.Items[name];
                    if (tsi != null)
                        return new ControlItem(tsi);
                    // find in subitems
                    foreach (ToolStripItem ti in ts.Items)
                    {
                        var dd = ti as ToolStripDropDownItem;
                        if (dd != null)
                        {
                            tsi = dd.DropDownItems[name];
                            if (tsi != null)
                                return new ControlItem(tsi);
                        }
                    }
                }
            }
            return null;
        }

        static XmlNode GetLocalizationResources(object instance, string culture)
        {
            var xdoc = GetLocalizationDocument(instance);
            if (xdoc != null)
            {
                // Example: culture "de" selects the element culture[@id="de"] directly under the
                // document root.
                var xpath = string.Format("culture[@id=\"{0}\"]", culture);
                var node = xdoc.DocumentElement.SelectSingleNode(xpath);
                if (node != null)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// The first manifest resource whose name ends with "&lt;TypeName&gt;.Localize.xml" is
        /// loaded. The document is read again on every call, and null is returned when no such
        /// resource exists.
        /// </summary>
        static XmlDocument GetLocalizationDocument(object instance)
        {
            string name = string.Format("{0}.Localize.xml", instance.GetType().Name);
            Assembly assembly = instance.GetType().Assembly;
            foreach (var item in assembly.GetManifestResourceNames())
            {
                if (item.EndsWith(name))
                {
                    using (var stream = assembly.GetManifestResourceStream(item))
                    {
                        var xdoc = new XmlDocument();
                        xdoc.Load(stream);
                        return xdoc;
                    }
                }
            }
            return null;
        }

    }
}
