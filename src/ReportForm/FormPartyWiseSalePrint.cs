/*
 * Shows a sale report per customer in a Crystal Reports viewer for one firm and session over a
 * date range. A caller first passes the filter values to PORData, which stores them in fields. The
 * form's Load handler then reads those fields, runs one of two parameterised SQL queries, and
 * binds the resulting table plus the header, firm and credit-line strings to a report file loaded
 * from disk. The viewer keeps that report as its source, and Dispose closes and releases it when
 * the form is disposed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.Windows.Forms;
using SALEMERCHANT.ReportForm;
using CrystalDecisions.Shared;

namespace SALEMERCHANT.ReportForm
{
    /// <summary>
    /// PORData has to run before the form is shown, because the Load event wired in
    /// InitializeComponent is the only place the stored filters are used, and nothing reloads the
    /// report afterwards.
    /// </summary>
    public class FormPartyWiseSalePrint : System.Windows.Forms.Form
    {     
        /// <summary>
        /// Filter values copied in by PORData; the two dates stay as text until Load parses them,
        /// and an empty or missing customer code turns off the customer filter.
        /// </summary>
        string frmcode, tocode, fromdate, todate, session, firm; //STRING DEFINITION
        SqlDataAdapter da;//SQL DATA ADAPTER
        DataSet ds;//DATA SET
        DataTable dt;//DATA TABLE
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Both strings are set in Load and passed to the report as its SNO and Header parameters.
        /// </summary>
        string sno = "", header = "";
        CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        SqlConnection con = new SqlConnection();
        DataLAccess dlac = new DataLAccess();

        public FormPartyWiseSalePrint()
        {
            // CreateConnection must run before SqlCon is read on the next line, which builds a
            // connection this form owns from that connection string.
            dlac.CreateConnection();
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Reads the two TextBoxes' Text once and trims it, so edits made to them after this call
        /// do not change the report; a null TextBox throws here rather than in Load.
        /// </summary>
        public void PORData(TextBox fcode, TextBox tcode, string fdt, string tdt, string ssn, string fm)
        {
            frmcode = fcode.Text.Trim();
            tocode = tcode.Text.Trim();
            fromdate = fdt;
            todate = tdt;
            session = ssn;
            firm = fm;
        }
        /// <summary>
        /// DISPLAYS THE PARTY WISE SALE REPORT FROM DATE TO DATE, OPTIONALLY FOR A RANGE OF CUSTOMER CODES
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PartyWiseSaleForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                sno = "Developed by TELRONO - 555-0100";
                // A customer range needs both codes: if either is empty, for example a from code
                // of C001 with a blank to code, every customer is reported.
                if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                {
                    header = "Party Wise Sale Report from " + fromdate + " To " + todate;
                    // Joins each bill line row to its bill-print row on bill number, firm and
                    // session, and to the customer by BCCode, so header totals repeat on every
                    // line and the inner join drops bills without a matching customer. Ordering
                    // splits the bill number at its first digit: the text before it sorts first,
                    // then the rest as an integer, so INV9 comes before INV10 instead of after it
                    // as plain text would.
                    string srchqry = "select TELRONO_BILL.BillNo,TELRONO_BILL.Particular,TELRONO_BILL.HSN,TELRONO_BILL.Quantity,TELRONO_BILL.Weight_Kg,TELRONO_BILL.Weight_Qtl,TELRONO_BILL.Rate,TELRONO_BILL.TaxCode,TELRONO_BILL.Amount,TELRONO_BILLPRINT.BillNo,TELRONO_BILLPRINT.BillDate,TELRONO_BILLPRINT.NonTaxableAmt,TELRONO_BILLPRINT.TaxableAmt,TELRONO_BILLPRINT.SGST,TELRONO_BILLPRINT.CGST,TELRONO_BILLPRINT.IGST,TELRONO_BILLPRINT.GST,TELRONO_BILLPRINT.RoundOff,TELRONO_BILLPRINT.NetAmount,TELRONO_BILLPRINT.BillType,TELRONO_BILLPRINT.BillStatus,TELRONO_BILLPRINT.AddDate,TELRONO_BILLPRINT.ModifyDate,TELRONO_BILLPRINT.BBrokerName,TELRONO_BILLPRINT.BCCode,TELRONO_CUSTOMER.Code,TELRONO_CUSTOMER.MobileNo,TELRONO_CUSTOMER.CustomerName,TELRONO_CUSTOMER.GSTINNo from TELRONO_BILLPRINT INNER JOIN TELRONO_BILL ON TELRONO_BILLPRINT.BillNo=TELRONO_BILL.BillNo AND TELRONO_BILLPRINT.Firm=TELRONO_BILL.Firm AND TELRONO_BILLPRINT.Session=TELRONO_BILL.Session INNER JOIN TELRONO_CUSTOMER ON TELRONO_BILLPRINT.BCCode=TELRONO_CUSTOMER.Code where TELRONO_BILLPRINT.BillDate between @FBillDate and @TBillDate and TELRONO_BILLPRINT.BillType=@BillType and TELRONO_BILLPRINT.BillStatus=@BillStatus and TELRONO_BILLPRINT.Session=@Session and TELRONO_BILLPRINT.Firm=@Firm order by LEFT(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo)-1), CONVERT(INT,SUBSTRING(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo),LEN(TELRONO_BILLPRINT.BillNo)))";//QUERY TO DISPLAY REPORT 
                    da = new SqlDataAdapter(srchqry, con);
                    // Both dates are parsed with Convert.ToDateTime using the current culture, so
                    // text that does not parse throws FormatException, which the general catch
                    // shows as a message; BETWEEN includes both end dates.
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate", Convert.ToDateTime(fromdate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate", Convert.ToDateTime(todate));
                    // Only rows with bill type Bill and status Completed are reported, in both
                    // branches.
                    da.SelectCommand.Parameters.AddWithValue("@BillType", "Bill");
                    da.SelectCommand.Parameters.AddWithValue("@BillStatus", "Completed");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    // Fill opens the closed connection itself and closes it again after reading.
                    da.Fill(dt);//FILL DATA TABLE 
                    // With no matching rows no report is created, so the viewer stays empty and no
                    // message is shown.
                    if (dt.Rows.Count > 0)//CONDITON CHCEK AVAILABLE ROW IN TABLE
                    {
                        CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();//CRYSTAL REPORT ENGINE WITH VARIABLE REPORT
                        // The report file is read from a fixed absolute path; if it is missing,
                        // the exception lands in the general catch below.
                        report.Load("C:\\SMREPORTS\\PartyWiseSaleReport.rpt");//CRYSTAL REPORT LAOD WITH RPT FILE LOCATION
                        report.SetDataSource(dt);//SET DATA TABLE TO CRYSTAL REPORT
                        // These parameter names must match the ones defined in the report file, or
                        // SetParameterValue throws.
                        report.SetParameterValue("FIRM", firm);//SET HEADER FIRMNAME
                        report.SetParameterValue("Header", header);
                        report.SetParameterValue("SNO", sno);

                        crystalReportViewer1.ReportSource = report;//SET TIHS CRYSTAL REPORT SOURCE
                    }
                }
                else
                {
                    header = "Party Wise Sale Report from " + fromdate + " To " + todate;
                    // Same query as the other branch with an added BETWEEN on BCCode, so both end
                    // codes are included; for example, from C001 to C005 also covers C002, C003
                    // and C004 when the values compare in that order.
                    string srchqry = "select TELRONO_BILL.BillNo,TELRONO_BILL.Particular,TELRONO_BILL.HSN,TELRONO_BILL.Quantity,TELRONO_BILL.Weight_Kg,TELRONO_BILL.Weight_Qtl,TELRONO_BILL.Rate,TELRONO_BILL.TaxCode,TELRONO_BILL.Amount,TELRONO_BILLPRINT.BillNo,TELRONO_BILLPRINT.BillDate,TELRONO_BILLPRINT.NonTaxableAmt,TELRONO_BILLPRINT.TaxableAmt,TELRONO_BILLPRINT.SGST,TELRONO_BILLPRINT.CGST,TELRONO_BILLPRINT.IGST,TELRONO_BILLPRINT.GST,TELRONO_BILLPRINT.RoundOff,TELRONO_BILLPRINT.NetAmount,TELRONO_BILLPRINT.BillType,TELRONO_BILLPRINT.BillStatus,TELRONO_BILLPRINT.AddDate,TELRONO_BILLPRINT.ModifyDate,TELRONO_BILLPRINT.BBrokerName,TELRONO_BILLPRINT.BCCode,TELRONO_CUSTOMER.Code,TELRONO_CUSTOMER.MobileNo,TELRONO_CUSTOMER.CustomerName,TELRONO_CUSTOMER.GSTINNo from TELRONO_BILLPRINT INNER JOIN TELRONO_BILL ON TELRONO_BILLPRINT.BillNo=TELRONO_BILL.BillNo AND TELRONO_BILLPRINT.Firm=TELRONO_BILL.Firm AND TELRONO_BILLPRINT.Session=TELRONO_BILL.Session INNER JOIN TELRONO_CUSTOMER ON TELRONO_BILLPRINT.BCCode=TELRONO_CUSTOMER.Code where TELRONO_BILLPRINT.BillDate between @FBillDate and @TBillDate and TELRONO_BILLPRINT.BCCode between @FCODE and @TCODE and TELRONO_BILLPRINT.BillType=@BillType  and TELRONO_BILLPRINT.BillStatus=@BillStatus and TELRONO_BILLPRINT.Session=@Session and TELRONO_BILLPRINT.Firm=@Firm order by LEFT(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo)-1), CONVERT(INT,SUBSTRING(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo),LEN(TELRONO_BILLPRINT.BillNo)))";//QUERY TO DISPLAY REPORT 
                    da = new SqlDataAdapter(srchqry, con);
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate", Convert.ToDateTime(fromdate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate", Convert.ToDateTime(todate));
                    da.SelectCommand.Parameters.AddWithValue("@FCODE", frmcode);
                    da.SelectCommand.Parameters.AddWithValue("@TCODE", tocode);
                    da.SelectCommand.Parameters.AddWithValue("@BillType", "Bill");
                    da.SelectCommand.Parameters.AddWithValue("@BillStatus", "Completed");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);//FILL DATA TABLE 

                    if (dt.Rows.Count > 0)//CONDITON CHCEK AVAILABLE ROW IN TABLE
                    {
                        CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();//CRYSTAL REPORT ENGINE WITH VARIABLE REPORT
                        report.Load("C:\\SMREPORTS\\PartyWiseSaleReport.rpt");//CRYSTAL REPORT LAOD WITH RPT FILE LOCATION
                        report.SetDataSource(dt);//SET DATA TABLE TO CRYSTAL REPORT
                        report.SetParameterValue("FIRM", firm);//SET HEADER FIRMNAME
                        report.SetParameterValue("Header", header);
                        report.SetParameterValue("SNO", sno);

                        crystalReportViewer1.ReportSource = report;//SET TIHS CRYSTAL REPORT SOURCE
                    }
                }
            }

            catch (System.Data.SqlClient.SqlException sqlexc)//*EXCEPTION HANDLE*//
            {
                // Database errors from Fill are shown as their message, and the form stays open
                // with an empty viewer.
                MessageBox.Show(sqlexc.Message);
            }
            catch (Exception exc)//*EXCEPTION HANDLE*//
            {
                MessageBox.Show(exc.Message);
            }
            finally//FINALLY CONNECTION STATE CLOSE
            {
                // Runs after success or failure; Close on an already closed connection does
                // nothing, so this holds even though Fill closed it.
                con.Close(); //----SQLCONNECTION CLOSE
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// DEFINES THE DISPOSE
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources, including the report held by the viewer, are released only on an
            // explicit dispose, not from the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The pattern match skips this step when no report was ever assigned, which
                // happens when the query returned no rows or failed.
                if (crystalReportViewer1.ReportSource is CrystalDecisions.CrystalReports.Engine.ReportDocument report)
                {
                    report.Close();
                    report.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            // 
            // crystalReportViewer1
            // 
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ShowCloseButton = false;
            this.crystalReportViewer1.ShowLogo = false;
            this.crystalReportViewer1.Size = new System.Drawing.Size(374, 301);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // PartyWiseSaleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(374, 301);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Name = "PartyWiseSaleForm";
            this.Text = "Party Wise Sale Report";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.PartyWiseSaleForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
