using System.Xml;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Provides a base for all types of filters.
	/// </summary>
	public abstract class BaseTaskFilter : System.ICloneable
	{
		/// <summary>
		/// Applies filter to specified <see cref="BaseTask"/> object.
		/// </summary>
		/// <param name="task">The <see cref="BaseTask"/> object which needs to be applied filter to.</param>
		/// <returns>False if <see cref="BaseTask"/> object is skipped by filter. Otherwise True.</returns>
		public abstract bool ApplyFilter(BaseTask task);

		/// <summary>
		/// Create a clone of BaseTaskFilter object.
		/// </summary>
		/// <returns>Clone version of BaseTaskFilter object.</returns>
		public abstract object Clone();

		/// <summary>
		/// The XML element name of the filter. It is also the key used by
		/// FilterDefinition.GetNewFilter.
		/// </summary>
		internal abstract string NodeName
		{
			get;
		}

		/// <summary>
		/// Every new instance gets a generated ID. Loading replaces it with the stored id, or -1
		/// when none is stored.
		/// </summary>
		private int _id = Util.GenerateID();

		public int ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		internal virtual ITaskFilterEditor GetEditor()
		{
			return null;
		}

		/// <summary>
		/// Called once per filtering pass, before the tasks are tested, so a filter can pick up
		/// state from the view.
		/// </summary>
		internal virtual void Initialize(RenvaLin ganttView)
		{
			// Nothing to do here.
		}

		/// <summary>
		/// Attributes are written before child elements, as XmlWriter needs them before any
		/// content.
		/// </summary>
		internal virtual void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		internal virtual void Load(XmlNode node)
		{
			LoadAttributes(node);
			LoadElements(node);
		}

		internal virtual void SaveAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "id", ID, -1);
		}

		internal virtual void SaveElements(XmlWriter writer)
		{
			// Nothing to do here.
		}

		internal virtual void LoadAttributes(XmlNode node)
		{
			ID = XmlUtil.Read(node, "id", -1);
		}

		internal virtual void LoadElements(XmlNode node)
		{
			// Nothing to do here.
		}
	}
}
