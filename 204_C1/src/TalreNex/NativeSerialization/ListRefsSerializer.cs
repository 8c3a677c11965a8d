#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.NativeSerialization
{
  internal class ListRefsSerializer : ListSerializer
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public new static readonly ListRefsSerializer Instance = new ListRefsSerializer();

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
