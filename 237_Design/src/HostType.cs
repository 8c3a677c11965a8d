/*
 * Names the two design hosts; ProvideAttributeTable compares against VisualStudio to decide
 * whether to add host-specific hiding, reparenting and initialization features.
 */
using System.Resources;
using System.Windows;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.Windows.Markup;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using System.Windows.Controls;
using System.Xml.Serialization;


internal enum HostType
{
    Expression,
    VisualStudio
}
