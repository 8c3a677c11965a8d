/*
 * Defines the serializable migration steps that carry a theme from an older item layout (oldTheme)
 * into a newer one (newTheme). ReadProp fills each action's path and value properties during
 * deserialization, and Do then applies the action. Do finds items by backslash-separated path
 * through GetProperties. SetReference changes references by clearing an item and pointing it at
 * another item. TaUpdateRefs and its subclass TaCopyValue do not rewrite references themselves.
 * Instead they queue old-to-new path pairs on the owning ThemeActionList, which rewires references
 * after every action in the list has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Res = C1.Win.C1Themes;
using System.Diagnostics;
using System.Windows.Forms;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes.Utils
{
  #region ThemeActionBase
  /// <summary>
  /// Subclasses handle the property names they know and pass any other name to base.ReadProp, which
  /// throws SerializerException. Write always throws, so actions can be read but not saved.
  /// </summary>
  internal abstract class ThemeAction : ISerializable
  {
    protected ThemeAction()
    {
    }

    public abstract void Reset();

    public virtual void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      throw new SerializerException(string.Format("Unknown property [{0}].", propName), serializer.Reader);
    }

    public virtual void Write(Serializer serializer)
    {
      throw new EShouldNeverBeHere();
    }

    public virtual void AfterDeserialization(Serializer serializer)
    {
    }

    /// <summary>
    /// The owner argument is the list running the action; only the TaUpdateRefs branch of the
    /// hierarchy uses it, to queue path pairs for the list's final reference pass.
    /// </summary>
    public abstract void Do(C1Theme oldTheme, C1Theme newTheme, ThemeActionList owner);

    // if at least one of specified properties not exists then returns false
    protected bool GetProperties(C1Theme oldTheme, string oldPath, C1Theme newTheme, string newPath, out ThemeItem oldProp, out ThemeItem newProp)
    {
      oldProp = null;
      newProp = null;

      // A null theme or null path skips that side and leaves its out value null, so a caller can
      // pass null for the old side and get only newProp back; a side whose path does not resolve
      // makes the method return false.
      if (oldTheme != null && oldPath != null)
      {
        oldProp = oldTheme.Children.GetItemByPath(oldPath);

        if (oldProp == null)
        {
          return false;
        }
      }

      if (newTheme != null && newPath != null)
      {
        newProp = newTheme.Children.GetItemByPath(newPath);

        if (newProp == null)
        {
          return false;
        }
      }

      if (oldProp != null && newProp != null && oldProp.GetType() != newProp.GetType())
      {
        // types of old and new ThemeItems can be different only if one of ThemeItems is reference and it's reference type
        // equal to other ThemeItem's type
        if (!newProp.CanReference(oldProp))
        {
          return false;
        }
      }

      return true;
    }
    /// <summary>
    /// Looks up propPath in theme and does nothing if no item is found there.
    /// </summary>
    protected void SetReference(C1Theme theme, string propPath, ThemeItem newRef)
    {
      // note:
      // no "empty" checking here! this is correct

      ThemeItem prop = theme.Children.GetItemByPath(propPath);
      if (prop == null)
        return;

      SetReference(prop, newRef);
    }
    /// <summary>
    /// Looks up the reference target by path in theme and does nothing if that path is missing.
    /// </summary>
    protected void SetReference(C1Theme theme, ThemeItem prop, string newReferencePath)
    {
      // note:
      // no "empty" checking here! this is correct

      ThemeItem newRef = theme.Children.GetItemByPath(newReferencePath);
      if (newRef == null)
        return;

      SetReference(prop, newRef);
    }
    protected void SetReference(ThemeItem prop, ThemeItem newRef)
    {
      // note:
      // no "empty" checking here! this is correct

      if (!prop.CanReference(newRef))
        return;

      // The item is emptied before Ref is assigned, so afterwards it holds only the reference and
      // none of its previous value.
      prop.MakeEmpty();
      prop.Ref = newRef;
    }
    /// <summary>
    /// Because of Conditional("DEBUG"), calls to this method are removed in non-DEBUG builds.
    /// </summary>
    [Conditional("DEBUG")]
      protected void ShowWarning(string messageFormat, params string[] args)
      {
          if (!AllowWarnings)
              return;
      }
    /// <summary>
    /// TaCopyValue turns this off around its SetReference call and back on afterwards.
    /// </summary>
    protected bool AllowWarnings { get; set; } = true;
  }
  #endregion ThemeActionBase

  #region TaUpdateRefs
  internal class TaUpdateRefs : ThemeAction
  {
    /// <summary>
    /// Holds the running list only for the duration of Do, so the private MarkForUpdate helpers can
    /// reach it; ClearOwner resets it to null at the end.
    /// </summary>
    ThemeActionList _owner;
    private const string c_propOldPath = "Old";
    private const string c_propNewPath = "New";

    public override void Reset()
    {
      OldPath = null;
      NewPath = null;
    }

    public override void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      switch (propName)
      {
        case c_propOldPath:
          OldPath = serializer.ReadString();
          break;
        case c_propNewPath:
          NewPath = serializer.ReadString();
          break;
        default:
          base.ReadProp(serializer, propName, type, objectName);
          break;
      }
    }

    protected string OldPath { get; private set; }
    protected string NewPath { get; private set; }

    public override void Do(C1Theme oldTheme, C1Theme newTheme, ThemeActionList owner)
    {
      SetOwner(owner);

      // A trailing backslash marks a folder path; for example "Colors\\" is a folder and
      // "Colors\\Back" is a single item.
      bool oldPathIsFolder = OldPath[OldPath.Length - 1] == '\\';
      bool newPathIsFolder = NewPath[NewPath.Length - 1] == '\\';

      // If both paths are folders, they are resolved and walked recursively. If both are single
      // items, the pair is queued as given, without checking that either item exists. If one is a
      // folder and the other is not, nothing is queued.
      if (oldPathIsFolder && newPathIsFolder)
      {
        ThemeItem oldProp;
        ThemeItem newProp;
        if (GetProperties(oldTheme, OldPath, newTheme, NewPath, out oldProp, out newProp))
        {
          MarkForUpdate(oldProp, newProp);
        }
      }
      else if (!oldPathIsFolder && !newPathIsFolder)
      {
        MarkForUpdate(OldPath, NewPath);
      }

      ClearOwner();
    }

    protected void SetOwner(ThemeActionList owner)
    {
      _owner = owner;
    }

    protected void ClearOwner()
    {
      _owner = null;
    }

    private void MarkForUpdate(string oldPath, string NewPath)
    {
      _owner.MarkForUpdate(oldPath, NewPath);
    }

    /// <summary>
    /// Queues this pair by full name. Then, for each child of oldItem, it finds the same-named
    /// child under newItem and recurses. Children with no match are skipped. Example: old folder A
    /// with children X and Y, and new folder B with only X, queues A→B and A's X→B's X, but nothing
    /// for Y.
    /// </summary>
    private void MarkForUpdate(ThemeItem oldItem, ThemeItem newItem)
    {
      if (oldItem == null || newItem == null)
      {
        return;
      }
      _owner.MarkForUpdate(oldItem.FullName, newItem.FullName);

      if (!oldItem.HasChildren)
      {
        return;
      }

      foreach (ThemeItem ch in oldItem.Children)
      {
        ThemeItem item = newItem.Children.GetItemByPath(ch.Name);
        if (item != null)
        {
          MarkForUpdate(ch, item);
        }
      }
    }
  }
  #endregion TaUpdateRefs

  #region TaCopyValue
  /// <summary>
  /// Copies the value of the item at OldPath in the old theme onto the item at NewPath in the new
  /// theme. It then turns the old location in the new theme into a reference to the copied item. If
  /// UpdateRefs is set, it also queues reference rewrites as TaUpdateRefs does.
  /// </summary>
  internal class TaCopyValue : TaUpdateRefs
  {
    private const string c_updateRefs = "UpdateRefs";

    public override void Reset()
    {
      base.Reset();
      UpdateRefs = false;
    }

    public override void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      if (propName == c_updateRefs)
      {
        UpdateRefs = serializer.ReadBool();
        return;
      }
      base.ReadProp(serializer, propName, type, objectName);
    }

    protected bool UpdateRefs { get; private set; }

    public override void Do(C1Theme oldTheme, C1Theme newTheme, ThemeActionList owner)
    {
      ThemeItem oldProp;
      ThemeItem newProp;
      // Both paths must resolve, and their item types must match or be reference-compatible;
      // otherwise the action does nothing.
      if (!GetProperties(oldTheme, OldPath, newTheme, NewPath, out oldProp, out newProp))
      {
        return;
      }
      // copy the value only... references are updated after paths are translated!
      newProp.AssignValueFrom(oldProp);
      newProp.RedirectReferences(newTheme);

      // set as reference as it is in ole theme
      AllowWarnings = false;
      // If OldPath still exists in the new theme, that item is emptied and made to reference
      // newProp, so anything still pointing at the old location reaches the copied value. If
      // OldPath is absent or cannot reference newProp, nothing changes.
      SetReference(newTheme, OldPath, newProp);
      AllowWarnings = true;

      // Only when UpdateRefs is true does base.Do queue the OldPath→NewPath pair (or the whole
      // folder tree) for the list's final reference pass.
      if (UpdateRefs)
      {
        base.Do(oldTheme, newTheme, owner);
      }
    }
  }
  #endregion TaCopyValue

  #region TaRemove
  /// <summary>
  /// Deletes the item at Path from the new theme after emptying the items linked to it; the old
  /// theme is never consulted.
  /// </summary>
  internal class TaRemove : ThemeAction
  {
    private const string c_propPath = "Path";
    public override void Reset()
    {
      RootPath = null;
    }

    public override void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      if (propName == c_propPath)
      {
        Path = serializer.ReadString();
        // The path is split at its last backslash: "A\\B\\C" gives RootPath "A\\B" and Name "C". A
        // path with no backslash leaves RootPath and Name unassigned.
        int index = Path.LastIndexOf('\\');
        if (index >= 0)
        {
          RootPath = Path.Substring(0, index);
          Name = Path.Substring(index + 1);
        }
      }
      else
      {
        base.ReadProp(serializer, propName, type, objectName);
      }
    }
    protected string Path { get; private set; }
    protected string RootPath { get; private set; }
    protected string Name { get; private set; }

    public override void Do(C1Theme oldTheme, C1Theme newTheme, ThemeActionList owner)
    {
      ThemeItem oldProp;
      ThemeItem newProp;

      // Only the new side is resolved; if Path is missing in the new theme, the action returns
      // without change.
      if (!GetProperties(null, null, newTheme, Path, out oldProp, out newProp))
        return;


      // remove items referring this item
      List<ThemeItem> refItems = new List<ThemeItem>();
      newProp.GetLinkedItems(refItems, true, true);

      // Each linked item is emptied rather than deleted, before the removal below.
      foreach(ThemeItem refItem in refItems)
      {
        refItem.MakeEmpty();
      }

      // The item is removed by Name from its parent's children; nothing happens when the parent is
      // missing or has no children.
      ThemeItem rootItem = newTheme.Children.GetItemByPath(RootPath);
      if (rootItem != null && rootItem.HasChildren)
      {
        rootItem.Children.Remove(Name);
      }
    }
  }
  #endregion TaRemove

  #region TaChangeReference
  /// <summary>
  /// Moves the reference of the item at Path from OldPath to NewPath in the new theme. It does this
  /// only when that item still points at the reference the migration expects.
  /// </summary>
  internal class TaChangeReference : ThemeAction
  {
    private const string c_propPath = "Path";
    private const string c_propOldRef = "Old";
    private const string c_propNewRef = "New";

    public override void Reset()
    {
      Path = null;
      OldPath = null;
      NewPath = null;
    }

    public override void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      switch (propName)
      {
        case c_propPath:
          Path = serializer.ReadString();
          break;
        case c_propOldRef:
          OldPath = serializer.ReadString();
          break;
        case c_propNewRef:
          NewPath = serializer.ReadString();
          break;
        default:
          base.ReadProp(serializer, propName, type, objectName);
          break;
      }
    }

    protected string Path { get; private set; }
    protected string OldPath { get; private set; }
    protected string NewPath { get; private set; }

    public override void Do(C1Theme oldTheme, C1Theme newTheme, ThemeActionList owner)
    {
      ThemeItem oldProp;
      ThemeItem newProp;
      // The same Path is resolved in both themes; when oldTheme is null, only newProp is looked up
      // and oldProp stays null.
      if (!GetProperties(oldTheme, Path, newTheme, Path, out oldProp, out newProp))
        return;

      ThemeItem newOldRef = newTheme.Children.GetItemByPath(OldPath);

      //---
      // Setting a new reference is risky:
      // Current property must be set but reference which must be replaced also...
      // There can be complicated reference chain and the reference may be enough "farther" (deeper) in the chain!
      // --
      // Solution: Set new reference if old reference in new theme equals to reference in old theme


      // note: new simple test
      // if is current prop reference to the first reference from chain then we should replace the reference
      if (newProp.Ref == newOldRef)
      {
        // if new reference must be set then set it... we don't check anything, because it is in-chain test ONLY
        if (newOldRef != null || string.IsNullOrEmpty(OldPath))
        {
          // The first branch is reached when newProp.Ref equals the result of the OldPath lookup.
          // If that lookup found an item, or OldPath is empty, the new reference is set directly.
          SetReference(newTheme, newProp, NewPath);
        }
        else if (oldProp != null)
        {
          // Here OldPath exists only in the old theme, and newProp has no reference (it equalled
          // the null lookup). The change is applied only if the old item really referenced OldPath
          // in the old theme.
          ThemeItem oldOldRef = oldTheme.Children.GetItemByPath(OldPath);
          if (oldProp.Ref == oldOldRef && oldOldRef != null)
          {
            SetReference(newTheme, newProp, NewPath);
          }
        }
      }
    }
  }
  #endregion TaChangeReference

  #region TaSetIfEmptyOrDefault
  /// <summary>
  /// Gives the new item a new value or reference, but only when the old item is empty or still
  /// holds its default value or default reference.
  /// </summary>
  internal class TaSetIfEmptyOrDefault : ThemeAction
  {
    private const string c_propOldPath = "Old";
    private const string c_propNewPath = "New";
    private const string c_propDefaultValue = "DefaultValue";
    private const string c_propNewValue = "NewValue";
    private const string c_propDefaultReference = "DefaultReference";
    private const string c_propNewReference = "NewReference";

    public override void Reset()
    {
      OldPath = null;
      NewPath = null;
      DefaultValue = null;
      NewValue = null;
      DefaultReference = null;
      NewReference = null;
    }

    public override void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      switch (propName)
      {
        case c_propOldPath:
          OldPath = serializer.ReadString();
          break;
        case c_propNewPath:
          NewPath = serializer.ReadString();
          break;
        case c_propDefaultValue:
          DefaultValue = serializer.ReadString();
          break;
        case c_propNewValue:
          NewValue = serializer.ReadString();
          break;
        case c_propDefaultReference:
          DefaultReference = serializer.ReadString();
          break;
        case c_propNewReference:
          NewReference = serializer.ReadString();
          break;
        default:
          base.ReadProp(serializer, propName, type, objectName);
          break;
      }
    }

    protected string OldPath { get; private set; }
    protected string NewPath { get; private set; }
    protected string DefaultValue { get; private set; }
    protected string NewValue { get; private set; }
    protected string DefaultReference { get; private set; }
    protected string NewReference { get; private set; }


    /// <summary>
    /// Only ThicknessProp values are parsed. "5" gives Padding(5) on all sides, and "1,2,3,4" gives
    /// left 1, top 2, right 3, bottom 4. Other element counts, other types and null input give
    /// null. int.Parse throws on non-numeric parts.
    /// </summary>
    private object GetValue(string value, Type type)
    {
      if (value == null)
      {
        return null;
      }

      if (type == typeof(ThicknessProp))
      {
        string[] items = value.Split(',');

        if (items.Length == 1)
        {
          int val = int.Parse(items[0]);
          return new Padding(val);
        }

        else if (items.Length == 4)
        {
          int left = int.Parse(items[0]);
          int top = int.Parse(items[1]);
          int right = int.Parse(items[2]);
          int bottom = int.Parse(items[3]);

          return new Padding(left, top, right, bottom);
        }

        // other cases...
        return null;
      }

      // other types...
      return null;
    }

    public override void Do(C1Theme oldTheme, C1Theme newTheme, ThemeActionList owner)
    {
      ThemeItem oldProp;
      ThemeItem newProp;

      if (GetProperties(oldTheme, OldPath, newTheme, NewPath, out oldProp, out newProp))
      {
        // the value is not empty -> we must test default value and reference...
        if (!oldProp.IsEmpty)
        {
          object defaultValue = GetValue(DefaultValue, oldProp.GetType());
          if (defaultValue == null || (oldProp is ThemePropBase && !object.Equals(defaultValue, ((ThemePropBase)oldProp).Value)))
          {
            if (DefaultReference == null)
            {
              return;
            }

            ThemeItem newDefaultRef = oldTheme.Children.GetItemByPath(DefaultReference);

            if (oldProp.Ref != newDefaultRef)
            {
              return;
            }
          }
        }

        // if here - empty or default...
        if (NewValue != null)
        {
          ThemePropBase propBase = newProp as ThemePropBase;

          if (propBase != null)
          {
            propBase.MakeEmpty();
            object newValue = GetValue(NewValue, newProp.GetType());
            propBase.Value = newValue;
            return;
          }
        }
        if (NewReference != null)
        {
          SetReference(newTheme, newProp, NewReference);
        }
      }
    }
  } 
  #endregion TaSetIfEmptyOrDefault
}
