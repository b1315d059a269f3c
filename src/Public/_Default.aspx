<%@ Page Language="C#" Inherits="_Default" %>
<%@ Register TagPrefix="rsweb" Namespace="Microsoft.Reporting.WebForms" Assembly="Program" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:Table runat="server">
            <asp:TableRow>
                <asp:TableCell>Remittance advice</asp:TableCell>
                <asp:TableCell>
                    <asp:ImageButton ID="exportToPDF" AlternateText="PDF" OnClick="ExportToPdfClick" runat="server" />
                    <asp:ImageButton ID="exportToTIFF" AlternateText="TIFF" OnClick="ExportToTiffClick" runat="server" />
                    <asp:ImageButton ID="exportToWebArchive" AlternateText="Web archive" OnClick="ExportToWebArchiveClick" runat="server" />
                </asp:TableCell>
            </asp:TableRow>
            <asp:TableRow ID="TaxInvoice">
                <asp:TableCell>Tax invoice</asp:TableCell>
                <asp:TableCell>
                    <asp:ImageButton ID="exportTaxInvoiceToPDF" AlternateText="PDF" OnClick="ExportTaxInvoiceToPdfClick" runat="server" />
                    <asp:ImageButton ID="exportTaxInvoiceToTIFF" AlternateText="TIFF" OnClick="ExportTaxInvoiceToTiffClick" runat="server" />
                    <asp:ImageButton ID="exportTaxInvoiceToWebArchive" AlternateText="Web archive" OnClick="ExportTaxInvoiceToWebArchiveClick" runat="server" />
                </asp:TableCell>
            </asp:TableRow>
        </asp:Table>
        <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
        <rsweb:ReportViewer ID="ReportViewer1" runat="server" />
    </form>
</body>
</html>
