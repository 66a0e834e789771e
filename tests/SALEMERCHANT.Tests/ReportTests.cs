/*
 * Checks the reports the program opens from its start arguments: which .rpt file loads, which rows
 * reach the viewer, in what order, and the header parameters. ReportData is a class fixture built
 * once for all of ReportTests. It registers the firm through RegisterTests.Register, then inserts
 * customers, bills and transactions, several of which each report must leave out, and it drops the
 * database at the end. Open starts a window through Ui.Open, takes the ReportDocument from its
 * single CrystalReportViewer and disposes the form. Column reads one column of the report's rows
 * as strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using Xunit;

namespace SALEMERCHANT.Tests
{
    /// <summary>
    /// The firm registered through REGISTER, then bills, customers and receipts put in through the
    /// SQL Server stand-in: some of another session, firm, status or month, which must be left out.
    /// </summary>
    public class ReportData : IDisposable
    {
        public const string Firm = RegisterTests.FirmName, Session = RegisterTests.Session;

        public ReportData()
        {
            Db.Drop();
            Form form;
            RegisterTests.Register(out form);
            form.Dispose();
            Customer("C001", "RAM LAL", "C");
            // C002's status D keeps its bill SB4 out of the sale report and its receipt R2 out of
            // the receipt report, but the tax collection and party-wise reports still list SB4.
            Customer("C002", "OLD PARTY", "D");
            Customer("C003", "SHYAM", "C");
            // SB10 is inserted before SB2, and the tests expect SB2, SB3, SB10: the order of the
            // number after SB, not string order, which would put SB10 first.
            Bill("SB10", "2026-12-05", "Completed", "C001", "BLUE DART", "Nut");
            Bill("SB2", "2026-12-03", "Completed", "C003", "ARC", "Bolt");
            Bill("SB3", "2026-12-04", "Pending", "C001", "BLUE DART", "Hinge");
            Bill("SB4", "2026-12-06", "Completed", "C002", "ZED LOGISTICS", "Washer");
            // SB5 falls in November, outside every test's December range; SB6, SB7 and ES8 differ
            // from SB10 only in session, firm or type, and no report lists them.
            Bill("SB5", "2026-11-20", "Completed", "C001", "BLUE DART", "Nut");
            Bill("SB6", "2026-12-05", "Completed", "C001", "BLUE DART", "Nut", session: "2025-2026");
            Bill("SB7", "2026-12-05", "Completed", "C001", "BLUE DART", "Nut", firm: "OTHER FIRM");
            Bill("ES8", "2026-12-05", "Completed", "C001", "BLUE DART", "Nut", type: "Estimate");
            // Of these six, only R1 is expected in the receipt report. R2's customer has status D,
            // R3 has status D, P1 is a Payment, R4 is in the old session, and R5 is dated
            // November.
            Transaction("R1", "C001", "2026-12-05", "A", "Receipt", Session);
            Transaction("R2", "C002", "2026-12-05", "A", "Receipt", Session);
            Transaction("R3", "C001", "2026-12-05", "D", "Receipt", Session);
            Transaction("P1", "C001", "2026-12-05", "A", "Payment", Session);
            Transaction("R4", "C001", "2026-12-05", "A", "Receipt", "2025-2026");
            Transaction("R5", "C003", "2026-11-30", "A", "Receipt", Session);
        }

        private static void Customer(string code, string name, string status)
        {
            Db.Query("insert into TELRONO_CUSTOMER(Code,CustomerName,MobileNo,State,GSTINNo,CStatus) values(@p0,@p1,@p2,@p3,@p4,@p5)",
                code, name, "9000000000", "Uttar Pradesh", "", status);
        }

        private static void Bill(string no, string date, string status, string customer, string transporter, string product,
            string session = Session, string firm = Firm, string type = "Bill")
        {
            DateTime day = DateTime.ParseExact(date, "yyyy-MM-dd", null);
            Db.Query("insert into TELRONO_BILLPRINT(BillNo,BillDate,NetAmount,BillType,BillStatus,BCCode,BTransporterName,BTruckNo,Session,Firm) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9)",
                no, day, "1180.00", type, status, customer, transporter, "UP78AB1234", session, firm);
            // Every bill gets one line of 10 at 100, amount 1000.00, tax GST18; the tax collection
            // and product reports read these lines.
            Db.Query("insert into TELRONO_BILL(BillNo,Particular,Quantity,Rate,Amount,TaxCode,Date,Type,Status,Session,Firm) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10)",
                no, product, 10m, 100m, "1000.00", "GST18", day, type, status, session, firm);
        }

        private static void Transaction(string voucher, string code, string date, string status, string type, string session)
        {
            Db.Query("insert into TELRONO_TRANSACTIONBOOK(VoucherNo,Code,PRTDate,PRTStatus,PRTHead,Credit,Type,Session,Firm) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8)",
                voucher, code, DateTime.ParseExact(date, "yyyy-MM-dd", null), status, "Cash", 500m, type, session, Firm);
        }

        public void Dispose() => Db.Drop();
    }

    public class ReportTests : IClassFixture<ReportData>
    {
        /// <summary>
        /// Given as dd/MM/yyyy, and the report headers repeat them in that form.
        /// </summary>
        private const string From = "01/12/2026", To = "31/12/2026";

        /// <summary>Opens the report as the start does; its messages, and what the viewer got.</summary>
        private static ReportDocument Open(out List<string> messages, params string[] args)
        {
            Form form;
            messages = Ui.Open(out form, args);
            // Single throws unless the form holds exactly one viewer; a blank viewer's null
            // ReportSource casts to null, which the no-match test relies on.
            var report = (ReportDocument)Ui.All(form).OfType<CrystalReportViewer>().Single().ReportSource;
            // The tests go on reading DataSource and ParameterValues after this Dispose, and
            // several check that the report is then no longer loaded.
            form.Dispose();
            return report;
        }

        private static string[] Column(ReportDocument report, string column)
        {
            return report.DataSource.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void SaleReportListsBillsOfCustomersInBillNumberOrder()
        {
            List<string> messages;
            // Arguments after the name: from date, to date, bill status (empty for all), session,
            // firm.
            ReportDocument report = Open(out messages, "sale", From, To, "", ReportData.Session, ReportData.Firm);

            Assert.Empty(messages);
            Assert.Equal(@"C:\SMREPORTS\SaleReport.rpt", report.FileName);
            Assert.False(report.IsLoaded); // closing the window closed it
            // SB3 is Pending yet listed, since no status was given; SB4 is absent because customer
            // C002 has status D.
            Assert.Equal(new[] { "SB2", "SB3", "SB10" }, Column(report, "BillNo"));
            Assert.Equal(new[] { "SHYAM", "RAM LAL", "RAM LAL" }, Column(report, "CustomerName"));
            Assert.Equal(new DateTime(2026, 12, 3), report.DataSource.Rows[0]["BillDate"]);
            Assert.Equal(ReportData.Firm, report.ParameterValues["FIRM"]);
            Assert.Equal("Sale Report from 01/12/2026 To 31/12/2026", report.ParameterValues["Header"]);
            Assert.StartsWith("Developed by", (string)report.ParameterValues["SNO"]);
        }

        [Fact]
        public void SaleReportOfOneStatus()
        {
            List<string> messages;
            ReportDocument report = Open(out messages, "sale", From, To, "Completed", ReportData.Session, ReportData.Firm);

            // With status Completed, the Pending SB3 drops out, leaving SB2 and SB10.
            Assert.Equal(new[] { "SB2", "SB10" }, Column(report, "BillNo"));
            Assert.Equal("Sale(Completed) Report from 01/12/2026 To 31/12/2026", report.ParameterValues["Header"]);
        }

        [Fact]
        public void TaxCollectionReportListsBillLinesOfEveryCustomer()
        {
            List<string> messages;
            ReportDocument report = Open(out messages, "taxcollection", From, To, "", ReportData.Session, ReportData.Firm);

            Assert.Empty(messages);
            Assert.Equal(@"C:\SMREPORTS\TaxCollectionReport.rpt", report.FileName);
            // Unlike the sale report, this one keeps SB4 of customer C002.
            Assert.Equal(new[] { "SB2", "SB3", "SB4", "SB10" }, Column(report, "BillNo"));
            Assert.Equal("GST18", report.DataSource.Rows[0]["TaxCode"]);
            Assert.Equal("Tax Collection Report from 01/12/2026 To 31/12/2026", report.ParameterValues["Header"]);
        }

        [Fact]
        public void TaxCollectionReportOfOneStatus()
        {
            List<string> messages;
            ReportDocument report = Open(out messages, "taxcollection", From, To, "Pending", ReportData.Session, ReportData.Firm);

            Assert.Equal(new[] { "SB3" }, Column(report, "BillNo"));
            Assert.Equal("Tax Collection(Pending) Report from 01/12/2026 To 31/12/2026", report.ParameterValues["Header"]);
        }

        [Fact]
        public void ProductServiceReportListsCompletedBillLines()
        {
            List<string> messages;
            // Arguments after the dates: first and last product (both empty for all), then session
            // and firm.
            ReportDocument report = Open(out messages, "productservice", From, To, "", "", ReportData.Session, ReportData.Firm);

            Assert.Empty(messages);
            Assert.Equal(@"C:\SMREPORTS\PSReport.rpt", report.FileName);
            // Sorted here because the row order is not checked; Hinge is absent because its bill
            // SB3 is Pending.
            Assert.Equal(new[] { "Bolt", "Nut", "Washer" }, Column(report, "Particular").OrderBy(p => p));
            Assert.Equal(10m, report.DataSource.Rows[0]["Quantity"]);
            Assert.Equal("Product/Service Report from 01/12/2026 To 31/12/2026", report.ParameterValues["Header"]);
        }

        [Fact]
        public void ProductServiceReportOfAProductRange()
        {
            List<string> messages;
            // The lowercase bolt still takes in Bolt, and Washer, past Nut, falls outside the
            // range.
            ReportDocument report = Open(out messages, "productservice", From, To, "bolt", "Nut", ReportData.Session, ReportData.Firm);

            Assert.Equal(new[] { "Bolt", "Nut" }, Column(report, "Particular").OrderBy(p => p));
        }

        [Fact]
        public void PartyWiseSaleReportListsCompletedBillsOfEveryCustomer()
        {
            List<string> messages;
            // For this report the code range comes first and the dates after it; empty codes take
            // every customer.
            ReportDocument report = Open(out messages, "partywise", "", "", From, To, ReportData.Session, ReportData.Firm);

            Assert.Empty(messages);
            Assert.Equal(@"C:\SMREPORTS\PartyWiseSaleReport.rpt", report.FileName);
            // With no code range the bill numbers are read from BillNo1, while the range test
            // below reads BillNo.
            Assert.Equal(new[] { "SB2", "SB4", "SB10" }, Column(report, "BillNo1"));
            Assert.Equal(new[] { "C003", "C002", "C001" }, Column(report, "Code"));
            Assert.Equal("Party Wise Sale Report from 01/12/2026 To 31/12/2026", report.ParameterValues["Header"]);
        }

        [Fact]
        public void PartyWiseSaleReportOfACodeRange()
        {
            List<string> messages;
            // The padded code still matches C001, so C001 through C002 yields SB4 and SB10, and
            // C003's SB2 is left out.
            ReportDocument report = Open(out messages, "partywise", " C001 ", "C002", From, To, ReportData.Session, ReportData.Firm);

            Assert.Equal(new[] { "SB4", "SB10" }, Column(report, "BillNo"));
        }

        [Fact]
        public void ReceiptReportListsLiveReceiptsOfLiveCustomers()
        {
            List<string> messages;
            // This report takes no status argument: from date, to date, session, firm.
            ReportDocument report = Open(out messages, "receipt", From, To, ReportData.Session, ReportData.Firm);

            Assert.Empty(messages);
            Assert.Equal(@"C:\SMREPORTS\ReceiptReport.rpt", report.FileName);
            Assert.False(report.IsLoaded); // closing the window closed it
            Assert.Equal(new[] { "R1" }, Column(report, "VoucherNo"));
            Assert.Equal("RAM LAL", report.DataSource.Rows[0]["CustomerName"]);
            Assert.Equal("RECEIPT FROM 01/12/2026 TO 31/12/2026", report.ParameterValues["HEADER"]);
        }

        [Fact]
        public void TransporterWiseSaleReportListsCompletedBills()
        {
            List<string> messages;
            // Empty first and last transporters take every transporter; SB3 is Pending and drops
            // out.
            ReportDocument report = Open(out messages, "transporter", "", "", From, To, ReportData.Session, ReportData.Firm);

            Assert.Empty(messages);
            Assert.Equal(@"C:\SMREPORTS\TransporterSaleReport.rpt", report.FileName);
            Assert.False(report.IsLoaded); // closing the window closed it
            Assert.Equal(new[] { "SB2", "SB4", "SB10" }, Column(report, "BillNo"));
            Assert.StartsWith("Developed by", (string)report.ParameterValues["SNO"]);
        }

        [Fact]
        public void TransporterWiseSaleReportOfATransporterRange()
        {
            List<string> messages;
            // The range ARC through BLUE DART leaves out ZED LOGISTICS, and with it SB4.
            ReportDocument report = Open(out messages, "transporter", "ARC", "BLUE DART", From, To, ReportData.Session, ReportData.Firm);

            Assert.Equal(new[] { "SB2", "SB10" }, Column(report, "BillNo"));
            Assert.Equal(new[] { "ARC", "BLUE DART" }, Column(report, "BTransporterName"));
        }

        [Fact]
        public void TaxCollectionPrintButtonPrintsTheReportToTheChosenPrinter()
        {
            // The printer named PDF is expected to write its files under ~/PDF.
            string printed = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(printed);
            // Files present before printing are excluded, so only this print's output is read.
            string[] before = Directory.GetFiles(printed);
            Form form;
            Ui.Open(out form, "taxcollection", From, To, "", ReportData.Session, ReportData.Firm);
            ToolStripItem print = ((ToolStrip)Ui.All(form).OfType<CrystalReportViewer>().Single().Controls["toolStrip"]).Items["Print"];
            // The print dialog is answered by choosing PDF in its first combo box and pressing its
            // accept button.
            List<string> messages = Ui.Run(print.PerformClick, dialog =>
            {
                Ui.All(dialog).OfType<ComboBox>().First().SelectedItem = "PDF";
                ((Button)dialog.AcceptButton).PerformClick();
            });
            form.Dispose();
            string text = "";
            // Polls for up to 100 × 200 ms = 20 s, since the PDF may appear, or still be
            // incomplete, after the click returns.
            for (int i = 0; i < 100 && !text.Contains("SB10"); i++)
            {
                Thread.Sleep(200);
                text = string.Concat(Directory.GetFiles(printed).Except(before).Select(PdfText));
            }

            Assert.Equal(new[] { "Print button has been selected !!!" }, messages);
            Assert.Contains("Header: Tax Collection Report from 01/12/2026 To 31/12/2026", text);
            // The printed rows show as cells between bars in the text pdftotext extracts.
            Assert.Contains("| SB10 |", text);
        }

        private static string PdfText(string pdf)
        {
            // The dash sends the text to standard output; pdftotext must be found on the PATH.
            var pdfToText = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(pdfToText))
            {
                // The output is read to its end, which returns once the process closes its output.
                return process.StandardOutput.ReadToEnd();
            }
        }

        /// <summary>
        /// The sale case has no bills in January 2020. The receipt case passes 1999-2000 as its
        /// session; its null last value is dropped, giving the receipt's four arguments after the
        /// name.
        /// </summary>
        [Theory]
        [InlineData("sale", "01/01/2020", "31/01/2020", "", ReportData.Session, ReportData.Firm)]
        [InlineData("receipt", From, To, "1999-2000", ReportData.Firm, null)]
        public void NoMatchingRowLeavesTheViewerBlank(string name, string from, string to, string a, string b, string c)
        {
            List<string> messages;
            ReportDocument report = Open(out messages, new[] { name, from, to, a, b, c }.Where(x => x != null).ToArray());

            Assert.Empty(messages);
            // No rows leave the viewer without a report, and no message is shown.
            Assert.Null(report);
        }

        [Fact]
        public void ADateThatDoesNotParseShowsItsMessage()
        {
            List<string> messages;
            // 31/02/2026 names no real day, so the date fails to parse and its message is shown
            // instead of a report.
            ReportDocument report = Open(out messages, "productservice", "31/02/2026", To, "", "", ReportData.Session, ReportData.Firm);

            Assert.Null(report);
            Assert.Single(messages);
            Assert.Contains("DateTime", messages[0]);
        }
    }
}
