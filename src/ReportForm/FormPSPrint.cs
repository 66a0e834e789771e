/*
 * Shows completed bill line items for one session and firm within a date range in a Crystal
 * Reports viewer, optionally limited to a range of Particular values. The caller creates the form,
 * calls SPData to store the filters and then shows it. The Load handler reads those fields, builds
 * a parameterized query for one of two filter shapes, and fills a DataTable. It then binds that
 * table to the report layout, sets its parameters and hands the report to the viewer. Errors
 * surface only as a message box, and a query with no rows leaves the viewer blank.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace SALEMERCHANT.ReportForm
{
    public partial class FormPSPrint : Form
    {
        /// <summary>
        /// This placeholder is replaced in the constructor. The adapter opens and closes the
        /// connection itself during Fill, so no code here opens it.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        /// <summary>
        /// Used only in the constructor to get a connection string. CreateConnection has to run
        /// before SqlCon is read.
        /// </summary>
        private DataLAccess dlac = new DataLAccess();
        private SqlDataAdapter da;
        private DataTable dt;
        private DataSet ds;
        private string header;
        private string footer;
        private string other;
        private string cmpname;
        /// <summary>
        /// Text for the report's SNO parameter, assigned at the start of Load.
        /// </summary>
        private string sno;
        private string session;
        private string firm;
        private string billno;
        private string fbilldate;
        private string tbilldate;
        private string fparticular;
        private string tparticular;

        public FormPSPrint()
        {
            // The form gets its own SqlConnection object built from the same connection string, so
            // closing it in Load does not touch the one held by dlac.
            dlac.CreateConnection();
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Stores the filters that the Load handler reads, so it must be called before the form is
        /// shown or every filter is null. fdate and tdate must be parseable by Convert.ToDateTime
        /// under the current culture. fps and tps bound the Particular range and are used only when
        /// both are non-empty.
        /// </summary>
        public void SPData(string fdate,string tdate,string fps,string tps,string ssn,string fm)
        {
            fbilldate = fdate;
            tbilldate = tdate;
            fparticular = fps;
            tparticular = tps;
            session = ssn;
            firm = fm;
        }

        private void FormPSPrint_Load(object sender, EventArgs e)
        {
            try
            {
                sno ="Developed by TELRONO - 555-0100";                
                // The header repeats the date strings exactly as passed to SPData, without
                // reformatting them.
                header = "Product/Service Report from " + fbilldate+" To "+tbilldate;
                // If either Particular bound is null or empty, the Particular filter is dropped
                // entirely, so supplying a single bound has no effect.
                if (string.IsNullOrEmpty(fparticular)||string.IsNullOrEmpty(tparticular))
                {
                    string sqlQuery = "select TELRONO_BILL.Particular,TELRONO_BILL.Rate,TELRONO_BILL.Quantity,"+
                        "TELRONO_BILL.Weight_Kg,TELRONO_BILL.Weight_Qtl,"+
                        "TELRONO_BILL.TaxCode,TELRONO_BILL.Amount,TELRONO_BILL.NTRate,TELRONO_BILL.SubTotal,TELRONO_BILL.TaxAmount,TELRONO_BILL.NonTaxAmount,"+
                        "TELRONO_BILL.TaxPercentage,TELRONO_BILL.Tax,TELRONO_BILL.SGSTPercentage,TELRONO_BILL.SGSTAmount,TELRONO_BILL.CGSTPercentage,"+
                        "TELRONO_BILL.CGSTAmount from TELRONO_BILL where TELRONO_BILL.Date between @FBillDate and @TBillDate and TELRONO_BILL.Type=@BillType and TELRONO_BILL.Status=@BillStatus "+
                        "and TELRONO_BILL.Session=@Session and TELRONO_BILL.Firm=@Firm";
                    da = new SqlDataAdapter(sqlQuery,con);
                    // Dates are parsed here, and an unparseable string throws FormatException into
                    // the general handler below. BETWEEN includes both end dates.
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate",Convert.ToDateTime(fbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate",Convert.ToDateTime(tbilldate));
                    // Only rows whose Type is "Bill" and whose Status is "Completed" are reported.
                    da.SelectCommand.Parameters.AddWithValue("@BillType","Bill");
                    da.SelectCommand.Parameters.AddWithValue("@BillStatus","Completed");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // With zero rows no report is loaded, and the viewer stays empty without any
                    // message.
                    if(dt.Rows.Count>0)
                    {
                        ReportDocument prtReport = new ReportDocument();
                        // The layout comes from a fixed absolute path. A missing or unreadable
                        // file throws into the general handler.
                        prtReport.Load("C:\\SMREPORTS\\PSReport.rpt");
                        prtReport.SetDataSource(dt);
                        // These parameter names must match the ones defined in PSReport.rpt.
                        prtReport.SetParameterValue("FIRM",firm);
                        prtReport.SetParameterValue("Header",header);
                        prtReport.SetParameterValue("SNO",sno);
                        // The Dispose override in the designer part closes and disposes this
                        // report when the form is disposed.
                        crystalReportViewer1.ReportSource = prtReport;
                    }
                }
                else
                {
                    // This query uses the same columns and filters as the other branch, plus an
                    // inclusive Particular range compared as text under the column's collation.
                    // For example, the range "A" to "C" includes "Bolt" but excludes "Cement",
                    // because "Cement" sorts after "C".
                    string sqlQuery = "select TELRONO_BILL.Particular,TELRONO_BILL.Rate,TELRONO_BILL.Quantity," +
                        "TELRONO_BILL.Weight_Kg,TELRONO_BILL.Weight_Qtl," +
                        "TELRONO_BILL.TaxCode,TELRONO_BILL.Amount,TELRONO_BILL.NTRate,TELRONO_BILL.SubTotal,TELRONO_BILL.TaxAmount,TELRONO_BILL.NonTaxAmount," +
                        "TELRONO_BILL.TaxPercentage,TELRONO_BILL.Tax,TELRONO_BILL.SGSTPercentage,TELRONO_BILL.SGSTAmount,TELRONO_BILL.CGSTPercentage," +
                        "TELRONO_BILL.CGSTAmount from TELRONO_BILL where TELRONO_BILL.Particular between @FParticular and @TParticular and TELRONO_BILL.Date between @FBillDate and @TBillDate and TELRONO_BILL.Type=@BillType and TELRONO_BILL.Status=@BillStatus " +
                        "and TELRONO_BILL.Session=@Session and TELRONO_BILL.Firm=@Firm";
                    da = new SqlDataAdapter(sqlQuery, con);
                    da.SelectCommand.Parameters.AddWithValue("@FParticular", fparticular);
                    da.SelectCommand.Parameters.AddWithValue("@TParticular", tparticular);
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate", Convert.ToDateTime(fbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate", Convert.ToDateTime(tbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@BillType", "Bill");
                    da.SelectCommand.Parameters.AddWithValue("@BillStatus", "Completed");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        ReportDocument prtReport = new ReportDocument();
                        prtReport.Load("C:\\SMREPORTS\\PSReport.rpt");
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
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Fill has already closed the connection it opened, and Close on a closed
                // connection does nothing, so this only guarantees the connection is closed after
                // an exception.
                con.Close();
            }
        }
    }
}
