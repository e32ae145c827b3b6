/*
 * Tests how UsmpTrend splits its curves into parts and derives its time span. TrendOf builds
 * trends from seconds after a fixed Start, and Seconds turns each part back into seconds so that
 * whole parts compare as nested arrays. The first curve's points decide every cut, and the pause
 * split keeps the trend and curve names in each part.
 */
using System;
using System.Linq;
using Evteria.Utr2Pdf.Models;

namespace Evteria.Utr2Pdf.Tests
{
    public class UsmpTrendTests
    {
        private static readonly DateTime Start = new DateTime(2024, 1, 1);

        // A number gives a point that many seconds after Start; null gives a pause marker.
        private static UsmpTrend TrendOf(params int?[][] curves)
        {
            var trend = new UsmpTrend { Name = "T" };
            foreach (var points in curves)
            {
                var curve = new UsmpCurve { Name = "C" + trend.Curves.Count };
                // A SplitPoint's SampleTime is never set, so only its type marks the pause.
                curve.Points = points.Select(s => s == null ? new SplitPoint() : new UsmpPoint { SampleTime = Start.AddSeconds(s.Value) }).ToList();
                trend.Curves.Add(curve);
            }
            return trend;
        }

        private static int[][] Seconds(UsmpTrend part)
        {
            return part.Curves.Select(c => c.Points.Select(p => (int)(p.SampleTime - Start).TotalSeconds).ToArray()).ToArray();
        }

        [Fact]
        public void SplitByPauses_CutsEveryCurveAtTheFirstCurvesMarkersAndDropsThem()
        {
            // Markers sit at indexes 2 and 5 of the first curve only. The second curve is still
            // cut at those indexes and loses 12 and 15.
            var trend = TrendOf(new int?[] { 0, 1, null, 3, 4, null, 6, 7, 8 },
                                new int?[] { 10, 11, 12, 13, 14, 15, 16, 17, 18 });

            var parts = trend.SplitByPauses().ToList();

            Assert.Equal(new[] { new[] { 0, 1 }, new[] { 10, 11 } }, Seconds(parts[0]));
            Assert.Equal(new[] { new[] { 3, 4 }, new[] { 13, 14 } }, Seconds(parts[1]));
            Assert.Equal(new[] { new[] { 6, 7, 8 }, new[] { 16, 17, 18 } }, Seconds(parts[2]));
            Assert.Equal(3, parts.Count);
            Assert.All(parts, p => Assert.Equal(new[] { "T", "C0", "C1" }, new[] { p.Name }.Concat(p.Curves.Select(c => c.Name))));
        }

        [Fact]
        public void SplitByPauses_ATrailingMarkerAddsNoPart()
        {
            // Nothing follows the marker, so no empty part is added after it.
            var parts = TrendOf(new int?[] { 0, 1, null }).SplitByPauses().ToList();

            Assert.Equal(new[] { new[] { 0, 1 } }, Seconds(Assert.Single(parts)));
        }

        [Fact]
        public void SplitByPauses_WithoutMarkersGivesTheTrendItself()
        {
            var trend = TrendOf(new int?[] { 0, 1, 2 });

            // With no markers, the split yields the same instance rather than a copy.
            Assert.Same(trend, Assert.Single(trend.SplitByPauses()));
        }

        [Fact]
        public void SplitByInterval_PartsSpanAtMostTheIntervalAndKeepTheirFirstPoint()
        {
            // With a 2-second interval, the part starting at 0 takes 0, 1 and 2, since 2 is
            // exactly 2 seconds on. Point 3 starts the next part, which ends at 5, and 9 stands
            // alone.
            var trend = TrendOf(new int?[] { 0, 1, 2, 3, 4, 5, 9 }, new int?[] { 10, 11, 12, 13, 14, 15, 19 });

            var parts = trend.SplitByInterval(TimeSpan.FromSeconds(2)).Select(Seconds).ToList();

            Assert.Equal(new[] { new[] { 0, 1, 2 }, new[] { 10, 11, 12 } }, parts[0]);
            Assert.Equal(new[] { new[] { 3, 4, 5 }, new[] { 13, 14, 15 } }, parts[1]);
            Assert.Equal(new[] { new[] { 9 }, new[] { 19 } }, parts[2]);
            Assert.Equal(3, parts.Count);
        }

        [Fact]
        public void StartAndEndTime_ComeFromTheFirstCurveOrFallBackToMinValue()
        {
            // The first curve's 3 to 7 sets the span, not the second curve's 0 to 9. A trend
            // without curves gives MinValue for both.
            var trend = TrendOf(new int?[] { 3, 4, 7 }, new int?[] { 0, 1, 9 });

            Assert.Equal((Start.AddSeconds(3), Start.AddSeconds(7)), (trend.StartTime, trend.EndTime));
            Assert.Equal((DateTime.MinValue, DateTime.MinValue), (new UsmpTrend().StartTime, new UsmpTrend().EndTime));
        }
    }
}
