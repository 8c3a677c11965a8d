/*
 * Describes one change to a watched XML tree: the changed object, the kind of change, and the
 * ancestor chain from its parent up to the watched node. NameChange adds the old and new names.
 * CutAncestors derives a copy with the topmost ancestors dropped, going through the virtual Clone
 * so a NameChange keeps its names.
 */
using System.Diagnostics;
using System.Text;
using System.Xml.Linq;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews.Xml
{
  internal class NodeChange : IValidatable
  {
    /// <summary>
    /// Shared marker for a full reset; it has no node and no ancestors, so ToString returns early
    /// before touching either.
    /// </summary>
    public static readonly NodeChange Reset = new NodeChange(null, NodeChangeType.Reset);

    public XObject ChangedNode;
    public XObject[] Ancestors;
    public NodeChangeType Type;

    /// <summary>
    /// True when the watched node itself changed, because its ancestor chain is the only empty one.
    /// </summary>
    public bool IsRootChange { get { return Ancestors.Length == 0; } }

    public NodeChange(XObject changedNode, NodeChangeType type)
    {
      ChangedNode = changedNode;
      Type = type;
    }

    public override string ToString()
    {
      if (Type == NodeChangeType.Reset)
        return "Reset";
      StringBuilder sb = new StringBuilder();
      sb.Append("Type = ").Append(Type);
      sb.Append("; Type = ").Append(ChangedNode.NodeType);
      AppendAdditionalInfo(sb);
      sb.AppendLine().Append("; Node: ").Append(ChangedNode.ToDebugString());
      sb.AppendLine().Append("Ancestors {");
      foreach (XObject ancestor in Ancestors)
      {
        sb.Append('\t').Append(ancestor.ToDebugString());
        sb.AppendLine();
      }
      sb.Append("}");
      return sb.ToString();
    }

    protected virtual void AppendAdditionalInfo(StringBuilder sb)
    {
    }

    /// <summary>
    /// Drops the last count entries, which are the topmost ancestors; with Ancestors [A, B, R] and
    /// count 1 the copy holds [A, B]. A count of zero returns this same instance, not a copy.
    /// </summary>
    public NodeChange CutAncestors(int count)
    {
      if (count == 0) return this;

      if (count == Ancestors.Length)
        return Clone(EmptyArray<XObject>.Instance);

      XObject[] a2 = new XObject[Ancestors.Length - count];
      System.Array.Copy(Ancestors, a2, a2.Length);
      return Clone(a2);
    }

    protected virtual NodeChange Clone(XObject[] ancestors)
    {
      return new NodeChange(ChangedNode, Type) { Ancestors = ancestors };
    }

    /// <summary>
    /// Because of Conditional, calls to Validate are compiled only when DEBUG is defined, so
    /// otherwise the interface method forwards nothing.
    /// </summary>
    [Conditional("DEBUG")]
    public virtual void Validate()
    {}

    [DoNotObfuscate]
    void IValidatable.Validate()
    {
      Validate();
    }
  }

  internal class NameChange : NodeChange
  {
    public XName NewName;
    public XName OldName;

    public NameChange(XObject changedNode) : base(changedNode, NodeChangeType.Name)
    {}

    protected override void AppendAdditionalInfo(StringBuilder sb)
    {
      sb.Append("; New name = ").Append(NewName)
        .Append("; Old name = ").Append(OldName);
    }

    protected override NodeChange Clone(XObject[] ancestors)
    {
      return new NameChange(ChangedNode)
      {
        NewName = NewName,
        OldName = OldName,
        Ancestors = ancestors,
      };
    }

    public override void Validate()
    {}
  }
}
