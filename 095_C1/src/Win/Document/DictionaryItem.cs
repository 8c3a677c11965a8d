/*
 * Base for named dictionary entries: a non-empty name is required at construction and on rename,
 * and the owner is exposed typed as Dictionary.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using System.ComponentModel;
using C1.Win.Interop;
using FC = C1.Win.Document.FloatExtensions;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DictionaryItem : NamedObject
    {
        /// <summary>
        /// Skips the name check, so instances built through this constructor can exist without a
        /// name until one is set.
        /// </summary>
        internal DictionaryItem()
            : base()
        {
        }

        public DictionaryItem(string name)
            : base()   
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exception(string.Format(Strings.NameCantBeNullOrEmpty, GetType().FullName));
            }
            Name = name;
        }

        /// <summary>
        /// Every rename that goes through SetName must pass the same null-or-empty check as the
        /// public constructor, which throws before base.SetName runs.
        /// </summary>
        protected override void SetName(string newName)        
        {
            if (string.IsNullOrEmpty(newName))
            {
                throw new Exception(string.Format(Strings.NameCantBeNullOrEmpty, GetType().FullName));
            }
            base.SetName(newName);
        }

        /// <summary>
        /// A document dictionary that contains this item.
        /// </summary>
        public Dictionary Owner
        {
            get
            {
                return (Dictionary)base.Owner;
            }
            set
            {
                base.Owner = value;
            }
        }

    }
}
