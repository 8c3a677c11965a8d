namespace C1.Win.Localization
{
  using System;

  /// <summary>
  /// Marks a member or type for the end-user localization tool: which of its strings it offers for
  /// translation. Read by that tool only; it changes nothing at run time.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class EndUserLocalizeOptionsAttribute : Attribute
  {
    public EndUserLocalizeOptionsAttribute() { }

    /// <param name="exclude">true: the member's strings are not offered for translation.</param>
    public EndUserLocalizeOptionsAttribute(bool exclude) { Exclude = exclude; }

    /// <param name="properties">Names of the properties whose strings are offered; empty: none.</param>
    public EndUserLocalizeOptionsAttribute(string[] properties) { Properties = properties; }

    public bool Exclude { get; }

    public string[] Properties { get; }

    /// <summary>Note shown to the translator.</summary>
    public string Description { get; set; }
  }
}
