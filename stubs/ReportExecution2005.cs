// Stand-in for the SQL Server Reporting Services ReportExecution2005 web service: renders a short text naming the report, its parameters and the format.
using System;
using System.Net;
using System.Text;

namespace ReportExecution2005
{
    public class ReportExecutionService
    {
        private string report;
        private ParameterValue[] parameters = new ParameterValue[0];

        public string Url { get; set; }
        public ICredentials Credentials { get; set; }

        public void LoadReport(string report, string historyId)
        {
            this.report = report;
        }

        public void SetExecutionParameters(ParameterValue[] parameters, string language)
        {
            this.parameters = parameters;
        }

        public byte[] Render(string format, string deviceInfo, out string extension, out string mimeType, out string encoding, out Warning[] warnings, out string[] streamIds)
        {
            // Unlike the real service, which returns the rendered document, this stub returns
            // UTF-8 text of the report, parameters and format, and throws ArgumentException for
            // any format except PDF, IMAGE and MHTML.
            switch (format)
            {
                case "PDF":
                    extension = "pdf";
                    mimeType = "application/pdf";
                    break;
                case "IMAGE":
                    extension = "tif";
                    mimeType = "image/tiff";
                    break;
                case "MHTML":
                    extension = "mhtml";
                    mimeType = "multipart/related";
                    break;
                default:
                    throw new ArgumentException(format);
            }
            string text = report;
            foreach (ParameterValue parameter in parameters)
                text += " " + parameter.Name + "=" + parameter.Value;
            encoding = "UTF-8";
            warnings = new Warning[0];
            streamIds = new string[0];
            return Encoding.UTF8.GetBytes(text + " as " + format);
        }
    }

    public class ParameterValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Warning
    {
    }
}
