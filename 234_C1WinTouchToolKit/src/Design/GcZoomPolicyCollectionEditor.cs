using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.TouchToolKit.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.TouchToolKit.Design
{
	/// <summary>
	/// Represents a type editor for the zoom policy collection.
	/// </summary>
	[DoNotObfuscateType]	// ?? necessary for backward compatibility in the designer
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class GcZoomPolicyCollectionEditor : CollectionEditor
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="GcZoomPolicyCollectionEditor"/> class.
		/// </summary>
		public GcZoomPolicyCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Creates the list of item types that the collection can contain.
		/// </summary>
		protected override Type[] CreateNewItemTypes()
		{
			List<Type> itemTypes = new List<Type>();
			// Without a discovery service the list stays empty and only the placeholder policy is
			// offered.
			ITypeDiscoveryService discoveryService = (ITypeDiscoveryService)GetService(typeof(ITypeDiscoveryService));
			if (discoveryService != null)
			{
				ICollection types = discoveryService.GetTypes(typeof(ZoomPolicy), false);
				if (types != null && types.Count > 0)
				{
					foreach (Type t in types)
					{
						// This disallows creation of an abstract type, or a zoom policy
						// that lives in the TouchToolKit portion of the code, i.e. we want to only
						// allow for the creation of 'custom' policies.
						if (t.IsPublic && !t.IsAbstract && t.Assembly != typeof(ZoomPolicy).Assembly && t.GetConstructor(new Type[] { }) != null)
							itemTypes.Add(t);
					}
				}
			}

			if (itemTypes.Count > 0)
			{
				// Ordinal name sort gives a stable, culture-independent order in the Add menu.
				itemTypes.Sort((x, y) => { return string.CompareOrdinal(x.Name, y.Name); });
			}
			else
			{
				// 'Dummy' policy - instantiation of this type shows the no-custom-zoom-policies-defined
				// form.
				itemTypes.Add(typeof(NoCustomZoomPolicy));
			}

			return itemTypes.ToArray();
		}

		/// <summary>
		/// Gets a collection of objects from an instance.
		/// </summary>
		protected override IList GetObjectsFromInstance(object instance)
		{
			// Returning null for the placeholder keeps it from being added to the collection after
			// its message is shown.
			if (instance is NoCustomZoomPolicy)
				return null;
			return base.GetObjectsFromInstance(instance);
		}

		/// <summary>
		/// Gets a value indicating whether the specified object can be removed from the collection.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
		{
			ZoomPolicy zp = value as ZoomPolicy;
			// Policies defined in the ZoomPolicy assembly count as built in and cannot be removed.
			bool isBuiltIn = (zp != null && zp.GetType().Assembly == typeof(ZoomPolicy).Assembly);	// 'built in' zoom policies cannot be removed
			if (zp != null && isBuiltIn)
				return false;
			return base.CanRemoveInstance(value);
		}

		/// <summary>
		/// Returns a string that is displayed in the Designer for the specified object.
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			if (value is ZoomPolicy)
			{
				ZoomPolicy policy = value as ZoomPolicy;
				// Built-in status is decided by the defining assembly, the same rule used for
				// removal.
				bool isBuiltIn = (policy.GetType().Assembly == typeof(ZoomPolicy).Assembly);
				if (isBuiltIn)
					// this version appends the string " (Built In)" at the end of recognized zoom policies
					return policy.GetType().Name + " " + DesignStrings.ZoomPolicyCollectionEditor.BuildIn;
				else
					// this version is default - it displays just the class names.
					return policy.GetType().Name;
			}
			return base.GetDisplayText(value);
		}

		/// <summary>
		/// Creates a new form to display and edit the current collection.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			try
			{
				CollectionForm form = base.CreateCollectionForm();

				// hack to be able to access the empty public constructor in TypeDescriptor.CreateInstance

				typeof(CollectionEditor).GetField("newItemTypes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, null);

				// set the text of the add button
				(form.GetType().GetField("addButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form) as Button).Text = DesignStrings.ZoomPolicyCollectionEditor.ButtonAdd;

				return form;
			}
			catch
			{
				// implement as as simple 'non-custom' form
				return base.CreateCollectionForm();
			}
		}

		/// <summary>
		/// Overridden.
		/// </summary>
		protected override object[] GetItems(object editValue)
		{
			// A null or non-collection value yields an empty item array.
			if (editValue == null || !(editValue is ICollection))
				return (object[])Array.CreateInstance(typeof(object), 0); //empty list

			// get the zoom policies defined by the design-time owner of this editor
			List<ZoomPolicy> itemList = new List<ZoomPolicy>();

			// ensure default zoom policies are always available first in the (user) edited collection.
			ReadOnlyCollection<ZoomPolicy> defaultZoomPolicies = null;

			// private dictionary of zoomPolicies <-> device types
			Dictionary<Type, ZoomPolicy> thisCollectionZoomPolicies = new Dictionary<Type, ZoomPolicy>();

			ICollection userCollection = (ICollection)editValue;
			// Defaults come only from the three known owner types; any other owner shows just the
			// user collection.
			object owner = this.Context.Instance;

			if (owner is C1Zoom)
				defaultZoomPolicies = ((C1Zoom)owner).DefaultZoomPolicies;
			else if (owner is C1ZoomPanel)
				defaultZoomPolicies = ((C1ZoomPanel)owner).DefaultZoomPolicies;
			else if (owner is C1ApplicationZoom)
				defaultZoomPolicies = ((C1ApplicationZoom)owner).DefaultZoomPolicies;

			if (defaultZoomPolicies != null)
			{
				foreach (ZoomPolicy defaultPolicy in defaultZoomPolicies)
				{
					// ignore default, control zoom policies - they're not maintained in the externally owned collection.
					if (defaultPolicy.GetType() == typeof(ControlZoomPolicy))
						continue;

					// ignore non-public (internal) types - we don't want them displayed.
					if (!defaultPolicy.GetType().IsPublic)
						continue;

					// Keyed by exact type, so at most one built-in policy per type is listed.
					thisCollectionZoomPolicies[defaultPolicy.GetType()] = defaultPolicy;
				}
			}

			List<ZoomPolicy> userCollectionZoomPolicies = new List<ZoomPolicy>();
			// A user policy whose type matches a default replaces that default in place; all
			// others are kept as custom entries in their original order.
			foreach (ZoomPolicy userPolicy in userCollection)
			{
				Type policyType = userPolicy.GetType();
				if (thisCollectionZoomPolicies.ContainsKey(policyType))
					thisCollectionZoomPolicies[policyType] = userPolicy;
				else
					userCollectionZoomPolicies.Add(userPolicy);
			}

			userCollection = userCollectionZoomPolicies;

			// ensure default (built in) zoom policies are always shown in the user collection editor
			foreach (ZoomPolicy policy in thisCollectionZoomPolicies.Values)
			{
				itemList.Add(policy);
			}

			// we want to ensure that the built in zoom policies are listed (only) for each listed (text) device.
			itemList.Sort((left, right) =>
							{
								return StringComparer.Ordinal.Compare(left.GetType().Name, right.GetType().Name);
							});

			// append any custom zoom policies at the end of the collection
			foreach (ZoomPolicy userPolicy in userCollection)
			{
				itemList.Add(userPolicy);
			}

			return itemList.ToArray();
		}

		/// <summary>
		/// Overridden. Sets the specified array of items to be the items for the collection.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			return base.SetItems(editValue, value);
		}
	}

	/// <summary>
	/// A dummy (custom) zoom policy. 
	/// Creation of this type (from the zoom policy collection editor) will open a pop up telling the user that no
	/// custom zoom policies have been defined.
	/// See developer documentation for implementing custom zoom policies.
	/// </summary>
	internal class NoCustomZoomPolicy : ZoomPolicy
	{
		/// <summary>
		/// Declared public, to use <see cref="TypeDescriptor.CreateInstance"/> in <see cref="GcZoomPolicyCollectionEditor.CreateCollectionForm()"/>.
		/// </summary>
		public NoCustomZoomPolicy()
		{
			// show a message that custom (non TouchToolKit) zoom policies have not been created.
			MessageBox.Show(DesignStrings.ZoomPolicyCollectionEditor.NoPolicyMessageText,
							DesignStrings.ZoomPolicyCollectionEditor.NoPolicyMessageTitle,
							MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Gets the target type policy.
		/// </summary>
		public override Type TargetType
		{
			// Has no target type; it exists only to show the message and is never added to a
			// collection.
			get { return null; }
		}
	}
}
