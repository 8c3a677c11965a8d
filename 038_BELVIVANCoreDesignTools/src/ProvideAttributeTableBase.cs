/*
 * Builds the designer attribute table from an XML template embedded in the derived class's
 * assembly, then lets the subclass add its own attributes. Each getter call makes a fresh builder
 * and reads every control element. It gives each one a toolbox category, toolbox visibility and a
 * description, plus a description for each nested property element. It then calls the hook and
 * creates the table. Derived classes should use Builder only inside the hook, since it is created
 * here.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;

namespace BELVIVAN.Core.DesignTools
{
  public abstract class ProvideAttributeTableBase : IProvideAttributeTable
  {
    protected abstract void AttributeTableHook();

    protected AttributeTableBuilder Builder { get; private set; }

    public AttributeTable AttributeTable
    {
      get
      {
        try
        {
          this.Builder = new AttributeTableBuilder();
          Assembly assembly = GetType().Assembly;
          // Strips ".16.10" from the assembly name, so an assembly named A.B.16.10 looks for the
          // resource A.B.AttributeTableTemplate.xml.
          string assemblyName = assembly.GetName().Name.Replace(".16.10", ""); 
          Stream stream = assembly.GetManifestResourceStream($"{assemblyName}.AttributeTableTemplate.xml");

          foreach (XElement element in XDocument.Load(stream).Root.Elements("control"))
          {
            var tagName = element.Attribute("name").Value;

            this.Builder.AddCustomAttributes(tagName, new Attribute[]
            {
                new ToolboxCategoryAttribute("VelteNor", true)
            });
            this.Builder.AddCustomAttributes(tagName, new Attribute[]
            {
                ToolboxBrowsableAttribute.Yes
            });
            this.Builder.AddCustomAttributes(tagName, new Attribute[]
            {
                new System.ComponentModel.DescriptionAttribute(element.Attribute("description").Value)
            });
            foreach (XElement element2 in element.Elements("property"))
            {
              this.Builder.AddCustomAttributes(tagName, element2.Attribute("name").Value, new Attribute[]
              {
                  new System.ComponentModel.DescriptionAttribute(element2.Attribute("description").Value)
              });
            }
          }

          AttributeTableHook();

          return Builder.CreateTable();
        }
        catch (Exception)
        {
          throw;
        }
      }
    }

    internal static HostType HostType = Process.GetCurrentProcess().MainModule.ModuleName == "devenv.exe" ? HostType.VisualStudio : HostType.Blend;
  }
}
