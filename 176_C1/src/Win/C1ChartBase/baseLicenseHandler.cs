/*
 * Holds licensing state that is fixed at construction and exposed read-only. Each constructor sets
 * at most one value, leaving IsEval true and the runtime support string "none" by default, and
 * IsWeb stays false. Dispose releases any held license and clears the reference, so calling it
 * again does nothing.
 */
using System;
using System.Reflection;

namespace C1.Win.C1ChartBase
{
	internal class baseLicenseHandler
	{
		private System.ComponentModel.License m_license;
		private bool m_isweb = false;
		private string m_runtimeInfo = "none";
		private bool m_iseval = true;

		internal baseLicenseHandler()
		{
		}
		internal baseLicenseHandler(bool iseval)
		{
			this.m_iseval = iseval;
		}
		internal baseLicenseHandler(string RunTimeInfo)
		{
			this.m_runtimeInfo = RunTimeInfo;
		}

		internal bool IsEval
		{
			get
			{
				return m_iseval;
			}
		}
		internal bool IsWeb
		{
			get
			{
				return m_isweb;
			}
		}
		internal void CheckLicense(Type LicensedClassType, object InstanceOfLicensedClass)
		{
			this.CheckLicense(LicensedClassType, InstanceOfLicensedClass, null);
		}

		internal void CheckLicense(Type LicensedClassType, object InstanceOfLicensedClass, Assembly CallingAssembly)
		{
		}

		internal string GetRunTimeSupportInfo()
		{
			return m_runtimeInfo;
		}
		internal void Dispose()
		{
			if (m_license != null)
				m_license.Dispose();
			m_license = null;
		}

	}
}
