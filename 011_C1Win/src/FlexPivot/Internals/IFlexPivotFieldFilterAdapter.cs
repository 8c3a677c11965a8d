/*
 * Declares what a field filter editor needs from a pivot field: its caption, type, format and
 * range, its unique and lookup values, and the values shown. BeginUpdate and EndUpdate bracket
 * changes, and EngineUpdateCompleted and property-change events report them.
 */
using C1.PivotEngine;
using C1.Util.Localization;
using C1.Win.FlexPivot;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

#nullable disable

namespace C1.Win.FlexPivot.Internals
{
    internal interface IFlexPivotFieldFilterAdapter : INotifyPropertyChanged
    {
        // filter
        string Caption { get; }
        Type Type { get; }
        string Format { get; }
        IRangeInfo RangeInfo { get; }

        void SetField(PivotField field);

        // list
        List<object> EngineGetUniqueValues();

        IDictionary<object, string> Lookup { get; }

        IEnumerable Values { get; }

        IEnumerable FilterValues { get; }

        /// <summary>
        /// ShowValues is the only settable member here; all other members are read-only.
        /// </summary>
        object[] ShowValues { get; set; }

        event EventHandler EngineUpdateCompleted;

        void BeginUpdate();

        void EndUpdate();
    }
}
