/*
 * Writes the dashboard layout to a stream as XML. The document has a root element carrying the
 * assembly version, a Properties element that holds LayoutType as text, and a Layouts element that
 * each layout fills in itself. The load service reads the same element names back.
 */
using System.IO;
using System.Xml;
using System.Reflection;

namespace C1.Win.Layout.Utils
{
    class DashboardXmlSaveService
    {
        private readonly string _version;
        private C1DashboardLayout _dashboardLayout;

        public DashboardXmlSaveService(C1DashboardLayout dashboardLayout)
        {
            _dashboardLayout = dashboardLayout;
            // The version is read once, when the service is created, and stamped on every document
            // it saves.
            _version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public void SaveLayout(Stream stream)
        {
            // Create the XmlDocument.
            var document = new XmlDocument();

            // Create the root XmlElement and append it to the document.
            XmlElement root = document.CreateElement("C1DasboardLayout");
            root.SetAttribute("Version", _version);
            document.AppendChild(root);

            // for IO
            var xmlDeclaration = document.CreateXmlDeclaration("1.0", "UTF-8", null);
            document.InsertBefore(xmlDeclaration, root);

            // ----- Properties
            XmlElement properties = document.CreateElement("Properties");

            XmlElement layoutType = document.CreateElement("LayoutType");
            // The enum is written by its name, which is the form Enum.Parse expects on loading.
            layoutType.InnerText = _dashboardLayout.LayoutType.ToString();
            properties.AppendChild(layoutType);

            root.AppendChild(properties);

            // ----- Layouts
            var layouts = document.CreateElement("Layouts");
            foreach (ILayout layout in _dashboardLayout.GetLayouts())
            {
                // Each layout appends its own elements under Layouts, in the order GetLayouts
                // returns them.
                layout.SaveLayout(layouts);
            }
            root.AppendChild(layouts);

            document.Save(stream);
        }
    }

}
