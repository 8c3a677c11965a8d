/*
 * Exposes the current page number and the page count to report scripts, each with a tag and a
 * first-pass value for two-pass evaluation; only the page number can be assigned.
 */
using System;
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class PageWrapper : IScriptValue, IReadonlyScriptValue, ITwoPassIdentifier
    {
        C1FlexReport _report;

        public PageWrapper(C1FlexReport report)
        {
            _report = report;
        }

        public object GetTag()
        {
            return "{Page}";
        }

        public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
        {
            // The first-pass data is cast directly, so it must be a ReportFirstPassPosition; the
            // returned wrapper keeps its fragment, so the page number is read from that fragment's
            // page when GetValue is called on the wrapper.
            var firstPassPosition = (ReportFirstPassPosition)firstPassData;
            return new TwoPassWrapper()
            {
                RenderFragment = firstPassPosition.RenderFragment,
            };
        }

        #region IScriptValue Members

        public object GetValue()
        {
            return _report.Page;
        }

        public void SetValue(object value, ScriptEngine scriptEngine)
        {
            double page;
            if (!scriptEngine.TryToDbl(value, false, out page))
                throw new ArgumentException(string.Format(Strings.ScriptEngineInvalidValueNotNumber, ScriptEngine.FormatValue(value)));

            // The number is truncated toward zero, so 3.9 sets page 3.
            _report.Page = (int)page;
        }

        class TwoPassWrapper : IReadonlyScriptValue
        {
            public RenderFragment RenderFragment;
            public object GetValue()
            {
                // Yields -1 while the fragment or its page is not available.
                if (RenderFragment == null || RenderFragment.Page == null)
                    return -1;
                return RenderFragment.Page.PageNo;
            }
        }

        #endregion
    }

    internal class PagesWrapper : IReadonlyScriptValue, ITwoPassIdentifier
    {
        C1FlexReport _report;

        public PagesWrapper(C1FlexReport report)
        {
            _report = report;
        }

        public object GetTag()
        {
            return "{Pages}";
        }

        public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
        {
            // Returns itself, so the count is read from RenderPages when GetValue is called rather
            // than captured now.
            return this;
        }

        #region IScriptValue Members

        public object GetValue()
        {
            return _report.RenderPages.Count;
        }

        #endregion
    }
}
