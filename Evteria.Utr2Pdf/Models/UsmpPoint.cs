/*
 * A sample point holding only its time; SplitPoint subclasses it to mark pauses.
 */
using System;

namespace Evteria.Utr2Pdf.Models
{
	internal class UsmpPoint
	{
		private DateTime _sampleTime;

		public DateTime SampleTime
		{
			get { return _sampleTime; }
			set { _sampleTime = value; }
		}
	}
}
