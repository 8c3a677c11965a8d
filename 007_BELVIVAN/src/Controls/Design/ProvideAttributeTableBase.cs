using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using System.Windows.Media;

using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using Microsoft.Windows.Design.Services;
using System.Reflection;
using System.ComponentModel;
using System.Xml.Linq;
using System.IO;
using System.Resources;
using System.Collections;
using System.Collections.ObjectModel;
using C1.Util.Licensing;

namespace BELVIVAN.Controls.Design
{
    internal enum HostType
    {
        Expression,
        VisualStudio
    }

    /// <summary>
    /// Specifies the base class for attribute tables containing attribute-related information
    /// that controls the appearance and behavior of components in Visual Studio
    /// and Expression Blend.
    /// </summary>
    public abstract class ProvideAttributeTableBase : IProvideAttributeTable
    {
        #region protected members

        /// <summary>
        /// Decided once per process: only a main module named devenv.exe counts as Visual Studio,
        /// and every other host is treated as Expression.
        /// </summary>
        internal static HostType HostType = Process.GetCurrentProcess().MainModule.ModuleName == "devenv.exe" ?
            HostType.VisualStudio : HostType.Expression;

        /// <summary>
        /// This is the extension point of ProvideAttributeTableBase.
        /// </summary>
        protected abstract void AttributeTableHook();

        /// <summary>
        /// Gets the customized <see cref="AttributeTable"/> for the design assembly.
        /// </summary>
        public AttributeTable AttributeTable
        {
            get 
            {
                try
                {
                    // A new builder is made on each read, so descriptions and hook attributes are
                    // never carried over from an earlier table.
                    Builder = new AttributeTableBuilder();
                    // Loading descriptions is optional; any failure here is swallowed so the table
                    // can still be built without them.
                    AddDescriptions(GetType().Assembly, Builder);
                }
                catch (Exception)
                {
                }

                try
                {
                    // The hook must run after the builder exists, since the helpers it calls all
                    // write into Builder.
                    AttributeTableHook();
                    return Builder.CreateTable();
                }
                catch (Exception)
                {
                    //The design-time assembly can't be loaded by the design-time host correctly. This may be caused by a wrong reference.
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="AttributeTableBuilder"/>.
        /// </summary>
        protected AttributeTableBuilder Builder { get; private set; }

        #endregion
        #region custom attributes
        /// <summary>
        /// Cached after the first check that finds a domain manager; with no domain manager nothing
        /// is cached and the result is false, so the check is repeated on each read.
        /// </summary>
        protected static bool IsVS2012OrGreater
        {
            get
            {
                if (_isVS2012OrGreater == null)
                {
                    var domainManager = AppDomain.CurrentDomain.DomainManager;
                    if (domainManager != null)
                    {
                        var domainManagerTypeName = domainManager.GetType().Name;
                        _isVS2012OrGreater = string.CompareOrdinal(domainManagerTypeName, "ProcessAppDomainManager") == 0;
                    }
                }

                if (_isVS2012OrGreater == null)
                {
                    return false;
                }

                return _isVS2012OrGreater.Value;
            }
        }
        private static bool? _isVS2012OrGreater = null;

        #endregion
        #region methods

        /// <summary>
        /// Adds custom attributes that apply at the type level. The custom attributes specified
        /// by the type parameter T are used.
        /// </summary>
        /// <typeparam name="T">The type for which the <see cref="Attribute"/> is specified.</typeparam>
        /// <param name="attributes">The <see cref="Attribute"/> to apply.</param>
        protected void AddCustomAttributes<T>(params Attribute[] attributes)
        {
            this.Builder.AddCustomAttributes(typeof(T), attributes);
        }

        /// <summary>
        /// Adds custom attributes for the specified property.
        /// </summary>
        /// <typeparam name="T">The type for which the <see cref="Attribute"/> is specified.</typeparam>
        /// <param name="expr">An expression containing a valid property name.</param>
        /// <param name="attributes">The <see cref="Attribute"/> to apply.</param>
        protected void AddCustomAttributes<T>(Expression<Func<T, object>> expr, params Attribute[] attributes)
        {
            this.Builder.AddCustomAttributes(typeof(T), GetMemberName(expr), attributes);
        }

        void Common(Type type, bool? addAboutContextMenuItem = null)
        {
            if (addAboutContextMenuItem == null)
            {
                // When the caller gives no value, the item is added only if no non-abstract base
                // type comes from an assembly whose name starts with "C1.", so a derived control
                // does not add it a second time.
                addAboutContextMenuItem = !GetBaseTypes(type).Any(t => t.Assembly.GetName().Name.StartsWith("C1.") && !t.IsAbstract);
            }

            if (addAboutContextMenuItem.Value)
            {
                // The type itself is tried first, then its bases; the feature goes on the first
                // type from a C1 assembly only, and the loop stops there.
                foreach (var t in GetBaseTypes(type, true))
                {
                    if (IsC1Assembly(t.Assembly))
                    {
                        Builder.AddCustomAttributes(t, new FeatureAttribute(typeof(AboutContextMenuProvider)));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Matched by attribute type name rather than by type, so no reference to the assembly
        /// declaring the attribute is needed.
        /// </summary>
        private static bool IsC1Assembly(Assembly asm)
        {
            foreach (var attr in asm.GetCustomAttributes(false))
            {
                //use this method to avoid depending on different assemblies
                if(attr.GetType().Name == "C1ProductInfoAttribute")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lazily yields the base chain, ending with object; with includeSelf the given type comes
        /// first.
        /// </summary>
        private static IEnumerable<Type> GetBaseTypes(Type type, bool includeSelf = false)
        {
            if (includeSelf)
                yield return type;

            do
            {
                type = type.BaseType;
                if (type != null)
                    yield return type;
            } while (type != null && type != typeof(object));
        }

        /// <summary>
        /// Sets the common custom attributes for the type parameter T, such as the About context menu item.
        /// </summary>
        /// <typeparam name="T">Indicates the type for which the <see cref="Attribute"/> is specified.</typeparam>
        protected void Common<T>() where T : FrameworkElement
        {
            Common(typeof(T));
        }

        /// <summary>
        /// Sets custom attributes that apply at the type level for the type parameter T.
        /// This type of control is added the "VelteNor" category in the Toolbox.
        /// </summary>
        /// <typeparam name="T">The type for which the <see cref="Attribute"/> is specified.</typeparam>
        /// <param name="addAboutContextMenuItem">True if control supports about context Menu, False for otherwise, For normal control it will be null which will lead to
        /// autodetection (inside abstract classes is always false) - otherwise explicitly specified value.</param>
        protected void Main<T>(bool? addAboutContextMenuItem = null) where T : FrameworkElement
        {
            Common(typeof(T), addAboutContextMenuItem);
            AddCustomAttributes<T>(new ToolboxCategoryAttribute("VelteNor", true));
            AddCustomAttributes<T>(ToolboxBrowsableAttribute.Yes);
        }

        /// <summary>
        /// Sets custom attributes that apply at the type level for the type parameter T.
        /// This type of control is added the "VelteNor" category and Basic Controls sub-category 
        /// in the Toolbox.
        /// </summary>
        /// <typeparam name="T">The type for which the <see cref="Attribute"/> is specified.</typeparam>
        protected void Basic<T>() where T : FrameworkElement
        {
            Common(typeof(T));
            AddCustomAttributes<T>(new ToolboxCategoryAttribute("VelteNor/Basic Controls", false));
            AddCustomAttributes<T>(ToolboxBrowsableAttribute.Yes);
        }

        /// <summary>
        /// Sets custom attributes that apply at the type level for the type parameter T. The control shows up
        /// in the toolbox of Expression Blend only, in the "VelteNor" category and Basic Controls sub-category.
        /// It is hidden from the toolbox of Visual Studio.
        /// </summary>
        /// <typeparam name="T">The type for which the <see cref="Attribute"/> is specified.</typeparam>
        protected void BasicBlendOnly<T>() where T : FrameworkElement
        {
            Common(typeof(T));
            // Any other host value adds no toolbox attributes at all.
            switch (HostType)
            {
                case HostType.Expression:
                    AddCustomAttributes<T>(new ToolboxCategoryAttribute("VelteNor/Basic Controls", false));
                    AddCustomAttributes<T>(ToolboxBrowsableAttribute.Yes);
                    break;
                case HostType.VisualStudio:
                    AddCustomAttributes<T>(ToolboxBrowsableAttribute.No);
                    break;
            }
        }

        /// <summary>
        /// Sets custom attributes that apply at the type level for the type parameter T. This type of control
        /// is added the "VelteNor" category and Panels sub-category in the Toolbox.
        /// </summary>
        /// <typeparam name="T">The type for which the <see cref="Attribute"/> is specified.</typeparam>
        protected void Panel<T>() where T : FrameworkElement
        {
            Common(typeof(T));
            AddCustomAttributes<T>(new ToolboxCategoryAttribute("VelteNor/Panels", false));
            AddCustomAttributes<T>(ToolboxBrowsableAttribute.Yes);
        }

        /// <summary>
        /// Sets custom attributes that apply at the type level for the type parameter T. This 
        /// type of control is added "VelteNor/Control Parts" category in the Toolbox of 
        /// Expression Design.
        /// </summary>
        void Part(Type type, bool? addAboutContextMenuItem = null)
        {
            Common(type, addAboutContextMenuItem);
            switch (HostType)
            {
                case HostType.Expression:
                    Builder.AddCustomAttributes(type, new ToolboxCategoryAttribute("VelteNor/Control Parts", false));
                    Builder.AddCustomAttributes(type, ToolboxBrowsableAttribute.Yes);
                    break;
                case HostType.VisualStudio:
                    Builder.AddCustomAttributes(type, ToolboxBrowsableAttribute.No);
                    break;
            }
        }

        protected void Part<T>(bool? addAboutContextMenuItem = null) where T : FrameworkElement
        {
            Part(typeof(T), addAboutContextMenuItem);
        }

        /// <summary>
        /// Sets custom attributes that apply at the type level for the type parameter T. This 
        /// type of control will not show up in the Toolbox.
        /// </summary>
        protected void NoBrowsable<T>(bool? addAboutContextMenuItem = null) where T : FrameworkElement
        {
            Common(typeof(T), addAboutContextMenuItem);
            AddCustomAttributes<T>(ToolboxBrowsableAttribute.No);   
        }

        /// <summary>
        /// Sets custom attributes for Generic type. This type of control is added "VelteNor/Control Parts"
        /// category in the Toolbox of Expression Design.
        /// </summary>
        protected void PartGeneric(Type type)
        {
            // Callers must pass a generic FrameworkElement type; these checks only report through
            // Trace and do not stop the call.
            Trace.Assert(type.IsGenericType);
            Trace.Assert(typeof(FrameworkElement).IsAssignableFrom(type));

            Part(type);
        }

        /// <summary>
        /// Get member name as string from expression.
        /// </summary>
        public static string GetMemberName<T>(Expression<Func<T, object>> expr)
        {
            var body = expr.Body;
            // Value-type members are wrapped in a Convert node by the object return type, so the
            // operand of the unary expression is unwrapped. Any other body shape throws.
            var memberExpression = body as MemberExpression ?? (MemberExpression)((UnaryExpression)body).Operand;
            
            return memberExpression.Member.Name;
        }

        /// <summary>
        /// Get <see cref="PropertyIdentifier"/> from expression.
        /// </summary>
        protected static PropertyIdentifier GetPropertyIdentifier<T>(Expression<Func<T, object>> expr)
        {
            return new PropertyIdentifier(typeof(T), GetMemberName(expr));
        }

        /// <summary>
        /// Hides the specified members from the property browser.
        /// </summary>
        /// <param name="callbackBuilder">The AttributeCallbackBuilder that use to set attributes.</param>
        /// <param name="memberNames">The member name list to control.</param>
        public static void BrowsableFalse(AttributeCallbackBuilder callbackBuilder, List<string> memberNames)
        {
            foreach (var member in memberNames)
            {
                callbackBuilder.AddCustomAttributes(member, new BrowsableAttribute(false));
            }
        }

        /// <summary>
        /// Joins the summary's text nodes; for other nodes, such as a see element, it keeps the
        /// text between the last '.' and the last '"', so cref="T:A.B.Name" gives "Name". Returns
        /// null when there is no summary.
        /// </summary>
        static string ParseDescription(XElement member)
        {
            string result = null;
            XElement summary = member.Descendants("summary").FirstOrDefault();
            if (summary != null)
            {
                var nodes = summary.DescendantNodes();
                if (nodes != null)
                {
                    foreach (XNode node in nodes)
                    {
                        // Only text nodes are taken whole.
                        if (node.NodeType == System.Xml.XmlNodeType.Text)
                        {
                            result += node.ToString();
                        }
                        else
                        {
                            var text = node.ToString();
                            var index = text.LastIndexOf('.');
                            var end = text.LastIndexOf('"');
                            // Nodes with no quote after the last dot add nothing.
                            if (end > index)
                            {
                                result += text.Substring(index + 1, end - index - 1);
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal static void AddDescriptions(AttributeTableBuilder b)
        {
            AddDescriptions(Assembly.GetExecutingAssembly(), b);
        }

        internal static void AddDescriptions(Assembly designAssembly, AttributeTableBuilder b)
        {
            string designName = designAssembly.GetName().Name;
            var index = designName.IndexOf(".VisualStudio");
            // The suffixes are tried in order; the control assembly name is the part before the
            // first one found. An index of 0 would leave an empty name, so that also returns.
            if (index < 0)
                index = designName.IndexOf(".Expression");
            if (index < 0)
                index = designName.IndexOf(".Design");
            if (index <= 0)
                return;

            string controlAssemblyName = designName.Substring(0, index);
            // Throws when no referenced assembly contains the name; the error is swallowed by the
            // AttributeTable getter.
            AssemblyName controlAssemblyNameObj = designAssembly.GetReferencedAssemblies().First(a => a.Name.Contains(controlAssemblyName));
            string controlAssemblyPublicKeyToken = controlAssemblyNameObj.ToString();
            // The full referenced assembly name is appended to each type name so Type.GetType can
            // resolve it from the control assembly.
            string fullName = ", " + controlAssemblyPublicKeyToken;
            Stream stream = null;

            if (stream == null)
            {
                foreach (string r in designAssembly.GetManifestResourceNames())
                {
                    // The first embedded .xml resource whose name lacks ".jp." is used.
                    if (r.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) &&
                        (r.IndexOf(".jp.", StringComparison.OrdinalIgnoreCase) < 0))
                    {
                        stream = designAssembly.GetManifestResourceStream(r);
                        break;
                    }
                }
            }

            // Stream stays null when no resource matches, so loading throws; the getter ignores
            // that failure.
            var doc = XDocument.Load(new StreamReader(stream));

            var members = doc.Descendants("member");
            foreach (var member in members)
            {
                // --- <member> name="X:" value for attribute contents to know which one value will use.
                string str2 = (string)member.Attribute("name");
                // Only type (T:) and property (P:) entries are used; the prefix is always two
                // characters.
                bool isType = str2.StartsWith("T:", StringComparison.OrdinalIgnoreCase);
                if (isType || str2.StartsWith("P:", StringComparison.OrdinalIgnoreCase))
                {
                    // --- Offset for lend type or property prefix
                    int index2 = str2.Length;
                    string strChild;
                    if (isType)
                    {
                        strChild = str2.Substring(2);
                        // Type names are rewritten from Silverlight to WPF so shared docs resolve
                        // to the WPF types.
                        strChild = strChild.Replace("Silverlight", "WPF");
                    }
                    else
                    {
                        // Indexer entries carry a parameter list and are skipped.
                        if (str2.Contains("("))
                        {
                            continue;
                        }
                        // The type name is everything between the prefix and the last dot; the
                        // text after that dot is the property name.
                        index2 = str2.LastIndexOf('.');
                        strChild = str2.Substring(2, index2 - 2);
                        strChild = strChild.Replace("Silverlight", "WPF");
                    }

                    strChild += fullName;
                    Type type = Type.GetType(strChild);
                    // Descriptions go only to public classes that derive from FrameworkElement.
                    if (type != null && type.IsPublic && type.IsClass && type.IsSubclassOf(typeof(FrameworkElement)))
                    {
                        string innerText = ParseDescription(member);
                        if (innerText != null)
                        {
                            //I need to tim this a bit.
                            innerText = innerText.Trim();
                            // Collapses every run of spaces, tabs and line breaks into one space.
                            innerText = string.Join(" ", innerText.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
                            if (isType)
                            {
                                // A Description attribute already declared in code wins over the
                                // XML text.
                                if (!HasDescriptionAttribute(type))
                                {
                                    b.AddCustomAttributes(type, new DescriptionAttribute(innerText));
                                }
                            }
                            else
                            {
                                string memoname = str2.Substring(index2 + 1);
                                // Only public instance properties declared on that type itself;
                                // inherited ones are not matched.
                                var propinfo = type.GetProperty(memoname, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
                                if (propinfo != null)
                                {
                                    if (!HasDescriptionAttribute(propinfo))
                                    {
                                        b.AddCustomAttributes(type, memoname, new DescriptionAttribute(innerText));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        static List<string> GetPossibleXmlLocations(string rtAsmName)
        {
            return new List<string>();
        }

        private static bool HasDescriptionAttribute(Type type)
        {
            var attribs =
                type.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attribs.Length > 0;
        }

        private static bool HasDescriptionAttribute(PropertyInfo pi)
        {
            var attribs =
                pi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attribs.Length > 0;
        }

        /// <summary>
        /// Method to Wrap the whole DefaultInitializer usage
        /// 
        /// The problem background
        /// 
        /// VS2010: The design engine will cash the types as we known, so the defaultInitializer is sharable.
        /// VS2012: The design engine will not use the AppDomain to do design, so the each design type will be a new one, i.e. the defaultInitializer will be per instance.
        /// 
        /// If the defaultInitializer is sharable, The set value method will be called for only once.
        /// So the data that we set will only be accepted(and recorded by VS Code Writer) by the first one instance.
        /// So we wrap that, the defaultInitializer is special then, it you using it on every instance.
        /// </summary>
        /// <typeparam name="TControl">The control type the initializer applies to.</typeparam>
        /// <typeparam name="TInitializer">The default initializer type.</typeparam>
        protected void AddDefaultInitializer<TControl, TInitializer>() where TInitializer : DefaultInitializer, new()
        {
            // Before VS2012 the initializer is registered directly; from VS2012 on it is
            // registered through the wrapper provider.
            DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(typeof(TControl), Builder, null, IsVS2012OrGreater);
        }

        internal static void AddDefaultInitializer<TControl, TInitializer>(AttributeTableBuilder builder) where TInitializer : DefaultInitializer, new()
        {
            DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(typeof(TControl), builder, null, IsVS2012OrGreater);
        }

        internal static void AddDefaultInitializer<TInitializer>(AttributeCallbackBuilder callbackBuilder) where TInitializer : DefaultInitializer, new()
        {
            DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(null, null, callbackBuilder, IsVS2012OrGreater);
        }

        /// <summary>
        /// Parent adapter that puts a dropped element into the content of an empty content control.
        /// </summary>
        public class ContentControlParentAdapter : ParentAdapter
        {
            public override bool CanParent(ModelItem parent, Type childType)
            {
                // Only an empty content control can take the dropped element.
                return typeof(ContentControl).IsAssignableFrom(parent.ItemType) && !parent.Content.IsSet;
            }

            public override void Parent(ModelItem newParent, ModelItem child)
            {
                if (newParent != null && child != null && !newParent.Content.IsSet)
                {
                    // Layout values the child had on its old parent are cleared so it fills its
                    // new content slot.
                    child.Properties[GetPropertyIdentifier<FrameworkElement>(x => x.HorizontalAlignment)].ClearValue();
                    child.Properties[GetPropertyIdentifier<FrameworkElement>(x => x.VerticalAlignment)].ClearValue();
                    child.Properties[GetPropertyIdentifier<FrameworkElement>(x => x.Margin)].ClearValue();
                    newParent.Content.SetValue(child);
                }
            }

            public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child)
            {
                if (currentParent != null)
                {
                    currentParent.Content.ClearValue();
                }
            }
        }

        /// <summary>
        /// Parent adapter that adds dropped items to the items of an items control.
        /// </summary>
        public abstract class ItemsControlParentAdapter<TItemsControl> : ParentAdapter where TItemsControl : ItemsControl
        {
            protected abstract object FindSelectedItem(TItemsControl itemControl);

            protected abstract bool IsItemAssignableFrom(Type childType);

            public override bool CanParent(ModelItem parent, Type childType)
            {
                return typeof(TItemsControl).IsAssignableFrom(parent.ItemType) && IsItemAssignableFrom(childType);
            }

            public override void Parent(ModelItem newParent, ModelItem child)
            {
                if (newParent != null && child != null)
                {
                    newParent.Content.Collection.Add(child);
                }
            }

            public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child)
            {
                if (currentParent != null && child != null)
                {
                    currentParent.Content.Collection.Remove(child);
                }
            }

            /// <summary>
            /// An item is taken by the control directly; any other element is sent to the model
            /// item whose value equals the selected item, falling back to the base behaviour when
            /// there is none.
            /// </summary>
            public override ModelItem RedirectParent(ModelItem parent, Type childType)
            {
                if (typeof(TItemsControl).IsAssignableFrom(parent.ItemType))
                {
                    if (IsItemAssignableFrom(childType))
                    {
                        return parent;
                    }

                    if (parent.Content.Collection.Count > 0)
                    {
                        var itemsControl = (TItemsControl)parent.GetCurrentValue();
                        object selectedItem = FindSelectedItem(itemsControl);
                        if (selectedItem != null)
                        {
                            ModelItem selectedModelItem = null;
                            foreach (ModelItem item in parent.Content.Collection)
                            {
                                if (item.GetCurrentValue().Equals(selectedItem))
                                {
                                    selectedModelItem = item;
                                    break;
                                }
                            }

                            if (selectedModelItem != null)
                            {
                                return selectedModelItem;
                            }
                        }
                    }
                }

                return base.RedirectParent(parent, childType);
            }
        }

        /// <summary>
        /// Parent adapter for items controls whose items are of type TItem.
        /// </summary>
        public abstract class ItemsControlParentAdapter<TItemsControl, TItem> : ItemsControlParentAdapter<TItemsControl> where TItemsControl : ItemsControl
        {
            protected override bool IsItemAssignableFrom(Type childType)
            {
                return typeof(TItem).IsAssignableFrom(childType);
            }
        }

        /// <summary>
        /// Parent adapter for items that does not let an item be dropped into another item.
        /// </summary>
        public class ItemParentAdapter<TItem> : ContentControlParentAdapter
        {
            public override bool CanParent(ModelItem parent, Type childType)
            {
                // An item is never dropped into another item of the same kind.
                if (typeof(TItem).IsAssignableFrom(parent.ItemType) && typeof(TItem).IsAssignableFrom(childType))
                {
                    return false;
                }

                return base.CanParent(parent, childType);
            }
        }

        private static class DefaultInitializerWrapperImpl
        {
            public static void DefaultInitializer<TInitializer>(Type controlType, AttributeTableBuilder builder, AttributeCallbackBuilder callbackBuilder, bool wrap) where TInitializer : DefaultInitializer, new()
            {
                // Nothing is registered without a builder; the table builder also needs a control
                // type.
                if (builder == null && callbackBuilder == null)
                {
                    return;
                }

                if (callbackBuilder == null && controlType == null)
                {
                    return;
                }

                FeatureAttribute providerOrProviderWrapper = null;
                if (wrap)
                {
                    // The wrapper type is closed over TInitializer so the connector can create it
                    // by type later.
                    providerOrProviderWrapper = new FeatureAttribute(typeof(DefaultInitializerWrapperProvider<>).MakeGenericType(typeof(TInitializer)));
                }
                else
                {
                    providerOrProviderWrapper = new FeatureAttribute(typeof(TInitializer));
                }

                // The callback builder is preferred when both are given.
                if (callbackBuilder != null)
                {
                    callbackBuilder.AddCustomAttributes(providerOrProviderWrapper);
                }
                else
                {
                    builder.AddCustomAttributes(controlType, providerOrProviderWrapper);
                }
            }


            public class DefaultInitializerWrapperConnector : FeatureConnector<DefaultInitializerWrapperProviderBase>
            {
                public DefaultInitializerWrapperConnector(FeatureManager manager)
                    : base(manager)
                {
                    // With no model service the wrapper providers are never invoked.
                    ModelService service = manager.Context.Services.GetService<ModelService>();
                    if (service != null)
                    {
                       service.ModelChanged += service_ModelChanged;
                    }
                }

                void service_ModelChanged(object sender, ModelChangedEventArgs e)
                {
                    if (e.ItemsAdded != null)
                    {
                        foreach (var modelItem in e.ItemsAdded)
                        {
                            // An added item with no view is treated through its source: only when
                            // that source is a collection of exactly one item is that item
                            // initialized.
                            if (modelItem.View == null)
                            {
                                if (modelItem.Source != null && modelItem.Source.IsCollection && 
                                    modelItem.Source.Collection != null && modelItem.Source.Collection.Count == 1)
                                {
                                    InitModelItem(modelItem.Source.Collection[0]);
                                }
                            }
                            else
                            {
                                InitModelItem(modelItem);
                            }
                        }
                    }
                }

                private void InitModelItem(ModelItem item)
                {
                    
                    var features = item.GetAttributes(typeof(FeatureAttribute));
                    if (features != null)
                    {
                        foreach (FeatureAttribute feature in features)
                        {
                            if (typeof(DefaultInitializerWrapperProviderBase).IsAssignableFrom(feature.FeatureProviderType))
                            {
                                // A fresh wrapper is made for each added item, so the defaults are
                                // applied to every new instance.
                                var wrapper = (DefaultInitializerWrapperProviderBase)Activator.CreateInstance(feature.FeatureProviderType);
                                wrapper.InitializeDefaults(item, item.Context);
                            }
                        }
                    }
                }
            }

            [FeatureConnectorAttribute(typeof(DefaultInitializerWrapperConnector))]
            public abstract class DefaultInitializerWrapperProviderBase : FeatureProvider
            {
                /// <summary>
                /// Initializes the default values for the component.
                /// </summary>
                /// <param name="item">The component.</param>
                /// <param name="context">The editing context.</param>
                public abstract void InitializeDefaults(ModelItem item, EditingContext context);
            }

            public class DefaultInitializerWrapperProvider<TInitializer> : DefaultInitializerWrapperProviderBase where TInitializer : Microsoft.Windows.Design.Model.DefaultInitializer, new()
            {
                public override void InitializeDefaults(ModelItem item, EditingContext context)
                {
                    // A new initializer is created on every call, so no state is shared between
                    // items.
                    System.Activator.CreateInstance<TInitializer>().InitializeDefaults(item, context);
                }
            }
        }

        #endregion
    }
}
