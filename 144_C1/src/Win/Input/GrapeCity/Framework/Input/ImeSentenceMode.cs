/*
 * Public sentence-mode options, Inherit 0 to Direct 5; the editors namespace has an internal twin.
 */
using System;

namespace C1.Win.Input.GrapeCity.Framework.Input
{
    [Serializable]
    public enum ImeSentenceMode
    {
        Inherit,
        NoControl,
        Normal,
        BiasForNames,
        BiasForSpeech,
        Direct
    }
}
