/*
 * Names four kinds of gauge template, with Undefined as the zero default.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Gauge;

namespace PelteVex.Design.C1Gauge
{
	enum GaugeTemplateType
	{
		Undefined = 0,
		Container = 1,
		RadialGauge = 2,
		LinearGauge = 3
	}
}
