/*
 * Backs the Gantt view's timescale dialog with a copy of the view's timescale settings, built from
 * the view in the constructor, which the dialog's bindings edit through the tier properties below.
 * The constructor fills a per-unit table of format strings and rendered samples, and the Format
 * and Example drop-downs read from it, so it must exist before any binding asks for those lists.
 * Changing a tier's unit refreshes that tier's lists and resets its format to the first entry for
 * the new unit. Apply checks that the visible tiers are ordered by unit, then runs a
 * ChangeTimescaleCommand from the view's live settings to the edited copy and closes the dialog.
 * CanBeClosed makes a close request first dismiss any open drop-down.
 */
using C1.GanttView;
using BELVIVAN.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// View model for the timescale dialog; the base class supplies the view, RaisePropertyChanged,
    /// CloseCommand and the apply and close hooks overridden at the end.
    /// </summary>
    internal class TimescaleDialogViewModel : GanttViewDialogViewModel
    {
        /// <summary>
        /// Edited settings for all three tiers, created once in the constructor; every tier
        /// property reads and writes this object, and Apply hands it to the change command as the
        /// new state.
        /// </summary>
        private TimescaleState currentState;
        /// <summary>
        /// Backing value for TabSelectedIndex; 0, 1 and 2 mark the top, middle and bottom tier, and
        /// 3 is set when no tier is visible.
        /// </summary>
        private int tabSelectedIndex;
        /// <summary>
        /// Command exposed to the view that reruns the tab selection based on tier visibility.
        /// </summary>
        private GanttViewCommand updataTierVisibilty;
        /// <summary>
        /// Maps each timescale unit to its format strings (keys) and rendered samples (values);
        /// filled by InstallFormatAndExample and only read afterwards.
        /// </summary>
        Dictionary<TimescaleUnits, Dictionary<string, string>> _dctFormatAndExample;

        /// <summary>
        /// Gets a clone of all the settings affected by the Timescale dialog.
        /// </summary>
        public TimescaleState CurrentState
        {
            // Returns the same edited object on every read, so changes made through it show up in
            // the tier properties and in what Apply commits.
            get
            {
                return currentState;
            }
        }

        /// <summary>
        /// Gets or sets the index that determines the currently selected tier type.
        /// </summary>
        public int TabSelectedIndex
        {
            get
            {
                return tabSelectedIndex;
            }
            // Raises the notification on every assignment, including one that repeats the current
            // value.
            set
            {
                tabSelectedIndex = value;
                this.RaisePropertyChanged("TabSelectedIndex");
            }
        }

        /// <summary>
        /// Gets the items in the "Tier units" drop-down control.
        /// </summary>
        public Dictionary<TimescaleUnits, string> TimescaleUnitsItems
        {
            // Builds a new dictionary on every read, so each binding refresh gets fresh localized
            // names.
            get
            {
                return CreateTimescaleUnitsItems();
            }
        }

        /// <summary>
        /// Gets the items in the "Instant" drop-down control.
        /// </summary>
        public Dictionary<ScaleLabelInstant, string> ScaleLabelInstantItems
        {
            // Like the units list, this is rebuilt on each read from localized strings with
            // English fallbacks.
            get
            {
                return CreateScaleLabelInstantItems();
            }
        }

        /// <summary>
        /// Gets the items in the "Alignment" drop-down control.
        /// </summary>
        public Dictionary<ScaleLabelAlignment, string> ScaleLabelAlignmentItems
        {
            // Also rebuilt on each read; the dictionary keys are the enum values the binding
            // stores.
            get
            {
                return CreateScaleLabelAlignmentItems();
            }
        }

        /// <summary>
        /// Gets the items in the "Format" drop-down control.
        /// </summary>
        public List<string> TopFormatItems
        {
            // Lists the formats registered for the top tier's current unit; refreshed by the
            // TopUnit setter, which raises this property's name.
            get
            {
                return GetFormats(this.TopUnit);
            }
        }
        /// <summary>
        /// Format list for the middle tier's current unit, refreshed by the MiddleUnit setter.
        /// </summary>
        public List<string> MiddleFormatItems
        {
            get
            {
                return GetFormats(this.MiddleUnit);
            }
        }
        /// <summary>
        /// Format list for the bottom tier's current unit, refreshed by the BottomUnit setter.
        /// </summary>
        public List<string> BottomFormatItems
        {
            get
            {
                return GetFormats(this.BottomUnit);
            }
        }


        /// <summary>
        /// Gets the items in the "Example" drop-down control.
        /// </summary>
        public List<string> TopExampleItems
        {
            // Samples come from the same dictionary as TopFormatItems, and a dictionary enumerates
            // Values in the same order as Keys, so the sample at index i belongs to the format at
            // index i.
            get
            {
                return GetExamples(this.TopUnit);
            }
        }

        /// <summary>
        /// Position-matched to MiddleFormatItems for the same reason.
        /// </summary>
        public List<string> MiddleExampleItems
        {
            get
            {
                return GetExamples(this.MiddleUnit);
            }
        }

        /// <summary>
        /// Position-matched to BottomFormatItems for the same reason.
        /// </summary>
        public List<string> BottomExampleItems
        {
            get
            {
                return GetExamples(this.BottomUnit);
            }
        }

        /// <summary>
        /// Gets the "Top tier" data.
        /// </summary>
        public ScaleTierSettings TopTierData
        {
            get
            {
                // Returns the tier object held by the edited state, so bindings on its members
                // change the state directly without any notification from this class.
                return currentState.TopTier;
            }
        }

        /// <summary>
        /// Gets the "Middle tier" data.
        /// </summary>
        public ScaleTierSettings MiddleTierData
        {
            get
            {
                return currentState.MiddleTier;
            }
        }

        /// <summary>
        /// Gets the "Bottom tier" data.
        /// </summary>
        public ScaleTierSettings BottomTierData
        {
            get
            {
                return currentState.BottomTier;
            }
        }

        /// <summary>
        /// Gets or sets whether the "Top tier" uses fiscal years.
        /// </summary>
        public bool TopUseFiscalYear
        {
            get
            {
                return this.currentState.TopTier.UseFiscalYear;
            }
            // Writes straight into the edited top tier; nothing reaches the view until Apply.
            set
            {
                this.currentState.TopTier.UseFiscalYear = value;
                this.RaisePropertyChanged("TopUseFiscalYear");
            }
        }

        /// <summary>
        /// Gets or sets whether the "Middle tier" uses fiscal years.
        /// </summary>
        public bool MiddleUseFiscalYear
        {
            get
            {
                return currentState.MiddleTier.UseFiscalYear;
            }
            // Same write-through behaviour as TopUseFiscalYear, for the middle tier.
            set
            {
                currentState.MiddleTier.UseFiscalYear = value;
                RaisePropertyChanged("MiddleUseFiscalYear");
            }
        }

        /// <summary>
        /// Gets or sets whether the "Bottom tier" uses fiscal years.
        /// </summary>
        public bool BottomUseFiscalYear
        {
            get
            {
                return currentState.BottomTier.UseFiscalYear;
            }
            // Same write-through behaviour, for the bottom tier.
            set
            {
                currentState.BottomTier.UseFiscalYear = value;
                RaisePropertyChanged("BottomUseFiscalYear");
            }
        }

        /// <summary>
        /// Gets or sets the "Top tier" format.
        /// </summary>
        public string TopFormat
        {
            get
            {
                return this.TopTierData.Format;
            }
            // Stores any string without checking that it is in TopFormatItems; the unit setters
            // depend on this when they assign the first format of a new unit.
            set
            {
                this.TopTierData.Format = value;
                this.RaisePropertyChanged("TopFormat");
            }
        }

        /// <summary>
        /// Gets or sets the "Middle tier" format.
        /// </summary>
        public string MiddleFormat
        {
            get
            {
                return MiddleTierData.Format;
            }
            // Stores the value unchecked, like TopFormat.
            set
            {
                MiddleTierData.Format = value;
                RaisePropertyChanged("MiddleFormat");
            }
        }

        /// <summary>
        /// Gets or sets the "Bottom tier" format.
        /// </summary>
        public string BottomFormat
        {
            get
            {
                return BottomTierData.Format;
            }
            // Stores the value unchecked, like TopFormat.
            set
            {
                BottomTierData.Format = value;
                RaisePropertyChanged("BottomFormat");
            }
        }

        /// <summary>
        /// Gets or sets the "Top tier" unit.
        /// </summary>
        public TimescaleUnits TopUnit
        {
            get
            {
                return this.TopTierData.Units;
            }
            // Only a real change does anything, so rebinding the same unit keeps the format the
            // user picked.
            set
            {
                if (this.TopTierData.Units != value)
                {
                    this.TopTierData.Units = value;
                    // The unit is stored first so the list getters, which read TopUnit, return the
                    // new unit's entries when the view reacts to these notifications.
                    this.RaisePropertyChanged("TopFormatItems");
                    this.RaisePropertyChanged("TopExampleItems");
                    // Resets the format to the first entry for the new unit, because the old
                    // format may not be listed for it; this requires every unit to have at least
                    // one format, which InstallFormatAndExample provides for all nine units.
                    this.TopFormat = GetFormats(value)[0];
                    // Raised last, after the lists and the format already match the new unit.
                    this.RaisePropertyChanged("TopUnit");
                }
            }
        }

        /// <summary>
        /// Gets or sets the "Middle tier" unit.
        /// </summary>
        public TimescaleUnits MiddleUnit
        {
            get
            {
                return MiddleTierData.Units;
            }
            // Same sequence as TopUnit: store the unit, refresh both lists, reset the format to
            // the first entry, then announce the unit.
            set
            {
                if (MiddleTierData.Units != value)
                {
                    MiddleTierData.Units = value;
                    RaisePropertyChanged("MiddleFormatItems");
                    RaisePropertyChanged("MiddleExampleItems");
                    MiddleFormat = GetFormats(value)[0];
                    RaisePropertyChanged("MiddleUnit");
                }
            }
        }

        /// <summary>
        /// Gets or sets the "Bottom tier" unit.
        /// </summary>
        public TimescaleUnits BottomUnit
        {
            get
            {
                return BottomTierData.Units;
            }
            // Same sequence as TopUnit, for the bottom tier.
            set
            {
                if (BottomTierData.Units != value)
                {
                    BottomTierData.Units = value;
                    RaisePropertyChanged("BottomFormatItems");
                    RaisePropertyChanged("BottomExampleItems");
                    BottomFormat = GetFormats(value)[0];
                    RaisePropertyChanged("BottomUnit");
                }
            }
        }

        /// <summary>
        /// Gets the command which updates the "TimescaleTab" type in the current state of the timescale.
        /// </summary>
        public GanttViewCommand UpdataTierVisibiltyCommand
        {
            // Created at the end of the constructor, so it is null while the constructor's own
            // call to the selection method runs.
            get
            {
                return updataTierVisibilty;
            }
        }

        /// <summary>
        /// The order matters: the state is needed by the format table and by the tab selection, and
        /// the format table must exist before any format or example list is bound.
        /// </summary>
        public TimescaleDialogViewModel(RenvaLin ganttView)
            : base(ganttView)
        {
            // Takes the starting values from the view; this object stays separate from the view
            // until Apply.
            currentState = new TimescaleState(view);
            InstallFormatAndExample();
            // Called directly to set the opening tab from the tiers' initial visibility.
            ExcuteUpdataTierVisibiltyCommand();
            updataTierVisibilty = new GanttViewCommand(ExcuteUpdataTierVisibiltyCommand);
        }

        /// <summary>
        /// Selects the tab of the highest visible tier; for example, with the top hidden and the
        /// middle and bottom visible the index becomes 1, and with none visible it becomes 3.
        /// </summary>
        private void ExcuteUpdataTierVisibiltyCommand()
        {
            if (TopTierData.Visible)
            {
                TabSelectedIndex = 0;
            }
            else if (MiddleTierData.Visible)
            {
                TabSelectedIndex = 1;
            }
            else if (BottomTierData.Visible)
            {
                TabSelectedIndex = 2;
            }
            else
            {
                TabSelectedIndex = 3;
            }
        }

        /// <summary>
        /// Returns false when a visible tier's unit compares greater than the unit of the nearest
        /// visible tier above it; hidden tiers are skipped and do not take part in the comparison.
        /// </summary>
        private bool VerifyTimescaleChanges()
        {
            // Starts at Years so that, with the top tier hidden, the first visible tier is
            // compared against Years.
            TimescaleUnits upperUnit = TimescaleUnits.Years;
            if (currentState.TopTier.Visible)
            {
                // A visible top tier sets the limit that the tiers below it are checked against.
                upperUnit = currentState.TopTier.Units;
            }
            // If the middle tier is hidden, upperUnit is left unchanged, so the bottom tier is
            // then compared with the top tier's unit, or with Years when the top is hidden too.
            if (currentState.MiddleTier.Visible)
            {
                // Compares enum values by their numeric order; an equal unit passes.
                if (currentState.MiddleTier.Units > upperUnit)
                {
                    return false;
                }
                else
                {
                    // A visible middle tier becomes the new limit for the bottom tier.
                    upperUnit = currentState.MiddleTier.Units;
                }
            }
            if (currentState.BottomTier.Visible)
            {
                // The bottom tier does not update upperUnit because no tier follows it; with every
                // tier hidden, the method returns true.
                if (currentState.BottomTier.Units > upperUnit)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the format-and-sample table for every unit, choosing entries by the view's
        /// culture; the samples are rendered once here, so they show the time at which the dialog
        /// model was created.
        /// </summary>
        private void InstallFormatAndExample()
        {
            _dctFormatAndExample = new Dictionary<TimescaleUnits, Dictionary<string, string>>();
            // The entries are chosen by the view's culture, but GetSample renders them with
            // CultureInfo.CurrentCulture.
            CultureInfo ci = view.CultureInfo;
            // Matches on the culture name's prefix, so "ja-JP" selects JP and any culture not
            // starting with "ja", "ko" or "zh" falls back to EN.
            FormatAndExampleLocat locat = ci.Name.StartsWith("ja") ? FormatAndExampleLocat.JP
                : ci.Name.StartsWith("ko") ? FormatAndExampleLocat.KO
                : ci.Name.StartsWith("zh") ? FormatAndExampleLocat.ZH
                : FormatAndExampleLocat.EN;
            // Entries are added through the indexer, so adding a format key twice replaces its
            // sample instead of throwing.
            Dictionary<string, string> dctMinutes = new Dictionary<string, string>();
            dctMinutes["tt a:ii"] = GetSample("tt a:ii");
            // The second argument is appended to the rendered sample, so that suffix appears only
            // in the Example list and not in the format string.
            dctMinutes["uu:ii"] = GetSample("uu:ii", " (00...23)");
            dctMinutes["i"] = GetSample("i");
            _dctFormatAndExample[TimescaleUnits.Minutes] = dctMinutes;
            Dictionary<string, string> dctHours = new Dictionary<string, string>();
            // Tests the culture name directly rather than locat; both give the same result for a
            // "ja" culture.
            if (ci.Name.StartsWith("ja"))
            {
                dctHours["n d w, tt a"] = GetSample("n d w, tt a");
                dctHours["n d, tt a'時'"] = GetSample("n d, tt a'時'");
            }
            else
            {
                dctHours["www nnn d, tt a"] = GetSample("www nnn d, tt a");
                dctHours["nnn d, tt a"] = GetSample("nnn d, tt a");
            }
            // These entries follow either branch, so they are present for every culture.
            dctHours["m/d tt a"] = GetSample("m/d tt a");
            dctHours["tt a:ii"] = GetSample("tt a:ii");
            dctHours["tt a"] = GetSample("tt a");
            dctHours["a"] = GetSample("a");
            dctHours["uu:ii"] = GetSample("uu:ii", " (00...23)");
            dctHours["uu"] = GetSample("uu", " (00...23)");
            _dctFormatAndExample[TimescaleUnits.Hours] = dctHours;
            Dictionary<string, string> dctDays = new Dictionary<string, string>();
            if (ci.Name.StartsWith("ja"))
            {
                dctDays["\\'yy, n, d, w"] = GetSample("\\'yy, n, d, w");
                dctDays["nnnn d'日' (www)"] = GetSample("nnnn d'日' (www)");
                dctDays["n d w"] = GetSample("n d w");
                dctDays["n d wwww"] = GetSample("n d wwww");
                dctDays["m/d w"] = GetSample("m/d w");
                dctDays["m/d wwww"] = GetSample("m/d wwww");
                dctDays["d w"] = GetSample("d w");
                dctDays["d wwww"] = GetSample("d wwww");
                dctDays["\\'yy, nnn, d,"] = GetSample("\\'yy, nnn, d,");
                dctDays["n d"] = GetSample("n d");
                dctDays["wwww"] = GetSample("wwww");
                dctDays["w"] = GetSample("w");
                dctDays["yy/m/d"] = GetSample("yy/m/d");
                dctDays["sd"] = GetSample("sd");
                dctDays["yy/mm/d w"] = GetSample("yy/mm/d w");
                dctDays["m/d"] = GetSample("m/d");
            }
            else
            {
                dctDays["www nnn d, \\'yy"] = GetSample("www nnn d, \\'yy");
                dctDays["www nnnn d"] = GetSample("www nnnn d");
                dctDays["www nnn d"] = GetSample("www nnn d");
                dctDays["www n d"] = GetSample("www n d");
                dctDays["ww n d"] = GetSample("ww n d");
                dctDays["w n d"] = GetSample("w n d");
                dctDays["www m/d"] = GetSample("www m/d");
                dctDays["ww m/d"] = GetSample("ww m/d");
                dctDays["w m/d"] = GetSample("w m/d");
                dctDays["www d"] = GetSample("www d");
                dctDays["ww d"] = GetSample("ww d");
                dctDays["w d"] = GetSample("w d");
                dctDays["wd"] = GetSample("wd");
                dctDays["nnn d, \\'yy"] = GetSample("nnn d, \\'yy");
                dctDays["nnn d"] = GetSample("nnn d");
                dctDays["n d"] = GetSample("n d");
                dctDays["wwww"] = GetSample("wwww");
                dctDays["www"] = GetSample("www");
                dctDays["ww"] = GetSample("ww");
                dctDays["w"] = GetSample("w");
                dctDays["m/d/yy"] = GetSample("m/d/yy");
                dctDays["sd"] = GetSample("sd");
                dctDays["www m/d/yy"] = GetSample("www m/d/yy");
                dctDays["m/d"] = GetSample("m/d");
            }
            // locat is always one of its four values, so exactly one case adds the Days entries
            // that carry a suffix.
            switch (locat)
            {
                case FormatAndExampleLocat.KO:
                    dctDays["d'일'"] = GetSample("d'일'", " (달의 날)");
                    dctDays["yyyy'년' b"] = GetSample("yyyy'년' b", " (년의 날)");
                    dctDays["b \\'yy"] = GetSample("b \\'yy", " (년의 날)");
                    dctDays["b"] = GetSample("b", " (년의 날)");
                    break;
                case FormatAndExampleLocat.ZH:
                    dctDays["d'日'"] = GetSample("d'日'", " (月的一天)");
                    dctDays["b yyyy"] = GetSample("b yyyy", " (年中的一天)");
                    dctDays["b \\'yy"] = GetSample("b \\'yy", " (年中的一天)");
                    dctDays["b"] = GetSample("b", " (年中的一天)");
                    break;
                case FormatAndExampleLocat.JP:
                    dctDays["d'日'"] = GetSample("d'日'", " (日にち)");
                    dctDays["yyyy'年' '第'b'日'"] = GetSample("yyyy'年' '第'b'日'", " (年間通算日)");
                    dctDays["b \\'yy"] = GetSample("b \\'yy", "(年間通算日)");
                    dctDays["'第'b'日'"] = GetSample("'第'b'日'", " (年間通算日)");
                    break;
                case FormatAndExampleLocat.EN:
                    dctDays["d"] = GetSample("d", " (Day of Month)");
                    dctDays["b yyyy"] = GetSample("b yyyy", " (Day of Year)");
                    dctDays["b \\'yy"] = GetSample("b \\'yy", " (Day of Year)");
                    dctDays["b"] = GetSample("b", " (Day of Year)");
                    break;
            }
            // Days ends up with the shared entries from the culture branch above plus one case's
            // additions.
            _dctFormatAndExample[TimescaleUnits.Days] = dctDays;
            Dictionary<string, string> dctWeeks = new Dictionary<string, string>();
            // Japanese gets its own complete list; every other culture gets a per-locale group
            // followed by a shared group and closing entries that carry a suffix.
            if (ci.Name.StartsWith("ja"))
            {
                dctWeeks["yyyy'年'nnd'日'"] = GetSample("yyyy'年'nnd'日'");
                dctWeeks["\\'yy, nnn, d,"] = GetSample("\\'yy, nnn, d,");
                dctWeeks["nn d '日'"] = GetSample("nn d '日'");
                dctWeeks["n d"] = GetSample("n d");
                dctWeeks["yy/m/d"] = GetSample("yy/m/d");
                dctWeeks["sd"] = GetSample("sd");
                dctWeeks["m/d"] = GetSample("m/d");
                dctWeeks["d'日'"] = GetSample("d'日'", " (日にち)");
                dctWeeks["d w"] = GetSample("d w");
                dctWeeks["yy/mm/d w"] = GetSample("yy/mm/d w");
                dctWeeks["\\'yy, n, d, w"] = GetSample("\\'yy, n, d, w");
                dctWeeks["nnd'日' w"] = GetSample("nnd'日' w");
                dctWeeks["n d w"] = GetSample("n d w");
                dctWeeks["n d wwww"] = GetSample("n d wwww");
                dctWeeks["m/d w"] = GetSample("m/d w");
                dctWeeks["m/d wwww"] = GetSample("m/d wwww");
                dctWeeks["yyyy k"] = GetSample("yyyy k");
                dctWeeks["\\'yy k"] = GetSample("\\'yy k");
                dctWeeks["'第'k'週'"] = GetSample("'第'k'週'", "(年間通算週)");
                dctWeeks["k w"] = GetSample("k w");
                dctWeeks["'第'k'週' w{1,2,3,4,5,6,7} '日'"] = GetSample("'第'k'週' w{1,2,3,4,5,6,7} '日'", " (週間通算日)");
            }
            else
            {
                // Only KO, ZH and EN can reach this point, because JP cultures took the branch
                // above.
                switch (locat)
                {
                    case FormatAndExampleLocat.KO:
                        dctWeeks["nnnn d, yyyy"] = GetSample("nnnn d, yyyy");
                        dctWeeks["nnn d, \\'yy"] = GetSample("nnn d, \\'yy");
                        dctWeeks["nnnn d'일'"] = GetSample("nnnn d'일'");
                        dctWeeks["nnn d"] = GetSample("nnn d");
                        dctWeeks["n d"] = GetSample("n d");
                        dctWeeks["m/d/yy"] = GetSample("m/d/yy");
                        dctWeeks["sd"] = GetSample("sd");
                        dctWeeks["m/d"] = GetSample("m/d");
                        dctWeeks["d'일'"] = GetSample("d'일'", " (달의 날)");
                        break;
                    case FormatAndExampleLocat.ZH:
                        dctWeeks["nnnn d, yyyy"] = GetSample("nnnn d, yyyy");
                        dctWeeks["nnn d, \\'yy"] = GetSample("nnn d, \\'yy");
                        dctWeeks["nnnn d"] = GetSample("nnnn d");
                        dctWeeks["nnn d"] = GetSample("nnn d");
                        dctWeeks["n d"] = GetSample("n d");
                        dctWeeks["m/d/yy"] = GetSample("m/d/yy");
                        dctWeeks["sd"] = GetSample("sd");
                        dctWeeks["m/d"] = GetSample("m/d");
                        dctWeeks["d'日'"] = GetSample("d'日'", " (月的一天)");
                        break;
                    case FormatAndExampleLocat.EN:
                        dctWeeks["nnnn d, yyyy"] = GetSample("nnnn d, yyyy");
                        dctWeeks["nnn d, \\'yy"] = GetSample("nnn d, \\'yy");
                        dctWeeks["nnnn d"] = GetSample("nnnn d");
                        dctWeeks["nnn d"] = GetSample("nnn d");
                        dctWeeks["n d"] = GetSample("n d");
                        dctWeeks["m/d/yy"] = GetSample("m/d/yy");
                        dctWeeks["sd"] = GetSample("sd");
                        dctWeeks["m/d"] = GetSample("m/d");
                        dctWeeks["d"] = GetSample("d", " (Day of Month)");
                        break;
                }
                // Added for every non-Japanese culture after the per-locale entries.
                dctWeeks["www d"] = GetSample("www d");
                dctWeeks["www m/d/yy"] = GetSample("www m/d/yy");
                dctWeeks["www nnnn d, \\'yy"] = GetSample("www nnnn d, \\'yy");
                dctWeeks["www nnn d, \\'yy"] = GetSample("www nnn d, \\'yy");
                dctWeeks["www nnnn d"] = GetSample("www nnnn d");
                dctWeeks["www nnn d"] = GetSample("www nnn d");
                dctWeeks["ww nnn d"] = GetSample("ww nnn d");
                dctWeeks["w nnn d"] = GetSample("w nnn d");
                dctWeeks["www n d"] = GetSample("www n d");
                dctWeeks["ww n d"] = GetSample("ww n d");
                dctWeeks["w n d"] = GetSample("w n d");
                dctWeeks["www m/d"] = GetSample("www m/d");
                dctWeeks["ww m/d"] = GetSample("ww m/d");
                dctWeeks["w m/d"] = GetSample("w m/d");
                dctWeeks["yyyy k"] = GetSample("yyyy k");
                dctWeeks["\\'yy k"] = GetSample("\\'yy k");
                // The final per-locale entries for the non-Japanese cultures; each adds the same
                // three keys with a different suffix.
                switch (locat)
                {
                    case FormatAndExampleLocat.KO:
                        dctWeeks["k"] = GetSample("k", " (주올해의)");
                        dctWeeks["www k"] = GetSample("www k");
                        dctWeeks["w{1,2,3,4,5,6,7} k"] = GetSample("w{1,2,3,4,5,6,7} k", " (일 주)");
                        break;
                    case FormatAndExampleLocat.ZH:
                        dctWeeks["k"] = GetSample("k", " (星期的一年)");
                        dctWeeks["www k"] = GetSample("www k");
                        dctWeeks["w{1,2,3,4,5,6,7} k"] = GetSample("w{1,2,3,4,5,6,7} k", " (日 周)");
                        break;
                    case FormatAndExampleLocat.EN:
                        dctWeeks["k"] = GetSample("k", " (Week of Year)");
                        dctWeeks["www k"] = GetSample("www k");
                        dctWeeks["w{1,2,3,4,5,6,7} k"] = GetSample("w{1,2,3,4,5,6,7} k", " (Day Week)");
                        break;
                }

            }
            _dctFormatAndExample[TimescaleUnits.Weeks] = dctWeeks;

            // Thirds of months are filled only by this switch, and each of the four cases adds
            // entries, so the list is never empty.
            Dictionary<string, string> dctThirdsOfMonths = new Dictionary<string, string>();
            switch (locat)
            {
                case FormatAndExampleLocat.KO:
                    dctThirdsOfMonths["d'일'"] = GetSample("d'일'", " (달의 날)");
                    dctThirdsOfMonths["e{B,M,E}"] = GetSample("e{B,M,E}");
                    dctThirdsOfMonths["e{시작,중간,끝}"] = GetSample("e{시작,중간,끝}");
                    dctThirdsOfMonths["m/d"] = GetSample("m/d");
                    dctThirdsOfMonths["m/e{B,M,E}"] = GetSample("m/e{B,M,E}");
                    dctThirdsOfMonths["nnnn e{시작,중간,끝}"] = GetSample("nnnn e{시작,중간,끝}");
                    dctThirdsOfMonths["nnn d"] = GetSample("nnn d");
                    dctThirdsOfMonths["nnn e{B,M,E}"] = GetSample("nnn e{B,M,E}");
                    dctThirdsOfMonths["nnnn d"] = GetSample("nnnn d");
                    dctThirdsOfMonths["m/d/yy"] = GetSample("m/d/yy");
                    dctThirdsOfMonths["sd"] = GetSample("sd");
                    dctThirdsOfMonths["m/e{B,M,E}/yy"] = GetSample("m/e{B,M,E}/yy");
                    dctThirdsOfMonths["nnn d, \\'yy"] = GetSample("nnn d, \\'yy");
                    dctThirdsOfMonths["nnn e{B,M,E}, \\'yy"] = GetSample("nnn e{B,M,E}, \\'yy");
                    dctThirdsOfMonths["nnnn d, yyyy"] = GetSample("nnnn d, yyyy");
                    dctThirdsOfMonths["yyyy'년' nnnn e{시작,중간,끝}"] = GetSample("yyyy'년' nnnn e{시작,중간,끝}");
                    break;
                case FormatAndExampleLocat.JP:
                    dctThirdsOfMonths["d'日'"] = GetSample("d'日'", " (日にち)");
                    dctThirdsOfMonths["e{B,M,E}"] = GetSample("e{B,M,E}");
                    dctThirdsOfMonths["e{上旬,中旬,下旬}"] = GetSample("e{上旬,中旬,下旬}");
                    dctThirdsOfMonths["m/d"] = GetSample("m/d");
                    dctThirdsOfMonths["m/e{B,M,E}"] = GetSample("m/e{B,M,E}");
                    dctThirdsOfMonths["nn e{上旬,中旬,下旬}"] = GetSample("nn e{上旬,中旬,下旬}");
                    dctThirdsOfMonths["n d"] = GetSample("n d");
                    dctThirdsOfMonths["n e{B,M,E}"] = GetSample("n e{B,M,E}");
                    dctThirdsOfMonths["nn d'日'"] = GetSample("nn d'日'");
                    dctThirdsOfMonths["yy/m/d"] = GetSample("yy/m/d");
                    dctThirdsOfMonths["sd"] = GetSample("sd");
                    dctThirdsOfMonths["yy/m/e{B,M,E}"] = GetSample("yy/m/e{B,M,E}");
                    dctThirdsOfMonths["\\'yy, nnn, d,"] = GetSample("\\'yy, nnn, d,");
                    dctThirdsOfMonths["\\'yy, n, e{B,M,E}"] = GetSample("\\'yy, n, e{B,M,E}");
                    dctThirdsOfMonths["yyyy'年'nnd'日'"] = GetSample("yyyy'年'nnd'日'");
                    dctThirdsOfMonths["yyyy'年'nne{上旬,中旬,下旬}"] = GetSample("yyyy'年'nne{上旬,中旬,下旬}");
                    break;
                case FormatAndExampleLocat.ZH:
                    dctThirdsOfMonths["d'日'"] = GetSample("d'日'", " (月的一天)");
                    dctThirdsOfMonths["e{B,M,E}"] = GetSample("e{B,M,E}");
                    dctThirdsOfMonths["e{上旬,中旬,下旬}"] = GetSample("e{上旬,中旬,下旬}");
                    dctThirdsOfMonths["m/d"] = GetSample("m/d");
                    dctThirdsOfMonths["m/e{B,M,E}"] = GetSample("m/e{B,M,E}");
                    dctThirdsOfMonths["nnnne{上旬,中旬,下旬}"] = GetSample("nnnne{上旬,中旬,下旬}");
                    dctThirdsOfMonths["nnn d"] = GetSample("nnn d");
                    dctThirdsOfMonths["nnn e{B,M,E}"] = GetSample("nnn e{B,M,E}");
                    dctThirdsOfMonths["nnnn d"] = GetSample("nnnn d");
                    dctThirdsOfMonths["m/d/yy"] = GetSample("m/d/yy");
                    dctThirdsOfMonths["sd"] = GetSample("sd");
                    dctThirdsOfMonths["m/e{B,M,E}/yy"] = GetSample("m/e{B,M,E}/yy");
                    dctThirdsOfMonths["nnn d, \\'yy"] = GetSample("nnn d, \\'yy");
                    dctThirdsOfMonths["nnn e{B,M,E}, \\'yy"] = GetSample("nnn e{B,M,E}, \\'yy");
                    dctThirdsOfMonths["nnnn d, yyyy"] = GetSample("nnnn d, yyyy");
                    dctThirdsOfMonths["yyyy'年'nnnne{上旬,中旬,下旬}"] = GetSample("yyyy'年'nnnne{上旬,中旬,下旬}");
                    break;
                case FormatAndExampleLocat.EN:
                    dctThirdsOfMonths["d"] = GetSample("d", " (Day of Month)");
                    dctThirdsOfMonths["e{B,M,E}"] = GetSample("e{B,M,E}");
                    dctThirdsOfMonths["e{Beginning,Middle,End}"] = GetSample("e{Beginning,Middle,End}");
                    dctThirdsOfMonths["m/d"] = GetSample("m/d");
                    dctThirdsOfMonths["m/e{B,M,E}"] = GetSample("m/e{B,M,E}");
                    dctThirdsOfMonths["nnnn e{Beginning,Middle,End}"] = GetSample("nnnn e{Beginning,Middle,End}");
                    dctThirdsOfMonths["nnn d"] = GetSample("nnn d");
                    dctThirdsOfMonths["nnn e{B,M,E}"] = GetSample("nnn e{B,M,E}");
                    dctThirdsOfMonths["nnnn d"] = GetSample("nnnn d");
                    dctThirdsOfMonths["m/d/yy"] = GetSample("m/d/yy");
                    dctThirdsOfMonths["sd"] = GetSample("sd");
                    dctThirdsOfMonths["m/e{B,M,E}/yy"] = GetSample("m/e{B,M,E}/yy");
                    dctThirdsOfMonths["nnn d, \\'yy"] = GetSample("nnn d, \\'yy");
                    dctThirdsOfMonths["nnn e{B,M,E}, \\'yy"] = GetSample("nnn e{B,M,E}, \\'yy");
                    dctThirdsOfMonths["nnnn d, yyyy"] = GetSample("nnnn d, yyyy");
                    dctThirdsOfMonths["nnnn e{Beginning,Middle,End} yyyy"] = GetSample("nnnn e{Beginning,Middle,End} yyyy");
                    break;
            }
            _dctFormatAndExample[TimescaleUnits.ThirdsOfMonths] = dctThirdsOfMonths;

            // Months get one complete list for Japanese and another for every other culture.
            Dictionary<string, string> dctMonths = new Dictionary<string, string>();
            if (ci.Name.StartsWith("ja"))
            {
                dctMonths["yyyy'年' nn"] = GetSample("yyyy'年' nn");
                dctMonths["\\'yy n"] = GetSample("\\'yy n");
                dctMonths["nn"] = GetSample("nn");
                dctMonths["n"] = GetSample("n");
                dctMonths["m'月'"] = GetSample("m'月'");
                dctMonths["mm'月'"] = GetSample("mm'月'");
                dctMonths["\\'yy m"] = GetSample("\\'yy m");
            }
            else
            {
                dctMonths["nnnn yyyy"] = GetSample("nnnn yyyy");
                dctMonths["nnn \\'yy"] = GetSample("nnn \\'yy");
                dctMonths["nnnn"] = GetSample("nnnn");
                dctMonths["nnn"] = GetSample("nnn");
                dctMonths["n"] = GetSample("n");
                dctMonths["m"] = GetSample("m");
                dctMonths["m \\'yy"] = GetSample("m \\'yy");
                dctMonths["m/yy"] = GetSample("m/yy");
            }
            _dctFormatAndExample[TimescaleUnits.Months] = dctMonths;
            Dictionary<string, string> dctQuarters = new Dictionary<string, string>();
            // Quarters start with two culture-specific entries, then add the shared entries from
            // the branch that follows.
            switch (locat)
            {
                case FormatAndExampleLocat.KO:
                    dctQuarters["'올' q{1,2,3,4} '분기'"] = GetSample("'올' q{1,2,3,4} '분기'");
                    dctQuarters["yyyy'년 올' q{1,2,3,4} '분기'"] = GetSample("yyyy'년 올' q{1,2,3,4} '분기'");
                    break;
                case FormatAndExampleLocat.ZH:
                    dctQuarters["q{第一,第二,第三,第四}'季度'"] = GetSample("q{第一,第二,第三,第四}'季度'");
                    dctQuarters["yyyy'年'q{第一,第二,第三,第四}'季度'"] = GetSample("yyyy'年'q{第一,第二,第三,第四}'季度'");
                    break;
                case FormatAndExampleLocat.JP:
                    dctQuarters["q{第1,第2,第3,第4}'四半期'"] = GetSample("q{第1,第2,第3,第4}'四半期'");
                    dctQuarters["yyyy'年' q{第1,第2,第3,第4}'四半期'"] = GetSample("yyyy'年' q{第1,第2,第3,第4}'四半期'");
                    break;
                case FormatAndExampleLocat.EN:
                    dctQuarters["q{1st,2nd,3rd,4th} 'Quarter'"] = GetSample("q{1st,2nd,3rd,4th} 'Quarter'");
                    dctQuarters["'Qtr' q, yyyy"] = GetSample("'Qtr' q, yyyy");
                    break;
            }
            // Both branches add "'Qtr' q", "'Q'q" and "q"; only the non-Japanese branch adds a
            // fifth entry.
            if (ci.Name.StartsWith("ja"))
            {
                dctQuarters["'Qtr' q"] = GetSample("'Qtr' q");
                dctQuarters["\\'yy 'Q'q"] = GetSample("\\'yy 'Q'q");
                dctQuarters["'Q'q"] = GetSample("'Q'q");
                dctQuarters["q"] = GetSample("q");
            }
            else
            {
                dctQuarters["'Qtr' q"] = GetSample("'Qtr' q");
                dctQuarters["'Q'q \\'yy"] = GetSample("'Q'q \\'yy");
                dctQuarters["'Q'q"] = GetSample("'Q'q");
                dctQuarters["q"] = GetSample("q");
                dctQuarters["q'Q'yy"] = GetSample("q'Q'yy");
            }
            _dctFormatAndExample[TimescaleUnits.Quarters] = dctQuarters;

            // Half years are filled only by this switch; the JP case adds six entries and the
            // others add seven.
            Dictionary<string, string> dctHalfYears = new Dictionary<string, string>();
            switch (locat)
            {
                case FormatAndExampleLocat.KO:
                    dctHalfYears["'년' h{상,하}'반기'"] = GetSample("'년' h{상,하}'반기'");
                    dctHalfYears["yyyy'년' h{상,하}'반기'"] = GetSample("yyyy'년' h{상,하}'반기'");
                    dctHalfYears["h{상,하}'반기'"] = GetSample("h{상,하}'반기'");
                    dctHalfYears["'H'h \\'yy"] = GetSample("'H'h \\'yy");
                    dctHalfYears["'H'h"] = GetSample("'H'h");
                    dctHalfYears["h"] = GetSample("h");
                    dctHalfYears["h'H'yy"] = GetSample("h'H'yy");
                    break;
                case FormatAndExampleLocat.ZH:
                    dctHalfYears["h{上,下}'半年'"] = GetSample("h{上,下}'半年'");
                    dctHalfYears["yyyy'年'h{上,下}'半'"] = GetSample("yyyy'年'h{上,下}'半'");
                    dctHalfYears["h{上,下}'半'"] = GetSample("h{上,下}'半'");
                    dctHalfYears["'H'h \\'yy"] = GetSample("'H'h \\'yy");
                    dctHalfYears["'H'h"] = GetSample("'H'h");
                    dctHalfYears["h"] = GetSample("h");
                    dctHalfYears["h'H'yy"] = GetSample("h'H'yy");
                    break;
                case FormatAndExampleLocat.JP:
                    dctHalfYears["h{上,下}'半期'"] = GetSample("h{上,下}'半期'");
                    dctHalfYears["yyyy'年' h{上,下}'期'"] = GetSample("yyyy'年' h{上,下}'期'");
                    dctHalfYears["h{上,下}'期'"] = GetSample("h{上,下}'期'");
                    dctHalfYears["\\'yy 'H'h"] = GetSample("\\'yy 'H'h");
                    dctHalfYears["'H'h"] = GetSample("'H'h");
                    dctHalfYears["h"] = GetSample("h");
                    break;
                case FormatAndExampleLocat.EN:
                    dctHalfYears["h{1st,2nd} 'Half'"] = GetSample("h{1st,2nd} 'Half'");
                    dctHalfYears["'Half' h, yyyy"] = GetSample("'Half' h, yyyy");
                    dctHalfYears["'Half' h"] = GetSample("'Half' h");
                    dctHalfYears["'H'h \\'yy"] = GetSample("'H'h \\'yy");
                    dctHalfYears["'H'h"] = GetSample("'H'h");
                    dctHalfYears["h"] = GetSample("h");
                    dctHalfYears["h'H'yy"] = GetSample("h'H'yy");
                    break;
            }
            _dctFormatAndExample[TimescaleUnits.HalfYears] = dctHalfYears;

            // Years use the same four formats for every culture.
            Dictionary<string, string> dctYears = new Dictionary<string, string>();
            dctYears["yyyy"] = GetSample("yyyy");
            dctYears["\\'yy"] = GetSample("\\'yy");
            dctYears["yy"] = GetSample("yy");
            dctYears["sy"] = GetSample("sy");
            _dctFormatAndExample[TimescaleUnits.Years] = dctYears;
        }
        /// <summary>
        /// Renders the format against the current time and appends the optional suffix; an empty
        /// format yields the localized "(none)" text instead, and a null suffix adds nothing.
        /// </summary>
        private string GetSample(string format, string common = null)
        {
            // Uses DateTime.Now at call time, so each sample reflects when InstallFormatAndExample
            // ran.
            string result = format.Length > 0 ? Util.FormatDateTime(DateTime.Now, format, CultureInfo.CurrentCulture) : C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "NoneListItem", "(none)", null);
            if (common != null)
            {
                result += common;
            }
            return result;
        }
        /// <summary>
        /// Returns a fresh list each call; a unit missing from the table would throw
        /// KeyNotFoundException, so the table must be built first.
        /// </summary>
        private List<string> GetFormats(TimescaleUnits unit)
        {
            return _dctFormatAndExample[unit].Keys.ToList();
        }
        /// <summary>
        /// Returns a fresh list in the same order as GetFormats for the same unit.
        /// </summary>
        private List<string> GetExamples(TimescaleUnits unit)
        {
            return _dctFormatAndExample[unit].Values.ToList();
        }
        /// <summary>
        /// Localized display names for all nine units, each with an English fallback passed to
        /// C1Localizer.
        /// </summary>
        private Dictionary<TimescaleUnits, string> CreateTimescaleUnitsItems()
        {
            return new Dictionary<TimescaleUnits, string>
            {
                [TimescaleUnits.Minutes] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Minutes", "Minutes", null),
                [TimescaleUnits.Hours] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Hours", "Hours", null),
                [TimescaleUnits.Days] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Days", "Days", null),
                [TimescaleUnits.Weeks] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Weeks", "Weeks", null),
                [TimescaleUnits.ThirdsOfMonths] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_ThirdsOfMonths", "Thirds Of Months", null),
                [TimescaleUnits.Months] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Months", "Months", null),
                [TimescaleUnits.Quarters] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Quarters", "Quarters", null),
                [TimescaleUnits.HalfYears] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_HalfYears", "Half Years", null),
                [TimescaleUnits.Years] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TimeScaleUnits_Years", "Years", null),
            };
        }

        /// <summary>
        /// Localized display names for the five label instants.
        /// </summary>
        private Dictionary<ScaleLabelInstant, string> CreateScaleLabelInstantItems()
        {
            return new Dictionary<ScaleLabelInstant, string>
            {
                [ScaleLabelInstant.Start] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScaleLabelInstant_Start", "Start", null),
                [ScaleLabelInstant.End] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScaleLabelInstant_End", "End", null),
                [ScaleLabelInstant.Middle] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScaleLabelInstant_Middle", "Middle", null),
                [ScaleLabelInstant.Range] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScaleLabelInstant_Range", "Range", null),
                [ScaleLabelInstant.RangeOverlapped] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScaleLabelInstant_RangeOverlapped", "Range Overlapped", null),
            };
        }

        /// <summary>
        /// Localized display names for the three label alignments.
        /// </summary>
        private Dictionary<ScaleLabelAlignment, string> CreateScaleLabelAlignmentItems()
        {
            return new Dictionary<ScaleLabelAlignment, string>
            {
                [ScaleLabelAlignment.Left] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScaleLabelAlignment_Left", "Left", null),
                [ScaleLabelAlignment.Center] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScaleLabelAlignment_Center", "Center", null),
                [ScaleLabelAlignment.Right] = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ScaleLabelAlignment_Right", "Right", null),
            };
        }

        /// <summary>
        /// Commits the edited state only if the tier units pass validation; otherwise it shows an
        /// error and keeps the dialog open with the edits intact.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            if (VerifyTimescaleChanges() == true)
            {
                // Called on the view before the timescale change is executed.
                view.ResumeZoomFactorChanged();
                // A fresh snapshot of the view's current settings, taken before Execute so that it
                // holds the values from before the change.
                TimescaleState oldState = new TimescaleState(view);
                // The command receives the old and the new state, and the new state is the object
                // edited by the dialog.
                ChangeTimescaleCommand command = new ChangeTimescaleCommand(view, oldState, this.currentState);
                command.Execute();
                // Closes the dialog only after the change has been executed.
                CloseCommand.Execute(dialog);
            }
            else
            {
                // The user sees the unit-order message and must fix the tiers before Apply can
                // succeed.
                MessageBox.Show(
                    C1Localizer.GetString("BELVIVAN.GanttView", "TimeScaleDialog", "Error_UnitSizeMismatch", "Unit size mismatch: An upper tier has less time per tick\nthan one of the tiers below it.", null),
                    C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_TimeScale", "Timescale", null),
                    MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Returns false and closes the first open drop-down it finds, so a close request with a
        /// list open only dismisses that list; the next request can then close the dialog.
        /// </summary>
        internal override bool CanBeClosed(UserControl dialog)
        {
            // The dialog must be a TimescaleOptions; any other control makes rootView null and the
            // lookups below fail.
            TimescaleOptions rootView = dialog as TimescaleOptions;
            // Where is lazy, so IsDropDownOpen is read when the loop runs rather than here.
            var comboInputs = (dialog as TimescaleOptions).GetChildren<BELVIVAN.Input.C1ComboBox>().Where(comboBox => comboBox.IsDropDownOpen);
            var colorPickers = rootView.GetChildren<BELVIVAN.ColorPicker.C1ColorPicker>().Where(colorPicker => colorPicker.IsDropDownOpen);
            // The return inside the loop means only the first open combo box is closed.
            foreach (var comboInput in comboInputs)
            {
                comboInput.IsDropDownOpen = false;
                return false; // to prevent other elements to get focus
            }
            // Reached only when no combo box is open; again only the first open colour picker is
            // closed.
            foreach (var colorPicker in colorPickers)
            {
                colorPicker.IsDropDownOpen = false;
                return false;
            }
            // No drop-down is open, so the dialog may close.
            return true;
        }
    }
}
