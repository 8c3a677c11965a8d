// Loads the WinForms chart (C1.Win.C1Chart) at run time, so the custom fields assembly compiles without it: creates
// the chart control and reads the values of its enumerations by name ("Chart2DTypeEnum.Pie").
using System;
using System.Reflection;

namespace C1.C1Report.CustomFields
{
	internal static class DynLoader
	{
		const string c_ChartAssembly = "C1.Win.C1Chart";
		const string c_ChartNamespace = "C1.Win.C1Chart.";
		static Assembly s_chartAssembly;

		static Assembly ChartAssembly
		{
			get
			{
				if (s_chartAssembly == null)
				{
					foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
						if (a.GetName().Name == c_ChartAssembly)
							s_chartAssembly = a;
					if (s_chartAssembly == null)
						s_chartAssembly = Assembly.Load(c_ChartAssembly);
				}
				return s_chartAssembly;
			}
		}

		/// <summary>Creates the chart control (its constructor validates its licence).</summary>
		public static object CreateC1Chart()
		{
			Type t = ChartAssembly.GetType(c_ChartNamespace + "C1Chart", true);
			try
			{
				return Activator.CreateInstance(t);
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}

		/// <summary>The value of the chart's enumeration member named "EnumType.Member" (dynamic, so it assigns to the chart's typed properties).</summary>
		public static dynamic GetC1ChartEnumValue(string name)
		{
			int dot = name.LastIndexOf('.');
			Type t = ChartAssembly.GetType(c_ChartNamespace + name.Substring(0, dot), true);
			return Enum.Parse(t, name.Substring(dot + 1));
		}
	}
}
