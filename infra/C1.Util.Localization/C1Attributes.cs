namespace C1.Win.Localization
{
  using System;
  using System.ComponentModel;

  /// <summary>
  /// Description looked up under a key in a library's strings class; the given text is the default.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  internal class C1DescriptionAttribute : DescriptionAttribute
  {
    private readonly Type _stringsType;
    private readonly string _key;

    public C1DescriptionAttribute(Type stringsType, string key, string description) : base(description)
    {
      _stringsType = stringsType;
      _key = key;
    }

    public override string Description
    {
      get { return StringsManager.GetString(_stringsType, _key, base.Description, null); }
    }
  }

  /// <summary>
  /// Category looked up under a key (the category name when no key is given) in a library's strings
  /// class; the category name is the default.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  internal class C1CategoryAttribute : CategoryAttribute
  {
    private readonly Type _stringsType;
    private readonly string _key;

    public C1CategoryAttribute(Type stringsType, string categoryName) : this(stringsType, categoryName, categoryName)
    {
    }

    public C1CategoryAttribute(Type stringsType, string key, string categoryName) : base(categoryName)
    {
      _stringsType = stringsType;
      _key = key;
    }

    protected override string GetLocalizedString(string value)
    {
      return StringsManager.GetString(_stringsType, _key, value, null);
    }
  }
}
