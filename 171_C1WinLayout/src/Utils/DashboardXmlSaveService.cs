/*
 * Writes the dashboard as XML with a versioned root, a Properties element holding the layout type,
 * and a Layouts element that each layout fills in itself, the same shape the load service reads
 * back.
 */
using System.IO;
using System.Reflection;
using System.Xml;

namespace C1.Win.Layout.Utils
{
  internal class DashboardXmlSaveService
  {
    private readonly string _version;
    private C1DashboardLayout _dashboardLayout;

    public DashboardXmlSaveService(C1DashboardLayout dashboardLayout)
    {
      _dashboardLayout = dashboardLayout;
      // The version stamped on the root is this assembly's version, read once when the service is
      // created.
      _version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }

    public void SaveLayout(Stream stream)
    {
      XmlDocument document = new XmlDocument();

      XmlElement rootElement = document.CreateElement("C1DasboardLayout");
      rootElement.SetAttribute("Version", _version);
      document.AppendChild(rootElement);

      XmlDeclaration xmldecl = document.CreateXmlDeclaration("1.0", "UTF-8", null);
      document.InsertBefore(xmldecl, rootElement);

      XmlElement pElement = document.CreateElement("Properties");
      XmlElement pLayoutTypeElement = document.CreateElement("LayoutType");
      // Stored as the enum member name so the loader can restore it with Enum.Parse.
      pLayoutTypeElement.InnerText = _dashboardLayout.LayoutType.ToString();
      pElement.AppendChild(pLayoutTypeElement);
      rootElement.AppendChild(pElement);

      XmlElement lp = document.CreateElement("Layouts");
      foreach (ILayout ilayout in _dashboardLayout.GetLayouts())
      {
        ilayout.SaveLayout(lp);
      }
      rootElement.AppendChild(lp);
      document.Save(stream);
    }
  }
}
