#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.NativeSerialization
{
  internal class ListItemsNoReferencedSerializer : ListSerializer
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public new static readonly ListItemsNoReferencedSerializer Instance = new ListItemsNoReferencedSerializer();

    protected override bool ItemsCanBeReferenced
    {
      get
      {
        return false;
      }
    }

    protected override bool ItemsAreReferences
    {
      get
      {
        return false;
      }
    }
  }
}

#endif
