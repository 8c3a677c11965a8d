/*
 * Base for bindings of a two-argument (outer, inner) transformation that records which arguments
 * the source expression reads.
 */
namespace C1.LiveLinq.LiveViews.Transformation
{
    internal abstract class BinaryPropertyBinding : PropertyBinding
    {
        #region Public data...

        public bool DependsOnOuter { get; protected set; }

        public bool DependsOnlyOnOuter
        {
            get
            {
                return (DependsOnOuter && !DependsOnInner);
            }
        }

        public bool DependsOnInner { get; protected set; }

        public bool DependsOnlyOnInner
        {
            get
            {
                return (DependsOnInner && !DependsOnOuter);
            }
        }

        /// <summary>
        /// Gives 0 or 1 only when exactly one argument is read; reading both or neither gives -1.
        /// </summary>
        public override int DependParamOrdinal
        {
            get
            {
                if (DependsOnlyOnOuter)
                    return 0;
                if (DependsOnlyOnInner)
                    return 1;
                return -1;
            }
        }

        #endregion
    }
}
