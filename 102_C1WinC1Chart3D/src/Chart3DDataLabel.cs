using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	///  This class describes a row/column label on a 3D chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataLabel : Notifier, ICloneable
	{
		/// <summary>
		/// The copy has the same text and index, but it is created with no owner.
		/// </summary>
		object ICloneable.Clone()
		{
			return new Chart3DDataLabel(this.m_text, this.m_index);
		}

		/// <summary>
		///  Default constructor.
		/// </summary>
		public Chart3DDataLabel()
		{
			
		}
		
		internal Chart3DDataLabel(INotifyChanges owner):base(owner)
		{
			
		}

		/// <summary>
		///  Creates new label with the specified parameters.
		/// </summary>
		/// <param name="text">Description text.</param>
		/// <param name="index">Index of data label.</param>
		internal Chart3DDataLabel(string text, int index)
			
		{
			// The fields are set directly, so creating a label never raises a change notice.
			this.m_text = text;
			this.m_index = index;
		}
		
		string m_text = "";
		/// <summary>
		///  Gets or sets label text.
		/// </summary>
		
		[C1Description("Gets or set label text")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public string Text
		{
			get {return this.m_text;}
			set 
			{
				this.m_text = value;
				this.NotifyChanges();
			}
		}

		private int m_index = 0;
		/// <summary>
		///  Gets or sets index for data label.
		/// </summary>
    [C1Description("Gets or set index for label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public int Index
		{
			get {return this.m_index;}
			set 
			{
				this.m_index = value;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// String description of the object.
		/// </summary>
		/// <returns>String description of the object.</returns>
		public override string ToString()
		{
			// A label with empty text shows as DataLabel in the designer.
			if (m_text.Length == 0)
			{
				return "DataLabel";
			}
			else
			{
				return m_text;
			}
		}
	}	

}
