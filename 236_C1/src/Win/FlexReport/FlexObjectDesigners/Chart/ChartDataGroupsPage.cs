/*
 * Page that lists the category groups or the series groups of one chart group's data, with the
 * list on top and a group editor below it. The constructor arguments choose the chart group and
 * the kind of groups. Init resolves the matching ChartData and groups collection and gives the
 * list CreateNewGroup as its factory. Choosing an item in the list calls UpdateUI, which hands the
 * selected group to the editor; renaming a group in the editor refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	using Chart = C1.Win.FlexReport.Chart;

	internal class ChartDataGroupsPage : ChartEditorControl
	{
		/// <summary>
		/// 0 and 1 pick the first and second 2D chart groups, and 2 picks the first 3D chart group.
		/// </summary>
		readonly int _groupIndex;
		readonly bool _isCategoryGroups;

		Chart.ChartData _data;
		Chart.ChartDataGroupsCollection _groups;

		System.ComponentModel.IContainer components;
		CollectionViewControl collectionView1;
		ChartDataGroupEditorControl chartDataGroupEditor1;

		public ChartDataGroupsPage()
		{
			InitializeComponent();

			collectionView1.SelectedItemChanged += collectionView1_SelectedItemChanged;
			chartDataGroupEditor1.GroupNameChanged += chartDataGroupEditor1_GroupNameChanged;
		}

		public ChartDataGroupsPage(int groupIndex, bool isCategory) 
			: this()
		{
			_groupIndex = groupIndex;
			_isCategoryGroups = isCategory;
		}

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);

			chartDataGroupEditor1.Init(provider);

			var field = Field;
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

			// The list view edits this collection in place.
			_groups = _isCategoryGroups ? _data.CategoryGroups : _data.SeriesGroups;
			collectionView1.Init(provider, _groups, CreateNewGroup);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);
			// The list is reloaded first, so that SelectedIndex refers to the current contents of
			// the collection.
			if (refreshData)
				collectionView1.UpdateUI(true);

			int index = collectionView1.SelectedIndex;
			// With no selection (-1) the editor receives null and disables itself.
			var group = index == -1 ? null : _groups[index];
			chartDataGroupEditor1.SetGroup(group);
		}

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The page height ends 5 pixels below the editor's preferred height, measured from the
            // editor's top.
            return new Size(proposedSize.Width, chartDataGroupEditor1.Top + chartDataGroupEditor1.PreferredSize.Height + 5);
        }

		void chartDataGroupEditor1_GroupNameChanged(object sender, EventArgs e)
		{
			collectionView1.UpdateListView();
		}

		void collectionView1_SelectedItemChanged(object sender, EventArgs e)
		{
			UpdateUI(false);
		}

		object CreateNewGroup()
		{
			Chart.ChartDataGroup g = new Chart.ChartDataGroup();
			g.Name = GetUniqueName();

			return g;
		}

		string GetUniqueName()
		{
			string name = _isCategoryGroups ? "CategoryGroup" : "SeriesGroup";
			// For a field named "Chart1" the category candidates are "Chart1_CategoryGroup0", then
			// "Chart1_CategoryGroup1", and so on.
			string group0Name = String.Format("{0}_{1}", Field.Name, name);

			// Names are compared by hash code, and null names are skipped. A matching hash, even
			// one from a different name, just moves on to the next number.
			List<int> existingNames = _groups.Where(group => group.Name != null).Select(group => group.Name.GetHashCode()).ToList();

			int ix = 0;
			do
			{
				var newName = group0Name + ix.ToString();

				if (!existingNames.Contains(newName.GetHashCode()))
					return newName;

				ix++;
			} while (true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.collectionView1 = new CollectionViewControl();
			this.chartDataGroupEditor1 = new ChartDataGroupEditorControl();
			this.SuspendLayout();
			// 
			// collectionView1
			// 
			this.collectionView1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.collectionView1.Location = new Point(10, 0);
			this.collectionView1.Name = "collectionView1";
			this.collectionView1.Size = new Size(543, 120);
			this.collectionView1.TabIndex = 0;
			// 
			// chartDataGroupEditor1
			// 
			this.chartDataGroupEditor1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.chartDataGroupEditor1.Location = new Point(10, 120);
			this.chartDataGroupEditor1.Name = "chartDataGroupEditor1";
			this.chartDataGroupEditor1.Size = new Size(543, 387);
			this.chartDataGroupEditor1.TabIndex = 1;
			// 
			// ChartDataGroupsPage
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.chartDataGroupEditor1);
			this.Controls.Add(this.collectionView1);
			this.Name = "ChartDataGroupsPage";
			this.Size = new Size(563, 513);
			this.ResumeLayout(false);
		}
	}
}
