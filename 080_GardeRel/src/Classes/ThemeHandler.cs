/*
 * Holds the one theme being edited in the designer, together with its base theme, file name,
 * modified flag, undo stack and the list of items cut to the clipboard. Each editing method
 * follows the same order: it filters the input down to items that would really change and returns
 * false if none are left. It then raises the before-action event, saves an undo state, mutates the
 * theme and re-runs ProcessLinkedItems. Finally it sets the modified flag and raises the
 * after-action event. Clipboard copy, cut and paste go through the nested serializer, and a cut
 * only takes effect when the items are pasted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using C1.Win.C1Themes;
using GardeRel.Dialogs;
using GardeRel.Utils;
using C1.Win.C1Themes.Utils;
using C1.Win.C1Themes.Serialization;
using ThemeVisualStyle = C1.Win.Themes.Shared.ThemeVisualStyle;

namespace GardeRel.Classes
{
	public class ThemeHandler
	{
		#region Clipboard serialization
		/// <summary>
		/// A plain list of theme items that the library serializer can write and read back as one
		/// object; each child object becomes one list entry.
		/// </summary>
		private class ThemeItemList : List<ThemeItem>, ISerializable
		{
			#region ISerializable implementation
			public void Reset()
			{
				Clear();
			}

			/// <summary>
			/// The property name and type are ignored: every object the serializer hands over is
			/// read and appended in order, so the list comes back in the same order it was written.
			/// </summary>
			public void ReadProp(Serializer serializer, string propName, Type type, string objectName)
			{
				Add((ThemeItem)serializer.ReadObject());
			}

			/// <summary>
			/// Each item is written as an unnamed object property, which is the form ReadProp
			/// expects when reading back.
			/// </summary>
			public void Write(Serializer serializer)
			{
				foreach (ThemeItem item in this)
					serializer.WriteObjectProp(null, item, false);
			}

			public void AfterDeserialization(Serializer serializer)
			{
			}
			#endregion
		}

		/// <summary>
		/// Serializes a set of copied items so that references between them survive the round trip.
		/// A reference to an item inside the copied set is written as a position in a depth-first
		/// flat list, and any other reference is written as the item's full name.
		/// </summary>
		private class ClipboardThemeSerializer : ThemeSerializer
		{
			/// <summary>
			/// Marks a reference path that is an index into the flat list rather than a full name.
			/// </summary>
			private const string c_IntPrefix = "Int_";

			#region Flat theme items list to convert clone reference path to references by indexes
			/// <summary>
			/// Depth-first, parent-before-children list of the items being written or read; the
			/// index of an item here is what gets stored in an indexed reference.
			/// </summary>
			private List<ThemeItem> _flatList = new List<ThemeItem>();

			/// <summary>
			/// Adds the item, then recurses into its children. For example, a copied item X with
			/// children Y and Z gives [X, Y, Z].
			/// </summary>
			private void AddItem(ThemeItem themeItem)
			{
				_flatList.Add(themeItem);
				if (themeItem.HasChildren)
				{
					foreach (ThemeItem item in themeItem.Children)
						AddItem(item);
				}
			}

			private void BuildFlatList(ThemeItemList items)
			{
				_flatList.Clear();
				foreach (ThemeItem item in items)
					AddItem(item);
			}
			#endregion

			#region Overrides
			/// <summary>
			/// With the flat list [X, Y, Z], a reference to Z is written as the prefix followed by
			/// 2. A reference to an item outside the copied set falls back to its full name, and a
			/// value that is not a ThemeItem gives an empty path.
			/// </summary>
			protected override string GetReferencePath(object refValue)
			{
				ThemeItem themeItem = refValue as ThemeItem;
				if (themeItem == null)
					return string.Empty;

				int nIndex = _flatList.IndexOf(themeItem);
				if (nIndex >= 0)
					return c_IntPrefix + nIndex.ToString();

				return themeItem.FullName;
			}

			/// <summary>
			/// The flat list is rebuilt from the deserialized items before the base resolution
			/// runs, using the same traversal as WriteItems, so an index read from the stream
			/// points at the matching new item.
			/// </summary>
			protected override void ResolveReferences()
			{
				BuildFlatList(Items);
				base.ResolveReferences();
			}

			/// <summary>
			/// Empty paths resolve to null. An indexed path is parsed and looked up in the flat
			/// list, and a full name is looked up under the top parent passed to ReadItems.
			/// </summary>
			protected override object GetReferenceValue(string refPath)
			{
				if (string.IsNullOrEmpty(refPath))
					return null;

				// The text after the prefix is parsed as an int; for example, the prefix followed
				// by 2 with [X, Y, Z] returns Z.
				if (refPath.StartsWith(c_IntPrefix))
					return _flatList[int.Parse(refPath.Substring(c_IntPrefix.Length))];

				// A full name that cannot be found is recorded in UnresolvedRefs and resolves to
				// null rather than throwing.
				ThemeItem themeItem = _topParent.Children.GetItemByPath(refPath);
				if (themeItem == null)
					_unresolvedRefs.Add(refPath);

				return themeItem;
			}
			#endregion

			#region ClipboardThemeSerializer implementation
			/// <summary>
			/// The flat list must be built before Write, because GetReferencePath consults it while
			/// each reference is written.
			/// </summary>
			public void WriteItems(ThemeItemList items, Stream stream)
			{
				BuildFlatList(items);
				Write("Items", items, stream, C1Theme.ThemeVersion);
			}

			private ThemeItem _topParent;
			private List<string> _unresolvedRefs = new List<string>();

			/// <summary>
			/// The top parent must be set before Read, since GetReferenceValue resolves full-name
			/// references against it. The unresolved list is also cleared so it only reports this
			/// read.
			/// </summary>
			public ThemeItemList ReadItems(Stream stream, ThemeItem topParent)
			{
				_topParent = topParent;
				_unresolvedRefs.Clear();
				ThemeItemList items = new ThemeItemList();
				Read(items, stream);

				return items;
			}

			/// <summary>
			/// The object the base serializer is currently writing or reading, cast to the item
			/// list used by this class.
			/// </summary>
			public ThemeItemList Items
			{
				get
				{
					return (ThemeItemList)Obj;
				}
			}

			public List<string> UnresolvedRefs
			{
				get
				{
					return _unresolvedRefs;
				}
			}
			#endregion
		}
		#endregion

		#region Fields
		private string _fileName;
		private bool _modified;
		/// <summary>
		/// Reference copy that ResetItems and CanResetItemToDefaultState compare against. For a new
		/// theme it is the library theme the copy was cloned from, and for an opened file it is a
		/// clone taken right after loading.
		/// </summary>
		private C1Theme _baseTheme;
		private C1Theme _theme;
		private UndoStack _undoStack;
		/// <summary>
		/// Items cut to the clipboard but not yet removed from the theme; the paste removes them.
		/// Slots can hold null after RemoveFromCutOutItems.
		/// </summary>
		private List<ThemeItem> _cutOutItems = new List<ThemeItem>();
		/// <summary>
		/// Set around the handler's own clipboard writes so that OnClipboardUpdate does not discard
		/// the cut-out list it is just setting up.
		/// </summary>
		private bool _internalClipboardChanges;
		private ThemeActionEventHandler _beforeThemeAction;
		private ThemeActionEventHandler _afterThemeAction;
		private UndoActionAddEventHandler _undoActionAdd;
		private EventHandler _cutOutItemsChanged;
		#endregion

		#region Constructor and destructor
		/// <summary>
		/// The undo stack gets a back reference to this handler, and clipboard change notifications
		/// are subscribed so that outside clipboard changes cancel a pending cut.
		/// </summary>
		public ThemeHandler()
		{
			_undoStack = new UndoStack(this);
			ClipboardNotification.ClipboardUpdate += new EventHandler(OnClipboardUpdate);
		}

		/// <summary>
		/// Removes the clipboard subscription added in the constructor.
		/// </summary>
		~ThemeHandler()
		{
			ClipboardNotification.ClipboardUpdate -= new EventHandler(OnClipboardUpdate);
		}
		#endregion

		#region Cut-out handling
		/// <summary>
		/// Matching slots are set to null instead of removed so the remaining entries keep their
		/// positions. This matters because ReplaceRefs pairs this list by index with the pasted
		/// items.
		/// </summary>
		private void RemoveFromCutOutItems(IList<ThemeItem> itemsToRemove)
		{
			bool bChanged = false;
			for (int i = 0; i < _cutOutItems.Count; i++)
			{
				if (Utils.Utils.IndexOfThemeItem(itemsToRemove, _cutOutItems[i]) != -1)
				{
					// Nulling a slot keeps the list's positions unchanged for the index pairing
					// done during paste.
					_cutOutItems[i] = null;
					bChanged = true;
				}
			}

			if (bChanged)
			{
				// The list is cleared only when every slot is null. For example, [a, b] becomes
				// [null, b] when a is removed, and is cleared once b is removed too.
				int i = 0;
				while (i < _cutOutItems.Count && _cutOutItems[i] == null)
					i++;

				if (i >= _cutOutItems.Count)
					_cutOutItems.Clear();

				OnCutOutItemsChanged();
			}
		}

		private void ClearCutOutItems()
		{
			if (_cutOutItems.Count > 0)
			{
				_cutOutItems.Clear();
				OnCutOutItemsChanged();
			}
		}

		private void SetCutOutItems(IList<ThemeItem> items)
		{
			_cutOutItems.Clear();
			_cutOutItems.AddRange(items);
			OnCutOutItemsChanged();
		}
		#endregion

		#region SetDisabled - set disabled state for sub-items
		/// <summary>
		/// Applies the same Disabled value to the item and its whole subtree, depth-first.
		/// </summary>
		private void SetDisabled(ThemeItem themeItem, bool value)
		{
			themeItem.Disabled = value;
			if (themeItem.HasChildren)
			{
				foreach (ThemeItem ti in themeItem.Children)
					SetDisabled(ti, value);
			}
		}
		#endregion

		#region Events handling
		/// <summary>
		/// A clipboard change made by another program ends a pending cut, so a later paste will not
		/// remove the cut items. Changes made by this handler are skipped through
		/// _internalClipboardChanges.
		/// </summary>
		protected virtual void OnClipboardUpdate(object sender, EventArgs e)
		{
			if (!_internalClipboardChanges)
				ClearCutOutItems();
		}

		protected virtual void OnCutOutItemsChanged()
		{
			if (_cutOutItemsChanged != null)
				_cutOutItemsChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raised by the undo stack when it records an action, so listeners can update undo menus.
		/// </summary>
		protected internal virtual void OnAddUndoAction(UndoStack.Action action)
		{
			if (_undoActionAdd != null)
				_undoActionAdd(this, new UndoActionAddEventArgs(action));
		}

		/// <summary>
		/// The shorter overloads all funnel into the four-argument versions, passing null for the
		/// second item list and/or the undo action.
		/// </summary>
		protected internal virtual void OnBeforeThemeAction(ThemeActionType actionType, List<ThemeItem> items, UndoStack.Action undoAction)
		{
			OnBeforeThemeAction(actionType, items, null, undoAction);
		}

		protected internal virtual void OnAfterThemeAction(ThemeActionType actionType, List<ThemeItem> items, UndoStack.Action undoAction)
		{
			OnAfterThemeAction(actionType, items, null, undoAction);
		}

		protected internal virtual void OnBeforeThemeAction(ThemeActionType actionType, List<ThemeItem> items)
		{
			OnBeforeThemeAction(actionType, items, null);
		}

		protected internal virtual void OnAfterThemeAction(ThemeActionType actionType, List<ThemeItem> items)
		{
			OnAfterThemeAction(actionType, items, null);
		}

		/// <summary>
		/// items2 carries a second list, which paste uses for the items its cut removed; listeners
		/// get both lists in the event arguments.
		/// </summary>
		protected internal virtual void OnBeforeThemeAction(ThemeActionType actionType, List<ThemeItem> items, List<ThemeItem> items2, UndoStack.Action undoAction)
		{
			if (_beforeThemeAction != null)
				_beforeThemeAction(this, new ThemeActionEventArgs(actionType, items, items2, undoAction));
		}

		protected internal virtual void OnAfterThemeAction(ThemeActionType actionType, List<ThemeItem> items, List<ThemeItem> items2, UndoStack.Action undoAction)
		{
			if (_afterThemeAction != null)
				_afterThemeAction(this, new ThemeActionEventArgs(actionType, items, items2, undoAction));
		}
		#endregion

		#region Linked items processing
		/// <summary>
		/// For each designer entry that has linked items, the enum property at the entry's path is
		/// read. The linked items and their subtrees are disabled when that property holds a value
		/// other than the default visual style, and re-enabled otherwise. This is re-run after
		/// every edit so the disabled flags follow the current values.
		/// </summary>
		public void ProcessLinkedItems()
		{
			foreach (ThemeItemDesignerInfo di in DesignerData.ThemeItemDesignerInfoList)
			{
				if (di.LinkedItems.Count > 0)
				{
					EnumProp<ThemeVisualStyle> prop = Theme.Children.GetItemByPath(di.Path) as EnumProp<ThemeVisualStyle>;
					if (prop != null)
					{
						// A property with no value counts the same as the default style, so its
						// linked items stay enabled.
						bool disabled = prop.HasValue && prop.Value != default(ThemeVisualStyle);
						foreach (string itemPath in di.LinkedItems)
						{
							ThemeItem item = Theme.Children.GetItemByPath(itemPath);
							if (item != null)
								SetDisabled(item, disabled);
						}
					}
				}
			}
		}
		#endregion

		#region CheckModified - check current theme modifications and save if needed
		/// <summary>
		/// Returns true when the caller may go on and drop the current theme: either nothing is
		/// modified, the user chose No, or the user chose Yes and the save succeeded. Cancel or a
		/// failed or cancelled save return false.
		/// </summary>
		public bool CheckModified(IWin32Window dialogOwner)
		{
			if (!_modified)
				return true;

			// Any result other than the three cases handled here falls through to true.
			switch (Utils.Utils.MMessage(dialogOwner, Strings.ThemeHandler.ThemeModified, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
			{
				case DialogResult.Yes:
					if (!SaveTheme(dialogOwner))
						return false;
					break;

				case DialogResult.No:
					break;

				case DialogResult.Cancel:
					return false;
			}

			return true;
		}
		#endregion

		#region NewTheme method (works in background)
		/// <summary>
		/// Builds a new theme from a named library theme without showing any dialog or asking about
		/// unsaved changes. The icon comes from a fresh CreateThemeParams, and the same reset steps
		/// run as in the dialog overload.
		/// </summary>
		internal void NewTheme(string themeName)
		{
			CreateThemeParams ctp = new CreateThemeParams();
			ctp.Name = themeName;
			// The base theme is looked up by the same name the new theme will carry.
			ctp.BaseTheme = C1ThemeController.GetThemeByName(themeName, false);

			using (new LongOperation(Strings.Operations.NewTheme, ctp.Name))
			{
				OnBeforeThemeAction(ThemeActionType.ThemeCreated, null);

				_baseTheme = ctp.BaseTheme;

				_theme = (C1Theme)_baseTheme.Clone();
				_theme.Name = ctp.Name;
				_theme.Icon = ctp.Icon;

				_modified = false;
				_fileName = null;

				_undoStack.Clear();
				_cutOutItems.Clear();

				ProcessLinkedItems();

				OnAfterThemeAction(ThemeActionType.ThemeCreated, null);
			}
		}
		#endregion

		#region NewTheme method (with dialog)
		/// <summary>
		/// Unsaved changes are checked first and the dialog's cancel returns false. The edited
		/// theme is a clone of the chosen base, so _baseTheme stays unchanged for later resets. The
		/// undo stack and cut-out list are emptied because they refer to the previous theme.
		/// </summary>
		public bool NewTheme(IWin32Window dialogOwner)
		{
			if (!CheckModified(dialogOwner))
				return false;

			CreateThemeParams ctp = CreateNewThemeDialog.DoCreateNewTheme(dialogOwner);
			if (ctp == null)
				return false;

			using (new LongOperation(Strings.Operations.NewTheme, ctp.Name))
			{
				OnBeforeThemeAction(ThemeActionType.ThemeCreated, null);
				_baseTheme = ctp.BaseTheme;

				_theme = (C1Theme)_baseTheme.Clone();
				_theme.Name = ctp.Name;
				_theme.Icon = ctp.Icon;

				_modified = false;
				_fileName = null;

				_undoStack.Clear();
				_cutOutItems.Clear();

				ProcessLinkedItems();

				OnAfterThemeAction(ThemeActionType.ThemeCreated, null);
			}

			return true;
		}
		#endregion

		#region EditTheme method
		/// <summary>
		/// Returns false when the dialog is cancelled or when neither the name nor the icon
		/// changed; otherwise the change is applied with an undo state saved first.
		/// </summary>
		public bool ChangeThemeProperties(IWin32Window dialogOwner)
		{
			ChangeThemePropertiesParams ctpp = new ChangeThemePropertiesParams();
			ctpp.Name = _theme.Name;
			ctpp.Icon = _theme.Icon;

			if (!EditThemeDialog.DoEditTheme(dialogOwner, ctpp))
				return false;

			// An unchanged name with no icon change counts as no edit, so no undo state is
			// created.
			if (ctpp.Name == _theme.Name && !ctpp.IconChanged)
				return false;

			OnBeforeThemeAction(ThemeActionType.ThemePropertiesChanged, null);

			// The state is saved before the name and icon are written, so undoing restores the old
			// values.
			_undoStack.SaveState(Strings.ThemeHandler.UndoStack.ChangeThemePropertiesAction);

			_theme.Name = ctpp.Name;
			_theme.Icon = ctpp.Icon;

			_modified = true;

			OnAfterThemeAction(ThemeActionType.ThemePropertiesChanged, null);

			return true;
		}
		#endregion

		#region OpenTheme method
		/// <summary>
		/// Loading goes into a new C1Theme instance, so a load failure returns false and leaves the
		/// current theme, undo stack and file name untouched. The error is only shown when
		/// showError is set.
		/// </summary>
		public bool OpenTheme(IWin32Window dialogOwner, string fileName, bool showError)
		{
			if (!CheckModified(dialogOwner))
				return false;

			using (new LongOperation(Strings.Operations.OpenTheme, fileName))
			{
				// Nothing is changed and no event is raised until Load has succeeded.
				C1Theme theme = new C1Theme();
				try
				{
					theme.Load(fileName);
				}
				catch(Exception e)
				{
					if (showError)
						Utils.Utils.MError(dialogOwner, C1.Win.C1Themes.Strings.CanNotLoadTheme, fileName, e.Message);

					return false;
				}
				OnBeforeThemeAction(ThemeActionType.ThemeOpened, null);

				_theme = theme;
				// The base is a clone of the loaded theme, so Reset brings items back to their
				// state as loaded from this file.
				_baseTheme = (C1Theme)theme.Clone();
				// The modified flag is taken from the loaded theme, so a file the library had to
				// adjust while loading starts out as modified.
				_modified = theme.ChangedAfterLoading;
				_fileName = fileName;

				_undoStack.Clear();
				_cutOutItems.Clear();
	
				DesignerData.AddRecentFile(fileName);
				ProcessLinkedItems();

				OnAfterThemeAction(ThemeActionType.ThemeOpened, null);

				return true;
			}
		}

		/// <summary>
		/// Shows a file dialog filtered to the two theme extensions and delegates to the file-name
		/// overload with error reporting on.
		/// </summary>
		public bool OpenTheme(IWin32Window dialogOwner)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Title = Strings.ThemeHandler.OpenThemeDialogCaption;
				dlg.DefaultExt = "c1themez";
				dlg.Filter = string.Format(Strings.ThemeDialogFilter, "c1theme", "c1themez");

				if (dlg.ShowDialog(dialogOwner) != DialogResult.OK)
					return false;

				return OpenTheme(dialogOwner, dlg.FileName, true);
			}
		}
		#endregion

		#region SaveTheme method
		/// <summary>
		/// The file is written first. The before and after saved events, the file name update and
		/// the recent-files entry only happen once the write succeeded, and a failure shows an
		/// error and returns false.
		/// </summary>
		public bool SaveTheme(IWin32Window dialogOwner, string fileName)
		{
			if (Theme == null)
				return false;

			using (new LongOperation(Strings.Operations.SaveTheme, fileName))
			{
				try
				{
					// _theme is the same instance Theme returns, which the null check above just
					// tested.
					_theme.Save(fileName);
				}
				catch (Exception e)
				{
					Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotSaveThemeFmt, fileName, e.Message);
					return false;
				}

				// The before event is raised only after the file was already written, and no undo
				// state is saved because saving does not change the theme.
				OnBeforeThemeAction(ThemeActionType.ThemeSaved, null);

				_fileName = fileName;
				_modified = false;
				DesignerData.AddRecentFile(fileName);

				OnAfterThemeAction(ThemeActionType.ThemeSaved, null);
			}

			return true;
		}

		/// <summary>
		/// Without a file name yet, the save goes through the Save As dialog; otherwise it
		/// overwrites the current file.
		/// </summary>
		public bool SaveTheme(IWin32Window dialogOwner)
		{
			if (string.IsNullOrEmpty(_fileName))
				return SaveThemeAs(dialogOwner);
			else
				return SaveTheme(dialogOwner, _fileName);
		}

		/// <summary>
		/// Saves without any dialog into the given folder under the theme's name. Errors are
		/// written to the console instead of being shown, and the method simply returns.
		/// </summary>
		internal void SaveThemeInBackground(string path)
		{
			// For example, a theme named Blue saved to folder out becomes out\Blue.c1theme after
			// Path.Combine.
			string fileName = string.Format("{0}.{1}", Theme.Name, "c1theme");
			fileName = Path.Combine(path, fileName);

			using (new LongOperation(Strings.Operations.SaveTheme, fileName))
			{
				try
				{
					_theme.Save(fileName);
				}
				catch (Exception e)
				{
					System.Console.WriteLine(e.Message);
					return;
				}

				OnBeforeThemeAction(ThemeActionType.ThemeSaved, null);

				_fileName = fileName;
				_modified = false;
				DesignerData.AddRecentFile(fileName);

				OnAfterThemeAction(ThemeActionType.ThemeSaved, null);
			}
		}
		#endregion

		#region SaveThemeAs method
		/// <summary>
		/// Suggests a file name in the dialog and then saves through SaveTheme; cancelling the
		/// dialog returns false.
		/// </summary>
		public bool SaveThemeAs(IWin32Window dialogOwner)
		{
			if (Theme == null)
				return false;

			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Title = Strings.ThemeHandler.SaveThemeDialogCaption;

				if (string.IsNullOrEmpty(_fileName) && !string.IsNullOrEmpty(Theme.Name))
				{
					// use theme name if not saved yet and remove wrong chars
					string name = Theme.Name;
					// Every character that is not allowed in a file name becomes an underscore, so
					// a theme name A/B is offered as A_B.
					foreach (char ch in System.IO.Path.GetInvalidFileNameChars())
						name = name.Replace(ch, '_');

					dlg.FileName = name;
				}
				else
					dlg.FileName = _fileName;

				dlg.DefaultExt = "c1themez";
				dlg.Filter = string.Format(Strings.ThemeDialogFilter, "c1theme", "c1themez");

				if (dlg.ShowDialog(dialogOwner) != DialogResult.OK)
					return false;

				return SaveTheme(dialogOwner, dlg.FileName);
			}
		}
		#endregion

		#region CloseTheme method
		/// <summary>
		/// Returns false when no theme is open or the user cancels the unsaved-changes prompt.
		/// Otherwise every piece of per-theme state is reset, including the undo history.
		/// </summary>
		public bool CloseTheme(IWin32Window dialogOwner)
		{
			if (Theme == null)
				return false;

			if (!CheckModified(dialogOwner))
				return false;

			OnBeforeThemeAction(ThemeActionType.ThemeClosed, null);

			_theme = null;
			_baseTheme = null;

			_modified = false;
			_fileName = null;

			_undoStack.Clear();
			_cutOutItems.Clear();

			OnAfterThemeAction(ThemeActionType.ThemeClosed, null);

			return true;
		}
		#endregion

		#region MakeItemsEmpty method
		/// <summary>
		/// Collects the items that are not already empty, and with processChildren also every
		/// non-empty descendant that IterateItems passes to the callback. Returns false without an
		/// undo entry when nothing needs emptying.
		/// </summary>
		public bool MakeItemsEmpty(IEnumerable<ThemeItem> items, bool processChildren)
		{
			List<ThemeItem> itemsToMakeEmpty = new List<ThemeItem>();
			foreach (ThemeItem item in items)
			{
				if (!item.IsEmpty)
					itemsToMakeEmpty.Add(item);

				if (processChildren && item.HasChildren)
				{
					// The shared list is passed as the callback's data, so descendants are
					// appended to the same list as the top items.
					item.Children.IterateItems<List<ThemeItem>>(
						delegate(ThemeItem child, List<ThemeItem> data)
						{
							if (!child.IsEmpty)
								data.Add(child);

							return true;
						}, itemsToMakeEmpty);
				}
			}

			if (itemsToMakeEmpty.Count <= 0)
				return false;

			OnBeforeThemeAction(ThemeActionType.ItemsChanged, itemsToMakeEmpty);

			// The undo label names the item when there is one and shows a count when there are
			// several.
			if (itemsToMakeEmpty.Count == 1)
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.MakeEmptyActionFmt, itemsToMakeEmpty[0].FullName));
			else
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.MakeEmptyActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, itemsToMakeEmpty.Count)));

			foreach (ThemeItem item in itemsToMakeEmpty)
				item.MakeEmpty();

			ProcessLinkedItems();

			_modified = true;

			OnAfterThemeAction(ThemeActionType.ItemsChanged, itemsToMakeEmpty);

			return true;
		}
		#endregion

		#region ResetItem (to default state) method
		/// <summary>
		/// An item can be reset only if the base theme has an item with the same full name and the
		/// same runtime type, and that item's state differs from it.
		/// </summary>
		public bool CanResetItemToDefaultState(ThemeItem themeItem)
		{
			ThemeItem baseItem = _baseTheme.Children.GetItemByPath(themeItem.FullName);
			if (baseItem == null || baseItem.GetType() != themeItem.GetType())
				return false;

			return !themeItem.IsStateEqual(baseItem);
		}

		/// <summary>
		/// Items are split the same way as in CanResetItemToDefaultState. Items with no matching
		/// base item are reported in a warning dialog, and only items that differ from their base
		/// are reset. Returns false when none differ.
		/// </summary>
		public bool ResetItems(IWin32Window ownerDialog, IEnumerable<ThemeItem> items)
		{
			List<ThemeItem> changedItems = new List<ThemeItem>();
			List<ThemeItem> nonChangedItems = new List<ThemeItem>();
			foreach (ThemeItem themeItem in items)
			{
				ThemeItem baseItem = _baseTheme.Children.GetItemByPath(themeItem.FullName);
				if (baseItem == null || baseItem.GetType() != themeItem.GetType())
					nonChangedItems.Add(themeItem);
				else
				{
					if (!themeItem.IsStateEqual(baseItem))
						changedItems.Add(themeItem);
				}
			}

			// warn user about not changed items if any
			if (nonChangedItems.Count > 0)
				CopyFromBaseThemeWarningDialog.DoShowWarning(ownerDialog, nonChangedItems);

			if (changedItems.Count <= 0)
				return false;

			OnBeforeThemeAction(ThemeActionType.ItemsChanged, changedItems);

			if (changedItems.Count == 1)
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ResetActionFmt, changedItems[0].FullName));
			else
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ResetActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, changedItems.Count)));

			// The base item is looked up again by full name; it exists because only matched items
			// were put into changedItems.
			foreach (ThemeItem themeItem in changedItems)
			{
				ThemeItem baseItem = _baseTheme.Children.GetItemByPath(themeItem.FullName);
				themeItem.AssignStateFrom(baseItem);
			}

			ProcessLinkedItems();

			_modified = true;

			OnAfterThemeAction(ThemeActionType.ItemsChanged, changedItems);

			return true;
		}
		#endregion

		#region ChangePropsValue method
		/// <summary>
		/// Sets one value on several properties as a single undoable action. Returns false when no
		/// property would change, or when an after-action handler throws and the change is rolled
		/// back.
		/// </summary>
		public bool ChangePropsValue(IEnumerable<ThemePropBase> props, object value)
		{
			List<ThemeItem> changedItems = new List<ThemeItem>();
			foreach (ThemePropBase prop in props)
			{
				// A property is skipped only when it already holds a constant value equal to the
				// new one. A property whose value is not constant is always changed, so that its
				// reference can be dropped below.
				if (!prop.IsValueConst || !C1.Win.C1Themes.Utils.Utils.IsEqual(prop.Value, value))
					changedItems.Add(prop);
			}

			if (changedItems.Count <= 0)
				return false;

			OnBeforeThemeAction(ThemeActionType.ItemsChanged, changedItems);

			if (changedItems.Count == 1)
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeValueActionFmt, Utils.Utils.GetItemFullDisplayName(changedItems[0]), Utils.Utils.ObjectToString(value)));
			else
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeValueActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, changedItems.Count), Utils.Utils.ObjectToString(value)));

			foreach (ThemePropBase prop in changedItems)
			{
				prop.Value = value;
				prop.Ref = null; // remove reference when changing value
			}

			ProcessLinkedItems();

			// The previous flag is kept so the rollback below can restore it along with the undone
			// values.
			bool wasModified = _modified;
			_modified = true;

			try
			{
				OnAfterThemeAction(ThemeActionType.ItemsChanged, changedItems);
			}
			catch (Exception e)
			{
				MessageBox.Show(string.Format("ERROR: {0}", e.Message));
				// A failure in an after-action handler rolls the change back through the undo
				// state saved above and restores the previous modified flag.
				_undoStack.Undo(1);
				_modified = wasModified;
				return false;
			}

			return true;
		}

		public bool ChangePropValue(ThemePropBase prop, object value)
		{
			return ChangePropsValue(new ThemePropBase[] { prop }, value);
		}
		#endregion

		#region ChangeItemsReference method
		/// <summary>
		/// Points each item at a new reference item, or clears it when reference is null. Items
		/// already pointing there are skipped, and the method returns false when none are left.
		/// </summary>
		public bool ChangeItemsReference(IEnumerable<ThemeItem> items, ThemeItem reference)
		{
			List<ThemeItem> itemsList = new List<ThemeItem>();
			foreach (ThemeItem item in items)
			{
				// Compares the current reference with != against the new one, so an item already
				// pointing to this reference is left out.
				if (item.Ref != reference)
					itemsList.Add(item);
			}

			if (itemsList.Count <= 0)
				return false;

			OnBeforeThemeAction(ThemeActionType.ItemsChanged, itemsList);

			if (itemsList.Count == 1)
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeReferenceActionFmt, itemsList[0].FullName, reference == null ? Strings.EmptyValue : reference.FullName));
			else
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeReferenceActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, itemsList.Count), reference == null ? Strings.EmptyValue : reference.FullName));

			foreach (ThemeItem item in itemsList)
			{
				// A property's own value is cleared before its Ref is set, so after the change the
				// value comes from the reference.
				if (item is ThemePropBase)
					((ThemePropBase)item).MakeEmpty(); // remove own value (if any) when changing Ref

				item.Ref = reference;
			}

			ProcessLinkedItems();

			_modified = true;

			OnAfterThemeAction(ThemeActionType.ItemsChanged, itemsList);

			return true;
		}
		#endregion

		#region RemoveItems method
		/// <summary>
		/// Walks the whole subtree depth-first. Any reference that points to one of the removed
		/// items is replaced with null, so nothing in the theme keeps pointing at a deleted item.
		/// </summary>
		private void RemoveRefs(ThemeItem item, List<ThemeItem> removedItems)
		{
			// change Refs to null for removed Refs
			IList<ThemeItem> refs = item.GetReferences(true);
			if (refs != null && refs.Count > 0)
			{
				for (int i = 0; i < refs.Count; i++)
				{
					if (Utils.Utils.IndexOfThemeItem(removedItems, refs[i]) != -1)
						item.ReplaceReference(refs[i], null);
				}
			}

			if (item.HasChildren)
			{
				foreach (ThemeItem child in item.Children)
				{
					RemoveRefs(child, removedItems);
				}
			}
		}

		/// <summary>
		/// Only the topmost selected items are considered, since removing a parent also removes its
		/// selected children. The selection is then split into removable items, items that cannot
		/// be removed and other items linked to the ones being removed.
		/// </summary>
		public bool RemoveItems(IWin32Window dialogOwner, List<ThemeItem> items)
		{
			List<ThemeItem> itemsToRemove = Utils.Utils.SelectTopParents(items);

			List<ThemeItem> removableItems = new List<ThemeItem>();  // items that have Parent, so they could be removed
			List<ThemeItem> nonremovableItems = new List<ThemeItem>();  // items that need their parent in order to work
			List<ThemeItem> removedItemsLinks = new List<ThemeItem>(); // items that have linked to removed items
			foreach (ThemeItem item in itemsToRemove)
			{
				// A root item, or a child of a parent with a fixed set of children, cannot be
				// removed.
				if (item.Parent == null || item.Parent.FixedChildren)
				{
					nonremovableItems.Add(item);
				}
				else
				{
					removableItems.Add(item);
					// Collects items elsewhere in the theme that link to this one, so the user can
					// be warned that those links will break.
					item.GetLinkedItems(removedItemsLinks, true, false);
				}
			}

			// remove removedItemsLinks that are already in itemsToRemove
			for (int i = removedItemsLinks.Count - 1; i >= 0; --i)
			{
				if (Utils.Utils.IndexOfThemeItem(itemsToRemove, removedItemsLinks[i]) != -1)
					removedItemsLinks.RemoveAt(i);
			}

			// remove nonremovableItems that are already in removableItems
			for (int i = nonremovableItems.Count - 1; i >= 0; --i)
			{
				if (Utils.Utils.IndexOfThemeItem(removableItems, nonremovableItems[i]) != -1)
					nonremovableItems.RemoveAt(i);
			}

			// If nothing can be removed, an error is shown. If only part of the selection is
			// affected, the warning dialog lets the user confirm or cancel.
			if (nonremovableItems.Count > 0 || removedItemsLinks.Count > 0)
			{
				if (removableItems.Count == 0)
				{
					if (itemsToRemove.Count == 1)
						Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotRemoveItemFmt, Utils.Utils.GetItemFullDisplayName(itemsToRemove[0]));
					else
						Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotRemoveItemsFmt, itemsToRemove.Count);

					return false;
				}
				else
				{
					if (!RemoveItemsWarningDialog.DoShowWarning(dialogOwner, this, nonremovableItems, removedItemsLinks))
						return false;
				}
			}

			if (removableItems.Count <= 0)
				return false;

			OnBeforeThemeAction(ThemeActionType.ItemsRemoved, removableItems);

			// The undo state is saved before references are cleared and items are removed, so one
			// undo brings back both the items and the references to them.
			if (removableItems.Count == 1)
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.RemoveActionFmt, removableItems[0].FullName));
			else
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.RemoveActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, removableItems.Count)));

			// remove Refs to removed items
			RemoveRefs(Theme, removableItems);

			// actual items removing
			foreach (ThemeItem item in removableItems)
				item.Parent.Children.Remove(item);

			// Removed items are dropped from any pending cut so a later paste does not try to
			// remove them again.
			RemoveFromCutOutItems(removableItems);

			ProcessLinkedItems();

			_modified = true;

			OnAfterThemeAction(ThemeActionType.ItemsRemoved, removableItems);

			return true;
		}
		#endregion

		#region AddItem method
		/// <summary>
		/// Throws with a message instead of returning false when the name is empty or the parent
		/// already has a child with that name. Callers must catch to report it.
		/// </summary>
		public void ValidateAddingItem(IWin32Window owner, CreateThemeItemParams ctip)
		{
			if (string.IsNullOrEmpty(ctip.Name))
			{
				throw new Exception(Strings.ThemeHandler.ThemeItemNameCanNotBeEmpty);
			}
			if (ctip.Parent.Children.Contains(ctip.Name))
			{
				throw new Exception(string.Format(Strings.ThemeHandler.NameExistsOnValidateAddingFmt, ctip.Name));
			}
		}

		/// <summary>
		/// Creates every requested item as one undoable action. The before event gets no item list
		/// because the items do not exist yet, and the after event gets the new items. Linked items
		/// are not re-processed here.
		/// </summary>
		public List<ThemeItem> AddItems(CreateThemeItemParams[] items)
		{
			OnBeforeThemeAction(ThemeActionType.ItemsAdded, null);

			if (items.Length == 1)
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.AddActionFmt, items[0].Parent.FullName + "\\" + items[0].Name));
			else
				_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.AddActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, items.Length)));

			List<ThemeItem> result = new List<ThemeItem>();
			for (int i = 0; i < items.Length; i++)
			{
				CreateThemeItemParams ctip = items[i];

				ThemeItem themeItem = ctip.Type.CreateThemeItem();
				themeItem.Name = ctip.Name;
				themeItem.DisplayName = ctip.DisplayName;
				themeItem.Description = ctip.Description;

				// Each item is inserted at its own requested index, in array order, so later
				// inserts into the same parent can shift the positions of earlier ones.
				ctip.Parent.Children.Insert(ctip.Index, themeItem);
				result.Add(themeItem);
			}

			_modified = true;

			OnAfterThemeAction(ThemeActionType.ItemsAdded, result);

			return result;
		}
		#endregion

		#region ChangeItem(s) method
		/// <summary>
		/// Only a requested rename is validated. The name must be non-empty and pass the library's
		/// name check, and no item may be renamed into a sibling name that is already taken. Every
		/// conflicting item is listed in one error.
		/// </summary>
		public bool ValidateChangingItems(IWin32Window owner, IEnumerable<ThemeItem> items, ChangeThemeItemParams ctiap)
		{
			if ((ctiap.Attrs & ChangeThemeItemAttrs.Name) != 0)
			{
				if (string.IsNullOrEmpty(ctiap.Name))
				{
					Utils.Utils.MError(owner, Strings.ThemeHandler.ThemeItemNameCanNotBeEmpty);
					return false;
				}

				if (!C1.Win.C1Themes.Utils.Utils.IsNameValid(ctiap.Name))
				{
					Utils.Utils.MError(owner, C1.Win.C1Themes.Strings.InvalidItemName, ctiap.Name);
					return false;
				}

				// Items that already have the new name are skipped, so renaming to the current
				// name is not a conflict.
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				foreach (ThemeItem item in items)
				{
					if (item.Name != ctiap.Name && item.Parent.Children.Contains(ctiap.Name))
					{
						sb.Append(item.FullName);
						sb.Append(",\r\n");
					}
				}

				if (sb.Length > 0)
				{
					// Drops the trailing separator of three characters (comma, CR, LF); for
					// example, A,\r\nB,\r\n becomes A,\r\nB.
					sb.Remove(sb.Length - 3, 3);
					Utils.Utils.MError(owner, Strings.ThemeHandler.NameExistsOnValidateRenameFmt, sb.ToString(), ctiap.Name);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns false when no selected attribute differs on any item; otherwise every selected
		/// attribute is written to every changed item as one undoable action.
		/// </summary>
		public bool ChangeItems(IEnumerable<ThemeItem> items, ChangeThemeItemParams ctiap)
		{
			List<ThemeItem> changedItems = new List<ThemeItem>();
			foreach (ThemeItem item in items)
			{
				// The else-if chain only decides whether an item is included; once one selected
				// attribute differs, the loop below writes all of the selected attributes.
				if ((ctiap.Attrs & ChangeThemeItemAttrs.Name) != 0 && item.Name != ctiap.Name)
					changedItems.Add(item);
				else if ((ctiap.Attrs & ChangeThemeItemAttrs.DisplayName) != 0 && item.DisplayName != ctiap.DisplayName)
					changedItems.Add(item);
				else if ((ctiap.Attrs & ChangeThemeItemAttrs.Description) != 0 && item.Description != ctiap.Description)
					changedItems.Add(item);
			}

			if (changedItems.Count <= 0)
				return false;

			OnBeforeThemeAction(ThemeActionType.ItemsChanged, changedItems);

			if (changedItems.Count == 1)
			{
				// A pure rename gets a label with old and new full names, built from the item's
				// Path plus the new name. Any other mix of attributes gets a generic change label.
				if (ctiap.Attrs == ChangeThemeItemAttrs.Name)
					_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.RenameSingleActionFmt, changedItems[0].FullName, changedItems[0].Path+ctiap.Name));
				else
					_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeSingleActionFmt, changedItems[0].FullName));
			}
			else
			{
				if (ctiap.Attrs == ChangeThemeItemAttrs.Name)
					_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.RenameMultipleActionFmt, changedItems.Count));
				else
					_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeMultipleActionFmt, changedItems.Count));
			}

			foreach (ThemeItem item in changedItems)
			{
				// Only the attributes selected in Attrs are written.
				if ((ctiap.Attrs & ChangeThemeItemAttrs.Name) != 0)
					item.Name = ctiap.Name;
				if ((ctiap.Attrs & ChangeThemeItemAttrs.DisplayName) != 0)
					item.DisplayName = ctiap.DisplayName;
				if ((ctiap.Attrs & ChangeThemeItemAttrs.Description) != 0)
					item.Description = ctiap.Description;
			}

			ProcessLinkedItems();

			_modified = true;

			OnAfterThemeAction(ThemeActionType.ItemsChanged, changedItems);

			return true;
		}
		#endregion

		#region CopyToClipboard method
		/// <summary>
		/// Serializes the topmost selected items into the designer's clipboard format. Returns
		/// false when no format is registered or any step throws.
		/// </summary>
		public bool CopyToClipboard(IList<ThemeItem> items)
		{
			if (DesignerData.ClipboardFormat == null)
				return false;
			
			ThemeItemList newItems = new ThemeItemList();
			newItems.AddRange(items);
			// The list passed to the serializer is the one handed to SelectTopParents2, not the
			// caller's original list.
			Utils.Utils.SelectTopParents2(newItems);

			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					ClipboardThemeSerializer ser = new ClipboardThemeSerializer();
					ser.WriteItems(newItems, ms);

					// The flag is held during SetData so that the resulting clipboard notification
					// does not clear cut-out items. A copy then clears any pending cut itself, so
					// the earlier cut items stay in place.
					_internalClipboardChanges = true;
					Clipboard.SetData(DesignerData.ClipboardFormat.Name, ms);
					ClearCutOutItems();
					_internalClipboardChanges = false;
				}

				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region CutToClipboard method
		/// <summary>
		/// Refuses the whole cut if any topmost selected item cannot be removed. Otherwise the
		/// items are put on the clipboard and remembered as cut-out; they stay in the theme until
		/// PasteFromClipboard removes them.
		/// </summary>
		public bool CutToClipboard(IWin32Window dialogOwner, IList<ThemeItem> items)
		{
			if (DesignerData.ClipboardFormat == null)
				return false;

			ThemeItemList newItems = new ThemeItemList();
			newItems.AddRange(items);
			Utils.Utils.SelectTopParents2(newItems);

			List<ThemeItem> unremovableItems = new List<ThemeItem>();
			foreach (ThemeItem ti in newItems)
			{
				// Uses the same removability rule as RemoveItems: no parent or a parent with fixed
				// children blocks the cut.
				if (ti.Parent == null || ti.Parent.FixedChildren)
					unremovableItems.Add(ti);
			}

			if (unremovableItems.Count > 0)
			{
				if (unremovableItems.Count == 1)
					Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotRemoveItemFmt, Utils.Utils.GetItemFullDisplayName(unremovableItems[0]));
				else
					Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotRemoveItemsFmt, unremovableItems.Count);

				return false;
			}

			// copy items to clipboard
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					ClipboardThemeSerializer ser = new ClipboardThemeSerializer();
					ser.WriteItems(newItems, ms);

					// The cut-out list is set to the same list that was just serialized, so its
					// order matches the item order read back during paste.
					_internalClipboardChanges = true;
					Clipboard.SetData(DesignerData.ClipboardFormat.Name, ms);
					SetCutOutItems(newItems);
					_internalClipboardChanges = false;
				}

				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region PasteFromClipboard method
		/// <summary>
		/// Re-points references from cut items to their pasted copies. oldRefs and newRefs are
		/// parallel lists, and the walk covers the whole subtree.
		/// </summary>
		private void ReplaceRefs(ThemeItem themeItem, IList<ThemeItem> oldRefs, IList<ThemeItem> newRefs)
		{
			IList<ThemeItem> refs = themeItem.GetReferences(true);
			if (refs != null && refs.Count > 0)
			{
				for (int i = 0; i < refs.Count; i++)
				{
					int nIndex = Utils.Utils.IndexOfThemeItem(oldRefs, refs[i]);
					if (nIndex != -1)
					{
						ThemeItem refItem;
						// If the reference is the cut item itself, the matching pasted item is
						// used. Otherwise it points inside the cut item, and the same relative
						// path is looked up under the pasted copy.
						if (oldRefs[nIndex] == refs[i])
						{
							refItem = newRefs[nIndex];
						}
						else
						{
							// For example, a reference to child C of cut item A gives C's name
							// relative to A, which is then resolved under the pasted copy of A.
							string refName = refs[i].GetRelativeName(oldRefs[nIndex]);
							refItem = newRefs[nIndex].Children.GetItemByPath(refName);
						}

						themeItem.ReplaceReference(refs[i], refItem);
					}
				}
			}

			if (themeItem.HasChildren)
			{
				foreach (ThemeItem child in themeItem.Children)
				{
					ReplaceRefs(child, oldRefs, newRefs);
				}
			}
		}

		/// <summary>
		/// Inserts the clipboard items into parent starting at indexInParent and returns them. A
		/// pending cut is completed by removing the original items and redirecting references to
		/// the new copies. Returns null when there is no clipboard data in the designer format or
		/// when anything throws.
		/// </summary>
		public List<ThemeItem> PasteFromClipboard(ThemeItem parent, int indexInParent)
		{
			if (DesignerData.ClipboardFormat == null)
				return null;

			// deserialize from clipboard
			if (!Clipboard.ContainsData(DesignerData.ClipboardFormat.Name))
				return null;

			MemoryStream ms = Clipboard.GetData(DesignerData.ClipboardFormat.Name) as MemoryStream;
			if (ms == null)
				return null;

			try
			{
				ClipboardThemeSerializer ser = new ClipboardThemeSerializer();
				// Full-name references that point outside the copied items are resolved against
				// the current theme.
				ThemeItemList items = ser.ReadItems(ms, Theme);

				OnBeforeThemeAction(ThemeActionType.ItemsPasted, null);
				if (items.Count == 1)
					_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.PasteActionFmt, parent.FullName + "\\" + items[0].Name));
				else
					_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.PasteActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, items.Count)));

				// remove cutted out items (if they were cutted out)
				List<ThemeItem> removedItems = new List<ThemeItem>();
				if (_cutOutItems.Count > 0)
				{
					for (int i = 0; i < _cutOutItems.Count; i++)
					{
						ThemeItem item = _cutOutItems[i];
						if (item == null) // can be nulled out by RemoveFromCutOutItems()
							continue;

						// Removing an earlier sibling shifts later positions down. For example,
						// with children [a, b, c, d], cutting a and pasting at 3 gives 2, which is
						// still just before d.
						if (item.Parent == parent && item.Index < indexInParent)
							indexInParent--;

						item.Parent.Children.Remove(item);
						removedItems.Add(item);
					}

					// Runs after the originals are removed, so references in the remaining theme
					// move from the cut items to their pasted copies.
					ReplaceRefs(Theme, _cutOutItems, items);
				}

				// actual pasting
				List<ThemeItem> pastedItems = new List<ThemeItem>();
				for (int i = 0; i < items.Count; i++)
				{
					// Names, and display names when set, are adjusted through CheckName and
					// CheckDisplayName against the target parent before inserting. The index is
					// advanced so the pasted items keep their clipboard order.
					items[i].Name = Utils.Utils.CheckName(parent, items[i].Name);
					if (!string.IsNullOrEmpty(items[i].DisplayName))
						items[i].DisplayName = Utils.Utils.CheckDisplayName(parent, Utils.Utils.GetItemDisplayName(items[i]));

					parent.Children.Insert(indexInParent, items[i]);
					pastedItems.Add(items[i]);
					indexInParent++;
				}

				ProcessLinkedItems();

				_modified = true;

				OnAfterThemeAction(ThemeActionType.ItemsPasted, pastedItems, removedItems, null);

				ClearCutOutItems();

				return pastedItems;
			}
			catch
			{
				return null;
			}
			finally
			{
				// The stream taken from the clipboard is disposed on every path, including the
				// early failure return.
				ms.Dispose();
			}
		}
		#endregion

		#region PasteValueFromClipboard method
		/// <summary>
		/// True when both lists have the same shape: same count and, at each position, the same
		/// runtime type and the same children structure, checked recursively.
		/// </summary>
		private bool CompareLists(IList<ThemeItem> l1, IList<ThemeItem> l2)
		{
			if (l1.Count != l2.Count)
				return false;

			for (int i = 0; i < l1.Count; i++)
			{
				if (l1[i].GetType() != l2[i].GetType())
					return false;

				if (l1[i].HasChildren != l2[i].HasChildren)
					return false;

				if (l1[i].HasChildren)
				{
					if (!CompareLists(l1[i].Children, l2[i].Children))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Walks two lists of the same shape in step, pairing each destination item whose state
		/// differs with its source. The result is two parallel lists where items[k] is assigned
		/// from sources[k].
		/// </summary>
		private void BuildChangedItems(List<ThemeItem> items, List<ThemeItem> sources, IList<ThemeItem> l1, IList<ThemeItem> l2)
		{
			for (int i = 0; i < l1.Count; i++)
			{
				if (!l1[i].IsStateEqual(l2[i]))
				{
					items.Add(l1[i]);
					sources.Add(l2[i]);
				}

				// for properties skip children
				if (l1[i].HasChildren && !(l1[i] is ThemePropBase))
					BuildChangedItems(items, sources, l1[i].Children, l2[i].Children);
			}
		}

		/// <summary>
		/// Copies state, not items, from the clipboard onto the selected items. A single clipboard
		/// item is applied to every selected item of the same type. Several clipboard items need a
		/// selection of exactly the same shape. Returns false on a mismatch, when nothing differs,
		/// or on any exception.
		/// </summary>
		public bool PasteValueFromClipboard(IWin32Window dialogOwner, List<ThemeItem> destItems)
		{
			if (DesignerData.ClipboardFormat == null)
				return false;

			// deserialize from clipboard
			if (!Clipboard.ContainsData(DesignerData.ClipboardFormat.Name))
				return false;

			MemoryStream ms = Clipboard.GetData(DesignerData.ClipboardFormat.Name) as MemoryStream;
			if (ms == null)
				return false;

			try
			{
				ClipboardThemeSerializer ser = new ClipboardThemeSerializer();
				ThemeItemList srcItems = ser.ReadItems(ms, Theme);

				List<ThemeItem> items = new List<ThemeItem>();
				List<ThemeItem> sources = new List<ThemeItem>();

				// With one source item, every destination must have exactly its runtime type, or
				// an error is shown and nothing is changed.
				if (srcItems.Count == 1)
				{
					int i = 0;
					while (i < destItems.Count && destItems[i].GetType() == srcItems[0].GetType())
						i++;

					if (i < destItems.Count)
					{
						Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotPasteValue);
						return false;
					}

					i = 0;
					while (i < destItems.Count)
					{
						if (!destItems[i].IsStateEqual(srcItems[0]))
						{
							items.Add(destItems[i]);
							sources.Add(srcItems[0]);
						}
						i++;
					}
				}
				else
				{
					// With several sources, the selection must match them position by position,
					// including children.
					if (!CompareLists(destItems, srcItems))
					{
						Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotPasteValue);
						return false;
					}

					BuildChangedItems(items, sources, destItems, srcItems);
				}

				if (items.Count <= 0)
					return false;

				// The before event is raised without a list, while the after event gets the items
				// that actually changed.
				OnBeforeThemeAction(ThemeActionType.ItemsChanged, null);

				if (items.Count == 1)
					_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeActionFmt, items[0].FullName));
				else
					_undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, items.Count)));

				for (int i = 0; i < items.Count; i++)
				{
					items[i].AssignStateFrom(sources[i]);
				}

				ProcessLinkedItems();

				_modified = true;
				OnAfterThemeAction(ThemeActionType.ItemsChanged, items);
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				ms.Dispose();
			}
		}
		#endregion

		#region GetItemThemeSection
		/// <summary>
		/// Maps an item to the designer section that describes it. The common base-theme properties
		/// bag maps to the shared section, and any other section item maps to the product section
		/// with the same name. Returns null when there is no section item or no product matches.
		/// </summary>
		public ThemeSectionBase GetItemThemeSection(ThemeItem themeItem)
		{
			ThemeItem sectionItem = themeItem.GetThemeSection();
			if (sectionItem == null)
				return null;

			if (sectionItem is BaseThemePropertiesPropBag) // proceed with common properties
				return DesignerData.BaseThemeProperties;

			foreach (ProductSection section in DesignerData.Products)
			{
				if (section.Name == sectionItem.Name)
					return section;
			}

			return null;
		}
		#endregion

		#region Public properties
		public C1Theme Theme
		{
			get
			{
				return _theme;
			}
		}

		/// <summary>
		/// Reads the base theme directly, so it needs a theme to be open.
		/// </summary>
		internal string BaseThemeName
		{
			get
			{
				return _baseTheme.Name;
			}
		}

		public string FileName
		{
			get
			{
				return _fileName;
			}
		}

		public bool Modified
		{
			get
			{
				return _modified;
			}
		}

		public UndoStack UndoStack
		{
			get
			{
				return _undoStack;
			}
		}

		/// <summary>
		/// Returns the live list, not a copy; it can contain null slots after items were removed.
		/// </summary>
		public List<ThemeItem> CutOutItems
		{
			get
			{
				return _cutOutItems;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// The events use explicit accessors over the delegate fields that the On-methods invoke.
		/// </summary>
		public event ThemeActionEventHandler BeforeThemeAction
		{
			add
			{
				_beforeThemeAction += value;
			}

			remove
			{
				_beforeThemeAction -= value;
			}
		}

		public event ThemeActionEventHandler AfterThemeAction
		{
			add
			{
				_afterThemeAction += value;
			}

			remove
			{
				_afterThemeAction -= value;
			}
		}

		public event UndoActionAddEventHandler UndoActionAdd
		{
			add
			{
				_undoActionAdd += value;
			}

			remove
			{
				_undoActionAdd -= value;
			}
		}

		public event EventHandler CutOutItemsChanged
		{
			add
			{
				_cutOutItemsChanged += value;
			}

			remove
			{
				_cutOutItemsChanged -= value;
			}
		}
		#endregion
	}
}
