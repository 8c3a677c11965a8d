using System;
using System.ComponentModel;

namespace C1.FenleVel
{
    // What 217's own C1PrintOptions.cs (src/FenleVel, built with these) names and no part holds: the page
    // scaling modes it and PrintingUtil test, and the description attribute of its properties.

    /// <summary>How a page is scaled to the paper when the document prints.</summary>
    public enum PageScalingEnum
    {
        /// <summary>The page prints at its own size, centred on the paper or at its top left corner.</summary>
        NoScaling,
        /// <summary>A page larger than the paper is shrunk to fit it; a smaller page is not enlarged.</summary>
        ReduceToPaper,
        /// <summary>The page is shrunk or enlarged to fit the paper.</summary>
        Auto,
        /// <summary>The name the preview pane gives to <see cref="NoScaling"/>.</summary>
        None = NoScaling,
    }

    /// <summary>
    /// Description attribute of the engine's members: the engine's strings hold no localized descriptions, so the
    /// English description is the description; the key names the member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(description)
        {
            Key = key;
        }

        /// <summary>The member the description is of ("Class.Member").</summary>
        public string Key { get; private set; }
    }
}
