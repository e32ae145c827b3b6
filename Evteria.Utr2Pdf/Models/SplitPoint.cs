namespace Evteria.Utr2Pdf.Models
{
	/// <summary>
	/// Marks a pause in a curve; UsmpTrend.SplitByPauses cuts the trend there.
	/// </summary>
	internal class SplitPoint : UsmpPoint
	{
	}
}
