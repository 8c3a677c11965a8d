/*
 * Shows one group collection of a chart field as a list with an editor below it: the list
 * selection picks the ChartDataGroup that the editor works on. Init resolves the collection from
 * the constructor's index and category flag, and it must run before any refresh. New items made by
 * the list get a name that no current group uses, and a rename in the editor redraws the list.
 */
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexObjectDesigners;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class ChartDataGroupsPage : ChartEditorControl
    {
        readonly int _groupIndex;//记录图表是2d还是3d，0代表2d的第一条分组，1代表2d的第二条分组，2代表3d的第一条分组
        readonly bool _isCategoryGroups;//当前图表节点是否属于分类节点
        ChartData _data;//图标分类节点与图表系列节点统一的数据类型
        ChartDataGroupsCollection _groups;//保存分类节点或者是系列节点多个分组的类
        private System.ComponentModel.IContainer components;
        private CollectionViewControl collectionView1;
        private ChartDataGroupEditorControl chartDataGroupEditor1;
        public ChartDataGroupsPage()
        {
            InitializeComponent();
            collectionView1.SelectedItemChanged += collectionView1_SelectedItemChanged;
            chartDataGroupEditor1.GroupNameChanged += chartDataGroupEditor1_GroupNameChanged;
        }
        /// <summary>
        /// The designer uses the parameterless constructor; this one also sets which collection
        /// Init will bind.
        /// </summary>
        public ChartDataGroupsPage(int groupIndex, bool isCategory) : this()
        {
            _groupIndex = groupIndex;
            _isCategoryGroups = isCategory;
        }
        public override void Init(IServiceProvider provider)
        {
            base.Init(provider);
            chartDataGroupEditor1.Init(provider);
            ChartField field = this.Field;
            // Only 0, 1 and 2 pick a ChartData; any other index leaves _data unset.
            switch (_groupIndex)
            {
                case 0:
                    _data = field.ChartGroups2D.Group0.ChartData;
                    break;
                case 1:
                    _data = field.ChartGroups2D.Group1.ChartData;
                    break;
                case 2:
                    _data = field.ChartGroups3D.Group0.ChartData;
                    break;
            }
            _groups = _isCategoryGroups ? _data.CategoryGroups : _data.SeriesGroups;
            collectionView1.Init(provider, _groups, CreateNewGroup);
        }
        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);
            // With refreshData the list items are reloaded first, so the selected index read next
            // matches the current collection.
            if (refreshData)
                collectionView1.UpdateUI(true);
            var idx = collectionView1.SelectedIndex;
            // No selection (-1) passes null, which clears and disables the editor.
            var group = idx == -1 ? null : _groups[idx];
            chartDataGroupEditor1.SetGroup(group);
        }
        public override Size GetPreferredSize(Size proposedSize)
        {
            // Height is the editor's top plus its preferred height plus 5, e.g. 120 + 386 + 5 =
            // 511.
            return new Size(proposedSize.Width, chartDataGroupEditor1.Top + chartDataGroupEditor1.PreferredSize.Height + 5);
        }
        private void chartDataGroupEditor1_GroupNameChanged(object sender, EventArgs e)
        {
            collectionView1.UpdateListView();
        }
        private void collectionView1_SelectedItemChanged(object sender, EventArgs e)
        {
            UpdateUI(false);
        }
        /// <summary>
        /// Handed to the list in Init as the factory for items the user adds.
        /// </summary>
        private object CreateNewGroup()
        {
            return new ChartDataGroup
            {
                Name = GetUniqueName()
            };
        }
        private string GetUniqueName()
        {
            string prefix = _isCategoryGroups ? "CategoryGroup" : "SeriesGroup";
            // Gives names like "Chart1_CategoryGroup0" for a field named Chart1, or
            // "Chart1_SeriesGroup0" for series groups.
            string s = string.Format("{0}_{1}", Field.Name, prefix);
            var hashCodes = _groups
                .Where(group => group.Name != null)
                .Select(group => group.Name.GetHashCode())
                .ToList();
            // The first suffix whose hash matches no existing name wins. Equal strings always
            // share a hash, so the result never repeats a current name; a different name with the
            // same hash only makes the loop skip that number.
            for (int i = 0; ; i++)
            {
                var newName = s + i.ToString();
                if (!hashCodes.Contains(newName.GetHashCode()))
                {
                    return newName;
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            collectionView1 = new CollectionViewControl();
            chartDataGroupEditor1 = new ChartDataGroupEditorControl();
            SuspendLayout();
            // 
            // collectionView1
            // 
            collectionView1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            collectionView1.Location = new System.Drawing.Point(10, 0);
            collectionView1.Name = "collectionView1";
            collectionView1.Size = new System.Drawing.Size(543, 120);
            collectionView1.TabIndex = 0;
            // 
            // chartDataGroupEditor1
            // 
            chartDataGroupEditor1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            chartDataGroupEditor1.Location = new System.Drawing.Point(10, 120);
            chartDataGroupEditor1.Name = "chartDataGroupEditor1";
            chartDataGroupEditor1.Size = new System.Drawing.Size(543, 387);
            chartDataGroupEditor1.TabIndex = 1;
            // 
            // ChartDataGroupsPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(chartDataGroupEditor1);
            Controls.Add(collectionView1);
            Name = "ChartDataGroupsPage";
            Size = new System.Drawing.Size(563, 513);
            ResumeLayout(false);

        }
    }
}
