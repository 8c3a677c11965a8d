/*
 * Wraps an SSRS session report location as a document source context whose equality and hash code
 * follow only that location, so contexts built from equal locations compare equal and hash alike.
 */
using System;
using C1.Win.Document.Serialization;
using C1.Win.Ssrs;
using GrapeCity.Documents.Pdf;

namespace C1.Win.Document
{
	internal class C1SSRSContext : C1DocumentSourceContext
	{
		public readonly SSRSSessionReportLocation Location;

		public C1SSRSContext(SSRSSessionReportLocation location)
		{
			Location = location;
		}

		public override int GetHashCode()
		{
			if (Location != null)
				return Location.GetHashCode();
			// A null location hashes to 0, and Object.Equals treats two null locations as equal.
			return 0;
		}

		public override bool Equals(object obj)
		{
			var rhs = obj as C1SSRSContext;
			if (rhs == null)
			{
				return false;
			}
			return Object.Equals(Location, rhs.Location);
		}
	}
}
