using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  /// <summary>
  /// The base class for creating system tags.
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal abstract class TagSys : TagBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TagSys"/> class.
    /// </summary>
    internal TagSys()
    {
      // The name is fixed at construction from the subclass, bypassing SetName, which this class
      // makes throw.
      SetNameInt(GetName());
    }

    /// <summary>
    /// Overrides the base method. Always throw an exception.
    /// </summary>
    /// <param name="newName">New name of tag.</param>
    protected override void SetName(string newName)
    {
      // Any rename attempt on a built-in tag fails; only the constructor sets the name.
      throw new Exception(string.Format(@"Name of system tag [{0}] cannot be changed.", GetName()));
    }

    /// <summary>
    /// Overrides the base method. 
    /// It does nothing because the name and the type of the system tag cannot be changed.
    /// </summary>
    public override void AssignFrom(NamedCollectionItem source)
    {
    }

    /// <summary>
    /// Overrides the base property. Always returns null
    /// because the value of the system taq cannot be changed.
    /// </summary>
    public override object Value
    {
      // Built-in tags hold no stored value, so null is always returned here.
      get
      {
        return null;
      }
      set
      {
        // Assigning any value, including null, throws.
        throw new Exception(string.Format(@"Value of system tag [{0}] cannot be changed.", GetName()));
      }
    }

    /// <summary>
    /// Returns the name of the system tag.
    /// </summary>
    protected abstract string GetName();
  }
}
