/*
 * Holds one trend's parsed header fields and its curves. The readers store raw header bytes
 * through the Set methods, and the properties turn them into usable values. StartTime and the
 * first curve's sample count together give EndTime.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Evteria.Utr2Pdf.Models
{
	internal class Trend
	{
		public Trend()
		{
			m_curves = new List<Curve>();
			m_dataHeaders = new List<DataHeader>();
		}

		/// <summary>
		/// The single-byte fields are widened to ushort by the Version, TrendNumber and
		/// NumberOfCurves getters.
		/// </summary>
		private byte m_bVersion;
		private byte m_bTrendNumber;
		private byte[] m_bPlcModel;
		private byte[] m_bSampleTime;
		private byte m_bNumberOfCurves;
		private List<Curve> m_curves;
		private List<DataHeader> m_dataHeaders;
		public DateTime m_startTime = DateTime.MinValue;
		public void AddCurve(Curve curve)
		{
			m_curves.Add(curve);
		}
		public void SetVersion(byte version)
		{
			m_bVersion = version;
		}
		public void SetTrendNumber(byte trendNumber)
		{
			m_bTrendNumber = trendNumber;
		}

		public void SetPlcModel(byte[] plcModel)
		{
			m_bPlcModel = plcModel;
		}
		public void SetSampleTime(byte[] sampleTime)
		{
			m_bSampleTime = sampleTime;
		}
		public void SetNumberOfCurves(byte numberOfCurves)
		{
			m_bNumberOfCurves = numberOfCurves;
		}

		public ushort Version
		{
			get { return m_bVersion; }
		}

		public ushort TrendNumber
		{
			get { return m_bTrendNumber; }
		}
		/// <summary>
		/// Needs SetPlcModel to have been called first. The four bytes are decoded as UTF-8 and
		/// every NUL character is removed.
		/// </summary>
		public string PLCModel
		{
			get
			{
				string sPlcModel = Encoding.UTF8.GetString(m_bPlcModel);
				return sPlcModel.Replace("\0", "");
			}
		}
		/// <summary>
		/// Reads the first four bytes as a uint in the machine's byte order, so SampleTime needs at
		/// least four bytes from SetSampleTime.
		/// </summary>
		public uint SampleTime
		{
			get { return BitConverter.ToUInt32(m_bSampleTime, 0); }
		}

		public ushort NumberOfCurves
		{
			get { return m_bNumberOfCurves; }
		}

		public List<DataHeader> DataHeaders
		{
			get { return m_dataHeaders; }
			set { m_dataHeaders = value; }
		}

		public List<Curve> Curves
		{
			get { return m_curves; }
			set { m_curves = value; }
		}

		public DateTime StartTime
		{
		    get { return m_startTime; }
			set { m_startTime = value; }
		}

		/// <summary>
		/// Adds samples × 100 × SampleTime milliseconds to the start time. For example, 50 samples
		/// with SampleTime 2 give 10000 ms, which is 10 s after StartTime.
		/// </summary>
		public DateTime EndTime
		{
			get { return m_startTime.AddMilliseconds(this.TotalNumberOfSamples * 100 * SampleTime); }
		}

		private string _customName = string.Empty;
		public string CustomName
		{
			get { return _customName; }
			set { _customName = value; }
		}

		/// <summary>
		/// Counts only the first curve's data and assumes every curve has the same length. With no
		/// curves this is 0, so EndTime equals StartTime.
		/// </summary>
		public int TotalNumberOfSamples
		{
			get
			{
				int samplesInTrend = 0;
				if (Curves.Count > 0)
				{
					samplesInTrend = Curves[0].Data.Count;
				}
				return samplesInTrend;
			}
		}
	}
}
