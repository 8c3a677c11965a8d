using System;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// EShouldNeverBeHere is an exception thrown on an impossible code path.
    /// </summary>
    public class EShouldNeverBeHere : Exception
    {
    }
}
