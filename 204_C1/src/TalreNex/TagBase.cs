using System.ComponentModel;
using System.Reflection;
using C1.TalreNex.Serialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  /// <summary>
  /// Represents tag, i.e. some
  /// string variable with name in format [name] which can be used in text fields.
  /// Tag can contain user defined value (instance of type object) or can be calculated.
  /// </summary>
  [C1ClassSerialization(true)]
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal abstract class TagBase : NamedCollectionItem
  {
    /// <summary>
    /// Only types in this assembly can derive from this class.
    /// </summary>
    internal TagBase() {}

    /// <summary>
    /// Gets <see cref="C1PrintDocument"/> containing this tag.
    /// Document is detected as Owner.Owner if Owner is <see cref="TagCollection"/>
    /// and Owner.Owner - <see cref="C1PrintDocument"/> object.
    /// </summary>
    [Browsable(false)]
    public C1PrintDocument Document
    {
      // Null when the tag is not in a collection or the collection's owner is not a document.
      get
      {
        if (Owner == null)
          return null;
        return Owner.Owner as C1PrintDocument;
      }
    }

    /// <summary>
    /// Gets or sets value of variable. Value is stored in field of type object,
    /// so any value can be stored as variable.
    /// </summary>
    public abstract object Value
    {
      get;
      set;
    }
  }
}
