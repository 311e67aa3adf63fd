/*
 * Holds the window placement, two connection and port string pairs, a notification choice and an
 * application path in one object. The constructor sets every default, and each property reads or
 * writes its backing field directly with no checks.
 */
namespace velteDor.Module
{
	using System;
	using System.Windows.Forms;

	public class SettingInfo
	{
		/// <summary>
		/// The values are numbered explicitly, so reordering the members does not change the number
		/// each one maps to.
		/// </summary>
		public enum eNotifySetting
		{
			Both = 0,
			Error = 1,
			None = 2
		};

		private FormWindowState m_windowState;
		private int m_nXPos;
		private int m_nYPos;
		private int m_nWidth;
		private int m_nHeight;

		/// <summary>
		/// Each connection address is paired with its port, and both are kept as text without any
		/// parsing or format check.
		/// </summary>
		private String m_strConnectionMFP1;
		private String m_strPortNumber1;
		private String m_strConnectionMFP2;
		private String m_strPortNumber2;
		private eNotifySetting m_NotifySetting;

		private String m_strAppPath;

		/// <summary>
		/// A fresh instance is a normal window at 0,0, sized 640 by 380. Every string starts empty
		/// rather than null, and notification starts as Both.
		/// </summary>
		public SettingInfo()
		{
			m_windowState = FormWindowState.Normal;
			m_nXPos = 0;
			m_nYPos = 0;
			m_nWidth = 640;
			m_nHeight = 380;

			m_strConnectionMFP1 = String.Empty;
			m_strPortNumber1 = String.Empty;
			m_strConnectionMFP2 = String.Empty;
			m_strPortNumber2 = String.Empty;
			m_NotifySetting = eNotifySetting.Both;
			m_strAppPath = String.Empty;
		}

		public FormWindowState WindowState
		{
			get
			{
				return m_windowState;
			}
			set
			{
				m_windowState = value;
			}
		}

		public int XPos
		{
			get
			{
				return m_nXPos;
			}
			set
			{
				m_nXPos = value;
			}
		}

		public int YPos
		{
			get
			{
				return m_nYPos;
			}
			set
			{
				m_nYPos = value;
			}
		}

		public int Width
		{
			get
			{
				return m_nWidth;
			}
			set
			{
				m_nWidth = value;
			}
		}

		public int Height
		{
			get
			{
				return m_nHeight;
			}
			set
			{
				m_nHeight = value;
			}
		}

		public String ConnectionMFP1
		{
			get
			{
				return m_strConnectionMFP1;
			}
			set
			{
				m_strConnectionMFP1 = value;
			}
		}

		public String PortNumber1
		{
			get
			{
				return m_strPortNumber1;
			}
			set
			{
				m_strPortNumber1 = value;
			}
		}

		public String ConnectionMFP2
		{
			get
			{
				return m_strConnectionMFP2;
			}
			set
			{
				m_strConnectionMFP2 = value;
			}
		}
		
		public String PortNumber2
		{
			get
			{
				return m_strPortNumber2;
			}
			set
			{
				m_strPortNumber2 = value;
			}
		}

		public eNotifySetting NotifySetting
		{
			get
			{
				return m_NotifySetting;
			}
			// Any value is stored as given, including an integer cast to eNotifySetting that
			// matches no named member.
			set
			{
				m_NotifySetting = value;
			}
		}

		public String AppPath
		{
			get
			{
				return m_strAppPath;
			}
			set
			{
				m_strAppPath = value;
			}
		}
	}
}
