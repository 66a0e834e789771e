/*
 * Shows receipt entries from the transaction book, joined to their customers, for one session and
 * firm within a date range, in a Crystal Reports viewer. The caller must call SPData before
 * showing the form, because the Load handler reads the stored fields. Load builds one
 * parameterized query, fills a DataTable and loads ReceiptReport.rpt, then binds the table, sets
 * the FIRM, HEADER and SNO parameters and assigns the report to the viewer. Failures appear only
 * as a message box, and an empty result leaves the viewer blank.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace SALEMERCHANT.ReportForm
{
    public partial class FormReceiptPrint : Form
    {
        private SqlConnection con = new SqlConnection();
        private DataLAccess dlac = new DataLAccess();
        private SqlDataAdapter da;
        private DataTable dt;
        private string header;
        private string firm;
        private string sno;
        private string session;
        private string fromdate;
        private string todate;
        public FormReceiptPrint()
        {
            dlac.CreateConnection();
            // The form uses its own SqlConnection built from the connection string that
            // CreateConnection prepares.
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Must run before the form is shown. The date strings are parsed only later, in Load, with
        /// Convert.ToDateTime.
        /// </summary>
        public void SPData(string fdate,string tdate,string ssn,string fm)
        {
            fromdate = fdate;
            todate = tdate;
            session = ssn;
            firm = fm;
        }

        private void FormReceiptPrint_Load(object sender, EventArgs e)
        {
            try
            {
                sno = "Developed by TELRONO - 555-0100";
                // The header is built from the raw date strings as passed in.
                header = "RECEIPT FROM " + fromdate+" TO "+todate;
                // The inner join drops transactions whose Code has no matching customer row. It
                // keeps only rows with Type "Receipt", excludes entries whose PRTStatus is "D",
                // and excludes customers whose CStatus is "D".
                string sqlQuery = "select TELRONO_TRANSACTIONBOOK.Vid,TELRONO_TRANSACTIONBOOK.VoucherNo,TELRONO_TRANSACTIONBOOK.Code,"+
                    "TELRONO_TRANSACTIONBOOK.PRTDate,TELRONO_TRANSACTIONBOOK.PRTHead,TELRONO_TRANSACTIONBOOK.Debit,TELRONO_TRANSACTIONBOOK.Credit,"+
                    "TELRONO_TRANSACTIONBOOK.SettMode,TELRONO_TRANSACTIONBOOK.ChequeNo,TELRONO_TRANSACTIONBOOK.BankName,"+
                    "TELRONO_TRANSACTIONBOOK.Type,TELRONO_TRANSACTIONBOOK.ReceivedBy,TELRONO_TRANSACTIONBOOK.PaidBy,TELRONO_TRANSACTIONBOOK.Remark,"+
                    "TELRONO_CUSTOMER.CustomerName,TELRONO_CUSTOMER.MobileNo,"+
                    "TELRONO_CUSTOMER.GSTFileNo,TELRONO_CUSTOMER.ITRFileNo from TELRONO_TRANSACTIONBOOK INNER JOIN TELRONO_CUSTOMER ON "+
                    "TELRONO_TRANSACTIONBOOK.Code=TELRONO_CUSTOMER.Code where TELRONO_TRANSACTIONBOOK.PRTDate between @FRMDATE and @TODATE and TELRONO_TRANSACTIONBOOK.PRTStatus<>@PRTStatus and TELRONO_TRANSACTIONBOOK.Type=@Type and TELRONO_CUSTOMER.CStatus<>@CStatus and TELRONO_TRANSACTIONBOOK.Session=@Session and TELRONO_TRANSACTIONBOOK.Firm=@Firm";
                da = new SqlDataAdapter(sqlQuery,con);
                // An unparseable date throws FormatException, which the general handler below
                // shows.
                da.SelectCommand.Parameters.AddWithValue("@FRMDATE",Convert.ToDateTime(fromdate));
                da.SelectCommand.Parameters.AddWithValue("@TODATE",Convert.ToDateTime(todate));
                da.SelectCommand.Parameters.AddWithValue("@PRTStatus","D");
                da.SelectCommand.Parameters.AddWithValue("@Type","Receipt");                
                da.SelectCommand.Parameters.AddWithValue("@CStatus","D");
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                // With no matching rows, nothing is loaded into the viewer.
                if (dt.Rows.Count>0)
                {
                    ReportDocument prtReport = new ReportDocument();
                    prtReport.Load("C:\\SMREPORTS\\ReceiptReport.rpt");
                    prtReport.SetDataSource(dt);
                    prtReport.SetParameterValue("FIRM",firm);
                    // The parameter names must match those defined in ReceiptReport.rpt. Here the
                    // header parameter is spelled HEADER.
                    prtReport.SetParameterValue("HEADER",header);
                    prtReport.SetParameterValue("SNO",sno);
                    crystalReportViewer1.ReportSource = prtReport;
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Fill closes the connection it opened, so this only ensures the connection is
                // closed whichever path was taken.
                con.Close();
            }
        }
    }
}
