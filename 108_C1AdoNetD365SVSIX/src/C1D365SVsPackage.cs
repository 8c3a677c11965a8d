using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.D365S.VSIX
{
  /// <summary>
  /// The registration attribute is applied to the package, so the package's registration writes the
  /// provider and data source keys.
  /// </summary>
  [PackageRegistration(UseManagedResourcesOnly = true)]
  [ProvideToolboxItems(15)]
  [Guid(PackageGuidString)]
  [C1D365SProviderRegistration] // register
  sealed public class C1D365SVsPackage : Package
  {
    /// <summary>
    /// C1D365SVsPackagecls GUID string.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "UI")]
    public const string PackageGuidString = "AD9155FA-24B6-43B4-B9D3-811EA839D88E";

    private const string TAB_NAME = "C1 ADO.NET Provider for D365S";

    /// <summary>
    /// Initializes a new instance of the <see cref="C1D365SVsPackage"/> class.
    /// </summary>
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
    public C1D365SVsPackage()
    {
      // The handlers are attached in the constructor so the toolbox events are already handled
      // before Initialize runs.
      ToolboxInitialized += VSPackage_ToolboxInitialized;
      ToolboxUpgraded += VSPackage_ToolboxUpgraded;
    }

    private AssemblyName GetAssemblyName()
    {
      var assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
      // The runtime provider assembly is loaded with this package's own version. A version
      // mismatch makes Assembly.Load throw, and then no toolbox items are installed.
      return Assembly.Load(string.Format("C1.AdoNet.D365S, Version={0}, Culture=neutral, PublicKeyToken=79882d576c6336da", assemblyVersion)).GetName();
    }

    /////////////////////////////////////////////////////////////////////////////
    // Overriden Package Implementation

    protected override void Initialize()
    {
      base.Initialize();
    }

    private void InstallToolboxItems()
    {
      IToolboxService toolboxService = (IToolboxService)GetService(typeof(IToolboxService));
      // The items come from the provider assembly's toolbox-enabled components.
      var toolboxItems = ToolboxService.GetToolboxItems(GetAssemblyName());
      if (toolboxItems != null)
      {
        foreach (ToolboxItem toolboxItem in toolboxItems)
          toolboxService.AddToolboxItem(toolboxItem, TAB_NAME);
      }
    }

    private void RemoveToolboxItems()
    {
      IToolboxService toolboxService = (IToolboxService)GetService(typeof(IToolboxService));
      var toolboxItems = ToolboxService.GetToolboxItems(GetAssemblyName());
      if (toolboxItems != null)
      {
        foreach (ToolboxItem toolboxItem in toolboxItems)
          toolboxService.RemoveToolboxItem(toolboxItem);
      }
    }

    // Event Handler for the ToolboxInitialized Event Which is Fired When Toolbox Services Are Ready
    private void VSPackage_ToolboxInitialized(object sender, EventArgs e)
    {
      InstallToolboxItems();
    }

    // Event handler for the ToolboxUpgraded event which is fired when user resets the application toolbox
    private void VSPackage_ToolboxUpgraded(object sender, EventArgs e)
    {
      // In case we just reset the toolbox, We need to remove all the existing ToolboxItems and 
      // reload them again
      RemoveToolboxItems();
      // Reinstalling after removal after a toolbox reset avoids duplicate entries.
      InstallToolboxItems();
    }
  }
}
