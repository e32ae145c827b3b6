/*
 * Tests TrendReader against a temporary file. Read takes the header from the file itself.
 * SetTrendheaderStruct parses a byte array it is handed and replaces TrendHeader only when that
 * array passes its checks. Each test writes its bytes to the same temp path, and Dispose closes
 * the last reader before deleting the file.
 */
using System;
using System.IO;
using System.Text;
using Evteria.Utr2Pdf.Models;

namespace Evteria.Utr2Pdf.Tests
{
    public class TrendReaderTests : IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName already creates the file, so the constructor test appends a suffix
        /// to get a path that does not exist.
        /// </summary>
        private readonly string _path = Path.GetTempFileName();
        private TrendReader _reader;

        // Version 100, trend 7, PLC model "FX3" padded with a NUL, sample time 5, 2 curves, one
        // padding byte, then the custom name at byte 270.
        private static byte[] Header(byte version = 100, byte curves = 2)
        {
            var bytes = new byte[294];
            // Bytes 6 to 9 hold the sample time as a little-endian uint, so 5, 0, 0, 0 reads as
            // 5u.
            new byte[] { version, 7, (byte)'F', (byte)'X', (byte)'3', 0, 5, 0, 0, 0, curves }.CopyTo(bytes, 0);
            Encoding.ASCII.GetBytes("Line A\0rest").CopyTo(bytes, 270);
            return bytes;
        }

        private TrendReader Open(byte[] content)
        {
            File.WriteAllBytes(_path, content);
            return _reader = new TrendReader(_path);
        }

        public void Dispose()
        {
            // _reader is still null in a test that never calls Open, such as the constructor test.
            _reader?.Close();
            File.Delete(_path);
        }

        [Fact]
        public void Read_TakesTheHeaderFromTheFile()
        {
            var reader = Open(Header());

            Assert.True(reader.Read());
            Trend trend = reader.TrendHeader;
            Assert.Equal(new object[] { (ushort)100, (ushort)7, "FX3", 5u, (ushort)2 },
                new object[] { trend.Version, trend.TrendNumber, trend.PLCModel, trend.SampleTime, trend.NumberOfCurves });
        }

        [Fact]
        public void SetTrendheaderStruct_ReadsCurvesAndCutsTheCustomNameAtItsNul()
        {
            // The one-byte file only lets the constructor succeed; the header comes from the array
            // passed in, not from the file.
            var reader = Open(new byte[1]);

            Assert.True(reader.SetTrendheaderStruct(Header()));
            Assert.Equal(2, reader.TrendHeader.Curves.Count);
            Assert.Equal("Line A", reader.TrendHeader.CustomName);
            Assert.Equal("FX3", reader.TrendHeader.PLCModel);
        }

        /// <summary>
        /// There are three bad inputs: version 99, zero curves, and a header cut to 8 bytes, which
        /// ends before the curve count at byte 10.
        /// </summary>
        [Theory]
        [InlineData(99, 2, 294)]
        [InlineData(100, 0, 294)]
        [InlineData(100, 2, 8)]
        public void SetTrendheaderStruct_RefusesABadHeaderAndKeepsTheLastOne(byte version, byte curves, int length)
        {
            var reader = Open(new byte[1]);
            reader.SetTrendheaderStruct(Header());
            Trend last = reader.TrendHeader;

            Assert.False(reader.SetTrendheaderStruct(Header(version, curves).AsSpan(0, length).ToArray()));
            Assert.Same(last, reader.TrendHeader);
        }

        [Fact]
        public void Constructor_ThrowsForAMissingFile()
        {
            Assert.Throws<FileNotFoundException>(() => new TrendReader(_path + ".missing"));
        }
    }
}
