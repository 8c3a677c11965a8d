/*
 * Supplies designer metadata for a control library. A subclass implements AttributeTableHook and
 * calls the protected helpers, which add toolbox category, toolbox visibility, feature and
 * description attributes to the library's types through a shared AttributeTableBuilder. Reading
 * AttributeTable starts the work: it makes a new builder, finds the runtime control assembly by
 * rewriting the design assembly's path, turns summaries in an embedded XML documentation resource
 * into DescriptionAttribute entries, then runs the hook and returns the table. Nested parent
 * adapters decide which model items may hold which children, and a nested wrapper can run default
 * initializers from a model-change listener.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;

using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;
using System.Windows.Threading;
using System.Linq.Expressions;
using System.Collections.ObjectModel;

public abstract class ProvideAttributeTableBase : IProvideAttributeTable
{
    #region Report File Name
    /// <summary>
    /// Computed once, when the class is first initialized, from the current process's main module
    /// name. Any host other than devenv.exe counts as Expression. BasicBlendOnly and Part switch on
    /// this value to show or hide types in the toolbox.
    /// </summary>
    internal static HostType HostType = Process.GetCurrentProcess().MainModule.ModuleName == "devenv.exe" ? HostType.VisualStudio : HostType.Expression;
    #endregion Report File Name

    #region IProvideAttributeTable Members
    /// <summary>
    /// Set by the AttributeTable getter before the hook runs. GetC1ControlType and every helper
    /// that takes a type name read it, so they only work during or after that getter.
    /// </summary>
    protected Assembly c1ControlAssembly;
    /// <summary>
    /// Called by the AttributeTable getter after descriptions are added. Overrides register their
    /// attributes here through Builder and the protected helpers.
    /// </summary>
    protected abstract void AttributeTableHook();

    /// <summary>
    /// Finds the runtime assembly by editing the design assembly's path and loading the result with
    /// LoadFrom. It drops a "Design\" folder segment when one is present, then removes the
    /// "DesignTools." name fragments; for example ...\Design\Foo.DesignTools.dll becomes
    /// ...\Foo.dll. The longer fragment is removed before the bare one, because removing the bare
    /// one first would leave the rest of the longer fragment in the name. LoadFrom throws if no
    /// file exists at the rewritten path.
    /// </summary>
    internal static Assembly GetC1ControlAssembly(Assembly designAssembly)
    {
        // BELVIVAN.FinancialChart.16.10.3.DesignTools
        if (designAssembly.Location.Contains("Design\\"))
        {
            return Assembly.LoadFrom(designAssembly.Location.Replace("Design\\", "").Replace("DesignTools.16.10.", "").Replace("DesignTools.", ""));
        }
        return Assembly.LoadFrom(designAssembly.Location.Replace("DesignTools.16.10.", "").Replace("DesignTools.", ""));
    }

    /// <summary>
    /// Returns the first assembly already loaded in the current AppDomain whose full name contains
    /// the given text and does not contain "Design", or null when none matches; nothing is loaded.
    /// The match is a substring test, so a short name can match a longer assembly name.
    /// </summary>
    internal static Assembly GetAssemblyByName(string assembly)
    {
        return AppDomain.CurrentDomain.GetAssemblies().Where(a => (a.FullName.Contains(assembly) && !a.FullName.Contains("Design"))).FirstOrDefault();
    }

    /// <summary>
    /// Each read builds a whole new table. Errors from finding the control assembly or reading
    /// descriptions are caught and ignored, while errors from the hook or from CreateTable reach
    /// the caller.
    /// </summary>
    public AttributeTable AttributeTable
    {
        get
        {
            // If the control assembly is already loaded, ignore errors that may occur because
            // we are calling CreateDefaultBuilder more than once on the same assembly.
            try
            {
                // A fresh builder on every read; attributes added by an earlier read are not
                // carried over. It is made first, so a failure below still leaves it for the hook.
                Builder = new AttributeTableBuilder();
                var asm = this.GetType().Assembly;
                c1ControlAssembly = GetC1ControlAssembly(asm);
                // Failures in this block are swallowed, so a failed load or description pass still
                // lets the hook run.
                ProvideAttributeTableBase.AddDescriptions(asm, Builder);
            }
            catch (Exception)
            {
            }
            try
            {
                AttributeTableHook();
                return Builder.CreateTable();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
    #endregion IProvideAttributeTable Members

    /// <summary>
    /// Replaced on every read of AttributeTable. The protected helpers write into whichever builder
    /// is current, so they belong inside the hook.
    /// </summary>
    protected AttributeTableBuilder Builder { get; private set; }

    /// <summary>
    /// Null means the value is not yet known. It stays null when the AppDomain has no domain
    /// manager, so the check repeats on each read and the property returns false.
    /// </summary>
    private static bool? _isVS2012OrGreater = null;
    protected static bool IsVS2012OrGreater
    {
        get
        {
            if (_isVS2012OrGreater == null)
            {
                var manager = AppDomain.CurrentDomain.DomainManager;
                if (manager != null)
                {
                    var className = manager.GetType().Name;
                    // True only when the domain manager's class name is exactly
                    // ProcessAppDomainManager, by an ordinal, case-sensitive comparison.
                    _isVS2012OrGreater = string.CompareOrdinal(className, "ProcessAppDomainManager") == 0;
                }
            }

            return _isVS2012OrGreater == true;
        }
    }

    /// <summary>
    /// A name that contains a dot is taken as already qualified and passed on unchanged. A bare
    /// name is looked up by simple name in the control assembly, and that type's FullName is used;
    /// "Foo" resolves to the first type named Foo, while "Ns.Foo" is used as given. A bare name
    /// with no matching type leaves t null, and reading FullName then throws.
    /// </summary>
    protected void AddCustomAttributes(string typeName, params Attribute[] attributes)
    {
        if (typeName.IndexOf(".") != -1)
        {
            Builder.AddCustomAttributes(typeName, attributes);
        }
        else
        {
            var t = GetC1ControlType(typeName);
            Builder.AddCustomAttributes(t.FullName, attributes);
        }
    }

    /// <summary>
    /// Uses the same name rule as the overload above, but puts the attributes on the named member
    /// instead of on the type.
    /// </summary>
    protected void AddCustomAttributes(string typeName, string memberName, params Attribute[] attributes)
    {
        if (typeName.IndexOf(".") != -1)
        {
            Builder.AddCustomAttributes(typeName, memberName, attributes);
        }
        else
        {
            var t = GetC1ControlType(typeName);
            Builder.AddCustomAttributes(t.FullName, memberName, attributes);
        }
    }

    /// <summary>
    /// Adds the about-menu feature to at most one type per call. When the caller gives no choice,
    /// the feature is added only if no non-abstract base type comes from an assembly whose simple
    /// name starts with "C1.". A type with a concrete base from such an assembly is therefore
    /// skipped.
    /// </summary>
    void Common(Type type, bool? addAboutContextMenuItem = null)
    {
        if (addAboutContextMenuItem == null)
        {
            addAboutContextMenuItem = !GetBaseTypes(type).Any(t => t.Assembly.GetName().Name.StartsWith("C1.") && ! t.IsAbstract);
        }

        if (addAboutContextMenuItem == true)
        {
            // Walks from the type itself up through its bases and puts the feature on the first
            // type whose assembly carries the product-info attribute. The break limits it to that
            // one type, which may be a base class shared by several controls.
            foreach (var tbase in GetBaseTypes(type, true))
            {
                if (IsC1Assembly(tbase.Assembly))
                {
                    Builder.AddCustomAttributes(tbase.FullName, new FeatureAttribute(typeof(AboutContextMenuProvider)));
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Matches the assembly-level attribute by type name only, so no reference to the assembly that
    /// defines that attribute type is needed.
    /// </summary>
    private static bool IsC1Assembly(Assembly asm)
    {
        var oa = asm.GetCustomAttributes(false);
        foreach (var o in oa)
        {
            if (o.GetType().Name == "C1ProductInfoAttribute")
                return true;
        }
        return false;
    }

    /// <summary>
    /// Lazily yields the base-type chain, and can start with the type itself. For a WPF Button it
    /// yields ButtonBase, ContentControl, Control and so on, up to and including Object, after
    /// which the loop ends.
    /// </summary>
    static IEnumerable<Type> GetBaseTypes(Type type, bool includeSelf = false)
    {
        if (includeSelf)
        {
            yield return type;
        }
        do
        {
            type = type.BaseType;
            if (type != null)
            {
                yield return type;
            }
        } while (type != null && type != typeof(object));
    }

    /// <summary>
    /// A generic shortcut that leaves the choice to Common's default about-menu rule.
    /// </summary>
    protected void Common<T>() where T:FrameworkElement
    {
        Common(typeof(T));
    }

    /// <summary>
    /// Matches on simple Name, not on namespace, so when two types share a name the first one in
    /// DefinedTypes wins. Returns null when nothing matches, and needs c1ControlAssembly to be set.
    /// </summary>
    protected Type GetC1ControlType(string typeName)
    {
        return c1ControlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == typeName);
    }

    /// <summary>
    /// Marks a main control: it applies the about-menu rule, puts the type in the top-level toolbox
    /// category and makes it visible in the toolbox. This category passes true as its second
    /// argument, while the sub-categories below pass false.
    /// </summary>
    protected void Main(string typeName, bool? addAboutContextMenuItem = null)
    {
        var type = GetC1ControlType(typeName);
        Common(type, addAboutContextMenuItem);
        AddCustomAttributes(type.FullName,
                            new ToolboxCategoryAttribute("VelteNor", true),
                            ToolboxBrowsableAttribute.Yes);
    }

    /// <summary>
    /// Places the type in the Basic Controls sub-category and makes it visible under every host.
    /// </summary>
    protected void Basic(Type type)
    {
        Common(type);
        AddCustomAttributes(type.FullName,
            new ToolboxCategoryAttribute("VelteNor/Basic Controls", false),
            ToolboxBrowsableAttribute.Yes);
        
    }
    /// <summary>
    /// Like the other string overloads, this resolves the simple name with GetC1ControlType and
    /// passes the result to the Type overload. An unknown name is passed on as null.
    /// </summary>
    protected void BasicBlendOnly(string typeName)
    {
        var type = GetC1ControlType(typeName);
        BasicBlendOnly(type);
    }

    protected void Panel(string typeName)
    {
        var type = GetC1ControlType(typeName);
        Panel(type);
    }

    protected void NoBrowsable(string typeName, bool? addAboutContextMenuItem = null)
    {
        var type = GetC1ControlType(typeName);
        NoBrowsable(type, addAboutContextMenuItem);
    }

    /// <summary>
    /// The type is visible in Basic Controls only under the Expression host and is hidden from the
    /// toolbox under devenv.exe. Any other HostType value gets only the about-menu step from
    /// Common.
    /// </summary>
    protected void BasicBlendOnly(Type type)
    {
        Common(type);
        switch (HostType)
        {
            case HostType.Expression:
                AddCustomAttributes(type.FullName, new ToolboxCategoryAttribute("VelteNor/Basic Controls", false));
                AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.Yes);
                break;
            case HostType.VisualStudio:
                AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.No);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Puts the type in the Panels sub-category. The category and the visibility are added by two
    /// separate calls on the same type.
    /// </summary>
    protected void Panel(Type type)
    {
        Common(type);
        AddCustomAttributes(type.FullName, new ToolboxCategoryAttribute("VelteNor/Panels", false));
        AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.Yes);
    }

    /// <summary>
    /// Uses the same host split as BasicBlendOnly, but with the Control Parts category. It writes
    /// straight to Builder with type.FullName, so the dot rule of AddCustomAttributes does not
    /// apply.
    /// </summary>
    void Part(Type type, bool? addAboutContextMenuItem = null)
    {
        Common(type, addAboutContextMenuItem);
        switch (HostType)
        {
            case HostType.Expression:
                Builder.AddCustomAttributes(type.FullName, new ToolboxCategoryAttribute("VelteNor/Control Parts", false));
                Builder.AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.Yes);
                break;
            case HostType.VisualStudio:
                Builder.AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.No);
                break;
            default:
                break;
        }
    }
    protected void Part(string typeName, bool? addAboutContextMenuItem = null)
    {
        var type = GetC1ControlType(typeName);
        Part(type, addAboutContextMenuItem);
    }

    /// <summary>
    /// Applies the about-menu rule and hides the type from the toolbox under every host.
    /// </summary>
    protected void NoBrowsable(Type type, bool? addAboutContextMenuItem = null)
    {
        Common(type, addAboutContextMenuItem);
        AddCustomAttributes(type.FullName,
            ToolboxBrowsableAttribute.No);
    }

    protected void PartGeneric(string typeName)
    {
        var type = GetC1ControlType(typeName);
        PartGeneric(type);
    }

    /// <summary>
    /// A failed Trace.Assert is reported to the trace listeners, and execution then goes on into
    /// Part either way.
    /// </summary>
    protected void PartGeneric(Type type)
    {
        Trace.Assert(type.IsGenericType);
        Trace.Assert(typeof(FrameworkElement).IsAssignableFrom(type));
        Part(type);
    }

    /// <summary>
    /// Gets the member name from a lambda such as x =&gt; x.Margin. A value-type property is boxed
    /// to object, so its body is a Convert node whose operand is the member access, while a
    /// reference-type property gives the member access directly. Any other body shape makes the
    /// cast throw. For example, (FrameworkElement x) =&gt; x.HorizontalAlignment returns
    /// "HorizontalAlignment".
    /// </summary>
    public static string GetMemberName<T>(Expression<Func<T, object>> expr)
    {
        var body = expr.Body;
        var memberExpr = body as MemberExpression ?? (MemberExpression)((UnaryExpression)body).Operand;
        return memberExpr.Member.Name;
    }

    /// <summary>
    /// Pairs the full name of T with that member name. The parent adapters use the result to index
    /// ModelItem properties.
    /// </summary>
    protected static PropertyIdentifier GetPropertyIdentifier<T>(Expression<Func<T, object>> expr)
    {
        return new PropertyIdentifier(new TypeIdentifier(typeof(T).FullName), ProvideAttributeTableBase.GetMemberName(expr));
    }

    /// <summary>
    /// Hides each listed member from the property grid by adding BrowsableAttribute(false) through
    /// the callback builder. An empty list adds nothing.
    /// </summary>
    public static void BrowsableFalse(AttributeCallbackBuilder callbackBuilder, List<string> memberNames)
    {
        foreach (var memberName in memberNames)
        {
            callbackBuilder.AddCustomAttributes(memberName, new BrowsableAttribute(false));
        }
    }

    #region Descriptions
    /// <summary>
    /// Joins the text nodes of the first summary element. For any other node it keeps the text
    /// between the node markup's last '.' and its last '"', so &lt;see cref="T:Ns.Chart" /&gt;
    /// gives "Chart". Text inside elements such as &lt;c&gt; reaches the result as its own text
    /// node. Returns null when there is no summary.
    /// </summary>
    static string ParseDescription(XElement member)
    {
        string s = null;
        var summary = member.Descendants("summary").FirstOrDefault();
        if (summary != null)
        {
            var nn = summary.DescendantNodes();
            if (nn != null)
            {
                foreach (var item in nn)
                {
                    if (item.NodeType == XmlNodeType.Text) { s += item.ToString(); }
                    else
                    {
                        var i = item.ToString();//<see cref="SimpleStockSeries" /> -> SimpleStockSeries
                        var start = i.LastIndexOf('.');
                        var end = i.LastIndexOf('"');
                        if (end > start) s += i.Substring(start + 1, end - start - 1);
                    }
                }
            }
        }
        return s;
    }

    /// <summary>
    /// Uses the assembly that contains this code as the design assembly.
    /// </summary>
    internal static void AddDescriptions(AttributeTableBuilder b)
    {
        var asm = Assembly.GetExecutingAssembly();
        AddDescriptions(asm, b);
    }

    /// <summary>
    /// Returns at once unless one of three marker fragments appears in the design assembly's simple
    /// name after its first character, because index must be above zero. It then loads the control
    /// assembly and reads the first embedded resource that ends in .xml and does not contain
    /// ".jp.". With no such resource, nothing is added.
    /// </summary>
    internal static void AddDescriptions(Assembly designAssembly, AttributeTableBuilder b)
    {
        var asmname = designAssembly.GetName().Name;
        var index = asmname.IndexOf(".VisualStudio");
        if (index < 0)
            index = asmname.IndexOf(".Expression");
        if (index < 0)
            index = asmname.IndexOf(".4.6.2.DesignTools");
        if (index <= 0)
            return;
        var asm = GetC1ControlAssembly(designAssembly);
        System.IO.Stream stream = null;
        if (stream == null)
        {
            foreach (var resourceName in designAssembly.GetManifestResourceNames())
            {
                if (resourceName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && resourceName.IndexOf(".jp.", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    stream = designAssembly.GetManifestResourceStream(resourceName);
                    break;
                }
            }
        }
        if (stream != null)
        {
            // Each member's name attribute uses the documentation ID format: "T:" marks a type and
            // "P:" marks a property, and other kinds are skipped. Type names have "Silverlight"
            // replaced with "WPF" before the lookup.
            foreach (var member in XDocument.Load(new StreamReader(stream)).Descendants("member"))
            {
                var name = (string)member.Attribute("name");
                var isType = name.StartsWith("T:", StringComparison.OrdinalIgnoreCase);
                if (isType || name.StartsWith("P:", StringComparison.OrdinalIgnoreCase))
                {
                    var start = name.Length;
                    string typeName;
                    if (isType)
                    {
                        typeName = name.Substring(2);
                        typeName = typeName.Replace("Silverlight", "WPF");
                    }
                    else
                    {
                        // Indexed properties carry a parameter list in parentheses and are
                        // skipped. For the others, "P:Ns.Chart.Header" splits at the last dot into
                        // the type "Ns.Chart" and the member "Header".
                        if (name.Contains("(")) continue;
                        start = name.LastIndexOf('.');
                        typeName = name.Substring(2, start - 2);
                        typeName = typeName.Replace("Silverlight", "WPF");
                    }
                    var type = asm.GetType(typeName);
                    // Only public, top-level classes that derive from FrameworkElement get
                    // descriptions. A nested type reports IsPublic as false, and a name that
                    // GetType cannot resolve gives null.
                    if ((type != null) && type.IsPublic && type.IsClass && type.IsSubclassOf(typeof(FrameworkElement)))
                    {
                        var desc = ParseDescription(member);
                        if (desc != null)
                        {
                            desc = desc.Trim();
                            // Collapses every run of whitespace into one space, so "Gets\n   the
                            // value" becomes "Gets the value".
                            desc = string.Join(" ", desc.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
                            if (isType)
                            {
                                // A DescriptionAttribute declared in code takes precedence, and
                                // the XML text is added only when there is none. Because inherit
                                // is false, an attribute on a base class does not count.
                                if (!HasDescriptionAttribute(type))
                                {
                                    b.AddCustomAttributes(type.FullName, new DescriptionAttribute(desc));
                                }
                            }
                            else
                            {
                                var memberName = name.Substring(start + 1);
                                // DeclaredOnly means only properties declared on that exact type
                                // match. An inherited property named under a derived type gets no
                                // description.
                                var prop = type.GetProperty(memberName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                                if (prop != null && !HasDescriptionAttribute(prop))
                                {
                                    b.AddCustomAttributes(type.FullName, memberName, new DescriptionAttribute(desc));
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
        List<string> locations = new List<string>();
        return locations;
    }

    /// <summary>
    /// Looks only at attributes declared directly on the type, not at inherited ones.
    /// </summary>
    static bool HasDescriptionAttribute(Type type)
    {
        if (type.GetCustomAttributes(typeof(DescriptionAttribute), false).Length != 0) return true;
        return false;
    }

    static bool HasDescriptionAttribute(PropertyInfo pi)
    {
        if (pi.GetCustomAttributes(typeof(DescriptionAttribute), false).Length != 0) return true;
        return false;
    }
    #endregion Descriptions

    #region defaults
    /// <summary>
    /// Registers TInitializer for TControl in the current Builder. When IsVS2012OrGreater is true
    /// the initializer is wrapped, so it runs from the model-change connector instead of being
    /// attached directly.
    /// </summary>
    protected void AddDefaultInitializer<TControl, TInitializer>()
        where TInitializer : DefaultInitializer, new()
    {
        DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(typeof(TControl), Builder, null, ProvideAttributeTableBase.IsVS2012OrGreater);
    }

    /// <summary>
    /// Does the same for a builder supplied by the caller instead of Builder.
    /// </summary>
    internal static void AddDefaultInitializer<TControl, TInitializer>(AttributeTableBuilder builder)
        where TInitializer : DefaultInitializer, new()
    {
        DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(typeof(TControl), builder, null, ProvideAttributeTableBase.IsVS2012OrGreater);
    }
    /// <summary>
    /// Adds the feature through a callback builder, which already targets one type, so no control
    /// type is passed.
    /// </summary>
    internal static void AddDefaultInitializer<TInitializer>(AttributeCallbackBuilder callbackBuilder)
        where TInitializer : DefaultInitializer, new()
    {
        DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(null, null, callbackBuilder, ProvideAttributeTableBase.IsVS2012OrGreater);
    }
    #endregion

    #region Parent adaptors
    /// <summary>
    /// Lets a content control take one child, and only while its Content is not set.
    /// </summary>
    public class ContentControlParentAdapter : ParentAdapter
    {
        public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            if (childTypeId == null)
                throw new ArgumentNullException("childTypeId");

            // The parent's type is resolved by simple name in the control assembly. A name not
            // defined there gives null, and IsAssignableFrom returns false for null.
            var parentType = ProvideAttributeTableBase
                    .GetC1ControlAssembly(this.GetType().Assembly)
                    .DefinedTypes.FirstOrDefault(t => t.Name == (parent.ItemType as TypeIdentifier).Name);
            return typeof(ContentControl).IsAssignableFrom(parentType) && !parent.Content.IsSet;
        }

        public override void Parent(ModelItem newParent, ModelItem child)
        {
            if (newParent != null && child != null && !newParent.Content.IsSet)
            {
                // Clears the child's alignments and margin before it becomes Content, so it takes
                // the default layout inside the new parent. A parent whose Content is already set
                // is left unchanged.
                child.Properties[ProvideAttributeTableBase.GetPropertyIdentifier((FrameworkElement x) => x.HorizontalAlignment)].ClearValue();
                child.Properties[ProvideAttributeTableBase.GetPropertyIdentifier((FrameworkElement x) => x.VerticalAlignment)].ClearValue();
                child.Properties[ProvideAttributeTableBase.GetPropertyIdentifier((FrameworkElement x) => x.Margin)].ClearValue();
                newParent.Content.SetValue(child);
            }
        }

        public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child)
        {
            if (currentParent != null)
            {
                // Clears the old parent's Content whatever it holds; the child and newParent
                // arguments are not read.
                currentParent.Content.ClearValue();
            }
        }
    }

    /// <summary>
    /// Base for adapters that add children to an items control's Content collection. CanParent
    /// needs the parent to resolve to TItemsControl or a subtype, and the child to resolve by
    /// simple name and pass IsItemAssignableFrom.
    /// </summary>
    public abstract class ItemsControlParentAdapter<TItemsControl> : ParentAdapter
        where TItemsControl : ItemsControl
    {
        public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            if (childTypeId == null)
                throw new ArgumentNullException("childType");

            var asm = ProvideAttributeTableBase.GetC1ControlAssembly(this.GetType().Assembly);
            var typeIsControl = asm.DefinedTypes.FirstOrDefault(t => t.Name == (parent.ItemType as TypeIdentifier).Name);
            var childType = asm.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);
            if (childType != null && typeof(TItemsControl).IsAssignableFrom(typeIsControl) && IsItemAssignableFrom(childType))
            {
                return true;
            }

            return false;
        }

        protected abstract object FindSelectedItem(TItemsControl itemControl);

        /// <summary>
        /// Subclasses decide which child types are accepted; this is called only after the child
        /// type has been found.
        /// </summary>
        protected abstract bool IsItemAssignableFrom(Type childType);

        public override void Parent(ModelItem newParent, ModelItem child)
        {
            if (newParent != null && child != null)
            {
                // Appends the child at the end of the Content collection.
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
        /// Checks both arguments, then leaves the decision to the base ParentAdapter.
        /// </summary>
        public override ModelItem RedirectParent(ModelItem parent, TypeIdentifier childTypeId)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            if (childTypeId == null)
                throw new ArgumentNullException("childType");

            return base.RedirectParent(parent, childTypeId);
        }
    }

    /// <summary>
    /// Accepts any child type that is assignable to TItem.
    /// </summary>
    public abstract class ItemsControlParentAdapter<TItemsControl, TItem> : ItemsControlParentAdapter<TItemsControl>
        where TItemsControl : ItemsControl
    {
        protected override bool IsItemAssignableFrom(Type childType)
        {
            return typeof(TItem).IsAssignableFrom(childType);
        }
    }

    /// <summary>
    /// Accepts a child only when both the parent's type and the child's type are assignable to the
    /// type named by _typeName. Parenting and removal come from ContentControlParentAdapter.
    /// </summary>
    public class ItemParentAdapter : ContentControlParentAdapter
    {
        string _typeName;

        public ItemParentAdapter(string typeName)
        {
            _typeName = typeName;
        }

        public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            if (childTypeId == null)
                throw new ArgumentNullException("childType");

            var asm = ProvideAttributeTableBase.GetC1ControlAssembly(this.GetType().Assembly);
            var typeIsControl = asm.DefinedTypes.FirstOrDefault(t => t.Name == (parent.ItemType as TypeIdentifier).Name);
            var childType = asm.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);
            // Looked up by simple name on every call, as the parent and child types are.
            var myType = asm.DefinedTypes.FirstOrDefault(t => t.Name == _typeName);
            if (myType.IsAssignableFrom(typeIsControl) && myType.IsAssignableFrom(childType))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Uses the same rule as ItemParentAdapter, but takes the type from TItem instead of from a
    /// name.
    /// </summary>
    public class ItemParentAdapter<TItem> : ContentControlParentAdapter
    {
        public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            if (childTypeId == null)
                throw new ArgumentNullException("childType");

            var asm = ProvideAttributeTableBase.GetC1ControlAssembly(this.GetType().Assembly);
            var typeIsControl = asm.DefinedTypes.FirstOrDefault(t => t.Name == (parent.ItemType as TypeIdentifier).Name);
            var childType = asm.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);

            if (typeof(TItem).IsAssignableFrom(typeIsControl) && typeof(TItem).IsAssignableFrom(childType))
            {
                return true;
            }

            return false;
        }
    }
    #endregion Parent adaptors

    #region FeatureProvider DefaultInitializerWrapper stuff
    /// <summary>
    /// Either attaches a DefaultInitializer directly as a feature, or attaches a generic wrapper
    /// provider whose connector runs that initializer from model-change events.
    /// </summary>
    static class DefaultInitializerWrapperImpl
    {
        public static void DefaultInitializer<TInitializer>(Type controlType, AttributeTableBuilder builder, AttributeCallbackBuilder callbackBuilder, bool wrap)
            where TInitializer : DefaultInitializer, new()
        {

            // Needs either a callback builder, or a table builder together with a control type;
            // otherwise it returns without adding anything. When both builders are given, the
            // callback builder is used.
            if (builder == null && callbackBuilder == null)
            {
                return;
            }
            else if (callbackBuilder == null && controlType == null)
            {
                return;
            }

            Attribute featureAttribute;
            if (wrap)
            {
                // Closes the open generic wrapper over TInitializer. Each initializer type thus
                // gets its own provider type, which InitModelItem can create without arguments.
                featureAttribute = new FeatureAttribute(typeof(DefaultInitializerWrapperProvider<>).MakeGenericType(typeof(TInitializer)));
            }
            else
            {
                featureAttribute = new FeatureAttribute(typeof(TInitializer));
            }

            if (callbackBuilder != null)
            {
                callbackBuilder.AddCustomAttributes(featureAttribute);
            }
            else
            {
                builder.AddCustomAttributes(controlType.FullName, featureAttribute);
            }
        }

        /// <summary>
        /// The FeatureConnector attribute on DefaultInitializerWrapperProviderBase ties this
        /// connector to the wrapper providers. On construction it subscribes to ModelChanged, but
        /// only if a ModelService is available.
        /// </summary>
        public class DefaultInitializerWrapperConnector : FeatureConnector<DefaultInitializerWrapperProviderBase>
        {
            public DefaultInitializerWrapperConnector(FeatureManager manager)
                : base(manager)
            {
                var service = manager.Context.Services.GetService<ModelService>();
                if (service != null)
                {
                    service.ModelChanged += new EventHandler<ModelChangedEventArgs>(service_ModelChanged);
                }
            }

            /// <summary>
            /// An added item that has a view is initialized directly. An item without a view is
            /// handled only when its Source is a collection holding exactly one item, and then that
            /// item is initialized.
            /// </summary>
            void service_ModelChanged(object sender, ModelChangedEventArgs e)
            {
                if (e.ItemsAdded != null)
                {
                    foreach (var item in e.ItemsAdded)
                    {
                        if (item.View == null)
                        {
                            // Maybe initializers should be called on the root, too - but wait 
                            // until item is parented to another item. Otherwise DefaultInitializer
                            // on a Window that hosts a child UserControl leads to a crash.
                            if (item.Source != null && item.Source.IsCollection && item.Source.Collection != null && item.Source.Collection.Count == 1)
                            {
                                // Use the item source, since it is not parented at this point, so item.Parent is null.
                                InitModelItem(item.Source.Collection[0]);
                            }
                        }
                        else
                        {
                            InitModelItem(item);
                        }
                    }
                }
            }
            void InitModelItem(ModelItem item)
            {
                // Each FeatureAttribute on the item whose provider derives from the wrapper base
                // gets a new provider instance. Each wrapped initializer therefore runs once per
                // added item per event.
                var att = item.GetAttributes(typeof(FeatureAttribute));
                if (att != null)
                {
                    foreach (FeatureAttribute a in att)
                    {
                        if (typeof(DefaultInitializerWrapperProviderBase).IsAssignableFrom(a.FeatureProviderType))
                        {
                            var i = Activator.CreateInstance(a.FeatureProviderType) as DefaultInitializerWrapperProviderBase;
                            i.InitializeDefaults(item, item.Context);
                        }
                    }
                }
            }
        }

        [FeatureConnector(typeof(DefaultInitializerWrapperConnector))]
        public
            abstract class DefaultInitializerWrapperProviderBase : FeatureProvider
        {
            public abstract void InitializeDefaults(ModelItem item, EditingContext context);
        }
        public
            class DefaultInitializerWrapperProvider<TInitializer> : DefaultInitializerWrapperProviderBase
                where TInitializer : DefaultInitializer, new()
        {
            /// <summary>
            /// Creates a new initializer for each call and passes the item and context on to it.
            /// </summary>
            public override void InitializeDefaults(ModelItem item, EditingContext context)
            {
                var i = new TInitializer();
                i.InitializeDefaults(item, context);
            }
        }
    }
    #endregion FeatureProvider DefaultInitializerWrapper stuff
}
