/*
 * Adds to the five working-time intervals of WorkingTimes a per-day kind that decides whether
 * those intervals count. Each working-time query and each interval's ShouldSerialize check
 * requires the kind to be SpecificTimes. Under any other kind the intervals stay in memory but
 * neither report working time nor get written to XML. The kind itself is saved and loaded as an
 * XML attribute after the base attributes.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
	/// <summary>
	/// The class representing time intervals for a day.
	/// </summary>
	/// <seealso cref="WorkingTimes"/>
	public class DayWorkingTimes : WorkingTimes
	{
		private DayTimesKind _dayTimesKind;

		internal override void CopyTo(object obj)
		{
			// The kind is assigned to the field directly, so copying raises no PropertyChanged for
			// it on the target.
			base.CopyTo(obj);
			((DayWorkingTimes)obj)._dayTimesKind = _dayTimesKind;
		}

		internal bool Equals(DayWorkingTimes dwt)
		{
			return _dayTimesKind == dwt._dayTimesKind && base.Equals(dwt);
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.WriteEnum<DayTimesKind>(writer, "dayTimesKind", DayTimesKind, DayTimesKind.UseDefaultTimes);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			// A missing attribute loads as UseDefaultTimes; going through the property raises
			// PropertyChanged when the value changes.
			DayTimesKind = XmlUtil.ReadEnum<DayTimesKind>(node, "dayTimesKind", DayTimesKind.UseDefaultTimes);
		}

		/// <summary>
		/// Defines the whether the day is scheduled or not and whether the
		/// default time is used for the scheduling or specific times are used.
		/// </summary>
		[C1Description("WorkingTimes.DayTimesKind", "Specifies the working time scheduling options.")]
		[DefaultValue(DayTimesKind.UseDefaultTimes)]
		public DayTimesKind DayTimesKind
		{
			get
			{
				return _dayTimesKind;
			}
			set
			{
				if (_dayTimesKind != value)
				{
					_dayTimesKind = value;
					RaisePropertyChanged("DayTimesKind");
				}
			}
		}

		internal bool HasWorkingTime()
		{
			// True for UseDefaultTimes even with no intervals set; otherwise true only for
			// SpecificTimes with at least one non-empty interval.
			return _dayTimesKind == DayTimesKind.UseDefaultTimes || IsWorkingTime();
		}

		internal override bool IsWorkingTime()
		{
			return _dayTimesKind == DayTimesKind.SpecificTimes && base.IsWorkingTime();
		}

		internal override bool IsWorkingTime(DateTime dt0, DateTime dt1)
		{
			return _dayTimesKind == DayTimesKind.SpecificTimes && base.IsWorkingTime(dt0, dt1);
		}

		internal override bool ShouldSerializeInterval_1()
		{
			return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_1();
		}

		internal override bool ShouldSerializeInterval_2()
		{
			return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_2();
		}

		internal override bool ShouldSerializeInterval_3()
		{
			return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_3();
		}

		internal override bool ShouldSerializeInterval_4()
		{
			return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_4();
		}

		internal override bool ShouldSerializeInterval_5()
		{
			return _dayTimesKind == DayTimesKind.SpecificTimes && base.ShouldSerializeInterval_5();
		}
	}
}
