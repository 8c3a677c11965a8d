/*
 * A client-side collection editor that passes the collection type straight to the base
 * CollectionEditor and reports a fixed name.
 */
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.TreeView.Design.Client.Editors
{
  internal class C1CheckListItemCollectionEditor : CollectionEditor
  {
    public C1CheckListItemCollectionEditor(Type collectionType)
      : base(collectionType)
    {
    }

    /// <summary>
    /// The name is a constant that is the same for every instance, whatever collection type was
    /// passed in.
    /// </summary>
    protected override string Name => "EditorToolOptionsCollectionEditor";

  }

}
