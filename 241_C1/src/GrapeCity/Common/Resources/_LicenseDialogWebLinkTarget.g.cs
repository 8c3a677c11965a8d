namespace GrapeCity.Common.Resources {
  /// <summary>What to do when clicking a web link.</summary>
  internal enum LicenseDialogWebLinkTarget {
    /// <summary>No web link.</summary>
    None,
    /// <summary>Goto C1 web FAQ.</summary>
    GotoWebFAQ,
    /// <summary>Goto C1 web activation.</summary>
    GotoWebActivation,
    /// <summary>Goto C1 web product selection.</summary>
    GotoWebShop,
    /// <summary>Goto activation HowTo.</summary>
    GotoHowToActivate,
    /// <summary>Goto license renewal.</summary>
    GotoLicenseRenewal
  }
}
