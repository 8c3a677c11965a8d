using C1.Win.Document;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a collection of <see cref="CalculatedField"/> objects.
	/// </summary>
	public class CalculatedFieldCollection : ReportNamedCollection<CalculatedField>
	{
		internal CalculatedFieldCollection(DataSource owner)
		{
			 base.Owner = owner;
		}

		/// <summary>
		/// Overriden to handle cached data reset when field is inserted.
		/// </summary>
		protected override void InsertItem(int index, CalculatedField item)
		{
			// Any insert, remove or replace changes the computed columns, so the owner's cached
			// data is reset after the base change. Owner is set in the constructor and is expected
			// to be non-null.
			base.InsertItem(index, item);
			this.Owner.ResetCachedData();
		}

		/// <summary>
		/// Overriden to handle cached data reset when field is removed.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			this.Owner.ResetCachedData();
		}

		/// <summary>
		/// Overriden to handle cached data reset when field is changed.
		/// </summary>
		protected override void SetItem(int index, CalculatedField item)
		{
			base.SetItem(index, item);
			this.Owner.ResetCachedData();
		}

		/// <summary>
		/// Returns the owner <see cref="DataSource"/>.
		/// </summary>
		public DataSource Owner
		{
			get
			{
				return (DataSource)base.Owner;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1FlexReport"/> this collection belongs to.
		/// </summary>
		public override C1FlexReport Report
		{
			get
			{
				if (this.Owner != null)
				{
					return this.Owner.ParentReport;
				}
				else
				{
					return null;
				}
			}
		}
	}
}
