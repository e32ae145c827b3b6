using System.IO;

namespace Evteria.Utr2Pdf.Models
{
	internal abstract class AbstractReader
	{
		public AbstractReader(string sFileName)
		{
			m_sFileName = sFileName;
		}
		public AbstractReader(BinaryReader binaryReader)
		{
			if (binaryReader != null)
			{
				m_lLength = binaryReader.BaseStream.Length;
				m_lPosition = binaryReader.BaseStream.Position;
				m_br = binaryReader;
				m_bOpen = true;
			}
		}

		public virtual void Close()
		{
			m_bOpen = false;
			m_br.Close();
			m_br = null;
		}
		/// <summary>
		/// Get EOF flag indicate if there is nothing left to read.
		/// </summary>
		protected virtual bool EOF
		{
			get
			{
				if (!m_bOpen)
					return true;
				// The stream's own position, so EOF follows what the reads have taken.
				return m_br.BaseStream.Position >= m_lLength;
			}
		}

		public abstract bool Read();



		protected virtual void Open()
		{
			FileStream fs = new FileStream(m_sFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			m_br = new BinaryReader(fs);
			m_lLength = fs.Length;
			m_lPosition = 0;
			m_bOpen = true;
		}


		public virtual BinaryReader BReader
		{
			get { return m_br; }
		}
		private BinaryReader m_br;
		protected string m_sFileName;
		protected bool m_bOpen;
		private long m_lPosition;
		/// <summary>
		/// Keeps the value -1 until a stream is opened, so a caller of StreamLength can tell that
		/// nothing is open yet.
		/// </summary>
		private long m_lLength = -1;


		public long StreamLength
		{
			get { return m_lLength; }
		}
	}
}
