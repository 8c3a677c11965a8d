/*
 * Compares view rows by delegating to object.Equals and to each row's own GetHashCode, passing
 * both sides through an identity Extract step. A single shared Instance is exposed, and the
 * private constructor stops any other instance from being made.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using C1.LiveLinq.Collections;
using System.Windows.Controls;
using C1.LiveLinq.Collections.Aux;

namespace C1.LiveLinq.LiveViews
{
    #region ViewRowEqualityComparer
    internal class ViewRowEqualityComparer : IEqualityComparer<ViewRow>
    {
        public static readonly ViewRowEqualityComparer Instance = new ViewRowEqualityComparer();

        private ViewRowEqualityComparer()
        { }

        private ViewRow Extract(ViewRow row)
        {
            return row;
        }

        #region IEqualityComparer<ViewRow> Members
        public bool Equals(ViewRow x, ViewRow y)
        {
            return object.Equals(Extract(x), Extract(y));
        }
        public int GetHashCode(ViewRow obj)
        {
            return Extract(obj).GetHashCode();
        }
        #endregion
    }
    #endregion
}
