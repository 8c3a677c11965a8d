using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeItem : INamedSerializable, ISerializable
	{
		/// <summary>
		/// Bit masks for _flags; each flag must use its own bit, since SetFlag and GetFlag combine
		/// them in one byte.
		/// </summary>
		private const byte c_flgHidden = 0x01;
		private const byte c_flgDisabled = 0x04;

		private byte _flags;
		private string _name;
		private ThemeItemCollection _owner; // not null if item is added to some collection
		private ThemeItemCollection _children; 
		private ThemeItem _ref; // null by default
		private string _displayName;
		private string _description;
		internal string _visibleChildren; // if some children are hidden, this list contains visible ones
		internal string _hiddenChildren; // used when _visibleChildren is empty; contains invisible children list

		#region Constructors

		/// <summary>
		/// Initializes a ThemeItem. 
		/// </summary>
		public ThemeItem()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a ThemeItem using the specified name. 
		/// </summary>
		public ThemeItem(string name)
		{
			// The name is set before InitChildren so that children created there see the final
			// owner name in their paths.
			_name = name;
			
			// create children (by default all themes has spread set of children)
			if ((Attrs & ThemeItemAttrs.InitChildren) == ThemeItemAttrs.InitChildren)
			{
				InitChildren();
			}
		} 

		#endregion

		#region Serialization

		/// <summary>
		/// Returns true when the Children property should be written. For an InitChildren item,
		/// children exist from construction, so they are written only if at least one child tree
		/// holds data.
		/// </summary>
		protected virtual bool SerializeChildren()
		{
			if (!HasChildren)
			{
				return false; // no children at all
			}

			if ((Attrs & ThemeItemAttrs.InitChildren) != ThemeItemAttrs.InitChildren)
			{
				return true; // not compressed format: serialize all children...
			}

			// Compressed format: serialize only if some items are not empty
			foreach (ThemeItem child in Children)
			{
				if (!child.IsTreeEmpty())
				{
					return true; // at least one child is not empty
				}
			}

			return false;
		}

		private const string c_propChildren = "Children";
		private const string c_propRef = "Ref";

		/// <summary>
		/// Called before reading an item so that values missing from the file do not keep the
		/// values set at construction. For an InitChildren item the collection keeps its children,
		/// and only their state is read over.
		/// </summary>
		protected virtual void SerializeReset()
		{
			// Reset all properties to default values (note: 'Ref' can be set in derived class' constructor, this is wrong!)
			SetFlag(c_flgHidden, false);
			_ref = null;
			if (_children != null)
			{
				(_children as ISerializable).Reset();
			}
		}

		private const string c_propCaption = "Caption";
		private const string c_propDisplayName = "DisplayName";
		private const string c_propDescription = "Description";
		private const string c_propVisibleChildren = "VisibleChildren";
		private const string c_propHiddenChildren = "HiddenChildren";

		/// <summary>
		/// Any property name not listed here is passed to Children. For an InitChildren item, a
		/// child can then be stored under its own name as a property.
		/// </summary>
		protected virtual void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propRef:
					// The reference is resolved through a callback, so the target can appear later
					// in the file than the item that points to it.
					serializer.ReadRef((s, r) => Ref = (ThemeItem)r);
					break;
				case c_propChildren:
					serializer.ReadObject((ISerializable)Children);
					break;
				case c_propCaption:
				case c_propDisplayName:
					_displayName = serializer.ReadString();
					break;
				case c_propDescription:
					_description = serializer.ReadString();
					break;
				case c_propVisibleChildren:
					_visibleChildren = serializer.ReadString();
					break;
				case c_propHiddenChildren:
					_hiddenChildren = serializer.ReadString();
					break;
				default:
					// read children
					((ISerializable)Children).ReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		/// <summary>
		/// The visible or hidden child lists must already be filled by UpdateVisibleHiddenChildren
		/// before writing; this method only writes what is stored.
		/// </summary>
		protected virtual void SerializeWrite(Serializer serializer)
		{
			if (!string.IsNullOrEmpty(_visibleChildren))
				serializer.WriteStringProp(c_propVisibleChildren, _visibleChildren);
			if (!string.IsNullOrEmpty(_hiddenChildren))
				serializer.WriteStringProp(c_propHiddenChildren, _hiddenChildren);

			if (!string.IsNullOrEmpty(_displayName))
				serializer.WriteStringProp(c_propDisplayName, _displayName);
			if (!string.IsNullOrEmpty(_description))
				serializer.WriteStringProp(c_propDescription, _description);

			if (_ref != null)
			{
				serializer.WriteRefProp(c_propRef, _ref);
			}

			if (SerializeChildren())
			{
				serializer.WriteObjectProp(c_propChildren, _children, false);
			}
		}

		/// <summary>
		/// Sets the flag on the item and on its whole subtree.
		/// </summary>
		private void SetHidden(ThemeItem ti, bool hidden)
		{
			ti.Hidden = hidden;
			if (ti.HasChildren)
			{
				foreach (ThemeItem child in ti.Children)
				{
					SetHidden(child, hidden);
				}
			}
		}

		/// <summary>
		/// Shows the item and its subtree, then clears Hidden on each ancestor up to this item, but
		/// not on this item itself. This needs ti to be a descendant of this item; if it is not,
		/// the loop reaches null and throws.
		/// </summary>
		private void ShowChild(ThemeItem ti)
		{
			SetHidden(ti, false);
			ThemeItem parent = ti.Parent;
			while (parent != this)
			{
				parent.Hidden = false;
				parent = parent.Parent;
			}
		}

		/// <summary>
		/// Rebuilds the Hidden flags from the stored child lists once all properties have been
		/// read.
		/// </summary>
		protected virtual void SerializeAfterDeserialization(Serializer serializer)
		{
			UpdateHidden();
		}

		/// <summary>
		/// Skips an item that is already listed or that lies under a listed item, so a subtree is
		/// reported once through its topmost linked item.
		/// </summary>
		private void AddLinkedItem(ThemeItem themeItem, List<ThemeItem> linkedItems)
		{
			// optimization: check if item is already in list
			foreach (ThemeItem li in linkedItems)
			{
				if (themeItem == li || themeItem.IsChildFor(li))
				{
					return;
				}
			}

			// we have to add new item
			linkedItems.Add(themeItem);
		}

		/// <summary>
		/// Walks the whole subtree and collects every item whose references include this item. It
		/// does not descend into this item's own subtree.
		/// </summary>
		private void CheckLinkedItems(ThemeItemCollection themeItemCollection, List<ThemeItem> linkedItems, bool directLinksOnly)
		{
			foreach (ThemeItem themeItem in themeItemCollection)
			{
				if (themeItem != this) // exclude itself from result set!
				{
					IList<ThemeItem> references = themeItem.GetReferences(directLinksOnly);
					if (references != null && references.Contains(this))
					{
						AddLinkedItem(themeItem, linkedItems);
					}

					if (themeItem.HasChildren)
					{
						CheckLinkedItems(themeItem.Children, linkedItems, directLinksOnly);
					}
				}
			}
		}

		// includeChidren - true: include children too
		private void CheckLinkedItems(ThemeItemCollection rootCollection, List<ThemeItem> linkedItems, bool includeChildren, bool directLinksOnly)
		{
			// With includeChildren, the same search runs for each descendant, so items that link
			// to any part of this subtree are collected as well.
			CheckLinkedItems(rootCollection, linkedItems, directLinksOnly);
			if (includeChildren && HasChildren)
			{
				foreach (ThemeItem child in this.Children)
				{
					child.CheckLinkedItems(rootCollection, linkedItems, includeChildren, directLinksOnly);
				}
			}
		}

		internal void ClearChildren()
		{
			_children = null;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ThemeSectionPropBag GetThemeSection()
		{
			// Stops at a C1Theme without testing it, and returns null if no section is found on
			// the way.
			ThemeItem parentItem = this;
			do
			{
				if (parentItem is ThemeSectionPropBag)
				{
					return (ThemeSectionPropBag)parentItem;
				}
				parentItem = parentItem.Parent;
			}
			while (parentItem != null && !(parentItem is C1Theme)); // stop at C1Theme
			return null;
		}

		/// <summary>
		/// A non-empty visible list wins. All children are hidden first, then each listed path and
		/// its ancestors are shown. Paths that do not resolve are ignored.
		/// </summary>
		internal void UpdateHidden()
		{
			if (HasChildren)
			{
				if (!string.IsNullOrEmpty(_visibleChildren))
				{
					// _visibleChildren is not null - store only visible members
					foreach (ThemeItem child in Children)
					{
						SetHidden(child, true);
					}
					string[] visibleChildArray = _visibleChildren.Split(',');
					foreach (string item in visibleChildArray)
					{
						ThemeItem ti = Children.GetItemByPath(item.Trim());
						if (ti != null)
						{
							ShowChild(ti);
						}
                    }
				}
				else if (!string.IsNullOrEmpty(_hiddenChildren))
				{
                    // _visibleChildren is null - store hidden members
                    string[] invisibleChildArray = _hiddenChildren.Split(',');
					foreach (string item in invisibleChildArray)
					{
						ThemeItem ti = Children.GetItemByPath(item.Trim());
						if (ti != null)
						{
							SetHidden(ti, true);
						}
                    }
                }
			}
        }

		/// <summary>
		/// Rebuilds the lists from the current Hidden flags before saving. Only direct children are
		/// recorded, by name.
		/// </summary>
		internal void UpdateVisibleHiddenChildren(Serializer serializer)
		{
			_visibleChildren = null;
			_hiddenChildren = null;

			if (!HasChildren)
				return;

			// count visible children
			int cntVisible = 0;
			foreach (ThemeItem child in Children)
			{
				if (!child.Hidden)
					cntVisible++;
			}

			// If every child is visible, both lists stay null and nothing is written.
			if (cntVisible == Children.Count)
				return; // all children visible - don't store

			// If no child is visible, the visible list stays null and every child is stored in the
			// hidden list instead.
			if (cntVisible == 0)
			{
				serializer.AddLog("Warnings", FullName, "All children are hidden");
				_hiddenChildren = string.Empty;
				foreach (ThemeItem child in Children)
				{
					_hiddenChildren += child.Name + ",";
				}
				_hiddenChildren = _hiddenChildren.Substring(0, _hiddenChildren.Length - 1); // remove last comma
				return; // all children are hidden! (optimization)
			}

			_visibleChildren = string.Empty; // list always stored if at least one child is not visible

			// store visible children
			foreach (ThemeItem child in Children)
			{
				if (!child.Hidden)
				{
					_visibleChildren += child.Name + ",";
				}
			}
			// Example: visible children A and C give "A,C,", which is trimmed to "A,C".
			_visibleChildren = _visibleChildren.Substring(0, _visibleChildren.Length - 1); // remove last comma
		}

		#endregion

		#region Methods

		#region Flags functions

		/// <summary>
		/// Sets or clears only the bits in mask and leaves the other flags as they are.
		/// </summary>
		protected void SetFlag(byte mask, bool value)
		{
			if (value)
				_flags |= mask;
			else _flags &= (byte)~mask;
		}

		protected bool GetFlag(byte mask)
		{
			return (_flags & mask) != 0;
		}

		#endregion

		protected virtual void InitChildren()
		{
			// nothing to do here
		}

		/// <summary>
		/// Returns references as list of ThemeItems.
		/// </summary>
		/// <param name="directReferencesOnly">if 'true' inheritance from parent ref is ignored (only direct references are checked)</param>
		/// <returns>IList&lt;ThemeItem&gt; of found references</returns>
		/// <remarks>Override this method in derived classes</remarks>
		public virtual IList<ThemeItem> GetReferences(bool directReferencesOnly)
		{
			// The base item has at most one reference, its own Ref.
			if (Ref == null)
			{
				return null;
			}
			else
			{
				return new ThemeItem[] { Ref };
			}
		}

		/// <summary>
		/// Replaces old reference with new one. If no reference found in this item - does nothing.
		/// </summary>
		/// <param name="oldRef">Old reference to be replaced.</param>
		/// <param name="newRef">A new reference.</param>
		/// <remarks>Normally new reference belongs to the same ItemTheme, but this implementation doesn't check it.</remarks>
		/// <remarks>Override this method in derived classes</remarks>
		public virtual void ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			if (Ref == oldRef)
			{
				Ref = newRef;
			}
		}

		/// <summary>
		/// Returns list of themes that use the item.
		/// </summary>
		/// <param name="linkedItems"></param>
		/// <param name="includeChildren"></param>
		/// <param name="directLinksOnly">if 'true' inheritance from parent ref is ignored (only direct references are checked)</param>
		public void GetLinkedItems(List<ThemeItem> linkedItems, bool includeChildren, bool directLinksOnly)
		{
			// The search starts from the top of the tree holding this item, so only links inside
			// the same tree are found.
			ThemeItem top = TopParent;
			if (top == null)
				return;
			CheckLinkedItems(top.Children, linkedItems, includeChildren, directLinksOnly);
		}

		/// <summary>
		/// Returns full path except 'parent' name.
		/// </summary>
		/// <param name="parent"></param>
		public string GetRelativeName(ThemeItem parent)
		{
			// Builds the path from the item upward, stopping below parent; parent's own name is
			// left out. Example: for A\B\C with parent A, the result is "B\C".
			StringBuilder sb = new StringBuilder(Name);
			ThemeItem current = this;
			// The null test handles a parent that is not an ancestor: the walk passes the root and
			// stops.
			while (current != null && current.Parent != parent)
			{
				sb.Insert(0, '\\');
				// If parent is not an ancestor, the root's Parent is null and this line throws
				// before the null check below can return.
				sb.Insert(0, current.Parent.Name);

				current = current.Parent;
			}

			if (current == null)
				return null; // this item is not a descendant of the parent

			return sb.ToString();
		}

		/// <summary>
		/// Returns true if 'this' object can reference in specified item - it means that they are from the same theme.
		/// </summary>
		/// <param name="themeItem"></param>
		/// <remarks>Override in derived classes in case of child theme support</remarks>
		public virtual bool CanReference(ThemeItem themeItem)
		{
			// Follows the Ref chain from the target. If the chain reaches this item, the new link
			// would close a cycle, so it is refused.
			if (themeItem is ThemePropBase)
			{
				return false; // can't reference property
			}

			// check recursively - to avoid circular references
			while (themeItem != null && themeItem != this)
			{
				themeItem = themeItem.Ref;
			}

			return themeItem == null;
		}

		/// <summary>
		/// True for any ancestor, not only the direct parent. An item is never a child of itself.
		/// </summary>
		public bool IsChildFor(ThemeItem themeItem)
		{
			ThemeItem item = this;
			while (item != null)
			{
				if (item.Parent == themeItem)
				{
					return true;
				}

				item = item.Parent;
			}

			return false;
		}

		/// <summary>
		/// Return default value for one of child properties.
		/// </summary>
		/// <param name="child"></param>
		/// <returns></returns>
		public virtual DefaultValue GetChildPropDefaultValue(ThemePropBase child)
		{
			return DefaultValue.NoValue;
		}

		/// <summary>
		/// Performs all necessary steps to make tree empty.
		/// </summary>
		public virtual void MakeEmpty()
		{
			_ref = null;
		}

		/// <summary>
		/// Makes item and all children EMPTY.
		/// </summary>
		public void MakeTreeEmpty()
		{
			MakeEmpty();
			if (HasChildren)
			{
				foreach (ThemeItem item in Children)
				{
					item.MakeTreeEmpty();
				}
			}
		}

		/// <summary>
		/// Creates same type (regardless on virtual CreateSameType() method) - for performance reasons used in this class only.
		/// </summary>
		/// <returns></returns>
		private ThemeItem CreateSameType()
		{
			// Uses a registered create delegate when there is one, and falls back to Activator,
			// which needs a public parameterless constructor.
			Type type = this.GetType();
			CreateObjectDelegate d = ThemeSerializer.DefaultTypeInfoTable.GetCreateDelegate(type);

			// if object is from main assemply and is registered in GeneratedMembers, use create delegate
			if (d != null)
				return (ThemeItem)d();

			return (ThemeItem)Activator.CreateInstance(type);  // use Reflection for external types ;-(
		}

		/// <summary>
		/// Checks if item is empty (including check of children).
		/// </summary>
		public virtual bool IsTreeEmpty()
		{
			// exactly this item is empty
			if (!this.IsEmpty)
			{
				return false;
			}

			// check children
			if (this.HasChildren)
			{
				foreach (ThemeItem item in this.Children)
				{
					if (!item.IsTreeEmpty())
					{
						return false; // at least one child is not empty
					}
				}
			}

			return true;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void AssignAttrsFrom(ThemeItem source)
		{
			Hidden = source.Hidden;
			_displayName = source._displayName;
			_description = source._description;
			_visibleChildren = source._visibleChildren;
			_hiddenChildren = source._hiddenChildren;
		}

		public virtual void AssignValueFrom(ThemeItem source)
		{
			_ref = source._ref;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AssignStateFrom(ThemeItem source)
		{
			AssignValueFrom(source);
			// After copying Ref from another tree, references are moved to the items with the same
			// paths in this tree.
			RedirectReferences(TopParent);
		}

		/// <summary>
		/// Assigns all attributes, used by serializer
		/// </summary>
		/// <param name="source">Source item</param>
		public virtual void AssignFrom(ThemeItem source)
		{
			AssignAttrsFrom(source);
			AssignValueFrom(source);

			// copy children (if any)
			if (!source.HasChildren)
			{
				// Children are rebuilt rather than reused. The Int methods bypass the
				// fixed-collection checks, so fixed trees can still be copied.
				_children = null;
			}
			else
			{
				Children.ClearInt();
				foreach (ThemeItem sourceChild in source.Children)
				{
					ThemeItem item = sourceChild.CreateSameType();
					// The name must be set before AddInt, because adding checks the name and keys
					// the item by it.
					item._name = sourceChild._name;	// Name can't be changed if item has owner (item is child of another item)
					Children.AddInt(item);
					// Copied after the item is added, so the child already has its owner when its
					// own children are filled.
					item.AssignFrom(sourceChild);
				}
			}
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public ThemeItem Clone()
		{
			ThemeItem clone = this.CreateSameType();
			clone._name = this._name;
			clone.AssignFrom(this);
			return clone;
		}

		/// <summary>
		/// Redirects all old references to the new theme object (if correspondent object exists in another theme)
		/// </summary>
		/// <param name="newTopParent"></param>
		public void RedirectReferences(ThemeItem newTopParent)
		{
			// redirect current object references
			IList<ThemeItem> refs = this.GetReferences(true);
			if (refs != null && refs.Count > 0)
			{
				foreach (ThemeItem ti in refs)
				{
					// Only references that point into another tree are redirected. If no item with
					// the same path exists, the reference is set to null.
					if (ti.TopParent != newTopParent)
					{
						// get old reference path;
						string oldReferencedPath = ti.FullName;

						// create link to the correspondind item (nothing if item doesn't exist)
						this.ReplaceReference(ti, newTopParent.Children.GetItemByPath(oldReferencedPath));
					}
				}
			}

			// fix children references, too
			if (this.HasChildren)
			{
				foreach (ThemeItem ti in this.Children)
				{
					ti.RedirectReferences(newTopParent);
				}
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsStateEqual(ThemeItem ti)
		{
			// References are compared by path, so equal states can hold items from different
			// trees.
			return Utils.Utils.IsRefPathEqual(this._ref, ti._ref);
		}

		#endregion // Methods

		#region Properties

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Hidden
		{
			get { return GetFlag(c_flgHidden); }
			set { SetFlag(c_flgHidden, value); }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Disabled
		{
			get { return GetFlag(c_flgDisabled); }
			set { SetFlag(c_flgDisabled, value); }
		}

		public ThemeItem Ref
		{
			get { return _ref; }
			set
			{
				if (_ref == value)
					return;

				// Null is always allowed. Any other target must pass CanReference, which refuses
				// cycles and property targets.
				if (value != null && !this.CanReference(value))
				{
					throw new Exception(String.Format(Strings.InvalidReference, FullName, value.FullName));
				}

				_ref = value;
			}
		}

		public string Path
		{
			get {
				// The owner's path ends with a separator; a root or detached item has an empty
				// path.
				if (_owner != null)
				{
					return _owner.Path;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets the full path of item.
		/// </summary>
		public string FullName
		{
			get {
				if (_owner != null)
				{
					return _owner.Path + _name;
				}
				else
				{
					return _name;
				}
			}
		}

		public virtual ThemeItemAttrs Attrs
		{
			get { return ThemeItemAttrs.None; }
		}

		/// <summary>
		/// Returns index of item in owner's collection, of -1. 
		/// </summary>
		public int Index
		{
			get
			{
				return (_owner != null) ? _owner.IndexOf(this) : -1;
			}
		}

		/// <summary>
		/// Returns top parent item, which is a parent of the item. If no parent found, 
		/// returns current item.
		/// </summary>
		public ThemeItem TopParent
		{
			get
			{
				ThemeItem item = this.Parent;
				// Recursive; the depth equals the nesting depth of the tree.
				return (item != null) ? item.TopParent : this;
			}
		}

		/// <exclude/>
		public ThemeSectionPropBag ThemeSection
		{
			get
			{
				ThemeItem item = this;
				// Unlike GetThemeSection, this walk does not stop at a C1Theme.
				while (item != null && !(item is ThemeSectionPropBag))
				{
					item = item.Parent;
				}
				return (ThemeSectionPropBag)item;
			}
		}

		/// <exclude/>
		public ThemeItemCollection Owner
		{
			get { return _owner; }
			internal set { _owner = value; }
		}

		/// <summary>
		/// Gets collection of ThemeItems that themselves are children of this item.
		/// </summary>
		public ThemeItemCollection Children
		{
			get
			{
				if (_children == null)
				{
					_children = new ThemeItemCollection(this);
				}
				return _children;
			}
		}

		public bool HasChildren
		{
			get
			{
				return _children != null && _children.Count > 0;
			}
		}

		/// <summary>
		/// Returns parent item, which contains current item in its collection.
		/// </summary>
		public ThemeItem Parent
		{
			get
			{
				return (_owner != null) ? _owner.Owner : null;
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsEmpty
		{
			get
			{
				// no properties so far, descendants must override (or extend it) this property
				return Ref == null;
			}
		}

		/// <summary>
		/// Get or set the item's name. Only items that doen't belong to collection can be renamed.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				// For a detached item any name is accepted. Inside a collection, the name is
				// checked and the dictionary key is changed before the field changes, so the
				// collection keys stay in step.
				if (_name == value) return;

				// first - check the enviroment (possible exception)
				if (_owner != null)
				{
					// inside fixed collection; no madifications are allowed
					if (this.Fixed) // item is in fixed collection
						throw new Exception(String.Format(Strings.ItemNameCanNotBeChanged, FullName));

					// item belongs to some collection - check new name
					_owner.CheckItemName(this, value);
				}

				// change name
				_name = value;
			}
		}

		/// <summary>
		/// Gets whether children can be changed, deleted or renamed or not.
		/// </summary>
		public bool FixedChildren
		{
			get
			{
				// check current item
				if ((this.Attrs & ThemeItemAttrs.FixedChildren) != 0 || (this.Attrs & ThemeItemAttrs.FixedTree) != 0)
					return true; // item is fixed

				// check all parent items
				ThemeItem ti = this.Parent;
				while (ti != null)
				{
					if ((ti.Attrs & ThemeItemAttrs.FixedTree) != 0)
						return true; // item is fixed

					ti = ti.Parent;
				}

				return false; // not fixed at all
			}
		}

		/// <summary>
		/// Gets whether it's forbidden to change, delete or rename the item.
		/// </summary>
		public bool Fixed
		{
			get
			{
				ThemeItem parent = this.Parent;
				return parent != null && parent.FixedChildren;
			}
		}

		/// <exclude/>
		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		/// <exclude/>
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		} 
		#endregion

		#region ISerializable Members

		void ISerializable.Reset()
		{
			SerializeReset();
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			SerializeReadProp(serializer, propName, type, objectName);
		}

		void ISerializable.Write(Serializer serializer)
		{
			SerializeWrite(serializer);
		}

		void ISerializable.AfterDeserialization(Serializer serializer)
		{
			SerializeAfterDeserialization(serializer);
		}

		string INamedSerializable.Name
		{
			get { return _name; }
			set { _name = value; }
		}

		#endregion
	}
}
