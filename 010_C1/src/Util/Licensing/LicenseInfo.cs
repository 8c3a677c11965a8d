/*
 * License object returned by ProviderInfo.Validate. It holds the status, the licensed type and
 * key, and the evaluation-day counters that can switch the status to Expired.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Util.Licensing
{
	class LicenseInfo : License
	{
		internal const int EVAL_DURATION = 30;
		/// <summary>
		/// Defaults to int.MaxValue, so unless it is changed the derived days-left is far negative:
		/// 30 - int.MaxValue = -2147483617.
		/// </summary>
		internal int evalDaysElapsed = int.MaxValue;
		/// <summary>
		/// int.MinValue marks "not computed yet". The first read of EvaluationDaysLeft fills it,
		/// and later reads return that cached value even if the status changes.
		/// </summary>
		int _explicitEvalDaysLeft = int.MinValue;

		internal LicenseInfo(Type licenseType, LicenseStatus licenseStatus)
		{
			Type = licenseType;
			LicenseStatus = licenseStatus;
		}
		public override void Dispose()
		{
		}

		public override string LicenseKey
		{
			get { return Key; }
		}
		internal string Key
		{
			get;
			set;
		}
		internal LicenseStatus LicenseStatus
		{
			get;
			set;
		}
		internal Type Type
		{
			get;
			set;
		}
		internal int EvaluationDaysElapsed
		{
			get
			{
				// A valid license reports -1 whatever evalDaysElapsed holds, so a lazily computed
				// EvaluationDaysLeft becomes 30 - (-1) = 31.
				if (LicenseStatus == LicenseStatus.Valid)
					return -1;
				else
					return evalDaysElapsed;
			}
		}
		internal bool ShouldNag
		{
			get;
			set;
		}
		internal bool IsValid
		{
			get { return LicenseStatus == LicenseStatus.Valid; }
		}
		internal bool IsExpired
		{
			get { return LicenseStatus == LicenseStatus.Expired; }
		}
		internal bool IsLocalHost
		{
			get;
			set;
		}
		internal int EvaluationDaysLeft
		{
			get
			{
				if (_explicitEvalDaysLeft == int.MinValue)
				{
					_explicitEvalDaysLeft = EVAL_DURATION - EvaluationDaysElapsed;
				}

				return _explicitEvalDaysLeft;

			}
			// Setting zero or less marks the license Expired. Zero is stored as -1, so setting 0
			// reads back as -1.
			set
			{
				_explicitEvalDaysLeft = value;
				if (_explicitEvalDaysLeft <= 0)
				{
					if (_explicitEvalDaysLeft == 0)
						_explicitEvalDaysLeft = -1;
					LicenseStatus = LicenseStatus.Expired;
				}
			}
		}
	}
}
