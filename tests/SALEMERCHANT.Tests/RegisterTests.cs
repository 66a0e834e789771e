/*
 * Drives the REGISTER window through Ui.Open and button clicks, then checks what it leaves in the
 * database and in the drive folder. Register fills every field with valid defaults, lets a test
 * override some of them, and collects each message shown, first during load and then during the
 * click. The assembly attribute turns off xUnit's parallel runs, since every test works on the one
 * database that Dispose drops afterwards. Created tells whether a table exists by whether a select
 * from it throws.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SALEMERCHANT.Tests
{
    public class RegisterTests : System.IDisposable
    {
        /// <summary>
        /// ReportData reuses these two values, so the report tests filter on the same firm and
        /// session that registering writes.
        /// </summary>
        public const string FirmName = "ACME TRADERS", Session = "2026-2027";
        private static readonly string Drive = Path.Combine(Path.GetTempPath(), "salemerchant-drive") + "/";

        /// <summary>After each test: the database that it made goes, so that the start finds none.</summary>
        public void Dispose() => Db.Drop();

        /// <summary>REGISTER from the start: Load creates the database; then the fields are filled
        /// and REGISTER pressed (after beforeRegister, where given). Returns every message shown.</summary>
        public static List<string> Register(out Form form, Dictionary<string, string> fields = null, System.Action beforeRegister = null)
        {
            // Load's messages come first, so messages[0] is always the database-creation message
            // when the database did not exist.
            List<string> messages = Ui.Open(out form, "register", Drive, "True");
            // Runs after Load has created the database but before any field is filled, so a test
            // can plant a table that makes the click fail.
            beforeRegister?.Invoke();
            var values = new Dictionary<string, string>
            {
                { "txtFIRMNAME", FirmName }, { "txtADDRESS1", "12 MALL ROAD" }, { "txtGSTINNO", "09AAACA1234A1Z5" },
                { "txtMOBILE", "9876543210" }, { "txtSESSION", Session }, { "txtUID", "admin" }, { "txtPASSWORD", "secret" },
            };
            // An override replaces the default of the same key; a key with no default adds a
            // field, as txtLOCATION does in the theory below.
            foreach (var field in fields ?? new Dictionary<string, string>())
            {
                values[field.Key] = field.Value;
            }
            foreach (var value in values)
            {
                // Controls[name] searches only the form's direct children by Name; a name it lacks
                // gives null, and setting Text then throws.
                form.Controls[value.Key].Text = value.Value;
            }
            Button register = (Button)form.Controls["btnREGISTER"];
            // The click's messages are appended after Load's, keeping the order in which they were
            // shown.
            messages.AddRange(Ui.Run(register.PerformClick));
            return messages;
        }

        /// <summary>
        /// Any SqlException counts as a missing table, so a broken query also reads as false.
        /// </summary>
        private static bool Created(string table)
        {
            try
            {
                Db.Query("select * from " + table);
                return true;
            }
            catch (System.Data.SqlClient.SqlException)
            {
                return false;
            }
        }

        [Fact]
        public void RegisterCreatesTheFirmsDatabaseThenTheLicenceServerRefuses()
        {
            // Both the database and the drive folder are cleared, so Assert.Single below counts
            // only the folder this run makes.
            Db.Drop();
            if (Directory.Exists(Drive))
            {
                Directory.Delete(Drive, true);
            }
            Form form;
            List<string> messages = Register(out form);
            form.Dispose();

            Assert.Single(Directory.GetDirectories(Drive));
            Assert.Equal("DataBase is Created Successfully", messages[0]);
            // These rows come from Load's setup, which runs before REGISTER is pressed.
            Assert.Equal(37, Db.Query("select * from TELRONO_STATE").Rows.Count);
            Assert.Equal("India", Db.Query("select CountryName from TELRONO_COUNTRY").Rows[0][0]);
            Assert.Equal(1, Db.Query("select * from Server_Info where Location='KANPUR'").Rows.Count);
            Assert.Equal(1, Db.Query("select * from TELRONO_SESSION where Session=@p0 and Firm=@p1", Session, FirmName).Rows.Count);
            Assert.Equal(37, Db.Query("select * from sys_procedures").Rows.Count);
            // The licence server refuses, so its message ends the job before the firm's rows.
            Assert.Equal(2, messages.Count);
            Assert.DoesNotContain("FIRM REGISTERED SUCCESSFULLY", messages);
            // Because the run stops at the licence refusal, no registration row exists even though
            // the tables and the session row do.
            Assert.Empty(Db.Query("select * from TELRONO_REGISTRATION").Rows);
        }

        [Fact]
        public void AFailureMidwayLeavesNoTablesSoThatARetryBuildsTheDatabase()
        {
            Db.Drop();
            Form form;
            // The planted TELRONO_SESSION makes REGISTER's table creation fail partway through.
            List<string> messages = Register(out form, beforeRegister: () => Db.Query("create table TELRONO_SESSION(Session nvarchar(20))"));
            // Read before the retry: the test requires that the failure left TELRONO_REGISTRATION
            // absent too.
            bool halfBuilt = Created("TELRONO_REGISTRATION");
            Db.Query("drop table TELRONO_SESSION");
            // The retry uses the same open form, so the failed click must leave it able to
            // register again.
            messages.AddRange(Ui.Run(((Button)form.Controls["btnREGISTER"]).PerformClick));
            form.Dispose();

            // messages[0] is Load's creation message, and messages[1] is the failure the planted
            // table caused.
            Assert.Contains("TELRONO_SESSION] already exists", messages[1]);
            Assert.False(halfBuilt);
            // The three messages are Load's, the failure, and the one message of the retry, as in
            // the first test.
            Assert.Equal(3, messages.Count);
            Assert.Equal(1, Db.Query("select * from TELRONO_SESSION where Session=@p0", Session).Rows.Count);
        }

        [Fact]
        public void AnExistingDatabaseIsReportedAndTheWindowCloses()
        {
            Db.Drop();
            Form first, second;
            Ui.Open(out first, "register", Drive, "True");
            // The first window has created the database, so this second Load reports it as
            // existing and disposes its own window.
            List<string> messages = Ui.Open(out second, "register", Drive, "True");
            first.Dispose();

            Assert.Single(messages);
            Assert.StartsWith("Database 'SALEMERCHANT' already exists.", messages[0]);
            Assert.True(second.IsDisposed);
        }

        /// <summary>
        /// Each row overrides one field. A firm name of one space counts as empty. Each GSTIN
        /// differs from the valid default in one place, either its first two digits or its
        /// thirteenth character. The mobile numbers have 9 and 11 digits against the default's 10.
        /// </summary>
        [Theory]
        [InlineData("txtFIRMNAME", " ", "EMPTY")]
        [InlineData("txtLOCATION", "", "EMPTY")]
        [InlineData("txtUID", "", "EMPTY")]
        [InlineData("txtPASSWORD", "", "EMPTY")]
        [InlineData("txtGSTINNO", "38AAACA1234A1Z5", "WRONG INPUT")]
        [InlineData("txtGSTINNO", "09AAACA1234A0Z5", "WRONG INPUT")]
        [InlineData("txtMOBILE", "987654321", "WRONG INPUT")]
        [InlineData("txtMOBILE", "98765432100", "WRONG INPUT")]
        [InlineData("txtSESSION", "", "EMPTY")]
        public void AFieldThatFailsItsCheckShowsItsTooltipAndWritesNothing(string field, string value, string title)
        {
            Db.Drop();
            Form form;
            List<string> messages = Register(out form, new Dictionary<string, string> { { field, value } });
            // The private field named tooltip is read by reflection, so renaming that field in the
            // form breaks this test.
            var tooltip = (ToolTip)form.GetType().GetField("tooltip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Read before Dispose, since the test needs the control that validation focused.
            Control focused = form.ActiveControl;
            form.Dispose();

            // Only Load's message is present: validation stops the click before any table is
            // written.
            Assert.Equal(new[] { "DataBase is Created Successfully" }, messages);
            Assert.Equal(title, tooltip.ToolTipTitle);
            Assert.Equal(field, focused.Name);
            Assert.False(Created("TELRONO_SESSION"));
        }

        [Fact]
        public void OptionalGstinAndMobileMayBeEmpty()
        {
            Db.Drop();
            Form form;
            // Empty GSTIN and mobile both pass; the two messages match a normal run that ends at
            // the licence refusal.
            List<string> messages = Register(out form, new Dictionary<string, string> { { "txtGSTINNO", "" }, { "txtMOBILE", "" } });
            form.Dispose();

            Assert.True(Created("TELRONO_SESSION"));
            Assert.Equal(2, messages.Count);
        }

        [Fact]
        public void SessionTakesDigitsAndOneDashAndEnterMovesToTheNextField()
        {
            Db.Drop();
            Form form;
            Ui.Open(out form, "register", Drive, "True");
            TextBox session = (TextBox)form.Controls["txtSESSION"];
            // OnKeyPress and OnKeyDown are protected, so they are invoked by reflection to raise
            // key events without a keyboard.
            MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            var handled = new List<bool>();
            // Expected per key: 2 accepted, a refused, the first dash accepted, 6 accepted, the
            // second dash refused, and backspace passed through.
            foreach (char c in "2a-6-\b")
            {
                var e = new KeyPressEventArgs(c);
                keyPress.Invoke(session, new object[] { e });
                handled.Add(e.Handled);
                // Raising the event types nothing, so accepted characters are appended by hand;
                // the second dash therefore meets the text 2-6, which already holds a dash.
                session.Text += e.Handled || c == '\b' ? "" : c.ToString();
            }
            form.ActiveControl = form.Controls["txtFIRMNAME"];
            var enter = new KeyEventArgs(Keys.Enter);
            // Enter is sent to the form itself with focus on txtFIRMNAME; the test expects focus
            // to move to txtLOCATION and the key to be suppressed.
            keyDown.Invoke(form, new object[] { enter });
            string next = form.ActiveControl.Name;
            form.Dispose();

            Assert.Equal(new[] { false, true, false, false, true, false }, handled);
            Assert.True(enter.SuppressKeyPress);
            Assert.Equal("txtLOCATION", next);
        }

        [Fact]
        public void CloseClosesTheWindow()
        {
            Db.Drop();
            Form form;
            Ui.Open(out form, "register", Drive, "True");
            ((Button)form.Controls["btnCLOSE"]).PerformClick();

            Assert.True(form.IsDisposed);
        }
    }
}
