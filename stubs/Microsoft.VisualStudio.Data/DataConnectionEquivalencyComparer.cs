// Stand-in for the Visual Studio data designer host API (Microsoft.VisualStudio.Data.Framework):
// the host asks whether two connection strings name the same connection; the provider decides on
// the parsed properties.
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Microsoft.VisualStudio.Data.Framework
{
    public abstract class DataConnectionEquivalencyComparer
    {
        public virtual bool Equals(string connectionString1, string connectionString2)
        {
            var properties1 = new AdoDotNetConnectionProperties();
            properties1.Parse(connectionString1);
            var properties2 = new AdoDotNetConnectionProperties();
            properties2.Parse(connectionString2);
            return AreEquivalent(properties1, properties2);
        }

        protected abstract bool AreEquivalent(IVsDataConnectionProperties connectionProperties1, IVsDataConnectionProperties connectionProperties2);
    }
}
