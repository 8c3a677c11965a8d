/*
 * Wraps a session report location as a context whose equality and hash code come only from that
 * location, so contexts with equal locations match.
 */
using System;
using System.Linq.Expressions;

namespace BELVIVAN.Document
{
    class C1SSRSContext : C1DocumentSourceContext
    {
        public readonly SSRSSessionReportLocation Location;

        public C1SSRSContext(SSRSSessionReportLocation location)
        {
            Location = location;
        }

        public override int GetHashCode() => Location?.GetHashCode() ?? 0;

        public override bool Equals(object obj)
        {
            C1SSRSContext x = obj as C1SSRSContext;
            if (x == null) return false;

            // object.Equals treats two null locations as equal, which agrees with the zero hash
            // given for a null location.
            return object.Equals(Location, x.Location);
        }
    }
}
