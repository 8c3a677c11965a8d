// Written for the build: the designer's "new gauge" dialog, which no part holds: the user picks a
// radial or a linear gauge and the gauge is created (through the designer host when there is one).
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Gauge;
using C1.Win.Gauge.Localization;

namespace PelteVex.Design.C1Gauge
{
	internal class NewGaugeForm : Form
	{
		private Type _gaugeType;

		private NewGaugeForm()
		{
			Text = DesignStrings.Form.NewGaugeGallery;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(300, 90);
			AddChoice(DesignStrings.Form.RadialGauges, typeof(C1RadialGauge), 10);
			AddChoice(DesignStrings.Form.LinearGauges, typeof(C1LinearGauge), 155);
			Button cancel = new Button { Text = DesignStrings.Form.Cancel, DialogResult = DialogResult.Cancel, Bounds = new Rectangle(110, 55, 80, 25) };
			Controls.Add(cancel);
			CancelButton = cancel;
		}

		private void AddChoice(string text, Type gaugeType, int x)
		{
			Button b = new Button { Text = text, Bounds = new Rectangle(x, 10, 135, 35), DialogResult = DialogResult.OK };
			b.Click += delegate { _gaugeType = gaugeType; };
			Controls.Add(b);
		}

		/// <summary>
		/// Asks for the kind of gauge and creates it; null when the dialog is cancelled.
		/// </summary>
		internal static C1GaugeBase CreateGauge(IDesignerHost host)
		{
			using (NewGaugeForm form = new NewGaugeForm())
			{
				if (form.ShowDialog() != DialogResult.OK || form._gaugeType == null)
					return null;
				if (host != null)
					return (C1GaugeBase)host.CreateComponent(form._gaugeType);
				return (C1GaugeBase)Activator.CreateInstance(form._gaugeType);
			}
		}
	}

	/// <summary>
	/// The site the item editor gives its property grid: it hands out the designer's services.
	/// </summary>
	internal class PropertyGridSite : System.ComponentModel.ISite
	{
		private readonly IServiceProvider _sp;
		private readonly System.ComponentModel.IComponent _component;

		public PropertyGridSite(IServiceProvider sp, System.ComponentModel.IComponent component)
		{
			_sp = sp;
			_component = component;
		}

		public System.ComponentModel.IComponent Component { get { return _component; } }
		public System.ComponentModel.IContainer Container { get { return null; } }
		public bool DesignMode { get { return false; } }
		public string Name { get { return null; } set { } }

		public object GetService(Type serviceType)
		{
			return _sp == null ? null : _sp.GetService(serviceType);
		}
	}
}
