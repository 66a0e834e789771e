/*
 * Shows a tax collection report in a Crystal Reports viewer for one firm and session over a date
 * range, optionally limited to one bill status. SPData stores the filters. The Load handler
 * queries bill lines joined to their bill-print rows and binds the table and header strings to a
 * report file on disk, and the viewer keeps that report as its source. The constructor also hooks
 * the viewer's toolbar Print button to CaptureEvent, which asks for a printer and sends that same
 * report to it through PrintReport; Dispose closes the report at the end.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.Windows.Forms;
using System.Management;
using SALEMERCHANT.ReportForm;
using CrystalDecisions.Shared;

namespace SALEMERCHANT.ReportForm
{
    /// <summary>
    /// SPData must be called before the form is shown, since Load reads the stored fields once and
    /// printing reuses the report it built.
    /// </summary>
    public class FormTaxCollectionPrint : System.Windows.Forms.Form
    {
        /// <summary>
        /// billstatus decides the query: empty or null reports every status, and any other text
        /// keeps only bills with that exact status.
        /// </summary>
        string header, firm, sno, session, billstatus, fbilldate, tbilldate;//STRING DEFINITION
        SqlDataAdapter da;//SQL DATA ADAPTER
        DataTable dt;//DATA TABLE
        System.ComponentModel.IContainer components;

        CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        SqlConnection con = new SqlConnection();
        DataLAccess dlac = new DataLAccess();
        public FormTaxCollectionPrint()
        {
            // dlac must create its connection before its connection string is copied into this
            // form's own SqlConnection.
            dlac.CreateConnection();
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
            // InitializeComponent has to run before the toolbar hook that follows, because it
            // creates the viewer; the hook looks up the viewer's child control named toolStrip and
            // its item named Print, and throws a NullReferenceException if either is absent.
            InitializeComponent();
            ((ToolStrip)crystalReportViewer1.Controls["toolStrip"]).Items["Print"].Click += new EventHandler(CaptureEvent);
        }

        /// <summary>
        /// Plain assignments: the date strings are parsed only in Load, and the status goes to SQL
        /// as given.
        /// </summary>
        public void SPData(string fdate, string tdate, string status, string ssn, string fm)
        {
            fbilldate = fdate;
            tbilldate = tdate;
            billstatus = status;
            session = ssn;
            firm = fm;
        }

        /// <summary>
        /// DISPLAYS THE TAX COLLECTION REPORT FROM DATE TO DATE, OPTIONALLY FILTERED BY BILL STATUS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormTaxCollectionPrint_Load(object sender, System.EventArgs e)
        {
            try
            {
                sno = "Developed by TELRONO - 555-0100";
                // An empty status gives a header without a status and drops the BillStatus
                // condition, so bills of every status appear in one report.
                if (string.IsNullOrEmpty(billstatus))
                {
                    header = "Tax Collection Report from " + fbilldate + " To " + tbilldate;
                    // Unlike the party-wise report there is no customer join: each row is a bill
                    // line with its SGST and CGST percentages and amounts, joined to its
                    // bill-print row on bill number, session and firm, so header totals repeat per
                    // line. Sorting takes the text before the first digit of the bill number, then
                    // the remainder as an integer, so B2 precedes B11.
                    string srchqry = "select TELRONO_BILL.TaxCode,TELRONO_BILL.Amount,TELRONO_BILL.NTRate,TELRONO_BILL.SubTotal,TELRONO_BILL.TaxAmount,TELRONO_BILL.NonTaxAmount,TELRONO_BILL.TaxPercentage,TELRONO_BILL.Tax,TELRONO_BILL.SGSTPercentage,TELRONO_BILL.SGSTAmount,TELRONO_BILL.CGSTPercentage,TELRONO_BILL.CGSTAmount,TELRONO_BILLPRINT.BillNo,TELRONO_BILLPRINT.BillDate,TELRONO_BILLPRINT.NonTaxableAmt,TELRONO_BILLPRINT.TaxableAmt,TELRONO_BILLPRINT.SGST,TELRONO_BILLPRINT.CGST,TELRONO_BILLPRINT.IGST,TELRONO_BILLPRINT.GST,TELRONO_BILLPRINT.RoundOff,TELRONO_BILLPRINT.NetAmount,TELRONO_BILLPRINT.BillType,TELRONO_BILLPRINT.BillStatus,TELRONO_BILLPRINT.AddDate,TELRONO_BILLPRINT.ModifyDate,TELRONO_BILLPRINT.BCCode from TELRONO_BILLPRINT INNER JOIN TELRONO_BILL ON TELRONO_BILLPRINT.BillNo=TELRONO_BILL.BillNo and TELRONO_BILLPRINT.Session=TELRONO_BILL.Session and TELRONO_BILLPRINT.Firm=TELRONO_BILL.Firm where TELRONO_BILLPRINT.BillDate between @FBillDate and @TBillDate and TELRONO_BILLPRINT.BillType=@BillType and TELRONO_BILLPRINT.Session=@Session and TELRONO_BILLPRINT.Firm=@Firm order by LEFT(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo)-1), CONVERT(INT,SUBSTRING(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo),LEN(TELRONO_BILLPRINT.BillNo)))";//QUERY TO DISPLAY REPORT 
                    da = new SqlDataAdapter(srchqry, con);
                    // Dates are parsed with the current culture; a value that does not parse
                    // throws FormatException into the general catch, and BETWEEN includes both end
                    // dates.
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate", Convert.ToDateTime(fbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate", Convert.ToDateTime(tbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@BillType", "Bill");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);//FILL DATA TABLE 
                    // No rows means no report is assigned; the viewer stays blank, and a later
                    // Print click finds no report source.
                    if (dt.Rows.Count > 0)//CONDITON CHCEK AVAILABLE ROW IN TABLE
                    {
                        CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();//CRYSTAL REPORT ENGINE WITH VARIABLE REPORT
                        // Both branches share this fixed absolute path; a missing or unreadable
                        // file ends in the general catch.
                        report.Load("C:\\SMREPORTS\\TaxCollectionReport.rpt");//CRYSTAL REPORT LAOD WITH RPT FILE LOCATION
                        report.SetDataSource(dt);//SET DATA TABLE TO CRYSTAL REPORT
                        // The names must match parameters defined in the report file; SNO carries
                        // the fixed credit string set above.
                        report.SetParameterValue("FIRM", firm);//SET HEADER FIRMNAME
                        report.SetParameterValue("Header", header);
                        report.SetParameterValue("SNO", sno);

                        crystalReportViewer1.ReportSource = report;//SET TIHS CRYSTAL REPORT SOURCE
                    }
                }
                else
                {
                    // The status is placed in the title, so a status of Completed gives Tax
                    // Collection(Completed) Report from, followed by the two dates.
                    header = "Tax Collection(" + billstatus + ") Report from " + fbilldate + " To " + tbilldate;
                    string srchqry = "select TELRONO_BILL.TaxCode,TELRONO_BILL.Amount,TELRONO_BILL.NTRate,TELRONO_BILL.SubTotal,TELRONO_BILL.TaxAmount,TELRONO_BILL.NonTaxAmount,TELRONO_BILL.TaxPercentage,TELRONO_BILL.Tax,TELRONO_BILL.SGSTPercentage,TELRONO_BILL.SGSTAmount,TELRONO_BILL.CGSTPercentage,TELRONO_BILL.CGSTAmount,TELRONO_BILLPRINT.BillNo,TELRONO_BILLPRINT.BillDate,TELRONO_BILLPRINT.NonTaxableAmt,TELRONO_BILLPRINT.TaxableAmt,TELRONO_BILLPRINT.SGST,TELRONO_BILLPRINT.CGST,TELRONO_BILLPRINT.IGST,TELRONO_BILLPRINT.GST,TELRONO_BILLPRINT.RoundOff,TELRONO_BILLPRINT.NetAmount,TELRONO_BILLPRINT.BillType,TELRONO_BILLPRINT.BillStatus,TELRONO_BILLPRINT.AddDate,TELRONO_BILLPRINT.ModifyDate,TELRONO_BILLPRINT.BCCode from TELRONO_BILLPRINT INNER JOIN TELRONO_BILL ON TELRONO_BILLPRINT.BillNo=TELRONO_BILL.BillNo and TELRONO_BILLPRINT.Session=TELRONO_BILL.Session and TELRONO_BILLPRINT.Firm=TELRONO_BILL.Firm where TELRONO_BILLPRINT.BillDate between @FBillDate and @TBillDate and TELRONO_BILLPRINT.BillType=@BillType and TELRONO_BILLPRINT.BillStatus=@BillStatus and TELRONO_BILLPRINT.Session=@Session and TELRONO_BILLPRINT.Firm=@Firm order by LEFT(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo)-1), CONVERT(INT,SUBSTRING(TELRONO_BILLPRINT.BillNo,PATINDEX('%[0-9]%',TELRONO_BILLPRINT.BillNo),LEN(TELRONO_BILLPRINT.BillNo)))";//QUERY TO DISPLAY REPORT 
                    da = new SqlDataAdapter(srchqry, con);
                    da.SelectCommand.Parameters.AddWithValue("@FBillDate", Convert.ToDateTime(fbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@TBillDate", Convert.ToDateTime(tbilldate));
                    da.SelectCommand.Parameters.AddWithValue("@BillType", "Bill");
                    da.SelectCommand.Parameters.AddWithValue("@BillStatus", billstatus);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);//FILL DATA TABLE 
                    if (dt.Rows.Count > 0)//CONDITON CHCEK AVAILABLE ROW IN TABLE
                    {
                        CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();//CRYSTAL REPORT ENGINE WITH VARIABLE REPORT
                        report.Load("C:\\SMREPORTS\\TaxCollectionReport.rpt");//CRYSTAL REPORT LAOD WITH RPT FILE LOCATION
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
                MessageBox.Show(sqlexc.Message);
            }
            catch (Exception exc)//*EXCEPTION HANDLE*//
            {
                MessageBox.Show(exc.Message);
            }
            finally//FINALLY CONNECTION STATE CLOSE
            {
                // Close does nothing on the connection that Fill already closed, and it still runs
                // when an exception was caught.
                con.Close(); //----SQLCONNECTION CLOSE
            }
        }
        //SHOWS THE PRINT DIALOG AND PRINTS TO THE SELECTED PRINTER
        private void CaptureEvent(Object Sender, EventArgs e)
        {
            try
            {
                // The PrintDocument is attached only so the dialog has printer settings to edit;
                // afterwards only the chosen printer name is used, not the page range or copies.
                System.Windows.Forms.PrintDialog dialog1 = new System.Windows.Forms.PrintDialog();
                PrintDocument pd = new PrintDocument();
                dialog1.Document = pd;
                dialog1.ShowNetwork = true;
                dialog1.AllowSomePages = true;
                DialogResult r = dialog1.ShowDialog();
                // OK shows a confirmation message before printing; a result other than OK or
                // Cancel does nothing.
                if (r == DialogResult.OK)
                {
                    MessageBox.Show("Print button has been selected !!!");
                    // Any error from printing, including a missing report source, is caught below
                    // and shown as its message.
                    PrintReport(dialog1.PrinterSettings.PrinterName);
                }
                else if (r == DialogResult.Cancel)
                {
                    MessageBox.Show("Cancel button has been selected !!!");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Sends the report the viewer already shows to the named printer, so the printout matches
        /// the filters loaded when the form opened; with no report assigned the cast yields null
        /// and the next line throws.
        /// </summary>
        private void PrintReport(string printerName)
        {
            CrystalDecisions.CrystalReports.Engine.ReportDocument report = (CrystalDecisions.CrystalReports.Engine.ReportDocument)crystalReportViewer1.ReportSource;
            report.PrintOptions.PrinterName = printerName;
            // Prints one copy, not collated, with start and end pages of 0, which prints every
            // page.
            report.PrintToPrinter(1, false, 0, 0);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// DEFINES THE DISPOSE
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The report is disposed only for an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Skipped when no report was assigned because the query found no rows or failed.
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
            this.crystalReportViewer1.Size = new System.Drawing.Size(420, 361);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // FormTaxCollectionPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(420, 361);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormTaxCollectionPrint";
            this.Text = "Tax Collection Report";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormTaxCollectionPrint_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
