#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.NativeSerialization
{
  internal class OwnedCollectionBaseItemsNoReferencedSerializer : OwnedCollectionBaseSerializer
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public new static readonly OwnedCollectionBaseItemsNoReferencedSerializer Instance = new OwnedCollectionBaseItemsNoReferencedSerializer();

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
