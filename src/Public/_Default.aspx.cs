/*
 * Shows a server report for the record id passed as "rid" in the query string, and lets the user
 * download a remittance or tax-invoice print as PDF, image or MHTML. On every request, export
 * postbacks included, Page_Load records the view through a stored procedure and shows the
 * tax-invoice export row only when the procedure's first row flags it. It then points the viewer
 * at the main report for that id. Each export button calls DoDocumentExport, which renders the
 * chosen print report through the report execution web service and writes the bytes straight to
 * the response. _uniqueId, set in Page_Load, is the id both paths send as XML_UID.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Microsoft.Reporting.WebForms;
using System.Net;
using System.IO;
using ReportExecution2005; //Datasources
using System.Text; //Encoding

public class _Default : System.Web.UI.Page
{
    protected ImageButton exportToTIFF;
    protected ImageButton exportToWebArchive;
    protected ImageButton exportTaxInvoiceToPDF;
    protected ImageButton exportTaxInvoiceToTIFF;
    protected ImageButton exportTaxInvoiceToWebArchive;
    protected TableRow TaxInvoice;
    protected ReportViewer ReportViewer1;
    protected PlaceHolder PlaceHolder1;
    protected HtmlForm form1;

    private string _dshDc = string.Empty;
    private string _dshDcIndicator = string.Empty;
    /// <summary>
    /// Starts as "0" and is reset on each load; click handlers run after Page_Load, so exports see
    /// the current request's id.
    /// </summary>
    private string _uniqueId = "0";

    protected void Page_Load(object sender, EventArgs e)
    {
        ReportViewer1.ShowParameterPrompts = false;
        ReportViewer1.ZoomPercent = 100;

        // A missing or empty "rid" falls back to "0"; a non-numeric value makes Convert.ToInt32
        // below throw a FormatException.
        _uniqueId = Request.QueryString["rid"];
        if (string.IsNullOrEmpty(_uniqueId))
            _uniqueId = "0";

        string ConnectionString = ConfigurationManager.ConnectionStrings["connectionString"].ToString();

        using (SqlConnection conn=new SqlConnection(ConnectionString))
        {
            conn.Open();
            SqlCommand cmd = new SqlCommand("updateRAViewedDate", conn);
            // The timestamp is sent as text in the server's current culture format, not as a
            // DateTime.
            cmd.Parameters.AddWithValue("@LastViewedDate", System.DateTime.Now.ToString());
            cmd.Parameters.AddWithValue("@XML_UID", System.Convert.ToInt32(_uniqueId));
            // A missing session value converts to an empty string rather than null.
            cmd.Parameters.AddWithValue("@EAN_Number", System.Convert.ToString(Session["ProcEAN"]));
            cmd.CommandType = CommandType.StoredProcedure;
            // CloseConnection means disposing the reader in the finally block also closes the
            // connection.
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

            try
            {
                // Only the first row is read, and with no rows the row's visibility is left
                // unchanged. An IsTaxInvoice of 1 shows the tax-invoice row and 0 hides it.
                if (dr.HasRows)
                {
                    dr.Read();
                    TaxInvoice.Visible = Convert.ToInt32(dr["IsTaxInvoice"]) > 0;
                }
            }
            finally
            {
                if (dr != null)
                {
                    dr.Dispose();
                }
            }
        }

        // The on-screen view always uses /Spar/Main, while exports load the separate print
        // reports.
        ReportViewer1.ServerReport.ReportPath = "/Spar/Main";
        ReportParameter param = new ReportParameter();
        param.Name = "XML_UID";
        param.Values.Add(_uniqueId);

        ReportViewer1.ServerReport.SetParameters(new ReportParameter[] { param });
        ReportViewer1.ServerReport.Refresh();
    }

    protected void DoDocumentExport(ExportFormat exportFormat, TypeOfForm typeOfForm)
    {
        // A null device info leaves the rendering settings to the server's defaults for the
        // format.
        string deviceInfo = null;

        //The export arguments
        Byte[] document;
        string mimeTypeExported = String.Empty;
        string encoding = String.Empty;
        string extension = String.Empty;

        //Included for completeness.
        //You can use these to get information about the Report after runtime.
        Warning[] warnings;
        string[] streamids;

        //*** Create the web service proxy.
        ReportExecutionService ReportExecService = new ReportExecution2005.ReportExecutionService();

         ReportExecService.Url = "http://203.0.113.10/ReportServer/ReportExecution2005.asmx";
         ReportExecService.Credentials = System.Net.CredentialCache.DefaultCredentials;

        string rptFormat = "";

        // All three enum values are mapped, so rptFormat is never left empty.
        switch (exportFormat)
        {
            case ExportFormat.Pdf:
                rptFormat = "PDF";
                break;
            case ExportFormat.Image:
                rptFormat = "IMAGE";
                break;
            case ExportFormat.Mhtml:
                rptFormat = "MHTML";
                break;
        }               

        // The enum has exactly these two values, so one print report is always loaded before
        // parameters are set.
        if (typeOfForm == TypeOfForm.RemittanceAdvise)
            ReportExecService.LoadReport("/Spar/RemittancePrint", null);
        else if (typeOfForm == TypeOfForm.TaxInvoice)
            ReportExecService.LoadReport("/Spar/TaxInvoicePrint", null);

        //Set the parameters
        ParameterValue reportValue = new ParameterValue();
        reportValue.Name = "XML_UID";
        reportValue.Value = _uniqueId;

        // Parameters apply to the execution loaded just above, so this call must follow LoadReport
        // and come before Render.
        ReportExecService.SetExecutionParameters(new ParameterValue[] { reportValue }, "en-us");

        //*** Render the report to a pdf Image or mhtml (webarchive) response stream.
        document = ReportExecService.Render(rptFormat, deviceInfo, out extension, out mimeTypeExported, out encoding, out warnings, out streamids);

        //*** Now finally Write out the Report to the Output Response Stream:
        Response.AddHeader("content-disposition", "attachment; filename=pdf01." + extension);
        // The download name is always pdf01 plus whatever extension the server returns for the
        // chosen format.
        Response.OutputStream.Write(document, 0, document.Length);
        // Response.End stops page processing here, so the page's own markup is not rendered after
        // the file bytes.
        Response.End();
    }

    /// <summary>
    /// Each handler fixes one format and report pair: three for the remittance print and three for
    /// the tax invoice.
    /// </summary>
    protected void ExportToPdfClick(Object sender, ImageClickEventArgs e)
    {
        DoDocumentExport(ExportFormat.Pdf, TypeOfForm.RemittanceAdvise);
    }

    protected void ExportToTiffClick(Object sender, ImageClickEventArgs e)
    {
        DoDocumentExport(ExportFormat.Image, TypeOfForm.RemittanceAdvise);
    }

    protected void ExportToWebArchiveClick(Object sender, ImageClickEventArgs e)
    {
        DoDocumentExport(ExportFormat.Mhtml, TypeOfForm.RemittanceAdvise);
    }

    protected void ExportTaxInvoiceToPdfClick(Object sender, ImageClickEventArgs e)
    {
        DoDocumentExport(ExportFormat.Pdf, TypeOfForm.TaxInvoice);
    }

    protected void ExportTaxInvoiceToTiffClick(Object sender, ImageClickEventArgs e)
    {
        DoDocumentExport(ExportFormat.Image, TypeOfForm.TaxInvoice);
    }

    protected void ExportTaxInvoiceToWebArchiveClick(Object sender, ImageClickEventArgs e)
    {
        DoDocumentExport(ExportFormat.Mhtml, TypeOfForm.TaxInvoice);
    }

    /// <summary>
    /// DoDocumentExport maps these to the render format names PDF, IMAGE and MHTML.
    /// </summary>
    protected enum ExportFormat
    {
        Pdf,
        Image,
        Mhtml
    }

    protected enum TypeOfForm
    {
        TaxInvoice,
        RemittanceAdvise
    }
}
