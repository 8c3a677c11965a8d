// The editor control and its tool ribbon (C1.Win.Editor), which no part holds, written from their callers
// (the design server of part 031): the ribbon shows one button per tool option that is visible; its
// ToolInfo is the options in text form, which the designer keeps and writes back when an options edit is
// cancelled; BeginUpdate/EndUpdate hold back rebuilding the buttons while the options change.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Util.Licensing;

namespace C1.Win.Editor
{
    /// <summary>A rich-text editor control.</summary>
    [ToolboxItem(true)]
    [Designer("C1.Win.Editor.Design.C1EditorDesigner, C1.Win.Editor.6.Design")]
    public class C1Editor : RichTextBox
    {
        public C1Editor()
        {
            ProviderInfo.Validate(typeof(C1Editor), this);
        }
    }

    /// <summary>A tool of the editor ribbon and whether the ribbon shows it.</summary>
    public class ToolOption
    {
        private string _name = string.Empty;

        public ToolOption()
        {
        }

        public ToolOption(string name, bool visible)
        {
            Name = name;
            Visible = visible;
        }

        /// <summary>The tool's name, which its button shows.</summary>
        [DefaultValue("")]
        public string Name
        {
            get => _name;
            set => _name = value ?? string.Empty;
        }

        [DefaultValue(true)]
        public bool Visible { get; set; } = true;

        public override string ToString() => Name;
    }

    /// <summary>The ribbon's tool options; every change rebuilds the ribbon's buttons.</summary>
    public class ToolOptionCollection : Collection<ToolOption>
    {
        private readonly C1EditorRibbon _owner;

        internal ToolOptionCollection(C1EditorRibbon owner) => _owner = owner;

        protected override void InsertItem(int index, ToolOption item)
        {
            base.InsertItem(index, item ?? throw new ArgumentNullException(nameof(item)));
            _owner.OnToolOptionsChanged();
        }

        protected override void SetItem(int index, ToolOption item)
        {
            base.SetItem(index, item ?? throw new ArgumentNullException(nameof(item)));
            _owner.OnToolOptionsChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.OnToolOptionsChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.OnToolOptionsChanged();
        }
    }

    /// <summary>The editor's tool bar: one button per visible tool option.</summary>
    [ToolboxItem(true)]
    [Designer("C1.Win.Editor.Design.C1EditorRibbonDesigner, C1.Win.Editor.6.Design")]
    public class C1EditorRibbon : ToolStrip
    {
        private const char HiddenMark = '-';
        private const char Separator = ';';
        private int _updating;

        public C1EditorRibbon()
        {
            ProviderInfo.Validate(typeof(C1EditorRibbon), this);
            ToolOptions = new ToolOptionCollection(this);
        }

        /// <summary>The tools the ribbon offers, in order, and which of them it shows.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.Editor.Design.EditorToolOptionsCollectionEditor, C1.Win.Editor.6.Design", typeof(UITypeEditor))]
        public ToolOptionCollection ToolOptions { get; }

        /// <summary>
        /// The tool options as text: the names in order, separated by ';', a hidden tool's name marked with a
        /// leading '-'. Setting it replaces the options.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ToolInfo
        {
            get => string.Join(Separator.ToString(), ToolOptions.Select(o => (o.Visible ? "" : HiddenMark.ToString()) + o.Name));
            set
            {
                BeginUpdate();
                try
                {
                    ToolOptions.Clear();
                    foreach (var entry in (value ?? string.Empty).Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        bool hidden = entry[0] == HiddenMark;
                        ToolOptions.Add(new ToolOption(hidden ? entry.Substring(1) : entry, !hidden));
                    }
                }
                finally { EndUpdate(); }
            }
        }

        /// <summary>Holds back rebuilding the buttons until the matching <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0)
                RebuildButtons();
        }

        internal void OnToolOptionsChanged()
        {
            if (_updating == 0)
                RebuildButtons();
        }

        private void RebuildButtons()
        {
            SuspendLayout();
            Items.Clear();
            foreach (var option in ToolOptions.Where(o => o.Visible))
                Items.Add(new ToolStripButton(option.Name) { Name = option.Name });
            ResumeLayout();
        }
    }
}

namespace C1.Win.Editor.Localization
{
    /// <summary>The editor's design-time texts.</summary>
    public static class DesignStrings
    {
        public static class Action
        {
            public static string EditTools => "Edit Tools...";
        }
    }
}
