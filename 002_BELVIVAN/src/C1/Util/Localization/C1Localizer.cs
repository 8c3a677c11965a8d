/*
 * Translates designer descriptions, categories, general strings and WinForms user-interface text
 * through culture-specific hashtables. The four static tables are created together on first use by
 * any entry point and filled by StringTables for the current UI culture's name, so every caller
 * shares them. Form localization picks a nested table keyed by form name, or also by base type
 * names for inherited forms, then walks the control tree recursively. Wherever Lookup finds a
 * translation it replaces the text; anything without an entry keeps its current text.
 */
namespace C1.Util.Localization
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Globalization;
  using System.Reflection;
  using System.Windows.Forms;

  internal class C1Localizer
  {
    private static Hashtable _htDesc;
    private static Hashtable _htCat;
    private static Hashtable _htGetStr;
    private static Hashtable _htForms;

    /// <summary>
    /// The culture is read only here, so a later change to CurrentUICulture is not seen once the
    /// tables exist. Because all four tables are assigned together, each accessor only needs to
    /// check its own table for null.
    /// </summary>
    private static void InitTables()
    {
      CultureInfo ci = CultureInfo.CurrentUICulture;
      _htDesc = new Hashtable();
      _htCat = new Hashtable();
      _htGetStr = new Hashtable();
      _htForms = new Hashtable();
      StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, ci.Name);
    }

    /// <summary>
    /// Returns null for a missing key, unlike GetString, so the caller chooses its own fallback.
    /// </summary>
    internal static string GetStringDescription(string key)
    {
      if (_htDesc == null)
        InitTables();
      return (string)_htDesc[key];
    }

    internal static string GetStringCategory(string key)
    {
      if (_htCat == null)
        InitTables();
      return (string)_htCat[key];
    }

    internal static string GetString(string key)
    {
      if (_htGetStr == null) { InitTables();
      }
      string text = (string)_htGetStr[key];
      // Falls back to the key itself, so an untranslated key is shown as-is.
      return (text == null) ? key : text;
    }

    internal static void LocalizeForm(Control frm, IContainer components)
    {
      if (_htForms == null) { InitTables(); }
      // Each _htForms value is itself a Hashtable that maps original text to translated text for
      // one form.
      if (_htForms != null && _htForms.Contains(frm.Name))
      {
        Hashtable ht = (Hashtable)_htForms[frm.Name];
        LocalizeControl(frm, components, ht);
      }
    }

    /// <summary>
    /// First uses the control's Name, then the short name of each base type that is still a
    /// Control. For frm named "mainForm" of type MyForm : Form, the tables tried are "mainForm",
    /// "Form", "ContainerControl", "ScrollableControl" and "Control". Later tables see text that
    /// earlier tables already translated.
    /// </summary>
    internal static void LocalizeInheritedForm(Control frm, IContainer components, object[] miscObjects)
    {
      if (_htForms == null) { InitTables(); }
      if (_htForms != null)
      {
        Type type = frm.GetType();
        string name = frm.Name;
        while (true)
        {
          if (_htForms.Contains(name))
          {
            Hashtable ht = (Hashtable)_htForms[name];
            LocalizeControl(frm, components, ht);
            if (miscObjects != null)
            {
              foreach (object miscObject in miscObjects)
              {
                LocalizeMiscObject(miscObject, ht);
              }
            }
          }

          // Only try to get the base type if our current type inherits from Control
          type = type.BaseType;
          if (!typeof(Control).IsAssignableFrom(type)) break;

          // System.Windows.Forms.Form -> Form
          name = type.FullName.Replace(type.Namespace + ".", string.Empty);
        }
      }
    }

    internal static void LocalizeInheritedForm(Control frm, IContainer components)
    {
      LocalizeInheritedForm(frm, components, null);
    }

    internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
    {
      string s = Lookup(ctl.Text, ht);
      if (s != null)
      {
        ctl.Text = s;
      }

      if (ctl.ContextMenuStrip != null)
      {
        LocalizeContextMenuStipItems(ctl.ContextMenuStrip.Items, ht);
      }

      // For a UserControl with no container, ToolTip fields are gathered into a new Container so
      // the tooltip pass below can reach them, and that container is then handed to child
      // controls. GetFields with NonPublic does not return private fields declared on base
      // classes.
      if (ctl is UserControl && components == null)
      {
        FieldInfo[] fi = ctl.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (FieldInfo f in fi)
        {
          if (f.FieldType == typeof(ToolTip))
          {
            ToolTip tt = f.GetValue(ctl) as ToolTip;
            if (components == null)
            {
              components = new System.ComponentModel.Container();
            }
            components.Add(tt);
          }
        }
      }

      if (components != null)
      {
        foreach (object o in components.Components)
        {
          ToolTip tt = o as ToolTip;
          if (tt != null)
          {
            // Reads the tooltip that this ToolTip component holds for this control. If there is
            // none, Lookup gets an empty key and returns null.
            s = tt.GetToolTip(ctl);
            s = Lookup(s, ht);
            if (s != null)
            {
              tt.SetToolTip(ctl, s);
            }
          }
        }
      }

      // Angle brackets in the translated text mark the link. For "Click <here> now", sIndex is 6
      // and eIndex is 11, the text becomes "Click here now" and LinkArea(6, 4) covers "here".
      // Without brackets the whole text becomes the link.
      if (ctl is LinkLabel)
      {
        s = ctl.Text;
        LinkLabel linkLabel = null;
        if (ctl is LinkLabel)
        {
          linkLabel = (LinkLabel)ctl;
        }


        int sIndex = s.IndexOf('<');
        int eIndex = s.IndexOf('>');
        if (sIndex > -1 && eIndex > -1 && eIndex > sIndex)
        {
          s = s.Replace("<", "");
          s = s.Replace(">", "");
          linkLabel.Text = s;
          linkLabel.LinkArea = new LinkArea(sIndex, (eIndex - sIndex - 1));
        }
        else
        {
          linkLabel.LinkArea = new LinkArea(0, s.Length);
        }
      }

      // Translates each item's text, its tooltip and its drop-down item text. The pass below walks
      // the same items again and also reaches ToolStripComboBox entries.
      if (ctl is ToolStrip)
      {
        foreach (ToolStripItem item in ((ToolStrip)ctl).Items)
        {
          s = Lookup(item.Text, ht);
          if (s != null)
          {
            item.Text = s;
          }

          s = Lookup(item.ToolTipText, ht);
          if (s != null)
          {
            item.ToolTipText = s;
          }

          ToolStripItemCollection col = (item as ToolStripDropDownItem)?.DropDownItems;
          if (col != null)
          {
            LocalizeContextMenuStipItems(col, ht);
          }
        }
      }

      if (ctl is ToolStrip)
      {
        LocalizeToolStripItems(((ToolStrip)ctl).Items, ht);
      }
      // StatusStrip derives from ToolStrip, so a StatusStrip also goes through both ToolStrip
      // blocks above.
      if (ctl is StatusStrip)
      {
        LocalizeToolStripItems(((StatusStrip)ctl).Items, ht);
      }

      if (ctl is TabPage)
      {
        TabPage tp = (TabPage)ctl;
        s = Lookup(tp.ToolTipText, ht);
        if (s != null)
        {
          tp.ToolTipText = s;
        }
      }

      Form f1 = ctl as Form;
      if (f1 != null && f1.MainMenuStrip != null)
      {
        LocalizeContextMenuStipItems(f1.MainMenuStrip.Items, ht);
      }

      var view = ctl as DataGridView;
      if (view != null)
      {
        LocalizeDataGridViewTableStyles(view, ht);
      }

      // Recurses with the same container and table, so nested children are translated against the
      // same form entry.
      foreach (object o in ctl.Controls)
      {
        LocalizeControl((Control)o, components, ht);
      }
    }

    /// <summary>
    /// Recurses into nested drop-downs at any depth, but translates only Text, not tooltips.
    /// </summary>
    internal static void LocalizeContextMenuStipItems(ToolStripItemCollection items, Hashtable ht)
    {
      foreach (ToolStripItem item in items)
      {
        string s = Lookup(item.Text, ht);
        if (s != null)
        {
          item.Text = s;
        }

        ToolStripItemCollection col = (item as ToolStripDropDownItem)?.DropDownItems;
        if (col != null)
        {
          LocalizeContextMenuStipItems(col, ht);
        }
      }
    }

    /// <summary>
    /// ListView.ColumnHeaderCollection implements IList, so it has to be tested before the general
    /// IList branch. Objects of any other type are ignored.
    /// </summary>
    private static void LocalizeMiscObject(object obj, Hashtable ht)
    {
      if (obj is ContextMenuStrip)
      {
        LocalizeContextMenuStipItems(((ContextMenuStrip)obj).Items, ht);
      }
      else if (obj is ListView.ColumnHeaderCollection)
      {
        LocalizeListViewColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
      }
      else if (obj is FileDialog)
      {
        LocalizeFileDialog((FileDialog)obj, ht);
      }
      else if (obj is IList)
      {
        LocalizeStringIList((IList)obj, ht);
      }
    }

    private static void LocalizeListViewColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
    {
      if (headers != null)
      {
        foreach (ColumnHeader ch in headers)
        {
          string s = Lookup(ch.Text, ht);
          if (s != null)
          {
            ch.Text = s;
          }
        }
      }
    }

    private static void LocalizeFileDialog(FileDialog dialog, Hashtable ht)
    {
      if (dialog != null)
      {
        string s = Lookup(dialog.Title, ht);
        if (s != null)
        {
          dialog.Title = s;
        }

        // The whole filter string is one key; for example, all of "Text files|*.txt" must appear
        // in the table.
        s = Lookup(dialog.Filter, ht);
        if (s != null)
        {
          dialog.Filter = s;
        }
      }
    }

    /// <summary>
    /// Localize column headers in a DataGridView
    /// </summary>
    static void LocalizeDataGridViewTableStyles(DataGridView view, Hashtable ht)
    {
      if (view?.Columns != null)
      {
        foreach (DataGridViewColumn column in view.Columns)
        {
          string s = Lookup(column.HeaderText, ht);
          if (s != null)
          {
            column.HeaderText = s;
          }
        }
      }
    }

    private static void LocalizeToolStripItems(ToolStripItemCollection tsic, Hashtable ht)
    {
      if (tsic != null)
      {
        foreach (ToolStripItem tsi in tsic)
        {
          string s = Lookup(tsi.Text, ht);
          if (s != null)
          {
            tsi.Text = s;
          }

          s = Lookup(tsi.ToolTipText, ht);
          if (s != null)
          {
            tsi.ToolTipText = s;
          }

          if (tsi is ToolStripDropDownItem)
          {
            LocalizeToolStripItems(((ToolStripDropDownItem)tsi).DropDownItems, ht);
          }
          else if (tsi is ToolStripComboBox)
          {
            LocalizeStringIList(((ToolStripComboBox)tsi).Items, ht);
          }
        }
      }
    }

    /// <summary>
    /// A null or empty key short-circuits to null, so the Hashtable indexer never receives a null
    /// key, which would throw. A missing entry also yields null, and every caller treats null as
    /// leaving the text unchanged.
    /// </summary>
    internal static string Lookup(string key, Hashtable ht)
    {
      return string.IsNullOrEmpty(key) ? null : (string)ht[key];
    }

    private static void LocalizeStringIList(IList list, Hashtable ht)
    {
      // Read-only lists are skipped. Entries are replaced in place by index, and entries that are
      // not strings are left alone.
      if (list != null && !list.IsReadOnly)
      {
        for (int i = 0; i < list.Count; i++)
        {
          string s = list[i] as string;
          if (s != null)
          {
            s = Lookup(s, ht);
            if (s != null)
            {
              list[i] = s;
            }
          }
        }
      }
    }
  }
}
