using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Design.Server.Designers.BindingNavigatorDesigners;
using C1.Win.Design.Server.Designers.Templates;
using C1.Win.Sizer.Design.Server.Util;
using C1.Win.Sizer.Design.Server;
using C1.Win.Sizer.Localization;


#if NET472 || NET6_0

using C1.Win.Design.Server.Designers;
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.Design.Server.Interfaces;
using C1.Win.Design.Server.Services;
using C1.Win.Design.Server.Util;
#endif
#if NET6_0
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Protocol.Values;
#endif

using DesignStrings = C1.Win.Sizer.Localization.DesignStrings;

namespace C1.Win.Sizer.Design.Server.Designers
{
  internal class C1SizerDesigner : C1ParentControlDesigner
  {
    private C1Sizer _sizer;
    private Splitter _splitter;
    private DesignerVerbCollection _verbs;
    private DesignerVerb _dvSplitter;
    private DesignerVerb _dvFixedSize;

    public override void Initialize(IComponent component)
    {
      base.Initialize(component);
      _sizer = (C1Sizer)component;
    }

    public override DesignerActionListCollection ActionLists
      {
        get
        {
          DesignerActionListCollection actionLists = new DesignerActionListCollection();
          actionLists.AddRange(base.ActionLists);
          actionLists.Add(new SizerActionList(this));
          return actionLists;
        }
      }


    public override DesignerVerbCollection Verbs
    {
      get
      {
        if (_verbs == null)
        {
          _dvSplitter = new DesignerVerb(DesignStrings.Splitter, new EventHandler(ToggleSplitter)); ;
          _dvSplitter.Visible = false;
          _dvFixedSize = new DesignerVerb(DesignStrings.FixedSize, new EventHandler(ToggleSplitter)); ;
          _dvFixedSize.Visible = false;

          _verbs = new DesignerVerbCollection(new DesignerVerb[]{
            new DesignerVerb(DesignStrings.EditGrid, new EventHandler(this.EditGrid)),
            new DesignerVerb(DesignStrings.AutoGrid, new EventHandler(this.AutoGrid)),
            new DesignerVerb(DesignStrings.ClearGrid, new EventHandler(this.ClearGrid)),
            _dvSplitter,
            _dvFixedSize});

          _verbs.AddRange(base.Verbs);
        }
        return _verbs;
      }
    }
   

    // disable grid
    protected override bool DrawGrid
    {
      get
      {
        return false;
      }
      set
      {
      }
    }

    // Prefilter unused properties
    protected override void PreFilterProperties(IDictionary properties)
    {
      base.PreFilterProperties(properties);
      foreach (string name in new string[]{
        "DrawGrid",
        "SnapToGrid",
        "GridSize",
        "CurrentGridSize"})
      {
        if (properties.Contains(name))
          properties.Remove(name);
      }
    }

    protected override void OnSetCursor()
    {
      base.OnSetCursor();
      if (Cursor.Current != Cursors.Default)
        return;
      Grid grid = GetGrid();
      if (grid != null)
      {
        Point p = Control.PointToClient(Cursor.Position);
        MouseEventArgs mea = new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0);
        grid.HandleMouseMove(mea);
      }
    }

    protected override void OnMouseDragBegin(int x, int y, Keys modifierKeys)
    {
      base.OnMouseDragBegin(x, y, modifierKeys);
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(true))
      {
        // Synthesise a button-down to start the resize drag
        Point p = Control.PointToClient(new Point(x, y));
        MouseEventArgs mea = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
        grid.HandleMouseDown(mea);
      }
    }

    protected override void OnMouseDragMove(int x, int y)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(true))
      {
        // hack: Sizer thinks it's a resize if we call the base method with a splitter
        if (grid.DraggingSplitter == null)
          base.OnMouseDragMove(x, y);

        // Synthesise a mouse-move to resize
        Point p = Control.PointToClient(new Point(x, y));
        MouseEventArgs mea = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
        grid.HandleMouseMove(mea);
      }
      else
        base.OnMouseDragMove(x, y);
    }

    protected override void OnMouseDragEnd(bool cancel, Keys modifierKeys)
    {
      base.OnMouseDragEnd(cancel, modifierKeys);
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(true))
      {
        // Synthesise a button-up to end the resize/splitter-drag
        MouseEventArgs mea = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        grid.HandleMouseUp(mea);
        RaiseComponentChanged(null, null, null);
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      _splitter = GetSplitter();
      if (_splitter != null && ChangesAllowed(true))
      {
        _dvSplitter.Visible = true;
        _dvFixedSize.Visible = true;

        // sets/unsets verb checked values
        _dvSplitter.Checked = _splitter.Band.IsSplitter;
        _dvFixedSize.Checked = _splitter.Band.IsFixedSize;
      }
      else
      {
        _dvSplitter.Visible = false;
        _dvFixedSize.Visible = false;
      }
      base.OnMouseUp(e);
    }

    protected override bool GetHitTest(Point p)
    {
      return false;
    }

    // Verb/action handlers

    public void EditGrid(object sender, EventArgs e)
    {
      InvokePropertyEditor("Grid");
    }

    public void AutoGrid(object sender, EventArgs e)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        grid.AutoGenerate();
        RaiseComponentChanged(null, null, null);
      }
    }

    public void ClearGrid(object sender, EventArgs e)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        if (grid.Rows.Count > 1 || grid.Columns.Count > 1)
        {
          grid.Clear();
          RaiseComponentChanged(null, null, null);
        }
      }
    }

    public void ToggleSplitter(object sender, EventArgs e)
    {
      if (_splitter == null)
        return;

      if (sender.Equals(_dvSplitter))
      {
        _splitter.Band.IsSplitter = !_splitter.Band.IsSplitter;
        RaiseComponentChanged(null, null, null);
      }
      if (sender.Equals(_dvFixedSize))
      {
        _splitter.Band.IsFixedSize = !_splitter.Band.IsFixedSize;
        RaiseComponentChanged(null, null, null);
      }
    }

    // Action handlers

    public void InsertCol(int index)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        grid.Columns.Insert(index);
        RaiseComponentChanged(null, null, null);
      }
    }

    public void InsertRow(int index)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        grid.Rows.Insert(index);
        RaiseComponentChanged(null, null, null);
      }
    }

    public void RemoveCol(int index)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        grid.Columns.Remove(index);
        RaiseComponentChanged(null, null, null);
      }
    }

    public void RemoveRow(int index)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        grid.Rows.Remove(index);
        RaiseComponentChanged(null, null, null);
      }
    }

    public void SetColSizes(int[] sizes)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        grid.Columns.SetSizes(sizes);
        RaiseComponentChanged(null, null, null);
      }
    }

    public void SetRowSizes(int[] sizes)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        grid.Rows.SetSizes(sizes);
        RaiseComponentChanged(null, null, null);
      }
    }

    public void SetSelectedObjects(bool isRows, int[] indexes)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        object[] so = null;
        if (indexes != null && indexes.Length > 0)
        {
          int i = 0;
          BandCollection bc = isRows ? grid.Rows : grid.Columns;
          so = new object[indexes.Length];
          foreach (int index in indexes)
            so[i++] = bc[index];
        }
        grid.SelectedObjects = so;
        RaiseComponentChanged(null, null, null);
      }
    }

    public void UpdateGrid()
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false))
      {
        grid.SelectedObjects = null;
        grid.UpdateLayout();
        grid.Sizer.SnapToGrid();
        RaiseComponentChanged(null, null, null);
      }
    }

    public void UpdateSelectedBands(string propertyName, object value)
    {
      Grid grid = GetGrid();
      if (grid != null && ChangesAllowed(false) && grid.SelectedObjects != null)
      {
        foreach (Band band in grid.SelectedObjects)
        {
          switch(propertyName)
          {
          case "IsFixedSize":
            band.IsFixedSize = (bool)value;
            break;
          case "IsSplitter":
            band.IsSplitter = (bool)value;
            break;
          case "Size":
            band.Size = (int)value;
            break;
          }
        }

        RaiseComponentChanged(null, null, null);
      }
    }


    // ----------------------------------------------------------------------
    // Local helpers

    private bool ChangesAllowed(bool quiet)
    {
      if (InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
        return false;

      try
      {
        RaiseComponentChanging(null);
        return true;
      }
      catch (Exception e)
      {
        // used during test to allow event-handling code to be run
        // (otherwise an exception occurs whenever changes are not
        // allowed, which stops UI actions in their tracks)
        if (!quiet)
          DisplayError(e);
        return false;
      }
    }

    private Grid GetGrid()
    {
      C1Sizer c1Sizer = Control as C1Sizer;
      if (c1Sizer != null)
        return c1Sizer.Grid;
      return null;
    }

    private Splitter GetSplitter()
    {
      Splitter splitter = null;
      Grid grid = GetGrid();
      if (grid != null)
      {
        // Synthesise a button-down to find the splitter
        Point p = Control.PointToClient(Cursor.Position);
        MouseEventArgs mea = new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0);
        grid.HandleMouseDown(mea);

        // Get splitter and end button-down
        splitter = grid.DraggingSplitter;
        grid.HandleMouseUp(mea);
      }
      return splitter;
    }


    // ----------------------------------------------------------------------

    internal class SizerActionList:DesignerActionList
    {
      private C1SizerDesigner _designer;

      public SizerActionList(IDesigner designer)
      : base(designer.Component)
      {
        this._designer = (C1SizerDesigner)designer;
      }

      public override DesignerActionItemCollection GetSortedActionItems()
      {
        DesignerActionItemCollection items = new DesignerActionItemCollection();
        items.Add(new DesignerActionMethodItem(this, "EditGrid", DesignStrings.EditGrid, CategoryNames.Verbs, null, false));
        items.Add(new DesignerActionMethodItem(this, "AutoGrid", DesignStrings.AutoGrid, CategoryNames.Verbs, null, false));
        items.Add(new DesignerActionMethodItem(this, "ClearGrid", DesignStrings.ClearGrid, CategoryNames.Verbs, null, false));
        return items;
      }

      // public properties

      public C1Sizer Sizer
      {
        get { return Component as C1Sizer; }
      }

      // designer-action methods
      [Obfuscation(Exclude = true)]
      [SmartAssembly.Attributes.DoNotObfuscate]
      public void EditGrid()
      {
        _designer.EditGrid(this, EventArgs.Empty);
      }

      [Obfuscation(Exclude = true)]
      [SmartAssembly.Attributes.DoNotObfuscate]
      public void AutoGrid()
      {
        _designer.AutoGrid(this, EventArgs.Empty);
      }

      [Obfuscation(Exclude = true)]
      [SmartAssembly.Attributes.DoNotObfuscate]
      public void ClearGrid()
      {
        _designer.ClearGrid(this, EventArgs.Empty);
      }
    }
  }
}
