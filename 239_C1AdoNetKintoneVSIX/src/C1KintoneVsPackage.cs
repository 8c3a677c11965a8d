/*
 * A Visual Studio package that carries the provider registration attribute and puts toolbox items
 * from the C1.AdoNet.Kintone assembly onto a named tab. The constructor hooks the toolbox events:
 * initialization installs the items, and an upgrade removes them and installs them again.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace C1.AdoNet.Kintone.VSIX
{
  /* Register the package as a ToolBox Item Provider */
  [Guid("ed6e60f8-5c25-4fdc-a48b-bbc6df7d0b16")]
  [ProvideToolboxItems(15)]
  [PackageRegistration(UseManagedResourcesOnly = true)]
  [C1KintoneProviderRegistration]
  public sealed class C1KintoneVsPackage : Package
  {
    /// <summary>
    /// Must stay equal to the Guid attribute on the class.
    /// </summary>
    public const string PackageGuidString = "ed6e60f8-5c25-4fdc-a48b-bbc6df7d0b16";
    private const string TAB_NAME = "C1 ADO.NET Provider for Kintone";

    /* Constructors */

    public C1KintoneVsPackage()
    {
      // Subscribed in the constructor so the handlers are attached before any toolbox event is
      // raised.
      ToolboxInitialized += new EventHandler(VSPackage_ToolboxInitialized);
      ToolboxUpgraded += new EventHandler(VSPackage_ToolboxUpgraded);
    }

    /* Utilities */

    private AssemblyName GetAssemblyName()
    {
      Version version = Assembly.GetExecutingAssembly().GetName().Version;
      // Loads the provider assembly at this VSIX's own version; Assembly.Load throws if that exact
      // version cannot be found.
      var assembly = Assembly.Load($"C1.AdoNet.Kintone, Version={version}, Culture=neutral, PublicKeyToken=79882d576c6336da");
      return assembly.GetName();
    }

    protected override void Initialize()
    {
      base.Initialize();
    }

    private void InstallToolboxItems()
    {
      IToolboxService toolboxService = (IToolboxService)GetService(typeof(IToolboxService));

      // Items are read from the provider assembly, not from this package.
      foreach (ToolboxItem tbi in ToolboxService.GetToolboxItems(GetAssemblyName()))
      {
        toolboxService.AddToolboxItem(tbi, TAB_NAME);
      }
    }

    private void RemoveToolboxItems()
    {
      IToolboxService toolboxService = (IToolboxService)GetService(typeof(IToolboxService));

      foreach (ToolboxItem tbi in ToolboxService.GetToolboxItems(GetAssemblyName()))
      {
        toolboxService.RemoveToolboxItem(tbi);
      }
    }

    private void VSPackage_ToolboxInitialized(object sender, EventArgs e)
    {
      InstallToolboxItems();
    }

    private void VSPackage_ToolboxUpgraded(object sender, EventArgs e)
    {
      // Removing first keeps the reinstall from adding a second copy of each item.
      RemoveToolboxItems();
      InstallToolboxItems();
    }
  }
}
