/*
 * Builds the designer metadata table for a set of controls. The AttributeTable getter creates a
 * new AttributeTableBuilder, loads the runtime control assembly from the design assembly's path
 * and copies XML doc summaries in as DescriptionAttribute entries. It then calls the subclass
 * hook, which registers toolbox categories, toolbox visibility, the about context-menu feature and
 * parent adapters through the protected helpers. Those helpers use Builder and c1ControlAssembly,
 * which the getter sets before the hook runs. The default-initializer helpers either attach an
 * initializer directly or wrap it in a provider that a model-change connector runs when items are
 * added.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Services;

using System.Collections.Generic;
using System.IO;
using System;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Decides where types appear in the toolbox; Expression is the zero value, so an unset HostType
/// reads as Expression.
/// </summary>
public enum HostType {
	VisualStudio = 1,
	Expression = 0
}

public abstract class ProvideAttributeTableBase : IProvideAttributeTable {
	/// <summary>
	/// Evaluated once per AppDomain; any process whose main module is not devenv.exe is treated as
	/// Expression.
	/// </summary>
	internal static HostType HostType = (Process.GetCurrentProcess().MainModule.ModuleName == "devenv.exe")
		? HostType.VisualStudio
		: HostType.Expression;

	/// <summary>
	/// Set by the AttributeTable getter and read by GetC1ControlType, so a short-name lookup made
	/// before that getter runs finds this field still null.
	/// </summary>
	protected Assembly c1ControlAssembly;

	/// <summary>
	/// Runs after Builder exists and descriptions have been added; subclasses register their
	/// metadata here through the protected helpers.
	/// </summary>
	protected abstract void AttributeTableHook();

	/// <summary>
	/// Builds the runtime path by text replacement and loads it, e.g.
	/// "lib\Design\X.DesignTools.dll" becomes "lib\X.dll". "DesignTools.16.10." is removed before
	/// the plain "DesignTools.", so no "16.10." remnant is left; only the first branch also drops
	/// the "Design\" folder.
	/// </summary>
	internal static Assembly GetC1ControlAssembly(Assembly designAssembly) {
		if (designAssembly.Location.Contains(@"Design\")) {
			// this is silverlight
			return Assembly.LoadFrom(designAssembly.Location.Replace(@"Design\", "").Replace(@"DesignTools.16.10.", "").Replace(@"DesignTools.",""));
		} else {
			// this is wpf
			return Assembly.LoadFrom(designAssembly.Location.Replace(@"DesignTools.16.10.", "").Replace(@"DesignTools.", ""));
		}
	}

	internal static Assembly GetAssemblyByName(string assembly)
	{
		// Returns the first loaded assembly whose full name contains the text and does not contain
		// "Design", or null when none matches.
		return AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.Contains(assembly) && !a.FullName.Contains("Design")).FirstOrDefault();
	}

	/// <summary>
	/// Each read builds a new table; nothing is cached between reads.
	/// </summary>
	public AttributeTable AttributeTable {
		get {
			// Description loading may fail in any way without stopping table creation; the
			// controls then just show no descriptions. Builder is created first in this block, so
			// a failure after it still leaves Builder set for the hook below.
			try {
				// Assigned before anything that can throw, so the hook and CreateTable below still
				// have a builder if path resolution or description loading fails.
				Builder = new AttributeTableBuilder();
				//First load all xml descriptions in assembly
				var designAssembly = this.GetType().Assembly;
				// Must run before the hook, because every short-name helper resolves types through
				// this field.
				this.c1ControlAssembly = GetC1ControlAssembly(designAssembly);
				AddDescriptions(designAssembly, Builder);
			} catch (Exception) {
				// Do nothing, if something goes wrong,we just do not get description, better than nothing.
			}
			try {
				// Exceptions from the hook or from CreateTable reach the caller, unlike failures
				// while loading descriptions.
				AttributeTableHook();
				return Builder.CreateTable();
			} catch (Exception) {
				throw;
			}
		}
	}

	protected AttributeTableBuilder Builder {
		get;
		private set;
	}

	/// <summary>
	/// Null until a domain manager has been seen, then holds the cached answer.
	/// </summary>
	static bool? _isVS2012OrGreater = null;
	protected static bool IsVS2012OrGreater {
		get {
			//this can be called on a code path that is run on a non UI thread by the platform
			//so cannot access any WPF dependency objects in here.
			if (!_isVS2012OrGreater.HasValue) {
				// With no domain manager the cache stays null, so the check is repeated on every
				// read and the property returns false.
				AppDomainManager currentManager = AppDomain.CurrentDomain.DomainManager;
				if (currentManager != null) {
					var managerType = currentManager.GetType().Name;
					// Only an exact, case-sensitive match of the manager's simple type name
					// counts.
					_isVS2012OrGreater = string.CompareOrdinal(managerType, "ProcessAppDomainManager") == 0;
				}
			}
			return _isVS2012OrGreater.HasValue ? _isVS2012OrGreater.Value : false;
		}
	}

	protected void AddCustomAttributes(string typeName, params Attribute[] attributes) {

		// A name with no dot is resolved by simple name in the control assembly, so "Foo" becomes
		// its full name; "A.Foo" is passed through unchanged and unchecked.
		if (typeName.IndexOf(".") == -1) {
			var type = GetC1ControlType(typeName);
			Builder.AddCustomAttributes(type.FullName, attributes);
		}
		else {
			Builder.AddCustomAttributes(typeName, attributes);
		}
	}

	protected void AddCustomAttributes(string typeName, string memberName, params Attribute[] attributes) {
		if (typeName.IndexOf(".") == -1) {
			var type = GetC1ControlType(typeName);
			Builder.AddCustomAttributes(type.FullName, memberName, attributes);
		}
		else {
			Builder.AddCustomAttributes(typeName, memberName, attributes);
		}
	}

	/// <summary>
	/// Decides whether to attach the about context-menu feature and which type in the hierarchy
	/// receives it.
	/// </summary>
	void Common(Type type, bool? addAboutContextMenuItem = null) {
		//if metadata not specified by user
		//look to see if the framework element has a base type that inherits from another c1 flex type
		//if it doesnt, register for about context menu
		if (addAboutContextMenuItem == null) {
			// Defaults to true only when no base type (the type itself excluded) is a non-abstract
			// type from an assembly whose name starts with "C1.". Deriving from such a concrete
			// control turns it off; deriving only from abstract ones does not.
			addAboutContextMenuItem = !GetBaseTypes(type).Any(t => (t.Assembly.GetName().Name.StartsWith("C1.") &&
															   !t.IsAbstract));
		}
		
		if (addAboutContextMenuItem == true) {
			// Checks the type first, then its bases, and attaches the feature to the first type
			// whose assembly carries the product-info attribute. That may be a base class rather
			// than the type passed in; break keeps it to one registration.
			foreach (Type baseType in GetBaseTypes(type, true)) {
				if (IsC1Assembly(baseType.Assembly)) {
						Builder.AddCustomAttributes(baseType.FullName, new FeatureAttribute(typeof(AboutContextMenuProvider)));
						break;

				}
			}
		}
	}

	static bool IsC1Assembly(Assembly asm) {
		// Matches by simple type name only, so an attribute with this name from any namespace
		// counts.
		foreach (var attr in asm.GetCustomAttributes(false)) {
			var attrType = attr.GetType();
			if (attrType.Name == "C1ProductInfoAttribute") {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Lazy sequence: optionally the type itself, then each base in turn, including System.Object;
	/// for a type derived directly from Object it yields only Object.
	/// </summary>
	static IEnumerable<Type> GetBaseTypes(Type type, bool includeSelf = false) {
		if (includeSelf) yield return type;

		do {
			type = type.BaseType;
			if (type != null) yield return type;
		} while (type != null && type != typeof(object));
	}

	protected void Common<T>() where T : FrameworkElement {
		Common(typeof(T));
	}

	protected Type GetC1ControlType(string typeName) {
		// Matches on simple name only: with two types of the same name, the first one enumerated
		// wins, and an unknown name gives null.
		var ci = this.c1ControlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == typeName);

		return ci;
	}

	/// <summary>
	/// Top-level toolbox entry: applies the context-menu decision, the root "VelteNor" category and
	/// toolbox visibility.
	/// </summary>
	protected void Main(string typeName, bool? addAboutContextMenuItem = null) {
		var type = GetC1ControlType(typeName);
		Common(type, addAboutContextMenuItem);
		AddCustomAttributes(type.FullName, new ToolboxCategoryAttribute("VelteNor", true));
		AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.Yes);
	}

	/// <summary>
	/// Same steps as Main, but with the basic-controls subcategory and the default context-menu
	/// decision.
	/// </summary>
	protected void Basic(Type type) {
		Common(type);
		AddCustomAttributes(type.FullName, new ToolboxCategoryAttribute("VelteNor/Basic Controls", false));
		AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.Yes);
	}

	protected void BasicBlendOnly(string typeName) {
		var type = GetC1ControlType(typeName);
		BasicBlendOnly(type);
	}

	protected void Panel(string typeName) {
		var type = GetC1ControlType(typeName);
		Panel(type);
	}

	protected void NoBrowsable(string typeName, bool? addAboutContextMenuItem = null) {
		var type = GetC1ControlType(typeName);
		NoBrowsable(type, addAboutContextMenuItem);
	}

	/// <summary>
	/// Listed under basic controls only in the Expression host; in Visual Studio the type is hidden
	/// from the toolbox instead.
	/// </summary>
	protected void BasicBlendOnly(Type type) {
		Common(type);
		switch (HostType) {
			case HostType.Expression:
				AddCustomAttributes(type.FullName, new ToolboxCategoryAttribute("VelteNor/Basic Controls", false));
				AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.Yes);
				break;

			case HostType.VisualStudio:
				AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.No);
				break;
		}
	}

	/// <summary>
	/// Panels category, visible in both hosts.
	/// </summary>
	protected void Panel(Type type) {
		Common(type);
			AddCustomAttributes(type.FullName, new ToolboxCategoryAttribute("VelteNor/Panels", false));
			AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.Yes);
	}

	/// <summary>
	/// Calls Builder directly because it already has the full name, which skips the dot check in
	/// AddCustomAttributes; visibility depends on the host, as in BasicBlendOnly.
	/// </summary>
	void Part(Type type, bool? addAboutContextMenuItem = null) {
		Common(type, addAboutContextMenuItem);
		switch (HostType) {
			case HostType.Expression:
				Builder.AddCustomAttributes(type.FullName, new ToolboxCategoryAttribute("VelteNor/Control Parts", false));
				Builder.AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.Yes);
				break;

			case HostType.VisualStudio:
				Builder.AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.No);
				break;
		}
	}

	protected void Part(string typeName, bool? addAboutContextMenuItem = null)
	{
		var type = GetC1ControlType(typeName);
		Part(type, addAboutContextMenuItem);
	}

	/// <summary>
	/// Hidden from the toolbox in both hosts, while still applying the context-menu logic.
	/// </summary>
	protected void NoBrowsable(Type type, bool? addAboutContextMenuItem = null) {
		Common(type, addAboutContextMenuItem);
		AddCustomAttributes(type.FullName, ToolboxBrowsableAttribute.No);
	}

	protected void PartGeneric(string typeName) {
		var type = GetC1ControlType(typeName);
		PartGeneric(type);
	}

	protected void PartGeneric(Type type) {
		Trace.Assert(type.IsGenericType);
		Trace.Assert(typeof(FrameworkElement).IsAssignableFrom(type));
		Part(type);
	}

	/// <summary>
	/// For a value-type member such as x =&gt; x.Margin, the body is a boxing Convert to object, so
	/// the MemberExpression sits inside a UnaryExpression. Reference-type members arrive as a
	/// MemberExpression directly, and both cases give "Margin".
	/// </summary>
	public static string GetMemberName<T>(Expression<Func<T, object>> expr) {
		System.Linq.Expressions.Expression body = expr.Body;
		MemberExpression memberExpression = body as MemberExpression;
		if (memberExpression == null) {
			memberExpression = (MemberExpression)((UnaryExpression)body).Operand;
		}
		return memberExpression.Member.Name;
	}

	protected static PropertyIdentifier GetPropertyIdentifier<T>(Expression<Func<T, object>> expr) {
		// The identifier names the type T used in the lambda, e.g. FrameworkElement plus "Margin",
		// not the type that declares the member.
		return new PropertyIdentifier(new TypeIdentifier(typeof(T).FullName), GetMemberName(expr));
	}

	/// <summary>
	/// Hides each listed member from the property grid; names are used as given, with no check that
	/// they exist.
	/// </summary>
	public static void BrowsableFalse(AttributeCallbackBuilder callbackBuilder, List<string> memberNames)
	{
		foreach (string memberName in memberNames) {
			callbackBuilder.AddCustomAttributes(memberName,
			        new BrowsableAttribute(false));
		}
	}

	/// <summary>
	/// Flattens the first summary element into plain text; returns null if there is no summary or
	/// it yields no text.
	/// </summary>
	static string ParseDescription(XElement member) {
		string summary = null;
		XElement summaryElement = member.Descendants("summary").FirstOrDefault();
		if (summaryElement != null) {
			// DescendantNodes also visits text inside child elements, so the "true" in <c>true</c>
			// is added through its own text node.
			foreach (var node in summaryElement.DescendantNodes()) {
				if (node.NodeType == XmlNodeType.Text) {
					summary += node.ToString();
				}
				else {
					// For an element such as <see cref="P:Ns.Ctl.Width" />, the text between the
					// last '.' and the last quote is kept, giving "Width".
					var val = node.ToString();
					var ipos0 = val.LastIndexOf('.');
					var ipos1 = val.LastIndexOf('\"');
					if ((ipos0 != -1 || ipos1 != -1) && ipos1 > ipos0) {
						summary += val.Substring(ipos0 + 1, ipos1 - ipos0 - 1);
					}
				}
			}
		}

		return summary;
	}

	/// <summary>
	/// Same as the overload below, using the assembly that contains this class.
	/// </summary>
	internal static void AddDescriptions(AttributeTableBuilder b) {
		AddDescriptions(Assembly.GetExecutingAssembly(), b);
	}

	/// <summary>
	/// Copies XML doc summaries into DescriptionAttribute entries for public
	/// FrameworkElement-derived classes of the control assembly and for properties those classes
	/// declare themselves.
	/// </summary>
	internal static void AddDescriptions(Assembly designAssembly, AttributeTableBuilder b) {
		var name2 = designAssembly.GetName().Name;
		int ipos2 = -1;
		ipos2 = name2.IndexOf(".VisualStudio");
		if (ipos2 < 0) ipos2 = name2.IndexOf(".Expression");
		if (ipos2 < 0) ipos2 = name2.IndexOf(".4.6.2.DesignTools");
		// The design assembly name must contain one of these markers after at least one character;
		// otherwise no descriptions are added.
		if (ipos2 <= 0) return;
		string rtAssemblyName = name2.Substring(0, ipos2);
		var asmName = Assembly.LoadFrom(designAssembly.Location).GetName(); //runtime
		Assembly asm = GetC1ControlAssembly(designAssembly);
		string strongName = asmName.Name;
		string versionInfo = ", " + asmName.ToString();

		Stream stream = null;

		if (stream == null) {
			// Takes the first embedded resource ending in .xml whose name lacks ".jp.". If none
			// matches, stream stays null and the load below throws, which the AttributeTable
			// getter catches.
			foreach (string name1 in designAssembly.GetManifestResourceNames()) {
				if (name1.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) &&
					(name1.IndexOf(".jp.", StringComparison.OrdinalIgnoreCase) < 0)) {
					stream = designAssembly.GetManifestResourceStream(name1);
					break;
				}
			}
		}

		XDocument load = XDocument.Load(new StreamReader(stream));
		foreach (XElement descendant in load.Descendants("member")) {
			string attributeValue = (string)descendant.Attribute("name");
			// Only "T:" type and "P:" property entries are used (the prefix is matched
			// case-insensitively); all other entries are skipped.
			bool isType = attributeValue.StartsWith("T:", StringComparison.OrdinalIgnoreCase);
			if (isType || attributeValue.StartsWith("P:", StringComparison.OrdinalIgnoreCase)) {
				int length = attributeValue.Length;
				string fullName;
				if (isType) {
					fullName = attributeValue.Substring(2);
					// Renames the Silverlight namespace segment, e.g. "Ns.Silverlight.Ctl" becomes
					// "Ns.WPF.Ctl".
					fullName = fullName.Replace("Silverlight", "WPF");
				} else {
					// Entries with parameters, such as "P:Ns.Ctl.Item(System.Int32)", are skipped.
					if (attributeValue.Contains("(")) continue; //this is for method, skip it that case
					// Splits at the last dot: for "P:Ns.Ctl.Width" length is 8, fullName is
					// "Ns.Ctl" and the property name is "Width".
					length = attributeValue.LastIndexOf('.');

					fullName = attributeValue.Substring(2, length - 2);
					fullName = fullName.Replace("Silverlight", "WPF");
				}

				// Names the control assembly does not define return null and are skipped.
				Type typeByName = asm.GetType(fullName);
				if (typeByName != null && typeByName.IsPublic && typeByName.IsClass &&
					typeByName.IsSubclassOf(typeof(FrameworkElement))) {
					var description = ParseDescription(descendant);
					if (description != null) {
						description = description.Trim();
						// Collapses whitespace runs, e.g. "  Gets\n   the width " becomes "Gets
						// the width".
						description = String.Join(" ", description.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
						if(isType) {
							// A description already declared on the type takes precedence over the
							// XML text.
							if (!HasDescriptionAttribute(typeByName))
								b.AddCustomAttributes(typeByName.FullName, new DescriptionAttribute(description));
						}
						else {
							var propertyName = attributeValue.Substring(length + 1);
							// DeclaredOnly means an inherited property gets its text only from the
							// doc entry of the type that declares it.
							PropertyInfo propertyInfo = typeByName.GetProperty(propertyName,
								BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
							if (propertyInfo != null && !HasDescriptionAttribute(propertyInfo))
							{
								b.AddCustomAttributes(typeByName.FullName, propertyName, new DescriptionAttribute(description));
							}
						}
					}
				}
			}
		}
	}

	static List<string> GetPossibleXmlLocations(string rtAsmName) {
		var locations = new List<string>();

		return locations;
	}

	static bool HasDescriptionAttribute(Type type)
	{
		// inherit is false, so only attributes declared on the type itself count, not those on its
		// base classes.
		var attributes = type.GetCustomAttributes(typeof(DescriptionAttribute), false);
		if(attributes.Length > 0)
		{
			return true;
		}
		return false;
	}

	static bool HasDescriptionAttribute(PropertyInfo pi)
	{
		var attributes = pi.GetCustomAttributes(typeof(DescriptionAttribute), false);
		if (attributes.Length > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Registers TInitializer for TControl on the current Builder; IsVS2012OrGreater decides
	/// whether it is wrapped.
	/// </summary>
	protected void AddDefaultInitializer<TControl, TInitializer>()
		where TInitializer : DefaultInitializer, new() {
		DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(typeof(TControl), Builder, null, IsVS2012OrGreater);
	}

	internal static void AddDefaultInitializer<TControl, TInitializer>(AttributeTableBuilder builder)
		where TInitializer : DefaultInitializer, new() {
		DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(typeof(TControl), builder, null, IsVS2012OrGreater);
	}

	/// <summary>
	/// The attribute goes on whatever the callback builder describes, so no control type is needed.
	/// </summary>
	internal static void AddDefaultInitializer<TInitializer>(AttributeCallbackBuilder callbackBuilder)
		where TInitializer : DefaultInitializer, new() {
		DefaultInitializerWrapperImpl.DefaultInitializer<TInitializer>(null, null, callbackBuilder, IsVS2012OrGreater);
	}

	/// <summary>
	/// Lets one child be dropped into an empty ContentControl-derived item.
	/// </summary>
	public class ContentControlParentAdapter : ParentAdapter {
		public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId) {
			if (parent == null) throw new ArgumentNullException("parent");
			if (childTypeId == null) throw new ArgumentNullException("childTypeId");

			// Looks up the parent's type by simple name in the control assembly; a parent defined
			// elsewhere resolves to null, and IsAssignableFrom then returns false.
			var c1Control = GetC1ControlAssembly(GetType().Assembly);
			var parentType =
				c1Control.DefinedTypes.FirstOrDefault(t => t.Name == parent.ItemType.Name);

			// Only an unset Content accepts a child, so a second drop is refused.
			return typeof(ContentControl).IsAssignableFrom(parentType) && !parent.Content.IsSet;
		}

		public override void Parent(ModelItem newParent, ModelItem child) {
			if (newParent != null && child != null ) {
				if (!newParent.Content.IsSet) {
					// The child's alignment and margin are cleared first, so it takes the content
					// control's default placement before becoming the content.
					child.Properties[GetPropertyIdentifier<FrameworkElement>(x => x.HorizontalAlignment)].ClearValue();
					child.Properties[GetPropertyIdentifier<FrameworkElement>(x => x.VerticalAlignment)].ClearValue();
					child.Properties[GetPropertyIdentifier<FrameworkElement>(x => x.Margin)].ClearValue();
					newParent.Content.SetValue(child);
				}
			}
		}

		public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child) {
			// Clears the whole Content, whichever child is being moved.
			if (currentParent != null) currentParent.Content.ClearValue();
		}
	}

	/// <summary>
	/// Adds children to the parent's Content collection; subclasses decide which item types are
	/// allowed.
	/// </summary>
	public abstract class ItemsControlParentAdapter<TItemsControl> : ParentAdapter
        where TItemsControl : ItemsControl {

	    protected abstract object FindSelectedItem(TItemsControl itemControl);

		/// <summary>
		/// Returns a value indicating whether a control can contain the specified child element.
		/// </summary>
		/// <param name="parent">The parent model item.</param>
		/// <param name="childTypeId">The type identifier of the child item.</param>
		/// <returns><c>true</c> if the child can be added to the parent; otherwise, <c>false</c>.</returns>
		public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId)
		{
            if (parent == null) throw new ArgumentNullException("parent");
                if (childTypeId == null) throw new ArgumentNullException("childType");

		    bool result = false;
                var c1Control = GetC1ControlAssembly(GetType().Assembly);
                var parentType = c1Control.DefinedTypes.FirstOrDefault(t => t.Name == parent.ItemType.Name);
                var childType = c1Control.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);
                // The child must be found in the control assembly; a parent from elsewhere
                // resolves to null and fails the TItemsControl test.
                if (childType != null && typeof(TItemsControl).IsAssignableFrom(parentType) && this.IsItemAssignableFrom(childType))
                {
                    return true;
                }
            return result;
		}

		/// <summary>
		/// Parents an object.
		/// </summary>
		/// <param name="newParent">The new parent object.</param>
		/// <param name="child">The object being re-parented.</param>
		public override void Parent(ModelItem newParent, ModelItem child)
		{
			if (newParent != null && child != null)
			{
				newParent.Content.Collection.Add(child);
			}
		}

		/// <summary>
		/// Removes a child from the specified child's current parent.
		/// </summary>
		/// <param name="currentParent">The current parent object.</param>
		/// <param name="newParent">The new parent object.</param>
		/// <param name="child">The object being re-parented.</param>
		public override void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child)
		{
			if (currentParent != null && child != null)
			{
				currentParent.Content.Collection.Remove(child);
			}
		}

		/// <summary>
		/// Returns the object that parents the child.
		/// </summary>
		/// <param name="parent">The object being displayed.</param>
		/// <param name="childTypeId">The type that the child will be parented as.</param>
		/// <returns>The object that parents the child.</returns>
		public override ModelItem RedirectParent(ModelItem parent, TypeIdentifier childTypeId)
		{
            if (parent == null) throw new ArgumentNullException("parent");
                if (childTypeId == null) throw new ArgumentNullException("childType");
		    return base.RedirectParent(parent, childTypeId);
		}

		protected abstract bool IsItemAssignableFrom(Type childType);
	}

	/// <summary>
	/// Fixes the allowed item type, e.g. ItemsControlParentAdapter&lt;ListBox, ListBoxItem&gt;
	/// accepts only children assignable to ListBoxItem.
	/// </summary>
	public abstract class ItemsControlParentAdapter<TItemsControl, TItem> : ItemsControlParentAdapter<TItemsControl>
		where TItemsControl : ItemsControl {

		protected override bool IsItemAssignableFrom(Type childType) {
			return typeof(TItem).IsAssignableFrom(childType);
		}
	}

	/// <summary>
	/// Like ItemParentAdapter&lt;TItem&gt;, but the shared type is named by a string and found by
	/// simple name.
	/// </summary>
	public class ItemParentAdapter : ContentControlParentAdapter {
		private string _typeName;

		public ItemParentAdapter(string typeName)
		{
			_typeName = typeName;
		}
		
		public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId) {
			if (parent == null) throw new ArgumentNullException("parent");
			if (childTypeId == null) throw new ArgumentNullException("childType");

			var c1Control = GetC1ControlAssembly(GetType().Assembly);
			var parentType =
				c1Control.DefinedTypes.FirstOrDefault(t => t.Name == parent.ItemType.Name);
			var childType = c1Control.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);
			var typeToCheck = c1Control.DefinedTypes.FirstOrDefault(t => t.Name == _typeName);

			// Both parent and child must be assignable to the named type. This override does not
			// check Content.IsSet, but the inherited Parent still fills only empty content.
			if (typeToCheck.IsAssignableFrom(parentType) && typeToCheck.IsAssignableFrom(childType))
				return true;
			return false;
		}
	}

	public class ItemParentAdapter<TItem> : ContentControlParentAdapter {
		public override bool CanParent(ModelItem parent, TypeIdentifier childTypeId) {
			if (parent == null) throw new ArgumentNullException("parent");
			if (childTypeId == null) throw new ArgumentNullException("childType");


			var c1Control = GetC1ControlAssembly(GetType().Assembly);
			var parentType =
				c1Control.DefinedTypes.FirstOrDefault(t => t.Name == parent.ItemType.Name);
			var childType = c1Control.DefinedTypes.FirstOrDefault(t => t.Name == childTypeId.Name);

			// Parent and child must both be TItem types found in the control assembly by simple
			// name.
			if (typeof(TItem).IsAssignableFrom(parentType) && typeof(TItem).IsAssignableFrom(childType))
				return true;
			return false;
		}
	}

	/// <summary>
	/// Chooses how a default initializer is attached, and runs the wrapped ones when items are
	/// added.
	/// </summary>
	static class DefaultInitializerWrapperImpl {
		public static void DefaultInitializer<TInitializer>(Type controlType, AttributeTableBuilder builder,
			AttributeCallbackBuilder callbackBuilder, bool wrap)
			where TInitializer : DefaultInitializer, new() {
			if (builder == null && callbackBuilder == null) return;
			if (callbackBuilder == null && controlType == null) return;

			Attribute featureAttribute;

			if (wrap) {
				// VS 2012 safe version, wrapped and replaced on the UI thread
				Type featureType = typeof(DefaultInitializerWrapperProvider<>).MakeGenericType(typeof(TInitializer));
				// Points the feature at a generic provider closed over TInitializer; the connector
				// below creates that provider and runs TInitializer.
				featureAttribute = new FeatureAttribute(featureType);
			} else {
				// Expression Blend, not wrapped so calls can happen from different threads.
				featureAttribute = new FeatureAttribute(typeof(TInitializer));
			}

			if (callbackBuilder != null)
				callbackBuilder.AddCustomAttributes(featureAttribute);
			else {
				// Reached only with a builder and a control type, because of the guards at the
				// top.
				builder.AddCustomAttributes(controlType.FullName, featureAttribute);
			}
		}

		/// <summary>
		/// Once created, listens for model changes in that editing context.
		/// </summary>
		public class DefaultInitializerWrapperConnector : FeatureConnector<DefaultInitializerWrapperProviderBase> {
			public DefaultInitializerWrapperConnector(FeatureManager manager)
				: base(manager) {
				ModelService service = manager.Context.Services.GetService<ModelService>();
				// Without a ModelService nothing is subscribed, so wrapped initializers never run.
				if (service != null) service.ModelChanged += service_ModelChanged;
			}

			void service_ModelChanged(object sender, ModelChangedEventArgs e) {
				if (e.ItemsAdded != null) {
					foreach (ModelItem modelItem in e.ItemsAdded) {
						// When an added item has no view yet and its source is a collection
						// holding exactly one entry, that entry is initialized instead; other
						// view-less items are ignored.
						if (modelItem.View == null) {
							//workaround dragging from palette
							if (modelItem.Source != null && modelItem.Source.IsCollection && modelItem.Source.Collection != null &&
								modelItem.Source.Collection.Count == 1) InitModelItem(modelItem.Source.Collection[0]);
						}
						else InitModelItem(modelItem);
					}
				}
			}

			void InitModelItem(ModelItem item) {
				// Every wrapper feature on the item runs, each with a new provider instance.
				var attributes = item.GetAttributes(typeof(FeatureAttribute));
				if (attributes != null) {
					foreach (FeatureAttribute featureAttribute in attributes) {
						if (typeof(DefaultInitializerWrapperProviderBase).IsAssignableFrom(featureAttribute.FeatureProviderType)) {
							DefaultInitializerWrapperProviderBase featureProvider = (DefaultInitializerWrapperProviderBase)Activator.CreateInstance(featureAttribute.FeatureProviderType);
							featureProvider.InitializeDefaults(item, item.Context);
						}
					}
				}
			}
		}

		/// <summary>
		/// Ties DefaultInitializerWrapperConnector to every provider derived from this class, so
		/// using such a provider as a feature brings the connector into play.
		/// </summary>
		[FeatureConnector(typeof(DefaultInitializerWrapperConnector))]
		public abstract class DefaultInitializerWrapperProviderBase : FeatureProvider {
			public abstract void InitializeDefaults(ModelItem item, EditingContext context);
		}

		/// <summary>
		/// Creates a new TInitializer on each call and passes it the item and context.
		/// </summary>
		public class DefaultInitializerWrapperProvider<TInitializer> : DefaultInitializerWrapperProviderBase
			where TInitializer : DefaultInitializer, new() {
			public override void InitializeDefaults(ModelItem item, EditingContext context) {
				TInitializer initializer = new TInitializer();
				initializer.InitializeDefaults(item, context);
			}
		}
	}
}
