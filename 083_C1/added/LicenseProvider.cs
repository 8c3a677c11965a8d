// The licence provider FlexChart names in its [LicenseProvider] attribute, in no part: a component-model
// licence check of a Blazor chart goes through the Blazor controls' own check (C1.Blazor.Core.LicenseManager),
// which throws when no licence is found.
using System;
using System.ComponentModel;

namespace C1.Blazor.Chart
{
    internal class LicenseProvider<T> : System.ComponentModel.LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            try
            {
                C1.Blazor.Core.LicenseManager.Validate();
            }
            catch (UnauthorizedAccessException)
            {
                if (allowExceptions)
                    throw;
                return null;
            }
            return new ChartLicense(typeof(T).FullName);
        }

        class ChartLicense : License
        {
            readonly string _key;

            public ChartLicense(string key)
            {
                _key = key;
            }

            public override string LicenseKey
            {
                get { return _key; }
            }

            public override void Dispose()
            {
            }
        }
    }
}
