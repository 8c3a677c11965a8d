/*
 * Describes a disposable list element holding styled children, tracking a current element and
 * index, with add, bulk add and clear.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.RulesManager.View
{
    internal interface IListElement<T> : IValuableElement<T>, IDisposable
    {
        IValuableElement<T> CurrentElement { get; set; }
        int CurrentIndex { get; set; }

        void Add(IStyledElement element);
        void AddRange(IEnumerable<IStyledElement> elements);
        void Clear();
    }
}
