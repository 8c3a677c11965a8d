using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace C1.Win.TouchToolKit.Properties
{
	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings and images.
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("C1.Win.TouchToolKit.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Overrides the current thread's CurrentUICulture property for all resource lookups using this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string ArgumentOutOfRange
		{
			get { return ResourceManager.GetString("ArgumentOutOfRange", resourceCulture); }
		}

		internal static string CannotChangeParameterDuringInertia
		{
			get { return ResourceManager.GetString("CannotChangeParameterDuringInertia", resourceCulture); }
		}

		internal static string IllegalPivotRadius
		{
			get { return ResourceManager.GetString("IllegalPivotRadius", resourceCulture); }
		}

		internal static string InertiaParametersUnspecified1and2
		{
			get { return ResourceManager.GetString("InertiaParametersUnspecified1and2", resourceCulture); }
		}

		internal static string InertiaParametersUnspecified2
		{
			get { return ResourceManager.GetString("InertiaParametersUnspecified2", resourceCulture); }
		}

		internal static string InertiaProcessorInvalidRadius
		{
			get { return ResourceManager.GetString("InertiaProcessorInvalidRadius", resourceCulture); }
		}

		internal static string InvalidTimestamp
		{
			get { return ResourceManager.GetString("InvalidTimestamp", resourceCulture); }
		}

		internal static Bitmap Magnifier_dark
		{
			get { return (Bitmap)ResourceManager.GetObject("Magnifier_dark", resourceCulture); }
		}

		internal static Bitmap Magnifier_light
		{
			get { return (Bitmap)ResourceManager.GetObject("Magnifier_light", resourceCulture); }
		}

		internal static string NoInertiaVelocitiesSpecified
		{
			get { return ResourceManager.GetString("NoInertiaVelocitiesSpecified", resourceCulture); }
		}

		internal static string OnlyProportionalExpansionSupported
		{
			get { return ResourceManager.GetString("OnlyProportionalExpansionSupported", resourceCulture); }
		}

		internal static string ValueMustBeFinite
		{
			get { return ResourceManager.GetString("ValueMustBeFinite", resourceCulture); }
		}

		internal static string ValueMustBeFiniteNonNegative
		{
			get { return ResourceManager.GetString("ValueMustBeFiniteNonNegative", resourceCulture); }
		}

		internal static string ValueMustBeFiniteOrNaN
		{
			get { return ResourceManager.GetString("ValueMustBeFiniteOrNaN", resourceCulture); }
		}
	}
}
