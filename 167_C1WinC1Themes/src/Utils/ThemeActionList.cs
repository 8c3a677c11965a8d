/*
 * Holds the ordered list of migration actions read from an embedded resource and runs them against
 * an old and a new theme. Do runs the actions in list order; actions may call MarkForUpdate to
 * queue old-to-new path pairs. A second pass then re-points the items linked to each queued old
 * item at the matching new item, and the queue is cleared. The nested serializer maps the five
 * action names used in the resource to their classes.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Res = C1.Win.C1Themes;
using System.Reflection;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes.Utils
{
  internal class ThemeActionList : List<ThemeAction>, ISerializable
  {
    /// <summary>
    /// Maps old path to new path. It is filled during the first pass of Do and emptied at its end.
    /// Dictionary.Add throws if the same old path is queued twice in one run.
    /// </summary>
    private Dictionary<string, string> _referenceDic = new Dictionary<string, string>();

    #region ISerializable implementation

    public void Reset()
    {
      Clear();
    }

    /// <summary>
    /// Every property read is treated as one nested action object; anything that does not
    /// deserialize to a ThemeAction is dropped.
    /// </summary>
    public void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      ThemeAction action = serializer.ReadObject() as ThemeAction;
      if (action != null)
        Add(action);
    }

    public void Write(Serializer serializer)
    {
      throw new EShouldNeverBeHere();
    }

    public void AfterDeserialization(Serializer serializer)
    {
    }
    #endregion ISerializable implementation

    public void Do(C1Theme oldTheme, C1Theme newTheme)
    {
      foreach (ThemeAction action in this)
      {
        action.Do(oldTheme, newTheme, this);
      }

      // Runs only after all actions, so every rewrite sees the final new theme and can translate
      // linked paths through the complete queue.
      foreach (KeyValuePair<string, string> kvp in _referenceDic)
      {
        UpdateReferences(oldTheme, newTheme, kvp.Key, kvp.Value);
      }

      _referenceDic.Clear();
    }

    public void MarkForUpdate(string oldProp, string newProp)
    {
      _referenceDic.Add(oldProp, newProp);
    }

    /// <summary>
    /// Returns null when the resource is not embedded in the assembly that defines C1Theme; the
    /// stream is disposed even if reading throws.
    /// </summary>
    public static ThemeActionList Read(string resourceName)
    {
      Stream stream = typeof(C1Theme).Assembly.GetManifestResourceStream(resourceName);
      if (stream == null)
        return null;

      try
      {
        ThemeActionListSerializer serializer = new ThemeActionListSerializer();
        ThemeActionList actionList = new ThemeActionList();

        serializer.Read(actionList, stream);

        return actionList;
      }
      finally
      {
        stream.Dispose();
      }
    }

    /// <summary>
    /// For each item linked to the old item in the old theme, its path is translated through the
    /// queue when present and kept as-is otherwise. It is then looked up in the new theme, emptied
    /// and made a reference to the new item. Paths not found are skipped.
    /// </summary>
    private void UpdateReferences(C1Theme oldTheme, C1Theme newTheme, string oldPropPath, string newPropPath)
    {
      ThemeItem oldProp = oldTheme.Children.GetItemByPath(oldPropPath);
      ThemeItem newProp = newTheme.Children.GetItemByPath(newPropPath);

      List<ThemeItem> refItems = new List<ThemeItem>();
      oldProp.GetLinkedItems(refItems, true, true);

      foreach(ThemeItem themeItem in refItems)
      {
        string path = themeItem.FullName;
        if (_referenceDic.ContainsKey(path))
        {
          path = _referenceDic[path];
        }
        ThemeItem item = newTheme.Children.GetItemByPath(path);
        if (item != null)
        {
          item.MakeEmpty();
          item.Ref = newProp;
        }
      }
    }

    private class ThemeActionListSerializer : Serializer
    {
      /// <summary>
      /// Action lists carry no object references, so both reference lookups return null.
      /// </summary>
      protected override object GetReferenceValue(string refPath)
      {
        return null;
      }

      protected override string GetReferencePath(object refValue)
      {
        return null;
      }

      private static readonly TypeInfoTable s_TypeInfoTable;
      static ThemeActionListSerializer()
      {
        s_TypeInfoTable = new TypeInfoTable();
        s_TypeInfoTable.Register(typeof(TaCopyValue), "CopyValue", () => new TaCopyValue());
        s_TypeInfoTable.Register(typeof(TaUpdateRefs), "UpdateRefs", () => new TaUpdateRefs());
        s_TypeInfoTable.Register(typeof(TaRemove), "Remove", () => new TaRemove());
        s_TypeInfoTable.Register(typeof(TaChangeReference), "ChangeReference", () => new TaChangeReference());
        s_TypeInfoTable.Register(typeof(TaSetIfEmptyOrDefault), "SetIfEmptyOrDefault", () => new TaSetIfEmptyOrDefault());
      }
      public override TypeInfoTable TypeInfoTable
      {
        get { return s_TypeInfoTable; }
      }
    }

    #region Output/warnings
    [Conditional("DEBUG")]
      private void ShowWarning(string messageFormat, params string[] args)
      {
      }
    #endregion Output/warnings
  }
}
#pragma warning restore 1591
