/*
 * Describes the model that links rules to the objects they format. It attaches and detaches target
 * objects, exposes the data source, field names, culture, rule list and expression service, and
 * notifies listeners of changes; it also supports batched updates and disposal.
 */
using System;
using C1RM = C1.Win.RulesManager;
using C1.Win.CoditionalFormatting;

using System.ComponentModel;

using System.Globalization;

namespace C1.Win.RulesManager.Model
{
    internal interface IRulesModel : INotifyPropertyChanged, IUpdatable, IDisposable
    {
        event ListChangedEventHandler RulesChanged;

        object DataSource { get; }

        System.Collections.Generic.IEnumerable<string> Fields { get; }

        RuleCollection Rules { get; }

        CultureInfo Culture { get; }

        IExpressionsModel Expressions { get; }

        void AttachObject(object obj);
        /// <summary>
        /// disposing defaults to false; pass true when detaching as part of disposal.
        /// </summary>
        void DetachObject(object obj, bool disposing = false);
        bool IsObjectSupported(object obj);
        bool IsAttached(object obj);

        void RaiseBeforeTooltipShow(BeforeTooltipShowEventArgs e);
    }
}
