/*
 * Checks Trend.EndTime. A sample time of 2 tenths of a second over one curve's 50 samples gives
 * 100 tenths, so EndTime is StartTime plus 10 seconds.
 */
using System;
using Evteria.Utr2Pdf.Models;

namespace Evteria.Utr2Pdf.Tests
{
    public class TrendTests
    {
        [Fact]
        public void EndTime_IsStartPlusSamplesTimesSampleTimeInTenthsOfASecond()
        {
            var trend = new Trend { StartTime = new DateTime(2024, 1, 1) };
            trend.SetSampleTime(BitConverter.GetBytes(2u));
            var curve = new Curve();
            curve.Data.AddRange(new double[50]);
            trend.AddCurve(curve);

            Assert.Equal(new DateTime(2024, 1, 1).AddSeconds(10), trend.EndTime);
        }
    }
}
