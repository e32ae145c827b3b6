/*
 * A named curve held as a replaceable list of sample points; SplitPoint entries among them mark
 * where UsmpTrend.SplitByPauses cuts.
 */
using System.Collections.Generic;

namespace Evteria.Utr2Pdf.Models
{
	internal class UsmpCurve
	{
		private string _name = string.Empty;
		private List<UsmpPoint> _points = new List<UsmpPoint>();

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public List<UsmpPoint> Points
		{
			get { return _points; }
			set { _points = value; }
		}
	}
}
