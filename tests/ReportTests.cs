namespace Galsalia.KillTask.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Windows.Forms;
	using Galsalia.KillTask.ReportErrors;
	using Xunit;

	public class ReportTests : IDisposable
	{
		Process service;

		static int FreePort()
		{
			// Binding to port 0 lets the system choose an unused port, which is read back and then
			// released for the service to take.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		// Starts the stand-in report service on a port of its own; returns the client's URL for it.
		string StartService()
		{
			string prefix = "http://localhost:" + FreePort() + "/";
			// HttpListener matches any URL under the prefix it is given, so the .asmx path
			// appended below still reaches the service.
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportErrorService.exe") + "\" " + prefix);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			service = Process.Start(info);
			// Reading the first line blocks until the listener has started, so the client never
			// connects before it can be answered.
			Assert.StartsWith("Listening", service.StandardOutput.ReadLine());
			return prefix + "webservices/reporterrors/reporterror.asmx";
		}

		// Ends the stand-in and returns the reports it wrote.
		string Reports()
		{
			service.Kill();
			// Killing the process closes its output, so ReadToEnd returns everything it wrote
			// rather than blocking.
			return service.StandardOutput.ReadToEnd();
		}

		public void Dispose()
		{
			if(service != null && !service.HasExited)
				service.Kill();
		}

		static Exception Thrown()
		{
			try
			{
				throw new InvalidOperationException("Test failure");
			}
			catch(Exception ex)
			{
				return ex;
			}
		}

		[Fact]
		public void ReportErrorSendsTheReport()
		{
			ErrorReporter.ReportService.Url = StartService();
			Exception ex = Thrown();
			ErrorReporter.ReportError(ex);

			string reports = Reports();
			// The service prints the message and the stack trace as it received them, so this
			// expects ReportError to send ex.ToString() as the message.
			Assert.Contains("Report from Galsalia.KillTask version " + ErrorReporter.GetVersionInfo() + ":\n" + ex.ToString() + "\nStack trace:\n" + ex.StackTrace, reports);
		}

		[Fact]
		public void ReportErrorSwallowsAnUnreachableService()
		{
			// Nothing listens on this port, so the connection fails, and the test passes only if
			// ReportError returns without throwing.
			ErrorReporter.ReportService.Url = "http://localhost:" + FreePort() + "/";
			ErrorReporter.ReportError(Thrown());
		}

		[Fact]
		public void DisplayErrorReportsThenShowsTheMessage()
		{
			ErrorReporter.ReportService.Url = StartService();
			string reports = null, caption = null, message = null;
			Timer timer = new Timer();
			// DisplayError blocks in a modal message box on this thread, so the box is inspected
			// from timer ticks; ticks before it opens return early.
			timer.Tick += delegate
			{
				if(Application.OpenForms.Count == 0)
					return;
				timer.Stop();
				// Reading reports while the box is still open shows that the report was sent
				// before the message appeared.
				reports = Reports();
				Form box = Application.OpenForms[0];
				caption = box.Text;
				// Mono's message box draws its text, which it keeps in msgbox_text.
				message = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
				box.Close();
			};
			timer.Start();
			ErrorReporter.DisplayError(Thrown());
			timer.Dispose();

			Assert.Contains("Report from Galsalia.KillTask", reports);
			Assert.Equal("Unexpected Error", caption);
			Assert.Equal("Test failure", message);
		}

		[Fact]
		public void BeginEndReportSystemExceptionDeliversAReport()
		{
			ReportError client = new ReportError();
			client.Url = StartService();
			// EndReportSystemException waits for the service's response, so the report has been
			// printed before Reports reads it.
			client.EndReportSystemException(client.BeginReportSystemException("password", "source", "1.2", "message", "trace", null, null));

			Assert.Contains("Report from source version 1.2:\nmessage\nStack trace:\ntrace", Reports());
		}
	}
}
