using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// This class provides the interface for an external entity to manage a splashform:
	///  show it, set the texts it displays and close it.
	/// </summary>
	public class SplashFormManager
	{
		SplashForm m_splash = null;
		/// <summary>
		/// Constructor
		/// </summary>
		public SplashFormManager()
		{
			// The form is created here so that texts can be set before StartSplash shows it.
			m_splash = new SplashForm();
		}

		/// <summary>
		/// Start displaying the splashform.
		/// </summary>
		public void StartSplash()
		{
			m_splash.Show();
		}

		/// <summary>
		/// Closes the splashform.
		/// </summary>
		public void CloseSplash()
		{
			// A second call does nothing.
			if(null == m_splash)
				return;
			m_splash.Close();
			// After closing, StartSplash and every text setter throw NullReferenceException, so
			// all texts must be set before this call.
			m_splash = null;
		}

		public string ApplicationTitle
		{
			set
			{
				m_splash.ApplicationTitle = value;
			}
		}

		public string ApplicationVersion
		{
			set
			{
				m_splash.ApplicationVersion = value;
			}
		}

		public string ModelNumber
		{
			set
			{
				m_splash.ModelNumber = value;
			}
		}

		public string ReleaseDate
		{
			set
			{
				m_splash.ReleaseDate = value;
			}
		}

		public string CopyrightYear
		{
			set
			{
				m_splash.CopyrightYear = value;
			}
		}

	}
}
