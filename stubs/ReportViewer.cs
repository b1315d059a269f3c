// Stand-in for the SQL Server Reporting Services ReportViewer (Microsoft.Reporting.WebForms): draws the report path and its parameters.
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public class ReportViewer : WebControl
    {
        public bool ShowParameterPrompts { get; set; }
        public int ZoomPercent { get; set; }
        public ServerReport ServerReport { get; } = new ServerReport();

        /// <summary>
        /// Unlike the real viewer, this writes only the text set by the last Refresh, so nothing
        /// shows before Refresh, and ShowParameterPrompts and ZoomPercent change nothing.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.WriteEncodedText(ServerReport.Shown);
        }
    }

    public class ServerReport
    {
        private IEnumerable<ReportParameter> parameters = new ReportParameter[0];

        public string ReportPath { get; set; }
        internal string Shown { get; private set; }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            this.parameters = parameters;
        }

        public void Refresh()
        {
            Shown = ReportPath;
            foreach (ReportParameter parameter in parameters)
                Shown += " " + parameter.Name + "=" + string.Join(",", parameter.Values);
        }
    }

    public class ReportParameter
    {
        public string Name { get; set; }
        public List<string> Values { get; } = new List<string>();
    }
}
