/*
 * Holds the result of one license check for a type, as a License object that LicenseManager
 * callers can keep: the status, the key text and the trial-day counts. Days left is worked out
 * lazily from EVAL_DURATION unless it is set, and setting it to zero or less marks the license
 * expired.
 */
using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
	class LicenseInfo : License
	{
		internal const int EVAL_DURATION = 30;
		public override void Dispose()
		{
		}

		public override string LicenseKey
		{
			get
			{
				return Key;
			}
		}

		internal string Key { get; set; }
		internal int evalDaysElapsed = int.MaxValue;
		/// <summary>
		/// int.MinValue means days left has not been computed or set yet.
		/// </summary>
		int _explicitEvalDaysLeft = int.MinValue;

		internal LicenseInfo(Type type, LicenseStatus licenseStatus)
		{
			Type = type;
			LicenseStatus = licenseStatus;
		}

		internal LicenseStatus LicenseStatus { get; set; }
		internal Type Type { get; set; }
		internal int EvaluationDaysElapsed
		{
			get
			{
				// Unlicensed reports -1 elapsed, so EvaluationDaysLeft computes 30 - (-1) = 31.
				if (LicenseStatus != LicenseStatus.Unlicensed)
					return evalDaysElapsed;
				else
					return -1;
			}
		}
		internal bool ShouldNag { get; set; }
		internal bool IsValid { get { return LicenseStatus == LicenseStatus.Valid; } }
		internal bool IsExpired { get { return LicenseStatus == LicenseStatus.Expired; } }
		internal bool IsLocalHost { get; set; }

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
			set
			{
				_explicitEvalDaysLeft = value;
				if (_explicitEvalDaysLeft <= 0)
				{
					if (_explicitEvalDaysLeft == 0)
					{
						// A zero count is stored as -1, so a later read returns -1.
						_explicitEvalDaysLeft = -1;
					}
					LicenseStatus = LicenseStatus.Expired;
				}
			}
		}
	}
}
