// Stand-in for the error-report web service at reports.example, which can't be reached from here:
// it answers the SOAP operation ReportSystemException and writes each report to standard output.
namespace Galsalia.KillTask.ReportErrorService
{
	using System;
	using System.Net;
	using System.Text;
	using System.Xml;

	class MainClass
	{
		const string ServiceNamespace = "https://reports.example/WebServices/ReportErrors/";

		static void Main(string[] args)
		{
			string prefix = args.Length > 0 ? args[0] : "http://localhost:8080/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Console.WriteLine("Listening on " + prefix);

			while(true)
			{
				HttpListenerContext context = listener.GetContext();
				XmlDocument request = new XmlDocument();
				request.Load(context.Request.InputStream);
				XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
				names.AddNamespace("r", ServiceNamespace);
				XmlNode report = request.SelectSingleNode("//r:ReportSystemException", names);

				Console.WriteLine("Report from {0} version {1}:\n{2}\nStack trace:\n{3}\n",
					report["strAppSource", ServiceNamespace].InnerText, report["strVersion", ServiceNamespace].InnerText,
					report["strErrorMsg", ServiceNamespace].InnerText, report["strStackTrace", ServiceNamespace].InnerText);

				byte[] response = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><ReportSystemExceptionResponse xmlns=\"" + ServiceNamespace + "\" /></soap:Body></soap:Envelope>");
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.OutputStream.Write(response, 0, response.Length);
				context.Response.Close();
			}
		}
	}
}
