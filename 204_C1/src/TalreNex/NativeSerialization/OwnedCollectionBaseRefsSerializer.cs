#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.NativeSerialization
{
  internal class OwnedCollectionBaseRefsSerializer : OwnedCollectionBaseSerializer
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public new static readonly OwnedCollectionBaseRefsSerializer Instance = new OwnedCollectionBaseRefsSerializer();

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
        return true;
      }
    }
  }
}

#endif
