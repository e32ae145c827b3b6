using System;
using System.Collections.Generic;
using System.Linq;

namespace Evteria.Utr2Pdf.Models
{
    /// <summary>
    /// Represents a trend as named curves of timed points. It can be cut into smaller trends by
    /// pause markers or by time interval, and both splits use the first curve's points to choose
    /// the cut indices. Every curve is then sliced at the same indices, which assumes all curves
    /// are aligned point for point. Both split methods are lazy iterators, so nothing is built
    /// until the result is enumerated.
    /// </summary>
    internal class UsmpTrend
	{
		private List<UsmpCurve> _curves = new List<UsmpCurve>();
		private string _name = string.Empty;

		public UsmpTrend()
		{
		}

		/// <summary>
		/// Taken from the first curve's first point, or DateTime.MinValue if there is no curve or
		/// point.
		/// </summary>
		public DateTime StartTime
		{
		    get
			{
				if(_curves.Any() && Curves.First().Points.Any())
					return Curves.First().Points.First().SampleTime;
				return DateTime.MinValue;
			}
		}

		public DateTime EndTime
		{
		    get
			{
				if(_curves.Any() && Curves.First().Points.Any())
					return Curves.First().Points.Last().SampleTime;
				return DateTime.MinValue;
			}
		}

		public string Name
		{
		    get	{ return _name; }
			set { _name = value; }
		}

		public List<UsmpCurve> Curves
		{
		    get { return _curves; }
			set { _curves = value; }
		}

		/// <summary>
		/// Splits trend to multiple parts using pauses
		/// </summary>
		public IEnumerable<UsmpTrend> SplitByPauses()
		{
			// In these early cases the trend itself is returned, not a copy.
			if (!Curves.Any())
			{
				//No curves, yield the trend itself
				yield return this;
				yield break;
			}

			if (!Curves[0].Points.Where(p => p is SplitPoint).Any())
			{
				//The trend has no actual pauses, yield itself
				yield return this;
				yield break;
			}

			// Starts at -1 so that Skip(lastSplit + 1) begins the first part at index 0.
			int lastSplit = -1;
			for (int i = 0; i < Curves[0].Points.Count; i++)
			{
				// The SplitPoint itself is left out of every part. For points [a,b,S,c,d], index 2
				// yields Skip(0).Take(2) = a,b. Two adjacent SplitPoints yield an empty part.
				if (Curves[0].Points[i] is SplitPoint)
				{
					//Pause encountered
					var newTrend = new UsmpTrend();
					newTrend.Name = Name;
					foreach (var curve in Curves)
					{
						var newCurve = new UsmpCurve();
						newCurve.Name = curve.Name;
						newCurve.Points = curve.Points.Skip(lastSplit + 1).Take(i - lastSplit - 1).ToList();
						newTrend.Curves.Add(newCurve);
					}
					lastSplit = i; //Save location
					yield return newTrend;
				}
				else
				{
					// The tail after the last SplitPoint is emitted at the final index, where
					// Skip(3).Take(2) gives c,d. If the final point is a SplitPoint, no tail part
					// is emitted.
					if (i == Curves[0].Points.Count - 1)
					{
						//It's the last trend, yield it
						var newTrend = new UsmpTrend();
						newTrend.Name = Name;
						foreach (var curve in Curves)
						{
							var newCurve = new UsmpCurve();
							newCurve.Name = curve.Name;
							newCurve.Points = curve.Points.Skip(lastSplit + 1).Take(i - lastSplit).ToList();
							newTrend.Curves.Add(newCurve);
						}
						yield return newTrend;
					}
				}
			}
		}

		/// <summary>
		/// Splits trend to multiple parts using interval
		/// </summary>
		public IEnumerable<UsmpTrend> SplitByInterval(TimeSpan interval)
		{
			if(!Curves.Any())
			{
				//No curves, yield the trend itself
				yield return this;
				yield break;
			}

			if(!Curves[0].Points.Any())
			{
				//The trends has no points, yield itself
				yield return this;
				yield break;
			}

			// Elapsed time is measured from the first point of the current part, not from the
			// previous point.
			int lastSplit = 0;
			var lastSplitTime = Curves[0].Points[0].SampleTime;
			for (int i = 0; i < Curves[0].Points.Count; i++)
			{
				// A split happens only when the gap strictly exceeds the interval, and point i
				// begins the next part. For times 0,1,2,5,6 s with a 2 s interval, index 3 yields
				// 0,1,2, and index 4 ends the loop with 5,6.
				if(Curves[0].Points[i].SampleTime.Subtract(lastSplitTime) > interval)
				{
					//Time split encountered
					var newTrend = new UsmpTrend();
					newTrend.Name = Name;
					foreach (var curve in Curves)
					{
						var newCurve = new UsmpCurve();
						newCurve.Name = curve.Name;
						newCurve.Points = curve.Points.Skip(lastSplit).Take(i - lastSplit).ToList();
						newTrend.Curves.Add(newCurve);
					}
					lastSplit = i; //Save location
					lastSplitTime = Curves[0].Points[i].SampleTime;
					yield return newTrend;
				}
				// This is not an else branch, so a split on the final point is followed by a
				// one-point last part.
				if(i == Curves[0].Points.Count - 1)
				{
					//It's the last trend, yield it
					var newTrend = new UsmpTrend();
					newTrend.Name = Name;
					foreach (var curve in Curves)
					{
						var newCurve = new UsmpCurve();
						newCurve.Name = curve.Name;
						newCurve.Points = curve.Points.Skip(lastSplit).Take(i - lastSplit + 1).ToList();
						newTrend.Curves.Add(newCurve);
					}
					yield return newTrend;
				}
			}
		}
	}
}
