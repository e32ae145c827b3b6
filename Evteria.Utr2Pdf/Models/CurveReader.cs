using System.IO;

namespace Evteria.Utr2Pdf.Models
{
	/// <summary>
	/// Reads the curves of a trend header from the reader that TrendReader hands it. No field of a
	/// curve record is used yet, so a read takes no bytes and gives a new, empty curve.
	/// </summary>
	internal class CurveReader : AbstractReader
	{
		public CurveReader(BinaryReader binaryReader) : base(binaryReader)
		{
		}

		public override bool Read()
		{
			if (!EOF)
			{
				m_curve = new Curve();
				return true;
			}
			return false;
		}

		public Curve CurveStruct
		{
			get { return m_curve; }
		}

		private Curve m_curve;
	}
}
