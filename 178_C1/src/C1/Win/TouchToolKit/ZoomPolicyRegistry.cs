namespace C1.Win.TouchToolKit
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides functionality to control the management of zooming.
    /// </summary>
    internal partial class ZoomPolicyRegistry
    {
        // <summary>
        // Data member for default policies collection.
        // </summary>
        private List<ZoomPolicy> _basePolicies;

        // <summary>
        // Data member for custom policies collection.
        // </summary>
        private List<ZoomPolicy> _userPolicies;

        /// <summary>
        /// Instantiates a ZoomPolicyRegistry object.
        /// </summary>
        public ZoomPolicyRegistry()
        {
            this.CustomPolicies = new List<ZoomPolicy>();
        }

        /// <summary>
        /// Instantiates a ZoomPolicyRegistry object.
        /// </summary>
        /// <param name="basePolicies">The collection of zoom policies that define the configuration of the ZoomPolicyRegistry.</param>
        public ZoomPolicyRegistry(List<ZoomPolicy> basePolicies)
            : this()
        {
            this.DefaultPolicies = basePolicies;
        }

        /// <summary>
        /// Gets or sets the collection of default zoom policies that define the configuration of the ZoomPolicyRegistry.
        /// </summary>
        public List<ZoomPolicy> DefaultPolicies
        {
            get { return this._basePolicies; }
            internal set { this._basePolicies = value; }
        }

        /// <summary>
        /// Gets or sets the collection of custom zoom policies that define the configuration of the ZoomPolicyRegistry.
        /// </summary>
        public List<ZoomPolicy> CustomPolicies
        {
            get { return this._userPolicies; }
            private set { this._userPolicies = value; }
        }

        /// <summary>
        /// Returns the zoom policy associated with the provided control type from either 
        /// the default policies or the custom policies.
        /// </summary>
        /// <param name="controlType">A Type object that represents the type of control to find a policy for.</param>
        /// <returns>A ZoomPolicy object that represents the appropriate policy for the type of control.</returns>
        public ZoomPolicy this[Type controlType]
        {
            get { return this.FindPolicy(controlType); }
        }

        // helper method to find zoom policy accordingly
        public ZoomPolicy FindPolicy(Type controlType)
        {
            // Searches from the most derived type up to Control, so a derived class's own policy
            // wins over one for its base.
            foreach (var type in BaseTypes(controlType))
            {
                ZoomPolicy zp = null;
                // find from CustomPolicies first.
                zp = this.CustomPolicies.FindLast(crtZP => crtZP.MatchesTargetType(type));
                if (zp != null)
                {
                    return zp;
                }

                // then find from DefaultPolicies
                zp = this.DefaultPolicies.FindLast(crtZP => crtZP.MatchesTargetType(type));
                if (zp != null)
                {
                    return zp;
                }
            }
            // Null is returned for types not derived from Control or with no matching policy.
            return null;
        }

        public static IEnumerable<Type> BaseTypes(Type sourceType)
        {
            if (sourceType == null)
            {
                yield break;
            }
            // Only Control and its subclasses yield anything; other types yield an empty sequence.
            if (sourceType.IsSubclassOf(typeof(System.Windows.Forms.Control)))
            {
                yield return sourceType;
                Type currentType = sourceType;
                do
                {
                    if (currentType != null)
                    {
                        currentType = currentType.BaseType;
                    }
                    // The loop ends after yielding Control itself, so Control is always the last
                    // type tried.
                    yield return currentType;
                }
                while (currentType != typeof(System.Windows.Forms.Control));
            }
            else if (sourceType == typeof(System.Windows.Forms.Control))
            {
                yield return typeof(System.Windows.Forms.Control);
            }
        }

        /// <summary>
        /// Determines if there is an existing zoom policy associated with the provided control type from either 
        /// the default policies or the custom policies.
        /// </summary>
        /// <param name="controlType">A Type object that represents the type of control to find a policy for.</param>
        /// <param name="policy">A ZoomPolicy object that will be assigned to the existing policy if there is one.</param>
        /// <returns>If there is an existing policy, returns True, else False.</returns>
        public bool TryFindPolicy(Type controlType, out ZoomPolicy policy)
        {
            // Assigns policy even when the search fails, so the out value is null on false.
            return (policy = this.FindPolicy(controlType)) != null;
        }
    }
}
