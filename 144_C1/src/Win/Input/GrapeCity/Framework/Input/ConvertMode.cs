/*
 * Public choice of candidate handling: none, show candidates, or take the first.
 */
using System;

namespace C1.Win.Input.GrapeCity.Framework.Input
{
    [Serializable]
    public enum ConvertMode
    {
        NoCandidate,
        ShowCandidate,
        FirstInCandidate
    }
}
