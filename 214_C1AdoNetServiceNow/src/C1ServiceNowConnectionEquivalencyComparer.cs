/*
 * Tells Visual Studio's data tools whether two connections are the same by comparing their
 * connection properties as text.
 */
using System;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace C1.AdoNet.ServiceNow
{
    public class C1ServiceNowConnectionEquivalencyComparer : DataConnectionEquivalencyComparer
    {
        public C1ServiceNowConnectionEquivalencyComparer()
        {
        }

        protected override bool AreEquivalent(IVsDataConnectionProperties connectionProperties1, IVsDataConnectionProperties connectionProperties2)
        {
            // Ordinal, case-insensitive comparison, so property strings differing only in letter
            // case count as the same connection.
            return connectionProperties1.ToString().Equals(connectionProperties2.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
