using System;

namespace Evteria.Utr2Pdf
{
	/// <summary>
	/// Flag values, where Both equals Pauses | Interval combined.
	/// </summary>
	[Flags]
	public enum SplittingType
	{
		None = 0,
		Pauses = 1,
		Interval = 2,
		Both = 3,
	}
}
