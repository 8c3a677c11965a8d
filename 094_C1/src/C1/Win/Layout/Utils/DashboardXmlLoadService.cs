/*
 * Reads a dashboard layout back from an XML stream in the save service's format. Each child of the
 * Properties element is applied by reflection to the same-named dashboard property when that
 * property is an enum. Each child of Layouts is then passed to the existing layout whose type name
 * equals the element name.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml;
using System.Reflection;

namespace C1.Win.Layout.Utils
{
    class DashboardXmlLoadService
    {
        private C1DashboardLayout _dashboardLayout;

        public DashboardXmlLoadService(C1DashboardLayout dashboardLayout)
        {
            _dashboardLayout = dashboardLayout;
        }

        public void LoadLayout(Stream stream)
        {
            var document = new XmlDocument();
            // With no resolver, external resources named in the document are not fetched during
            // loading.
            document.XmlResolver = null;
            document.Load(stream);
            DeserializeLayout(document);
        }

        private void DeserializeLayout(XmlDocument document)
        {
            var root = document["C1DasboardLayout"];
            var layouts = root["Layouts"];
            var properties = root["Properties"];

            foreach (XmlNode property in properties.ChildNodes)
            {
                ReadProperty(property.Name, property);
            }

            var existingLayouts = _dashboardLayout.GetLayouts();
            foreach (XmlNode xLayout in layouts.ChildNodes)
            {
                // Layout elements that match no existing layout type are skipped without error.
                var pLayout = existingLayouts.FirstOrDefault(x => x.GetType().Name == xLayout.Name);
                if (pLayout != null)
                {
                    pLayout.LoadLayout(xLayout);
                }
            }
        }

        private void ReadProperty(string name, XmlNode property)
        {
            var pi = _dashboardLayout.GetType().GetProperty(property.Name);
            // Properties that are not enums are left unchanged; Enum.Parse throws when the text
            // names no member of the enum.
            if (pi.PropertyType.IsEnum)
            {
                var value = Enum.Parse(pi.PropertyType, property.InnerXml);
                pi.SetValue(_dashboardLayout, value, null);
            }
        }
    }
}
