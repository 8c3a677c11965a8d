// Written for the build: the empty event payload that Listeners/Weak/Event.cs triggers with
// (no part holds it).
using System;

namespace C1.LiveLinq
{
    /// <summary>
    /// A type with a single value, for events that carry no data.
    /// </summary>
    internal struct Unit : IEquatable<Unit>
    {
        public bool Equals(Unit other) => true;

        public override bool Equals(object obj) => obj is Unit;

        public override int GetHashCode() => 0;

        public override string ToString() => "()";
    }
}
