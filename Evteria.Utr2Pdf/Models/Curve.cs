using System.Collections.Generic;

namespace Evteria.Utr2Pdf.Models
{
	/// <summary>
	/// One curve of a trend; Data holds its samples.
	/// </summary>
	internal class Curve
	{
		public Curve()
		{
			m_data = new List<double>();
		}

		private List<double> m_data;

		public List<double> Data
		{
			get { return m_data; }
		}
	}
}
