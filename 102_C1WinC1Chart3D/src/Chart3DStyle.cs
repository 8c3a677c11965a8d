using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Specifies the point marker style (such as color, size, shape) and the line style
	/// of the drop lines (such as color, pattern, and thickness).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DStyle : Notifier
	{
		/// <summary>
		/// Sets new parent.
		/// </summary>
		/// <param name="owner">INotifyChanges parent.</param>
		protected internal override void SetOwner(INotifyChanges owner)
		{
			// The base call runs first so that m_owner is set before the symbol and line styles
			// receive it.
			base.SetOwner(owner);
			this.m_sstyle.SetOwner(this.m_owner);
			this.m_lstyle.SetOwner(this.m_owner);
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public Chart3DStyle()
		{
			// Both child styles are always created here, because SetOwner dereferences them.
			this.m_sstyle = new Chart3DSymbolStyle();
			this.m_lstyle = new Chart3DLineStyle();
		}

		/// <summary>
		/// Creates new style using the specified parameters.
		/// </summary>
		/// <param name="sstyle"></param>
		/// <param name="lstyle"></param>
		public Chart3DStyle(Chart3DSymbolStyle sstyle, Chart3DLineStyle lstyle)
		{
			// The given styles are stored as they are. They receive the owner only when SetOwner
			// runs.
			this.m_sstyle = sstyle;
			this.m_lstyle = lstyle;
		}

		Chart3DSymbolStyle m_sstyle;
		Chart3DLineStyle m_lstyle;

		/// <summary>
		///  Gets or sets the SymbolStyle which specifies the color, size, and shape
		///  of points in scatter plots.
		/// </summary>
		[C1Description("Gets or sets the SymbolStyle which specifies the color, size, and shape of points in scatter plots.")]
		public Chart3DSymbolStyle SymbolStyle
		{
			get { return this.m_sstyle; }
			set 
			{ 
				this.m_sstyle = value;
				// The new symbol style is bound to this style's owner, so its own changes reach
				// the same chart.
				if (this.m_sstyle != null)
				{
					this.m_sstyle.SetOwner(this.m_owner);
				}
				this.NotifyChanges();
			}
		}

		/// <summary>
		///  Gets or sets the LineStyle which specifies the color, pattern, and thickness
		///  of drop lines in scatter plots.
		/// </summary>
		[C1Description("Gets or sets the LineStyle which specifies the color, pattern, and thickness of drop lines in scatter plots.")]
		public Chart3DLineStyle LineStyle
		{
			get { return this.m_lstyle; }
			set 
			{ 
				this.m_lstyle = value;
				if (this.m_lstyle != null)
				{
					// The new line style is bound to this style's owner, so its own changes reach
					// the same chart.
					this.m_lstyle.SetOwner(this.m_owner);
				}
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// String description of the object.
		/// </summary>
		/// <returns>String description of the object.</returns>
		public override string ToString()
		{
			return "Chart3DStyle";
		}
	}
}
