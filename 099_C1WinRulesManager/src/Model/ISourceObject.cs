/*
 * Describes a formatting target that mirrors the rule list by position: rules are added, removed,
 * moved or replaced at an index, or reapplied in bulk. Each of those calls takes an update flag
 * that defaults to true, and UpdateView is a separate call; it also exposes the view, calculation
 * engine and culture.
 */
using System.Collections.Generic;
using System.Globalization;
using C1.Win.RulesManager.Model.Engine;
using C1.Win.CoditionalFormatting;
using C1.CalcEngine;

namespace C1.Win.RulesManager.Model
{
    internal interface ISourceObject
    {
        CultureInfo Culture { set; get; }

        IFormattableView View { get; }

        C1CalcEngine Engine { get; }

        void AddRule(int idx, IRule rule, bool update = true);
        void RemoveRule(int idx, bool update = true);
        void MoveRule(int oldIdx, int newIdx, bool update = true);
        void UpdateRule(int idx, IRule rule, bool update = true);
        void UpdateRules(IEnumerable<IRule> rules, bool update = true);
        void UpdateView();
        void FullUpdate(IEnumerable<IRule> rules, bool update = true);
        BoundaryValue GetBoundaries(int idx);
    }
}
