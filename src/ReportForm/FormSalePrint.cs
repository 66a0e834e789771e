/*
 * Shows sale bills joined to their customers for one session and firm within a date range in a
 * Crystal Reports viewer, optionally restricted to one bill status. The caller must call SPData
 * before showing the form. The Load handler chooses between two queries depending on whether a
 * status was given, and both order bills by number prefix and then by numeric part. Both branches
 * feed the same SaleReport.rpt layout with FIRM, Header and SNO parameters and assign it to the
 * viewer. Errors appear as a message box, and an empty result leaves the viewer blank.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
namespace SALEMERCHANT.ReportForm
{
    public partial class FormSalePrint : Form
    {
        private SqlConnection con = new SqlConnection();
        private DataLAccess dlac = new DataLAccess();
        private SqlDataAdapter da;
        private DataTable dt;
        private string header;
        private string firm;
        private string sno;
        private string session;
        /// <summary>
        /// A null or empty value means bills of every status are included.
        /// </summary>
        private string billstatus;
        private string fbilldate;
        private string tbilldate;
        public FormSalePrint()
        {
            dlac.CreateConnection();
            // The form uses its own SqlConnection built from the connection string that
            // CreateConnection prepares.
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
            InitializeComponent();
            
        }
        /// <summary>
        /// Stores the filters read by Load, so it must be called before the form is shown. The date
        /// strings are parsed later with Convert.ToDateTime.
        /// </summary>
        public void SPData(string fdate,string tdate,string status,string ssn,string fm)
        {
            fbilldate = fdate;
            tbilldate = tdate;
            billstatus = status;
            session = ssn;
            firm = fm;
        }

        private void FormSalePrint_Load(object sender, EventArgs e)
        {
            try
            {
                sno = "Developed by TELRONO - 555-0100";
                // An empty status selects all statuses and omits it from the header. Otherwise the
                // status is matched exactly and shown in the header, so status "Paid" gives a
                // header beginning "Sale(Paid) Report from".
                if (string.IsNullOrEmpty(billstatus))
                {
                    header = "Sale Report from " + fbilldate + " To " + tbilldate;
                    // Only bills of type "Bill" whose customer has CStatus "C" are listed. The
                    // ORDER BY sorts by the text before the first digit, then by the rest
                    // converted to int, so "SB9" comes before "SB10", whereas plain text order
                    // would put "SB10" first. This assumes every bill number contains a digit and
                    // that everything from its first digit on is an integer. Otherwise SQL Server
                    // raises an error, which the SqlException handler shows.
                    string sqlQuery = "select TELRONO_BILLPRINT.BillNo,TELRONO_BILLPRINT.BillDate,TELRONO_BILLPRINT.NonTaxableAmt,"+
                        "TELRONO_BILLPRINT.TaxableAmt,TELRONO_BILLPRINT.SGST,TELRONO_BILLPRINT.CGST,TELRONO_BILLPRINT.IGST,"+
                        "TELRONO_BILLPRINT.GST,TELRONO_BILLPRINT.RoundOff,"+
                        "TELRONO_BILLPRINT.NetAmount,TELRONO_BILLPRINT.BillType,TELRONO_BILLPRINT.BillStatus,TELRONO_BILLPRINT.AddDate,"+
                        "TELRONO_BILLPRINT.ModifyDate,TELRONO_BILLPRINT.BCCode,TELRONO_CUSTOMER.MobileNo,TELRONO_CUSTOMER.CustomerName,"+
                        "TELRONO_CUSTOMER.GSTINNo from TELRONO_BILLPRINT INNER JOIN TELRONO_CUSTOMER "+
                        "ON TELRONO_BILLPRINT.BCCode=TELRONO_CUSTOMER.Code where TELRONO_BILLPRINT.BillDate between @FBillDate and @TBillDate and "+
                        "TELRONO_BILLPRINT.BillType=@BillType and TELRONO_CUSTOMER.CStatus=@CStatus and TELRONO_BILLPRINT.Session=@Session and TELRONO_BILLPRINT.Firm=@Firm "+
                        "order by LEFT(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo)-1), " +
                        "CONVERT(INT,SUBSTRING(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo),LEN(TELRONO_BILLPRINT.BillNo)))";
                    da = new SqlDataAdapter(sqlQuery,con);
                    // An unparseable date string throws FormatException, which the general handler
                    // shows. BETWEEN includes both end dates.
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate",Convert.ToDateTime(fbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate",Convert.ToDateTime(tbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@BillType","Bill");
                    da.SelectCommand.Parameters.AddWithValue("@CStatus","C");                    
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // With zero rows no report is loaded and no message is shown.
                    if(dt.Rows.Count>0)
                    {
                        ReportDocument prtReport = new ReportDocument();
                        // Both branches load this same fixed-path layout and differ only in the
                        // header and the status filter. A missing file throws into the general
                        // handler.
                        prtReport.Load("C:\\SMREPORTS\\SaleReport.rpt");
                        prtReport.SetDataSource(dt);
                        // These parameter names must match the ones defined in SaleReport.rpt.
                        prtReport.SetParameterValue("FIRM",firm);
                        prtReport.SetParameterValue("Header",header);
                        prtReport.SetParameterValue("SNO",sno);
                        // The Dispose override in the designer part closes and disposes this
                        // report along with the form.
                        crystalReportViewer1.ReportSource = prtReport;
                    }
                }
                else
                {
                    header = "Sale("+billstatus+") Report from " + fbilldate + " To " + tbilldate;
                    // This is the same query and ordering as the other branch, with an added exact
                    // match on BillStatus.
                    string sqlQuery = "select TELRONO_BILLPRINT.BillNo,TELRONO_BILLPRINT.BillDate,TELRONO_BILLPRINT.NonTaxableAmt," +
                        "TELRONO_BILLPRINT.TaxableAmt,TELRONO_BILLPRINT.SGST,TELRONO_BILLPRINT.CGST,TELRONO_BILLPRINT.IGST,TELRONO_BILLPRINT.GST,TELRONO_BILLPRINT.RoundOff," +
                        "TELRONO_BILLPRINT.NetAmount,TELRONO_BILLPRINT.BillType,TELRONO_BILLPRINT.BillStatus,TELRONO_BILLPRINT.AddDate," +
                        "TELRONO_BILLPRINT.ModifyDate,TELRONO_BILLPRINT.BCCode,TELRONO_CUSTOMER.MobileNo,TELRONO_CUSTOMER.CustomerName," +
                        "TELRONO_CUSTOMER.GSTINNo from TELRONO_BILLPRINT INNER JOIN TELRONO_CUSTOMER " +
                        "ON TELRONO_BILLPRINT.BCCode=TELRONO_CUSTOMER.Code where TELRONO_BILLPRINT.BillDate between @FBillDate and @TBillDate and TELRONO_BILLPRINT.BillType=@BillType and "+
                        "TELRONO_BILLPRINT.BillStatus=@BillStatus and TELRONO_CUSTOMER.CStatus=@CStatus and TELRONO_BILLPRINT.Session=@Session and TELRONO_BILLPRINT.Firm=@Firm "+
                        "order by LEFT(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo)-1), " +
                        "CONVERT(INT,SUBSTRING(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo),LEN(TELRONO_BILLPRINT.BillNo)))";
                    da = new SqlDataAdapter(sqlQuery, con);
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate", Convert.ToDateTime(fbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate", Convert.ToDateTime(tbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@BillType", "Bill");
                    // Compared for equality, so the status must match the stored value exactly,
                    // subject to the column's collation.
                    da.SelectCommand.Parameters.AddWithValue("@BillStatus", billstatus);
                    da.SelectCommand.Parameters.AddWithValue("@CStatus", "C");                    
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        ReportDocument prtReport = new ReportDocument();
                        prtReport.Load("C:\\SMREPORTS\\SaleReport.rpt");
                        prtReport.SetDataSource(dt);
                        prtReport.SetParameterValue("FIRM", firm);
                        prtReport.SetParameterValue("Header", header);
                        prtReport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = prtReport;
                    }
                }
            }
            catch (SqlException ex)
            {
                // Both handlers only show the exception message, so the form stays open with an
                // empty viewer.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Fill has already closed the connection it opened, so this just guarantees the
                // connection is closed after any exception.
                con.Close();
            }
        }
    }
}
