namespace Galsalia.KillTask
{
	using System;
	using System.Windows.Forms;
	using System.Reflection;
	using Galsalia.KillTask.ReportErrors;

	public class ErrorReporter
	{
		internal static string Password = "REPORT_SERVICE_PASSWORD";
		internal static ReportError ReportService = new ReportError();
		
		internal static string GetVersionInfo()
		{
			try
			{
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
			catch(Exception ex)
			{
				throw(new Exception(ex.ToString()));
			}
		}

		public static void DisplayError(Exception ex)
		{
			//Display the error message and log it to our site
			try
			{
				// The message box appears after the report call returns, whether or not the report got
				// through; any failure is swallowed so reporting never throws.
				ReportError(ex);
				MessageBox.Show(ex.Message, "Unexpected Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			catch{}
		}

		public static void ReportError(Exception ex)
		{
			//report an error
			try
			{
				ReportService.ReportSystemException(Password, "Galsalia.KillTask", GetVersionInfo(), ex.ToString(), ex.StackTrace.ToString());
			}
			catch{}
		}
	}

	class MainClass
	{
		[STAThread]
		static void Main(string[] args)
		{
			try
			{
				// Forces English framework messages, which the text matching in the handlers below
				// relies on.
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-us");

				// A missing argument throws IndexOutOfRangeException here, which is ignored below.
				string processname = args[0];

				// Five passes catch processes that start again after a kill; a process that exits or can't
				// be killed once listed is passed over, and any other exception ends all passes.
				for(int i = 0; i < 5; i++)
				{
					System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(processname);
					for(int k = 0; k < processes.GetLength(0); k++)
						try
						{
							processes[k].Kill();
						}
						catch(InvalidOperationException){} //the process has exited since it was listed
						catch(System.ComponentModel.Win32Exception ex)
						{
							if(ex.ToString().IndexOf("Access is denied") != -1)
								ErrorReporter.ReportError(ex);
						}

					// Pumping messages serves as a short pause between passes.
					for(int j = 0; j < 1000; j++)
						Application.DoEvents();
				}
			}
			catch(IndexOutOfRangeException){} //this is normal if we don't include the process in the command line and are using it for some other routine
			catch(InvalidOperationException ex) //class does not have a process associated with it
			{
				//only raise an error if it's not due to the fact the process is not running
				if(ex.ToString().IndexOf("Cannot process request because the process") != -1 && ex.ToString().IndexOf("has exited") != -1)
					return;

				ErrorReporter.ReportError(ex);
			}
			catch(System.ComponentModel.Win32Exception ex)
			{
				// Only access-denied errors are reported; other Win32 errors end silently.
				if(ex.ToString().IndexOf("Access is denied") != -1)
				{
					ErrorReporter.ReportError(ex);
					return;
				}
			}
			catch(Exception ex)
			{
				ErrorReporter.DisplayError(ex);
			}
		}
	}
}
