/*
 * Reads a dashboard layout back from XML: children of the root's Properties element are applied to
 * the dashboard by reflection, then each child of Layouts is handed to the layout whose type name
 * matches the element name.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

namespace C1.Win.Layout.Utils
{
  internal class DashboardXmlLoadService
  {
    private C1DashboardLayout _dashboardLayout;

    public DashboardXmlLoadService(C1DashboardLayout dashboardLayout)
    {
      _dashboardLayout = dashboardLayout;
    }

    public void LoadLayout(Stream stream)
    {
      XmlDocument document = new XmlDocument();
      // With no resolver, external DTDs and entities referenced by the stream are not fetched.
      document.XmlResolver = null;
      document.Load(stream);
      DeserializeLayout(document);
    }

    private void DeserializeLayout(XmlDocument document)
    {
      XmlElement rootElement = document["C1DasboardLayout"];
      foreach (XmlNode property in rootElement["Properties"].ChildNodes)
      {
        ReadProperty(property.Name, property);
      }

      List<ILayout> layouts = _dashboardLayout.GetLayouts();
      foreach (XmlNode xLayout in rootElement["Layouts"].ChildNodes)
      {
        // Elements with no matching layout type are skipped, and if two layouts share a type name
        // the first one from GetLayouts receives the element.
        ILayout layout = layouts.FirstOrDefault(x => x.GetType().Name == xLayout.Name);
        layout?.LoadLayout(xLayout);
      }
    }

    private void ReadProperty(string name, XmlNode property)
    {
      PropertyInfo propertyInfo = _dashboardLayout.GetType().GetProperty(property.Name);
      if (propertyInfo.PropertyType.IsEnum)
      {
        // Only enum-typed properties are set; Enum.Parse throws on a name the enum doesn't define.
        object value = Enum.Parse(propertyInfo.PropertyType, property.InnerXml);
        propertyInfo.SetValue(_dashboardLayout, value, null);
      }
    }
  }
}
