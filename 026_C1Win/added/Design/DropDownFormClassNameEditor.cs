// The editor of a form class name property, in no part, written from its caller
// (ExporterOptionsDialogClassNameDropDownEditor): a drop-down list of the names of the non-abstract form classes
// that derive from the base form class the derived editor names for the edited instance.
namespace C1.FenleVel.Design
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    public class DropDownFormClassNameEditor : UITypeEditor
    {
        /// <summary>The full name of the base form class for the instance; null for any form.</summary>
        protected virtual string GetBaseFormClassNameEx(ITypeDescriptorContext context, IServiceProvider provider, object instance)
        {
            return null;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = provider == null ? null :
                provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (edSvc == null)
                return value;
            object instance = context == null ? null : context.Instance;
            List<string> names = GetFormClassNames(provider, GetBaseFormClassNameEx(context, provider, instance));
            using (ListBox list = new ListBox())
            {
                list.BorderStyle = BorderStyle.None;
                list.Items.Add(string.Empty);
                foreach (string name in names)
                    list.Items.Add(name);
                list.SelectedItem = value as string ?? string.Empty;
                list.Click += delegate { edSvc.CloseDropDown(); };
                edSvc.DropDownControl(list);
                string selected = list.SelectedItem as string;
                if (selected == null)
                    return value;
                return selected.Length == 0 ? null : selected;
            }
        }

        /// <summary>The sorted full names of the non-abstract forms deriving from the base class (or any form).</summary>
        internal static List<string> GetFormClassNames(IServiceProvider provider, string baseFormClassName)
        {
            ICollection types = null;
            ITypeDiscoveryService discovery = provider == null ? null :
                provider.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
            if (discovery != null)
                types = discovery.GetTypes(typeof(Form), false);
            if (types == null)
            {
                List<Type> loaded = new List<Type>();
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    try { loaded.AddRange(assembly.GetTypes()); }
                    catch (ReflectionTypeLoadException ex) { foreach (Type t in ex.Types) if (t != null) loaded.Add(t); }
                    catch (NotSupportedException) { }
                }
                types = loaded;
            }
            Type baseType = null;
            foreach (object o in types)
            {
                Type t = o as Type;
                if (t != null && t.FullName == baseFormClassName)
                {
                    baseType = t;
                    break;
                }
            }
            if (baseType == null)
                baseType = string.IsNullOrEmpty(baseFormClassName) ? typeof(Form) : Type.GetType(baseFormClassName, false);
            List<string> names = new List<string>();
            if (baseType == null)
                return names;
            foreach (object o in types)
            {
                Type t = o as Type;
                if (t != null && !t.IsAbstract && baseType.IsAssignableFrom(t) && !names.Contains(t.FullName))
                    names.Add(t.FullName);
            }
            names.Sort(StringComparer.Ordinal);
            return names;
        }
    }
}
