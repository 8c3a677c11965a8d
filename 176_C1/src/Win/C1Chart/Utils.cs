using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

#if !STANDALONE_CMPX
using Designer = System.Windows.Forms.Design;
using TDesign = System.Windows.Forms.Design;
#else
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Win.C1Chart.Designer;
#endif

using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	#region ïŋ―ïŋ―Ęū&ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―

	#region ïŋ―ïŋ―Ęū&Ęđïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęđïŋ―ïŋ―ïŋ―Ôąāžąïŋ―
	/// <summary>
	/// ïŋ―ïŋ―Ęū&ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class VisualEffectsStyleCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		VisualEffectsStyleCollection _coll;
		C1Chart _chart;
		string _saved = "";

		public VisualEffectsStyleCollectionEditor(Type type) : base(type) { }

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is VisualEffectsStyleCollection)
			{
				_coll = (VisualEffectsStyleCollection)value;
				if (_coll != null && _coll._owner != null)
				{
					_saved = _coll._owner.SaveToString();
					_chart = _coll._owner._chart;
					if (_chart != null)
					{
						if (_chart.m_isWeb)
							_coll._owner._sp.Changed += new EventHandler(this._sp_Changed);
						else
							_chart.changing_dt++;
					}
				}
			}
			object obj = base.EditValue(context, provider, value);
			if (_chart != null)
			{
				if (_chart.m_isWeb)
				{
					if (_coll != null && _coll._owner != null)
					{
						if (_saved != null)
							_coll._owner.LoadFromString(_saved);

						_coll._owner._sp.Changed -= new EventHandler(this._sp_Changed);
						return obj;
					}
				}
				else
					_chart.changing_dt--;
			}

			return obj;
		}

		void _sp_Changed(object sender, EventArgs e)
		{
			if (_chart != null)
				_chart.OnChartChanged();
		}

		protected override void OnOkButtonClick(object sender, EventArgs e)
		{
			base.OnOkButtonClick(sender, e);
			if (_chart != null && _chart.m_isWeb)
				_saved = _coll._owner.SaveToString();
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			base.OnCancelButtonClick(sender, e);
			if (_coll != null && _coll._owner != null && _saved != null)
				_coll._owner.LoadFromString(_saved);
		}
	}
	#endregion

	#region ïŋ―Ôąïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// ïŋ―Ôąïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ValueLabelsCollectionEditor : c1CollectionEditor
	{
		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ―Ę§ïŋ―Üĩïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―Ęū
		/// </summary>
		/// <param name="inst">Ę§ïŋ―Üĩïŋ―ïŋ―ïŋ―ïŋ―ïŋ―</param>
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);

			Type type = inst.GetType();
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
			type.GetMethod("NotifyChanges", flags).Invoke(inst, null);
		}

		/// <summary>
		/// ïŋ―Ôąïŋ―ïŋ―ïŋ―Ęžïŋ―ïŋ―
		/// </summary>
		/// <param name="type">ïŋ―ïŋ―ïŋ―ïŋ―</param>
		public ValueLabelsCollectionEditor(Type type) : base(type) { }

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―Ôąïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is ValueLabelsCollection)
			{
				ValueLabelsCollection labels = (ValueLabelsCollection)value;
				if (labels.m_owner is ChartAxis)
				{
					ChartAxis axis = (ChartAxis)labels.m_owner;
					// GanttChart.LabelsSource = Auto and AxisType = Value
					if (axis.AnnoMethod == AnnotationMethodEnum.Values && axis._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Gantt
						&& axis._chart.ChartGroups[0].Gantt.AxisLabelsSource == AxisLabelsSourceEnum.Auto)
						return value;

					SaveItems(value);

					C1.Win.C1ChartBase.baseChart ch = axis._chart;
					if (!ch.m_isWeb)
						ch.changing_dt++;
					object result = base.EditValue(context, provider, value);
					if (!ch.m_isWeb)
						ch.changing_dt--;
					return result;
				}
			}

			SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ĪŌģ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(this.m_value);
		}
	}
	#endregion

	#region Label ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// Label ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class ImageLabelEditor : System.Drawing.Design.ImageEditor
	{
		#region Methods (1)
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            return base.EditValue(context, provider, value);
        }
		#endregion Methods
	}

	#endregion

	#region ïŋ―ïŋ―Ęū&ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ãžïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// ïŋ―ïŋ―Ęū&ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ãžïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęđïŋ―ïŋ―ïŋ―ïŋ―Ęūïŋ―จ·ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęđïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―.
	/// ïŋ―ïŋ―ïŋ―ïŋ―ÐŦïŋ―ïŋ―Č·ïŋ―Ïąïŋ―
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ActionCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		#region Fields

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ÐžŨ―
		/// </summary>
		ActionCollection m_coll;
		#endregion

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―Üŋïŋ―Ęž
		/// </summary>
		string[] m_ss;
		public ActionCollectionEditor(Type type)
			: base(type) { }

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―ïŋ―ïŋ―Ãžïŋ―ïŋ―ïŋ―ïŋ―Ðąā―ïŋ―ïŋ―
		/// </summary>
		/// <param name="context">TDesign.ITypeDescriptorContext</param>	
		/// <param name="provider">IServiceProvider</param>
		/// <param name="value">EditValue</param>	
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			this.m_coll = value as ActionCollection;
			if (this.m_coll != null)
			{
				this.m_ss = new string[this.m_coll.Count];
				for (int i = 0; i < m_ss.Length; i++)
				{
					this.m_ss[i] = this.m_coll[i].ToString();
				}
			}
			Interaction interaction = context.Instance as Interaction;
			if (interaction != null)
				interaction.canDeserialize = false;
			
			object result = base.EditValue(context, provider, value);
			
			if(interaction != null)
				interaction.canDeserialize = true;
            
			return result;
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―Ęąïŋ―Ö―ïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			if (this.m_coll != null && this.m_ss != null)
			{
				for (int i = 0; i < m_ss.Length; i++)
				{
					this.m_coll[i].FromString(this.m_ss[i]);
				}
			}
			this.m_ss = null;
		}
	}
	#endregion

	#region AlarmZone Ęļïŋ―ïŋ―ïŋ―ÐąŨžïŋ―

	/// <summary>
	/// AlarmZone Ęļïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class AlarmZonesCollectionEditor : c1CollectionEditor
	{
		private System.Drawing.Image[] _lblImages = null;

		public AlarmZonesCollectionEditor(Type type)
			: base(type)
		{
			m_removeOldItems = true;
		}
		
		#region Methods (4) 

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ―Ę§ïŋ―Üĩïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―Ęū
		/// </summary>
		/// <param name="inst">Ę§ïŋ―Üĩïŋ―ïŋ―ïŋ―ïŋ―ïŋ―</param>
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);

			AlarmZone zone = (AlarmZone)inst;
			if (zone != null && m_value != null)
			{
				AlarmZonesCollection zones = m_value as AlarmZonesCollection;
				if (zones != null)
					zones.Remove(zone);
			}
		}

		protected override object CreateInstance(Type type)
		{
			if (type.Equals(typeof(AlarmZone)) && m_value != null)
			{
				var zones = m_value as AlarmZonesCollection;
				if (zones != null)
					return zones.AddNewZone();
			}
			return base.CreateInstance(type);
		}

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ― AlarmZone ïŋ―ÔąāļīÏęąŨžïŋ―
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is AlarmZonesCollection)
			{
				AlarmZonesCollection coll = (AlarmZonesCollection)value;
				m_chart = coll._parent._chart;
                _lblImages = C1.Win.C1Chart.Designer.Utils.SaveLabelsImages(m_chart as C1.Win.C1Chart.C1Chart);
			}
			return base.EditValue(context, provider, value);
		}

		protected override void OnEditObjectChanged(object value)
		{
			if (value is AlarmZonesCollection)
				((AlarmZonesCollection)value).NotifyChanges();
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―ïŋ―Ö―ïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			base.OnCancelButtonClick(sender, e);
			if (_lblImages != null && m_chart != null)
                C1.Win.C1Chart.Designer.Utils.RestoreLabelsImages(m_chart as C1.Win.C1Chart.C1Chart, _lblImages);
		}

		#endregion Methods
	}

	#endregion

	#region Functions ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// Functions ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class FunctionsCollectionEditor : c1CollectionEditor
	{
		#region Constructors (1)

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―ïŋ―ïŋ―Ęžïŋ―ïŋ―
		/// </summary>
		public FunctionsCollectionEditor()
			: base(typeof(FunctionsCollection)) { }

		#endregion Constructors

		#region Methods (7) 

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(YFunction), typeof(ParametricFunction) }; 
		}

		protected override object CreateInstance(Type type)
		{
			if (m_value != null)
			{
				if (m_value is FunctionsCollection)
				{
					FunctionsCollection funcsCol = (FunctionsCollection)m_value;
					if (type.Equals(typeof(YFunction)))
						return funcsCol.AddNewYFunction();
					if (type.Equals(typeof(ParametricFunction)))
						return funcsCol.AddNewParametricFunction();
				}
				else
				{
					string methodName = (type.Equals(typeof(YFunction)) ? "AddNewYFunction" : "AddNewParametricFunction");
					System.Reflection.MethodInfo m_add = m_value.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
					if (m_add != null)
						return m_add.Invoke(m_value, null);
				}
			}

			return base.CreateInstance(type);
		}
		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―Ôąïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
		/// </summary>
		/// <param name="context">TDesign.ITypeDescriptorContext</param>
		/// <param name="provider">IServiceProvider</param>
		/// <param name="value">EditValue</param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ïĩïŋ―ïŋ―ïŋ―ŨĒïŋ―ïŋ―ïŋ―ÐąŨžïŋ―ïŋ―ïŋ―Öĩïŋ―Ä״ïŋ―ïŋ―
		/// </summary>
		/// <param name="value">EditValue</param>
		protected override void OnEditObjectChanged(object value)
		{
			if (value != null && value is FunctionsCollection)
				((FunctionsCollection)value).NotifyChanges();
		}
		protected override bool CanRemoveInstance(object inst)
		{
			if (Environment.Version.Major < 2 && m_value is FunctionsCollection && inst is FunctionBase)
			{
				((FunctionsCollection)m_value).Remove((FunctionBase)inst);
			}
			return true;
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐŅïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ðķïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Öĩ.
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			if (inst is FunctionBase) ((FunctionBase)inst).Label = "";
		}
		#endregion Methods
	}
	#endregion

	#region ChartGroup ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// ChartGroup ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ChartGroupsCollectionEditor : c1ReadOnlyCollectionEditor
	{
		private System.Drawing.Image[] _lblImages = null;
		
		#region Constructors (1) 

		/// <summary>
		/// ĘĩÖĩïŋ―ïŋ― ChartGroup ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―.
		/// </summary>
		/// <param name="type"></param>
		public ChartGroupsCollectionEditor(Type type)
			: base(type) { }
		#endregion Constructors

		#region Methods (5) 

		private void UpdateDesigner()
		{
			if (this.Context != null)
				this.Context.OnComponentChanged();
		}

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―Ïĩïŋ―ïŋ―ÐąŨžïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnUpButtonClick(object sender, EventArgs e)
		{
			ChartGroup cg = (ChartGroup)GetCurrentObject();
			if (cg != null)
			{
				int order = cg.DrawingOrder;
				if (order > 0)
					cg.DrawingOrder = order - 1;
			}

			UpdateDesigner();
		}

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ðąŧ°ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnDownButtonClick(object sender, EventArgs e)
		{
			ChartGroup cg = (ChartGroup)GetCurrentObject();
			if (cg != null)
			{
				int order = cg.DrawingOrder;

				if (order < 1)
					cg.DrawingOrder = order + 1;
			}
			UpdateDesigner();
		}

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―Ôąïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
		/// </summary>
		/// <param name="context">TDesign.ITypeDescriptorContext</param>
		/// <param name="provider">IServiceProvider</param>
		/// <param name="value">EditValue</param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is ChartGroupsCollection)
			{
				ChartGroupsCollection coll = (ChartGroupsCollection)value;
				m_chart = coll.m_parent._chart;
                _lblImages = C1.Win.C1Chart.Designer.Utils.SaveLabelsImages(m_chart as C1.Win.C1Chart.C1Chart);
			}
			object result = base.EditValue(context, provider, value);

            try
            {
                // refresh designer
                System.Reflection.PropertyInfo p = context.GetType().GetProperty("Parent");
                if (p != null)
                {
                    object obj = p.GetValue(context, null);

                    System.Reflection.MethodInfo m = obj.GetType().GetMethod("Refresh");
                    if (m != null)
                        m.Invoke(obj, null); 
                }
            }
            catch
            { 
            }
			
			return result;
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―ïŋ―Ö―ïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			base.OnCancelButtonClick(sender, e);
			if (_lblImages != null && m_chart != null)
                C1.Win.C1Chart.Designer.Utils.RestoreLabelsImages(m_chart as C1.Win.C1Chart.C1Chart, _lblImages);
		}
		#endregion Methods
	}
	#endregion

	#region ChartDataSeries ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―

	/// <summary>
	/// ChartDataSeries ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ChartDataSeriesCollectionEditor : c1CollectionEditor
	{
        private ChartDataSeriesCollection _cdsc = null;
        System.Collections.Generic.List<string> dataLabelStyleNames = null;
		#region Constructors (1) 

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ―Ęĩïŋ―ïŋ― ChartDataSeries ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―.
		/// </summary>
		/// <param name="type"></param>
		public ChartDataSeriesCollectionEditor(Type type)
			: base(type) { }
		#endregion Constructors
		#region Methods (6)

		protected override void OnEditObjectChanged(object value)
		{
			if (value != null && value is ChartDataSeriesCollection)
				((ChartDataSeriesCollection)value).NotifyChanges();
		}

		protected override object CreateInstance(Type type)
		{
            if (type.Equals(typeof(ChartDataSeries)) && m_value != null)
            {
                var csd = ((ChartDataSeriesCollection)m_value).AddNewSeries();
                if (dataLabelStyleNames != null)
                {
                    dataLabelStyleNames.Add(csd.m_dlabel.StyleName);
                }
                if (Environment.Version.Major >= 2)
                {
                    csd.Label = "";
                }
                return csd;
            }
			
			return base.CreateInstance(type);
		}

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―Ôąïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
		/// </summary>
		/// <param name="context">TDesign.ITypeDescriptorContext</param>
		/// <param name="provider">IServiceProvider</param>
		/// <param name="value">EditValue</param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ss = null;
            if(value is ChartDataSeriesCollection) 
			{
				dataLabelStyleNames = new System.Collections.Generic.List<string>();
                _cdsc = (ChartDataSeriesCollection)value;
				var sc = _cdsc._parent._chart.m_ctrlStyle.utilStyle().GetContext();
				ss = new string[_cdsc.Count];
				for (int i=0; i < _cdsc.Count; i++) 
				{
					ss[i] = _cdsc[i].SaveToString();
					dataLabelStyleNames.Add(_cdsc[i].m_dlabel.StyleName);
				}
				C1.Win.C1ChartBase.baseChart ch = _cdsc._parent._chart;
				if(!ch.m_isWeb)
					ch.changing_dt++;
				_cdsc._inCollectionEditor = true;
				object result = base.EditValue(context, provider, value);
				_cdsc._inCollectionEditor = false;
				if(!ch.m_isWeb)
					ch.changing_dt--;

				if (dataLabelStyleNames != null)
				{
					System.Collections.Generic.List<string> saved = dataLabelStyleNames;
					dataLabelStyleNames = null;
					for (int i = 0; i < _cdsc.Count; i++)
					{
						string slabel = _cdsc[i].m_dlabel.StyleName;
						if (saved.Contains(slabel))
						{
							saved.Remove(slabel);
						}
					}

					foreach (var item in saved)
					{
						sc.RemoveStyle(item);
					}
				}
                return result;
			}
			return base.EditValue (context, provider, value);
		}

		/// <summary>
		/// Cancel button click event
		/// </summary>
		/// <param name="sender">default</param>
		/// <param name="e">default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{

            if(m_value is ChartDataSeriesCollection)
            {
				ChartDataSeriesCollection collDs = (ChartDataSeriesCollection)m_value;
                if (ss != null)
                {
					collDs.Clear();
                    for (int i = 0; i < ss.Length; i++)
                    {
						ChartDataSeries ds = new ChartDataSeries();
						ds.LoadFromString(ss[i]);
						collDs.Add(ds);
                    }
                    ss = null;
                }
            }
		}

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―ïŋ―Ïīïŋ―ïŋ―Ôŋïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ðąŧïŋ―ïŋ―ïŋ―ïŋ―Ęđïŋ―ïŋ―ïŋ―กĢïŋ―
		/// </summary>
        /// <param name="inst">ïŋ―ïŋ―Ížïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęĩïŋ―ïŋ―</param>
        /// <returns></returns>
        protected override bool CanRemoveInstance(object inst)
        {
            if (Environment.Version.Major < 2 && _cdsc != null && inst is ChartDataSeries)
            {
                _cdsc.Remove((ChartDataSeries)inst);
            }
            return true;
        }

		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance (inst);
		}


		private string[] ss;
		#endregion Methods
	}
	#endregion

	#region Label ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// Label ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class LabelsCollectionEditor : c1CollectionEditor
	{
        private System.Drawing.Image[] _lblImages = null;

		public LabelsCollectionEditor(Type type)
			: base(type)
		{
			m_removeOldItems = true;
		}

		#region Methods (5) 

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ―Ę§ïŋ―Üĩïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―Ęū
		/// </summary>
		/// <param name="inst">Ę§ïŋ―Üĩïŋ―ïŋ―ïŋ―ïŋ―ïŋ―</param>
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);

			Label label = (Label)inst;
			if (label != null && m_value != null)
			{
				LabelsCollection labels = m_value as LabelsCollection;
				if (labels != null)
					labels.Remove(label);
			}
		}

		protected override object CreateInstance(Type type)
		{
			if (type.Equals(typeof(Label)) && m_value != null)
			{
				LabelsCollection lbls = m_value as LabelsCollection;
				if (lbls != null)
					return lbls.AddNewLabel();
			}
			return base.CreateInstance(type);
		}

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―ïŋ―ĮĐïŋ―ïŋ―ïŋ―ïŋ― ColorGridColl ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―.
		/// </summary>
		/// <param name="context">TDesign.ITypeDescriptorContext</param>
		/// <param name="provider">IServiceProvider</param>
		/// <param name="value">EditValue</param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            if (value is LabelsCollection)
            {
                LabelsCollection labels = (LabelsCollection)value;
                labels.m_useEditorClearBehavior = true;
                m_chart = labels._chart;
                _lblImages = C1.Win.C1Chart.Designer.Utils.SaveLabelsImages(m_chart as C1.Win.C1Chart.C1Chart);
            }
			return base.EditValue(context, provider, value);
		}

		protected override void OnEditObjectChanged(object value)
		{
			if (value != null && value is LabelsCollection)
			{
				LabelsCollection coll = (LabelsCollection)value;
				coll.m_useEditorClearBehavior = false;
				coll.NotifyChanges();
			}
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―ïŋ―Ö―ïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			base.OnCancelButtonClick(sender, e);
			if (_lblImages != null && m_chart != null)
                C1.Win.C1Chart.Designer.Utils.RestoreLabelsImages(m_chart as C1.Win.C1Chart.C1Chart, _lblImages);

		}
		#endregion Methods
	}
	#endregion

	#region PointStyle ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// PointStyle ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PointStylesCollectionEditor : c1CollectionEditor
	{
		#region Constructors (1) 

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ― PointStyle ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―ïŋ―ïŋ―Ęžïŋ―ïŋ―
		/// </summary>
		public PointStylesCollectionEditor()
			: base(typeof(PointStylesCollection)) { }

		#endregion Constructors

		#region Methods (5) 
		protected override bool CanRemoveInstance(object inst)
		{
            if (Environment.Version.Major < 2 && m_value is PointStylesCollection && inst is PointStyle)
            {
                ((PointStylesCollection)m_value).Remove((PointStyle)inst);
            }
            return true;
		}

		protected override object CreateInstance(Type type)
		{
			if (m_value != null)
			{
				PointStylesCollection pscol = (PointStylesCollection)m_value;
				if (type.Equals(typeof(PointStyle)))
				{
					PointStyle ps = new PointStyle();
					pscol.Add(ps);
					return ps;
				}
			}
			return base.CreateInstance(type);
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			C1Chart chart = null;
			if (context != null)
			{
				ChartData cd = context.Instance as ChartData;
				if (cd != null)
				{
					chart = cd._chart;
					if(!chart.m_isWeb)
						chart.changing_dt++;
				}
			}
            
			SaveItems(value);
			object result = base.EditValue(context, provider, value);
			if(chart != null && !chart.m_isWeb)
				chart.changing_dt--;
            return result;
		}

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ïĩïŋ―ïŋ―ïŋ―ŨĒïŋ―ïŋ―ÐąŨžïŋ―ïŋ―ïŋ―Öĩïŋ―Ä״ïŋ―ïŋ―
		/// </summary>
		/// <param name="value">EditValue</param>
		protected override void OnEditObjectChanged(object value)
		{
			if (value != null && value is PointStylesCollection)
				((PointStylesCollection)value).NotifyChanges();
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―ïŋ―Ö―ïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
		#endregion Methods
	}
	#endregion

	#region TrendLine ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// TrendLine ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class TrendLinesCollectionEditor : c1CollectionEditor
	{
		#region Constructors (1) 

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ― TrendLine ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―ïŋ―ïŋ―Ęžïŋ―ïŋ―
		/// </summary>
		public TrendLinesCollectionEditor(Type type)
			: base(type) { }

		#endregion Constructors
		#region Methods (5) 

		protected override object CreateInstance(Type type)
		{
			if (type.Equals(typeof(TrendLine)) && m_value is TrendLinesCollection)
				return ((TrendLinesCollection)m_value).AddNewTrendLine();
			return base.CreateInstance(type);
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			SaveItems(value);

			TrendLinesCollection coll = value as TrendLinesCollection;
			C1Chart chart = null;
			if (coll != null)
			{
				chart = coll.ChartData._chart;
				if (!chart.m_isWeb)
					chart.changing_dt++;
			}
			object result = base.EditValue(context, provider, value);
			if (chart != null && !chart.m_isWeb)
				chart.changing_dt--;
            return result;
		}

		protected override void OnEditObjectChanged(object value)
		{
			if (value != null && value is TrendLinesCollection)
				((TrendLinesCollection)value).NotifyChanges();
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―ïŋ―Ö―ïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}

		protected override bool CanRemoveInstance(object inst)
		{
            if (Environment.Version.Major < 2 && m_value is TrendLinesCollection && inst is TrendLine)
            {
                ((TrendLinesCollection)m_value).Remove((TrendLine)inst);
            }
			return true;
		}
		#endregion Methods
	}
	#endregion

	#region Axes ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// <summary>
	/// Axes ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
	/// </summary>
	public class AxesCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
        private System.Drawing.Image[] _lblImages = null;
		#region Constructors (1) 

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ― Axes ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―
		/// </summary>
		/// <param name="type">ïŋ―ïŋ―ïŋ―ïŋ―</param>
		public AxesCollectionEditor(Type type)
			: base(type) { }


		#endregion Constructors
		#region Methods (2) 

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―ïŋ―ïŋ―ïŋ―Ðąāžīïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―.
		/// </summary>
		/// <param name="context">TDesign.ITypeDescriptorContext</param>
		/// <param name="provider">IServiceProvider</param>
		/// <param name="value">EditValue</param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is AxesCollection)
			{
				AxesCollection axesCol = (AxesCollection)value;
				m_chart = axesCol.m_parent._chart;
                _lblImages = C1.Win.C1Chart.Designer.Utils.SaveLabelsImages(m_chart as C1.Win.C1Chart.C1Chart);
			}
			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Öĩïŋ―Ęąïŋ―ïŋ―ïŋ―Ö―ïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			base.OnCancelButtonClick(sender, e);
			if (_lblImages != null && m_chart != null)
                C1.Win.C1Chart.Designer.Utils.RestoreLabelsImages(m_chart as C1.Win.C1Chart.C1Chart, _lblImages);
		}
		#endregion Methods
	}

	#endregion

	#region ScaleMenuItemCollectionEditor ïŋ―ãžķïŋ―Ëĩïŋ―ïŋ―Ôąāžąïŋ―
	/// <summary>
	/// ScaleMenuItemCollectionEditor ïŋ―ãžķïŋ―Ëĩïŋ―ïŋ―Ôąāžąïŋ―
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ScaleMenuItemCollectionEditor : c1CollectionEditor
	{
		#region Constructors (1) 

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ― ScaleMenuItemCollectionEditor ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―ïŋ―ïŋ―Ęžïŋ―ïŋ―
		/// </summary>
		public ScaleMenuItemCollectionEditor()
			: base(typeof(AxisScrollBar.ScaleMenuItemCollection)) { }

		#endregion Constructors
		#region Methods (2) 

		/// <summary>
		/// ïŋ―ïŋ―Ęūïŋ―Ôąïŋ―ïŋ―ïŋ―ïŋ―ÐąŨžïŋ―.
		/// </summary>
		/// <param name="context">TDesign.ITypeDescriptorContext</param>
		/// <param name="provider">IServiceProvider</param>
		/// <param name="value">EditValue</param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// ïŋ―ïŋ―Ïīïŋ―ïŋ―ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―ïŋ―Ö―ïŋ―
		/// </summary>
		/// <param name="sender">Ęđïŋ―ïŋ―default</param>
		/// <param name="e">Ęđïŋ―ïŋ―default</param>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
		#endregion Methods
	}

	#endregion

	#region AppDomainProxy
	/// <summary>
	/// Generic proxy class for a processor class.
	/// </summary>
	/// <typeparam name="TAppClass">Processor class.</typeparam>
	public class AppDomainProxy<TAppClass> : IDisposable
	{
		#region Field
		bool disposed;
		/// <summary>
		/// Processor instance.
		/// </summary>
		protected TAppClass Processor;
		#endregion

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="AppName"></param>
		public AppDomainProxy(string AppName)
		{
			if (AppName == null) 
                AppName = typeof(TAppClass).Name;

            initializeLoader(AppName, true);
		}
		/// <summary>
		/// AppDomainProxy Initialize
		/// </summary>
		/// <param name="AppName">appdomain name</param>
		/// <param name="FromFile">load from file flag</param>
		public AppDomainProxy(string AppName, bool FromFile)
		{
            if (AppName == null)
                AppName = typeof(TAppClass).Name;

            initializeLoader(AppName, FromFile);
		}

		#region IDisposable

		void Dispose(bool disposing)
		{
			if (!disposed)
			{
				disposed = true;
			}
		}

		~AppDomainProxy()
		{
			Dispose(false);
		}

		#region Members of IDisposable
		/// <summary>
		/// Dispose some objects
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Initializes the loader.
		/// </summary>
		/// <returns></returns>
		bool initializeLoader(string AppName, bool FromFile)
		{
			return true;
		}
		#endregion
	}
	#endregion

	#region Function ïŋ―Åąïŋ―ïŋ―Óŋïŋ―
	/// <summary>
	/// Function ïŋ―Â·ïŋ―ïŋ―ïŋ―Ęąïŋ―ïŋ―ïŋ―Ýĩïŋ―ïŋ―Åąïŋ―ïŋ―ïŋ―ïŋ―ïŋ―
	/// </summary>
	public class CalculateFunctionEventArgs : EventArgs
	{
		#region Fields (2)

		private double _p;
		private double _r;
		#endregion

		#region Constructors (1)

		/// <summary>
		/// ïŋ―ïŋ―ïŋ―ïŋ―Ęĩïŋ―Ö―Åąïŋ―ïŋ―Óŋïŋ―Ęąïŋ―ïŋ―ïŋ―Ýĩïŋ―ïŋ―Åąïŋ―ïŋ―ïŋ―ïŋ―ïŋ―.
		/// </summary>
		/// <param name="p">normal parameter.</param>
		/// <param name="r">result value.</param>
		internal CalculateFunctionEventArgs(double p, double r)
		{
			this._p = p;
			this._r = r;
		}
		#endregion

		#region Properties (2)

		/// <summary>
		/// normal parameters.
		/// </summary>
		public double Parameter
		{
			get
			{
				return this._p;
			}
		}
		/// <summary>
		/// value returned.
		/// </summary>
		public double Result
		{
			get
			{
				return this._r;
			}
			set
			{
				this._r = value;
			}
		}
		#endregion
	}
	#endregion

	#endregion
}
