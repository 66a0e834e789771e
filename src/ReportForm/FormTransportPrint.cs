/*
 * Shows a sale report of completed bills in a Crystal Reports viewer. A caller creates the form,
 * calls FTPData to store the transporter range, date range, session and firm, and then shows it.
 * The Load handler reads those stored fields, queries bill lines joined with their bill header and
 * customer, and binds the rows to a report file loaded from disk. When both transporter boxes hold
 * text, the query is limited to that transporter range; otherwise no transporter filter is
 * applied.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace SALEMERCHANT.ReportForm
{
    // ReSharper disable once InconsistentNaming
    public partial class FormTransportPrint : Form
    {
        //Object
        private readonly SqlConnection con = new SqlConnection();
        /// <summary>
        /// dlac supplies the connection string from which con is built in the constructor.
        /// </summary>
        private readonly DataLAccess dlac = new DataLAccess();
        SqlDataAdapter da;
        SqlCommand cmd;
        DataTable dt;
        //Variable Declaration
        string frmtransport;
        string totransport;
        string fromdate;
        string todate;
        string session;
        string firm;
        string sno = "";
        string header = "";
        public FormTransportPrint()
        {
            // CreateConnection runs first because the next line reads dlac.SqlCon's connection
            // string.
            this.dlac.CreateConnection();
            this.con = new SqlConnection(this.dlac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Must be called before the form loads, since FormTransportPrint_Load reads only these
        /// fields. Combo text is trimmed, so a box holding only spaces counts as empty and drops
        /// the transporter filter. Dates stay as strings and are parsed by Convert.ToDateTime at
        /// load, so they must be in a form the current culture accepts.
        /// </summary>
        public void FTPData(ComboBox ftransport, ComboBox ttransport, string fdt, string tdt, string ssn, string fm)
        {
            frmtransport = ftransport.Text.Trim();
            totransport = ttransport.Text.Trim();
            fromdate = fdt;
            todate = tdt;
            session = ssn;
            firm = fm;
        }

        private void FormTransportPrint_Load(object sender, EventArgs e)
        {
            try
            {
                // sno and header are passed to the report's SNO and Header parameters below.
                sno = "Developed by TELRONO - 5550100000";
                // If either box is empty, both bounds are ignored and bills are listed whatever
                // their transporter.
                if (String.IsNullOrEmpty(frmtransport) || String.IsNullOrEmpty(totransport))
                {
                    header = "Transporter Wise Sale Report from " + fromdate + " To " + todate;
                    // Each result row is one bill line with its bill header and customer repeated.
                    // The joins match on BillNo, Firm and Session, so lines from another firm or
                    // session with the same bill number are not mixed in. The order by splits
                    // BillNo at its first digit, comparing the prefix as text and the rest as an
                    // integer. INV9 therefore sorts before INV10 (same prefix INV, then 9 < 10),
                    // where plain text order would put INV10 first.
                    string cmdstr = "select TELRONO_BILL.BillNo,TELRONO_BILL.Particular,TELRONO_BILL.HSN,TELRONO_BILL.Quantity,TELRONO_BILL.Weight_Kg,TELRONO_BILL.Weight_Qtl,TELRONO_BILL.Rate,TELRONO_BILL.TaxCode,TELRONO_BILL.Amount,TELRONO_BILLPRINT.BillNo,TELRONO_BILLPRINT.BillDate,TELRONO_BILLPRINT.NonTaxableAmt,TELRONO_BILLPRINT.TaxableAmt,TELRONO_BILLPRINT.SGST,TELRONO_BILLPRINT.CGST,TELRONO_BILLPRINT.IGST,TELRONO_BILLPRINT.GST,TELRONO_BILLPRINT.RoundOff,TELRONO_BILLPRINT.NetAmount,TELRONO_BILLPRINT.BillType,TELRONO_BILLPRINT.BillStatus,TELRONO_BILLPRINT.AddDate,TELRONO_BILLPRINT.ModifyDate,TELRONO_BILLPRINT.BBrokerName,TELRONO_BILLPRINT.BTransporterName,TELRONO_BILLPRINT.BTruckNo,TELRONO_BILLPRINT.BCCode,TELRONO_CUSTOMER.MobileNo,TELRONO_CUSTOMER.CustomerName,TELRONO_CUSTOMER.State,TELRONO_CUSTOMER.GSTINNo from TELRONO_BILLPRINT INNER JOIN TELRONO_BILL ON TELRONO_BILLPRINT.BillNo=TELRONO_BILL.BillNo AND TELRONO_BILLPRINT.Firm=TELRONO_BILL.Firm AND TELRONO_BILLPRINT.Session=TELRONO_BILL.Session INNER JOIN TELRONO_CUSTOMER ON TELRONO_BILLPRINT.BCCode=TELRONO_CUSTOMER.Code where TELRONO_BILLPRINT.BillDate between @FBillDate and @TBillDate and TELRONO_BILLPRINT.BillType=@BillType and TELRONO_BILLPRINT.BillStatus=@BillStatus and TELRONO_BILLPRINT.Session=@Session and TELRONO_BILLPRINT.Firm=@Firm order by LEFT(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo)-1), CONVERT(INT,SUBSTRING(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo),LEN(TELRONO_BILLPRINT.BillNo)))";
                    da = new SqlDataAdapter(cmdstr, con);
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate", Convert.ToDateTime(fromdate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate", Convert.ToDateTime(todate));
                    // Only bills of type Bill with status Completed are reported; BETWEEN includes
                    // both end dates.
                    da.SelectCommand.Parameters.AddWithValue("@BillType", "Bill");
                    da.SelectCommand.Parameters.AddWithValue("@BillStatus", "Completed");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // With no rows, no report is loaded and the viewer stays empty without any
                    // message.
                    if (dt.Rows.Count > 0)
                    {
                        ReportDocument cryRpt = new ReportDocument();
                        // The report file is read from a fixed path, and its parameters must be
                        // named FIRM, Header and SNO to match the calls below.
                        cryRpt.Load(@"C:\SMREPORTS\TransporterSaleReport.rpt");
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        // The viewer now holds the document, and the form's Dispose closes and
                        // disposes it.
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                }
                else
                {
                    header = "Transporter Wise Sale Report from " + fromdate + " To " + todate;
                    // Same query as the unfiltered branch plus BTransporterName between the two
                    // names, an inclusive range compared as text under the database collation.
                    string cmdstr = "select TELRONO_BILL.BillNo,TELRONO_BILL.Particular,TELRONO_BILL.HSN,TELRONO_BILL.Quantity,TELRONO_BILL.Weight_Kg,TELRONO_BILL.Weight_Qtl,TELRONO_BILL.Rate,TELRONO_BILL.TaxCode,TELRONO_BILL.Amount,TELRONO_BILLPRINT.BillNo,TELRONO_BILLPRINT.BillDate,TELRONO_BILLPRINT.NonTaxableAmt,TELRONO_BILLPRINT.TaxableAmt,TELRONO_BILLPRINT.SGST,TELRONO_BILLPRINT.CGST,TELRONO_BILLPRINT.IGST,TELRONO_BILLPRINT.GST,TELRONO_BILLPRINT.RoundOff,TELRONO_BILLPRINT.NetAmount,TELRONO_BILLPRINT.BillType,TELRONO_BILLPRINT.BillStatus,TELRONO_BILLPRINT.AddDate,TELRONO_BILLPRINT.ModifyDate,TELRONO_BILLPRINT.BBrokerName,TELRONO_BILLPRINT.BTransporterName,TELRONO_BILLPRINT.BTruckNo,TELRONO_BILLPRINT.BCCode,TELRONO_CUSTOMER.MobileNo,TELRONO_CUSTOMER.CustomerName,TELRONO_CUSTOMER.State,TELRONO_CUSTOMER.GSTINNo from TELRONO_BILLPRINT INNER JOIN TELRONO_BILL ON TELRONO_BILLPRINT.BillNo=TELRONO_BILL.BillNo AND TELRONO_BILLPRINT.Firm=TELRONO_BILL.Firm AND TELRONO_BILLPRINT.Session=TELRONO_BILL.Session INNER JOIN TELRONO_CUSTOMER ON TELRONO_BILLPRINT.BCCode=TELRONO_CUSTOMER.Code where TELRONO_BILLPRINT.BillDate between @FBillDate and @TBillDate and TELRONO_BILLPRINT.BTransporterName between @FTRANSPORTER and @TTRANSPORTER and TELRONO_BILLPRINT.BillType=@BillType  and TELRONO_BILLPRINT.BillStatus=@BillStatus and TELRONO_BILLPRINT.Session=@Session and TELRONO_BILLPRINT.Firm=@Firm order by LEFT(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo)-1), CONVERT(INT,SUBSTRING(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo),LEN(TELRONO_BILLPRINT.BillNo)))";
                    da = new SqlDataAdapter(cmdstr, con);
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate", Convert.ToDateTime(fromdate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate", Convert.ToDateTime(todate));
                    da.SelectCommand.Parameters.AddWithValue("@FTRANSPORTER", frmtransport);
                    da.SelectCommand.Parameters.AddWithValue("@TTRANSPORTER", totransport);
                    da.SelectCommand.Parameters.AddWithValue("@BillType", "Bill");
                    da.SelectCommand.Parameters.AddWithValue("@BillStatus", "Completed");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        ReportDocument cryRpt = new ReportDocument();
                        cryRpt.Load(@"C:\SMREPORTS\TransporterSaleReport.rpt");
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                }
            }
            catch (SqlException ex)
            {
                // Errors are shown in a message box and the form still opens with an empty viewer.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Fill opens and closes the connection itself when it starts closed, so this Close
                // only makes sure the connection ends up closed.
                con.Close();
            }
        }
    }
}
