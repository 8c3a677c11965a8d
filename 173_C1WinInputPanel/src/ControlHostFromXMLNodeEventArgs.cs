using System;
using System.Xml;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// The ControlHostFromXmlNodeEventArgs class is used to pass arguments to the InputPanel 
	/// ControlHostFromXmlNode event, which is fired on the attempt to load XML Xaml document to 
	/// the component. <see cref="InputPanel.LoadXaml(XmlDocument, string)"/>.
	/// </summary>
	public class ControlHostFromXmlNodeEventArgs : EventArgs
	{
		/// <summary>
		/// The node is stored as given with no null check, so NodeName throws when a null node was
		/// passed in.
		/// </summary>
		private XmlNode _node;
		private InputControlHost _controlHost;

		/// <summary>
		/// Initializes new ControlHostFromXmlNodeEventArgs instance for passed argument.
		/// </summary>
		/// <param name="node">The XmlNode object to initialize instance with.</param>
		public ControlHostFromXmlNodeEventArgs(XmlNode node)
		{
			_node = node;
		}

		/// <summary>
		/// Gets a value indicating name of node of DataTemplate tag node in Xaml document.
		/// </summary>
		/// <remarks>Determines the type of the control in the XML document.</remarks>
		/// <conditionalFeature>Platform_Xml</conditionalFeature>
		public string NodeName
		{
			// Reads the element name on every call, so it always matches the node held by this
			// instance.
			get { return _node.Name; }
		}

		/// <summary>
		/// Gets the XmlNode object specifying the input control node in the Xaml document.
		/// </summary>
		public XmlNode XmlNode
		{
			get { return _node; }
		}

		/// <summary>
		/// Gets or sets the control created from Xaml document node.
		/// </summary>
		public InputControlHost ControlHost
		{
			// Stays null until a handler assigns it; the caller reads it back once every handler
			// has run.
			get { return _controlHost; }
			set { _controlHost = value; }
		}
	}
}
