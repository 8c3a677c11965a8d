using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Win.FenleVel
{
    // The preview pane's view history, in no part: written from the pane's callers (FenleVelPane.DocumentAndHistory.cs:
    // AddViewStateToHistory, CurrentHistoryEntry, HistoryOptionsSavedActionsChanged), the tools integrator's history
    // buttons and the pane's behaviour designer form (the defaults it resets to).

    /// <summary>Where the documents of the view history are kept.</summary>
    public enum VisitedDocumentStorageEnum
    {
        /// <summary>In memory.</summary>
        Memory,
    }

    /// <summary>Which user actions the pane records in its view history, and how much history it keeps.</summary>
    public class HistoryOptions : INotifyPropertyChanged
    {
        internal const HistorySavedActionsEnum DefaultSavedActions =
            HistorySavedActionsEnum.Continuous | HistorySavedActionsEnum.PageLayout |
            HistorySavedActionsEnum.Rows | HistorySavedActionsEnum.Cols |
            HistorySavedActionsEnum.HideMarginsState | HistorySavedActionsEnum.ShowRulers |
            HistorySavedActionsEnum.ShowPrintableArea | HistorySavedActionsEnum.PrintingLayout |
            HistorySavedActionsEnum.PrinterSettings | HistorySavedActionsEnum.ZoomMode |
            HistorySavedActionsEnum.ZoomFactor | HistorySavedActionsEnum.StartPageChange |
            HistorySavedActionsEnum.HyperlinkJump | HistorySavedActionsEnum.Scroll |
            HistorySavedActionsEnum.TextSearch;

        private readonly FenleVelPane _pane;
        private HistorySavedActionsEnum _savedActions = DefaultSavedActions;
        private int _maxHistoryLength = 64;
        private int _maxVisitedDocuments = 10;
        private VisitedDocumentStorageEnum _visitedDocumentStorage = VisitedDocumentStorageEnum.Memory;

        internal HistoryOptions(FenleVelPane pane)
        {
            _pane = pane;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The user actions recorded in the history.</summary>
        [DefaultValue(DefaultSavedActions)]
        public HistorySavedActionsEnum SavedActions
        {
            get { return _savedActions; }
            set
            {
                if (_savedActions == value)
                    return;
                HistorySavedActionsEnum old = _savedActions;
                _savedActions = value;
                if (_pane != null)
                    _pane.HistoryOptionsSavedActionsChanged(old, value);
                OnPropertyChanged("SavedActions");
            }
        }

        /// <summary>The most history entries kept (the oldest go first).</summary>
        [DefaultValue(64)]
        public int MaxHistoryLength
        {
            get { return _maxHistoryLength; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                if (_maxHistoryLength == value)
                    return;
                _maxHistoryLength = value;
                OnPropertyChanged("MaxHistoryLength");
            }
        }

        /// <summary>The most visited documents kept (the oldest go first).</summary>
        [DefaultValue(10)]
        public int MaxVisitedDocuments
        {
            get { return _maxVisitedDocuments; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                if (_maxVisitedDocuments == value)
                    return;
                _maxVisitedDocuments = value;
                OnPropertyChanged("MaxVisitedDocuments");
            }
        }

        /// <summary>Where the visited documents are kept.</summary>
        [DefaultValue(VisitedDocumentStorageEnum.Memory)]
        public VisitedDocumentStorageEnum VisitedDocumentStorage
        {
            get { return _visitedDocumentStorage; }
            set
            {
                if (_visitedDocumentStorage == value)
                    return;
                _visitedDocumentStorage = value;
                OnPropertyChanged("VisitedDocumentStorage");
            }
        }

        /// <summary>Whether any option differs from its default.</summary>
        internal bool ShouldSerialize()
        {
            return _savedActions != DefaultSavedActions || _maxHistoryLength != 64 || _maxVisitedDocuments != 10
                || _visitedDocumentStorage != VisitedDocumentStorageEnum.Memory;
        }

        internal void Reset()
        {
            SavedActions = DefaultSavedActions;
            MaxHistoryLength = 64;
            MaxVisitedDocuments = 10;
            VisitedDocumentStorage = VisitedDocumentStorageEnum.Memory;
        }

        public override string ToString()
        {
            return string.Empty;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>An entry of the view history: the view (page, zoom, scroll), the action that led to it, and its document.</summary>
    public class ViewHistoryItem
    {
        internal ViewHistoryItemCollection Owner;

        /// <summary>The pane whose history holds the entry (null before it is added).</summary>
        public FenleVelPane Pane
        {
            get { return Owner == null ? null : Owner.Pane; }
        }

        /// <summary>The index of the entry in its history, or -1.</summary>
        public int Index
        {
            get { return Owner == null ? -1 : Owner.IndexOf(this); }
        }

        /// <summary>The view the entry goes back to.</summary>
        public ViewState ViewState { get; set; }

        /// <summary>The user action that made the entry.</summary>
        public HistorySavedActionsEnum UserAction { get; set; }

        /// <summary>The document the entry shows.</summary>
        public VisitedDocument VisitedDocument { get; set; }

        /// <summary>The caption of the entry (the history buttons' menus show it).</summary>
        public string Caption { get; set; }

        /// <summary>Takes the zoom the pane's layout set while the entry was current (a resize in custom zoom).</summary>
        internal void UpdateCurrentZoomFactor(double zoomFactor)
        {
            if (ViewState != null)
                ViewState.ZoomFactor = (float)zoomFactor;
        }

        public override string ToString()
        {
            return Caption ?? string.Empty;
        }
    }

    /// <summary>The view history of a pane, the oldest entry first.</summary>
    public class ViewHistoryItemCollection : Collection<ViewHistoryItem>
    {
        internal ViewHistoryItemCollection(FenleVelPane pane)
        {
            Pane = pane;
        }

        /// <summary>The pane whose history this is.</summary>
        public FenleVelPane Pane { get; private set; }

        protected override void InsertItem(int index, ViewHistoryItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertItem(index, item);
            item.Owner = this;
        }

        protected override void SetItem(int index, ViewHistoryItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            ViewHistoryItem old = this[index];
            base.SetItem(index, item);
            if (old != item)
                old.Owner = null;
            item.Owner = this;
        }

        protected override void RemoveItem(int index)
        {
            ViewHistoryItem old = this[index];
            base.RemoveItem(index);
            old.Owner = null;
        }

        protected override void ClearItems()
        {
            foreach (ViewHistoryItem item in this)
                item.Owner = null;
            base.ClearItems();
        }
    }
}
