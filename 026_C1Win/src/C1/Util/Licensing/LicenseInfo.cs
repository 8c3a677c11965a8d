#region Using directives

using System;
using System.ComponentModel;

#endregion Using directives

namespace C1.Util.Licensing
{

	// represents a partial license.
	internal class LicenseInfo : License
	{
		// licensing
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

		// provide key
		internal string Key
		{
			get;
			set;
		}

		/// <summary>
		/// int.MaxValue until set, so with no evaluation status EvaluationDaysLeft comes out as 30
		/// - int.MaxValue, a large negative number that reads as expired.
		/// </summary>
		internal int evalDaysElapsed = int.MaxValue;
		/// <summary>
		/// int.MinValue means "not computed yet". The EvaluationDaysLeft getter fills it in on
		/// first read.
		/// </summary>
		private int _explicitEvalDaysLeft = int.MinValue;

		internal LicenseInfo(System.Type type, LicenseStatus licenseStatus)
		{
			Type = type;
			this.LicenseStatus = licenseStatus;
		}

		internal LicenseStatus LicenseStatus { get; set; }

		internal System.Type Type { get; set; }

		// the time we could have been evaluating
		// determines how long the user could have been using this component, but NOT how much time is left.
		// To determine how much time is left, use EvaluationDaysLeft.
		internal int EvaluationDaysElapsed
		{
			get
			{
				// Under EVALUATION this returns -1, so EvaluationDaysLeft becomes 30 - (-1) = 31.
				if (LicenseStatus != LicenseStatus.EVALUATION)
					return evalDaysElapsed;

				// otherwise, this has an explicitly evaluation status: hide the actual info
				return -1;
			}
		}

		// flag to determine if it should show a nag
		internal bool ShouldNag { get; set; }

		internal bool IsValid
		{
			get
			{
				return LicenseStatus == LicenseStatus.Valid;
			}
		}

		internal bool IsExpired
		{
			get
			{
				return LicenseStatus == LicenseStatus.Expired;
			}
		}

		internal bool IsLocalHost { get; set; }

		internal int EvaluationDaysLeft
		{
			get
			{
				// Computed once and cached. Later changes to LicenseStatus do not recompute it.
				if (_explicitEvalDaysLeft == int.MinValue)
				{
					_explicitEvalDaysLeft = EVAL_DURATION - EvaluationDaysElapsed;
				}
				return _explicitEvalDaysLeft;
			}
			set
			{
				_explicitEvalDaysLeft = value;
				// Zero is stored as -1, so a stored value is never 0. Any value at or below zero
				// also forces the status to Expired.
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
