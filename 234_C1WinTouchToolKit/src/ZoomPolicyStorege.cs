/*
 * Chooses the zoom policy for a control type from two lists, custom and default. The lookup walks
 * from the type itself up through its base classes to Control. At each level it checks the custom
 * list before the default list and takes the last matching entry in that list. The first hit wins,
 * so a policy for a more derived type beats one for a base type, and at the same level a custom
 * policy beats a default one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ZoomPolicyStorege
    {
        public ZoomPolicyStorege()
        {
            CustomResizePolicies = new List<ZoomPolicy>();
        }

        public ZoomPolicyStorege(List<ZoomPolicy> defaultResizePolicies):this()
        {
            DefaultResizePolicies = defaultResizePolicies;
        }

        /// <summary>
        /// Only the constructor that takes a list sets this; with the parameterless constructor it
        /// stays null until assigned.
        /// </summary>
        public List<ZoomPolicy> DefaultResizePolicies { get; internal set; }

        /// <summary>
        /// Starts as an empty list, so lookups can check it before any custom policy is added.
        /// </summary>
        public List<ZoomPolicy> CustomResizePolicies { get; private set; }

        /// <summary>
        /// Method of get item.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ZoomPolicy this[Type type]
        {
            get
            {
                return GetItem(type);
            }
        }

        /// <summary>
        /// Method of get item.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ZoomPolicy GetItem(Type type)
        {
            // Returns null when nothing matches any ancestor, or when the type is neither Control
            // nor derived from it.
            foreach (Type ancestorType in GetAncestorsType(type))
            {
                // FindLast makes a policy added later take priority over an earlier one for the
                // same type.
                ZoomPolicy item = CustomResizePolicies.FindLast(policy => policy.IsForType(ancestorType));
                if (item != null)
                {
                    return item;
                }
                item = DefaultResizePolicies.FindLast(policy => policy.IsForType(ancestorType));
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Method of get ancestors type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IEnumerable<Type> GetAncestorsType(Type type)
        {
            // For a Control subclass, yields the type and then each base type up to and including
            // Control. For example, FlowLayoutPanel yields FlowLayoutPanel, Panel,
            // ScrollableControl and Control. Control itself yields only Control, and any other
            // type or null yields nothing.
            if (type != null)
            {
                if (type.IsSubclassOf(typeof(Control)))
                {
                    yield return type;
                    do
                    {
                        if (type != null)
                        {
                            type = type.BaseType;
                        }
                        yield return type;
                    }
                    while (type != typeof(Control));
                    yield break;
                }
                if (type == typeof(Control))
                {
                    yield return typeof(Control);
                }
            }
        }

        /// <summary>
        /// Method of try get value.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="policy"></param>
        /// <returns></returns>
        public bool TryGetValue(Type type, out ZoomPolicy policy)
        {
            // The found policy, or null, is assigned to the out parameter, and the result is true
            // only when it is not null.
            return (policy = GetItem(type)) != null;
        }



    }
}
