/*
 * Reads trend headers in two ways: from an opened file through the base reader, or from a byte
 * array. The header starts with version, trend number, four PLC model bytes, four sample-time
 * bytes, a curve count and one padding byte. The byte-array path also reads the curves and a
 * custom name, and the result is exposed through TrendHeader.
 */
using System;
using System.IO;

namespace Evteria.Utr2Pdf.Models
{
	internal class TrendReader : AbstractReader
	{
		/// <summary>
		/// Opens the file immediately, so construction throws FileNotFoundException when the path
		/// does not exist.
		/// </summary>
		public TrendReader(string fileName) : base(fileName)
		{
			OpenReader();
		}

		/// <summary>
		/// Each call reads the next 12-byte header from the file's current position. It returns
		/// false only once the stream has reached the file length.
		/// </summary>
		public override bool Read()
		{
			if (!EOF)
			{
				m_trend = ReadTrendHeaderStruct();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Any failure returns false and leaves TrendHeader unchanged. This includes the version
		/// check, a zero curve count and a truncated buffer.
		/// </summary>
		public bool SetTrendheaderStruct(byte[] binData)
		{
			try
			{
				//Trend
				Trend trend = new Trend();
				MemoryStream stream = new MemoryStream(binData);
				BinaryReader bReader = new BinaryReader(stream);
				trend.SetVersion(bReader.ReadByte());
				if (trend.Version != 100)
					throw new Exception("Incorrent Header Version");
				trend.SetTrendNumber(bReader.ReadByte());
				trend.SetPlcModel(bReader.ReadBytes(4));
				trend.SetSampleTime(bReader.ReadBytes(4));
				trend.SetNumberOfCurves(bReader.ReadByte());
				if (trend.NumberOfCurves == 0)
					throw new Exception("Num of Curves cannot be zero");
				// Skips the padding byte so that CurveReader starts at the first curve record.
				bReader.ReadByte();
				//Read Curves
				CurveReader curveReader = new CurveReader(bReader);
				for (int i = 0; i < trend.NumberOfCurves; i++)
				{
					// A curve that CurveReader fails to read is skipped, so Curves can end up with
					// fewer entries than NumberOfCurves.
					if (curveReader.Read())
						trend.AddCurve(curveReader.CurveStruct);
				}

				//Custom Name
				stream.Seek(270, SeekOrigin.Begin);
				// The name is a fixed 24-byte ASCII field at offset 270, cut at its first NUL. For
				// example, "Line1\0\0…" becomes "Line1".
				byte[] customNamebytes = bReader.ReadBytes(24);
				trend.CustomName = System.Text.Encoding.ASCII.GetString(customNamebytes);
				int nullIndex = trend.CustomName.IndexOf('\0');
				if (nullIndex > -1)
				{
					trend.CustomName = trend.CustomName.Remove(nullIndex);
				}
				m_trend = trend;
				return true;
			}
			catch { return false; }
		}

		/// <summary>
		/// Unlike SetTrendheaderStruct, this checks neither the version nor the curve count, and it
		/// reads no curves.
		/// </summary>
		internal Trend ReadTrendHeaderStruct()
		{
			Trend trend = new Trend();
			trend.SetVersion(this.BReader.ReadByte());
			trend.SetTrendNumber(this.BReader.ReadByte());
			trend.SetPlcModel(this.BReader.ReadBytes(4));
			trend.SetSampleTime(this.BReader.ReadBytes(4));
			trend.SetNumberOfCurves(this.BReader.ReadByte());
			this.BReader.ReadByte();// skip padding 1 byte

			return trend;
		}

		private void OpenReader()
		{
			string sFullFilePath = Path.GetFullPath(m_sFileName);
			if (File.Exists(sFullFilePath))
				{
					base.Open();
				}
			else
				throw new FileNotFoundException("Could not find file. File Name: " + sFullFilePath, sFullFilePath);
		}

		public Trend TrendHeader
		{
			get { return m_trend; }
			set { m_trend = value; }

		}

		private Trend m_trend;
	}
}
