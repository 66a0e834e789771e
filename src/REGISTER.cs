/*
 * Registers a firm on first run. When the form loads, it creates an empty SQL Server database
 * whose data and log files sit in a folder on the chosen drive. The REGISTER button then fills
 * that database with tables, stored procedures and seed rows, and writes the firm, user, licence
 * and enrolment rows. It finishes by mailing a summary and restarting Windows. GETDRIVE has to be
 * called before the form loads, because REGISTER_Load builds the folder path from the drive it
 * stored. The constructor prepares two connections: con points at the local database and carries
 * the schema and local rows, while oconn receives only the licence row. Validation, hardware
 * lookups and the network check all run inside the button handler, whose catch blocks turn any
 * failure into a message box.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using SALEMERCHANT.CLASS;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Management;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace SALEMERCHANT
{
    public partial class REGISTER : Form
    {
        /// <summary>
        /// Each data-access helper has CreateConnection called before its SqlCon is read. con and
        /// oconn are then rebuilt from those connection strings, replacing the empty connections
        /// made by the field initializers, which run before this body. connectionstring keeps the
        /// local string so REGISTER_Load can split it into server, catalog and credentials.
        /// InitializeComponent runs last, so no control exists while the connections are prepared.
        /// </summary>
        public REGISTER()
        {
            dlac.CreateConnection();
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
            // oconn is built from the connection string of DataGAccess; in this form it is opened
            // only once, around the licence insert in btnREGISTER_Click.
            dgac.CreateConnection();
            oconn = new SqlConnection(dgac.SqlCon.ConnectionString);
            // REGISTER_Load parses this copy, not con itself, so the catalog name read there is
            // the one the local connection will use once the database exists.
            connectionstring = dlac.SqlCon.ConnectionString;
            InitializeComponent();
        }

        SqlCommand cmd;
        SqlDataAdapter da;
        DataSet ds;
        /// <summary>
        /// Encrypted user id of the Admin registration row; it is set in btnREGISTER_Click just
        /// before inreg1 is built and is inserted by that command.
        /// </summary>
        String auid;
        /// <summary>
        /// Enrolment number after EDEncryptEnroll.Encrypt; it ends up in the GETENCRYPT column of
        /// the Server_Info row written during the schema transaction.
        /// </summary>
        String getencrypt;

        /// <summary>
        /// pid and hdid hold the processor id and disk serial from HardwareInfo and feed the
        /// enrolment number and the notification mail; mpid is set to empty in REGISTER_Load and
        /// only appears in that mail.
        /// </summary>
        String mpid, hdid, pid;
        /// <summary>
        /// datasource, db, uid and pwd come from the connection-string builder in REGISTER_Load;
        /// mdf and ldf are the database file paths derived from them; drive is the prefix stored by
        /// GETDRIVE; pcname and ipaddress describe this machine for Server_Info.
        /// </summary>
        string padd, pcname, server, ipaddress, connectionstring, db, datasource, mdf, ldf, uid, pwd, drive, ipv6address;
        /// <summary>
        /// enroll is the plain enrolment number and encryptenroll its EDLicense form; pip and
        /// dnsaddress both end up holding the first IPv4 address; mscheck is the flag passed to
        /// GETDRIVE; mname is the machine name used in the licence and enrolment rows.
        /// </summary>
        String encryptenroll, encryptpwd, adminpwd, pip, dnsaddress, enroll, mscheck, unienroll, mname;

        SqlConnection con = new SqlConnection();
        SqlConnection oconn = new SqlConnection();

        /// <summary>
        /// Field initializers create these helpers before the constructor body runs, so
        /// CreateConnection can be called on them there.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        DataGAccess dgac = new DataGAccess();

        /// <summary>
        /// One ToolTip instance serves every field: validation shows it on the failing box with a
        /// title, and each box's KeyPress handler hides it again as soon as the user types there.
        /// </summary>
        ToolTip tooltip = new ToolTip();

        /// <summary>
        /// Stores the drive prefix and the MS flag for later steps and must run before the form
        /// loads, since REGISTER_Load reads drive. The combo text is used as given: a text like D:\
        /// yields a folder directly under that root, while text without a trailing separator is
        /// joined straight onto the folder name. If this is never called, drive is null and string
        /// concatenation treats it as empty, so the folder is created relative to the current
        /// directory.
        /// </summary>
        public void GETDRIVE(ComboBox getdrive, string MS)
        {
            drive = getdrive.Text;
            mscheck = MS;
        }

        /// <summary>
        /// Resolves a host to an address by pinging it. It returns the address in the reply only
        /// when the status is Success, and null for any other status such as a timeout. Ping.Send
        /// can also throw, for example when the name can't be resolved, and nothing here catches
        /// that, so such an exception reaches the caller.
        /// </summary>
        public static IPAddress GetIPAddress(string hostName)
        {
            // Ping.Send without a timeout argument uses the class's default wait, so an
            // unreachable host delays REGISTER_Load until that wait expires.
            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            System.Net.NetworkInformation.PingReply reply = ping.Send(hostName);
            if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
            {
                return reply.Address;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Runs when the form first shows. It splits the local connection string, derives file
        /// paths for a new database under the drive folder and issues CREATE DATABASE against
        /// master. If that statement fails, for instance because the database already exists, a
        /// message is shown and the form closes, so the registration fields are never offered.
        /// Failures before that point, such as a bad drive, show a generic error and leave the form
        /// open.
        /// </summary>
        private void REGISTER_Load(object sender, EventArgs e)
        {
            // The location box starts with a fixed default that the user may overwrite; validation
            // later only requires it to be non-empty.
            txtLOCATION.Text = "KANPUR";
            mpid = "";
            // The machine name is captured once here and reused for the LICENSE_ACTIVE and
            // AUTOENROLL rows written at registration.
            mname = Environment.MachineName;
            // SqlConnectionStringBuilder parses the string by key, so DataSource, InitialCatalog,
            // UserID and Password can be read without manual splitting; a key missing from the
            // string comes back as an empty string.
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
            sb.ConnectionString = connectionstring;

            datasource = sb.DataSource;
            // db is the catalog the local connection expects; the database created below takes
            // this exact name, so the schema commands on con later target it.
            db = sb.InitialCatalog;
            uid = sb.UserID;
            pwd = sb.Password;

            pcname = SystemInformation.ComputerName;
            // Pings this machine's own host name; the address in the reply is written to
            // Server_Info.IP_Address during registration.
            ipaddress = GetIPAddress(Dns.GetHostName()).ToString();
            server = "tcp:" + pcname + ",1433";

            try
            {

                // The folder is the drive text followed by a fixed folder name.
                // Directory.CreateDirectory returns quietly when the folder already exists and
                // creates any missing parent folders otherwise; an invalid or missing drive
                // throws, which lands in the outer catch blocks.
                string path = drive + "TELRONO_Database";

                Directory.CreateDirectory(path);
                // Both files are named after the catalog: a catalog Shop with the folder D:\X
                // gives D:\X\Shop.mdf and D:\X\Shop.ldf.
                mdf = path + "\\" + db + ".mdf";
                ldf = path + "\\" + db + ".ldf";

                DirectoryInfo myfolder = new DirectoryInfo(path);
                // The connection targets master on the same server, because CREATE DATABASE is run
                // from a database that already exists. With Integrated Security=SSPI present,
                // SqlClient uses Windows authentication and the uid and pwd values do not take
                // part in the login.
                string universalsqlcon = "Server='" + datasource + "';uid='" + uid + "';pwd='" + pwd + "';Integrated Security=SSPI;database=master";

                SqlConnection sqlcon = new SqlConnection(universalsqlcon);
                if (myfolder.Exists == false)
                {
                    myfolder.Delete();
                }
                // The folder was created just above, so Exists is true on the normal path and the
                // CREATE DATABASE branch runs.
                if (myfolder.Exists == true)
                {
                    // Closing brackets are doubled so the name stays inside its [ ] quoting: a
                    // catalog named Shop]X becomes [Shop]]X]. The file paths get their single
                    // quotes doubled for the same reason, since they sit inside string literals.
                    string dbname = db.Replace("]", "]]");
                    // The data file and the log file each start at 10MB, grow by 10% per expansion
                    // and stop at 700MB. For example, a 10MB file grows to 11MB on its first
                    // expansion, then to about 12.1MB.
                    SqlCommand sqlcom = new SqlCommand(" CREATE DATABASE  [" + dbname + "]  ON PRIMARY (NAME = [" + dbname + "_Data], FILENAME = '" + mdf.Replace("'", "''") + "', SIZE = 10MB, MAXSIZE = 700MB, FILEGROWTH = 10%) LOG ON (NAME = [" + dbname + "_Log], FILENAME = '" + ldf.Replace("'", "''") + "', SIZE = 10MB, MAXSIZE = 700MB, FILEGROWTH = 10%)", sqlcon);
                    try
                    {
                        // Open and ExecuteNonQuery share this try, so a login failure on master is
                        // reported the same way as a failed CREATE DATABASE.
                        sqlcon.Open();
                        sqlcom.ExecuteNonQuery();
                        MessageBox.Show("DataBase is Created Successfully", "Database Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        // Any failure here, whether the database already exists, rights on master
                        // are missing or the file path is refused, shows the server's message. The
                        // form then closes and Load returns, so focus is never set and no
                        // registration can start from this instance.
                        MessageBox.Show(ex.Message.ToString(), "Something wrong or Database Already Exist or You are Client ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                        return;
                    }
                    finally
                    {
                        // finally runs on the return in the catch as well; the state check avoids
                        // closing a connection whose Open call failed.
                        if (sqlcon.State == ConnectionState.Open)
                        {
                            sqlcon.Close();
                        }
                    }
                }
                // Focus starts on the firm name box, which has the lowest tab index among the
                // inputs.
                this.ActiveControl = txtFIRMNAME;
            }
            catch (System.Data.SqlClient.SqlException err)
            {
                err.ToString();
                // Exceptions from building the path or creating the folder, such as a drive that
                // doesn't exist, land in these two catches and show one generic message; unlike
                // the inner failure, the form stays open here.
                MessageBox.Show("Drive doesn't Exist or Bad Database Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                ex.ToString();
                MessageBox.Show("Drive doesn't Exist or Bad Database Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // con is not opened anywhere in Load, and Close on a closed SqlConnection has no
                // effect, so this call leaves nothing to release.
                con.Close();
            }
        }

        /// <summary>
        /// Validates the fields in a fixed order and stops at the first problem, showing a tooltip
        /// on that box. With all fields valid and the internet reachable, it runs the following
        /// steps in order: build the whole local schema and seed rows in one explicit transaction,
        /// write the licence row through oconn, write the local registration and enrolment rows,
        /// mail a summary and restart Windows. Any exception after validation only produces a
        /// message box, and a failing step does not undo the steps before it.
        /// </summary>
        private void btnREGISTER_Click(object sender, EventArgs e)
        {
            try
            {
                // A mobile number must be exactly ten digits when given: 9876543210 passes. An
                // 11-digit entry, which the box's MaxLength of 11 still allows, fails, and so does
                // any space or plus sign.
                Regex mobile = new Regex(@"^\d{10}$");
                // GSTIN shape: a two-digit state code from 01 to 37 (0[1-9], [12][0-9] or 3[0-7]),
                // then five letters, four digits, one letter, a 1-9 digit or letter, a Z and one
                // letter or digit. That makes 15 characters, e.g. 09ABCDE1234F1Z5. The + would let
                // the 13-character tail repeat, but the box allows only 16 characters, so just one
                // tail fits.
                Regex gstin = new Regex(@"^([0]{1}[1-9]{1}|[1-2]{1}[0-9]{1}|[3]{1}[0-7]{1})([a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}[1-9a-zA-Z]{1}[zZ]{1}[0-9a-zA-Z]{1})+$");

                // The required fields are checked first: firm name, location, user id, password.
                // Trim makes a box holding only spaces count as empty.
                if (String.IsNullOrEmpty(txtFIRMNAME.Text.Trim()))
                {
                    // The title set here stays on the shared tooltip until the next check changes
                    // it, so every message sets its own title first.
                    tooltip.ToolTipTitle = "EMPTY";
                    tooltip.Show("FIRM NAME SHOULDN'T EMPTY", txtFIRMNAME);
                    txtFIRMNAME.Focus();
                }
                else if (String.IsNullOrEmpty(txtLOCATION.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "EMPTY";
                    tooltip.Show("LOCATION SHOULDN'T EMPTY", txtLOCATION);
                    txtLOCATION.Focus();
                }
                else if (String.IsNullOrEmpty(txtUID.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "EMPTY";
                    tooltip.Show("USER ID SHOULDN'T EMPTY", txtUID);
                    txtUID.Focus();
                }
                else if (String.IsNullOrEmpty(txtPASSWORD.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "EMPTY";
                    tooltip.Show("PASSWORD SHOULDN'T EMPTY", txtPASSWORD);
                    txtPASSWORD.Focus();
                }
                else if (!String.IsNullOrEmpty(txtGSTINNO.Text.Trim()) && !gstin.IsMatch(txtGSTINNO.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "WRONG INPUT";
                    tooltip.Show("PLEASE ENTER CORRECT GSTIN NO.", txtGSTINNO);
                    txtGSTINNO.Focus();
                }
                else if (!String.IsNullOrEmpty(txtMOBILE.Text.Trim()) && !mobile.IsMatch(txtMOBILE.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "WRONG INPUT";
                    tooltip.Show("MOBILE NO. SHOULD HAVE 10 DIGIT", txtMOBILE);
                    txtMOBILE.Focus();
                }
                else if (String.IsNullOrEmpty(txtSESSION.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "EMPTY";
                    tooltip.Show("SESSION SHOULD NOT EMPTY", txtSESSION);
                    txtSESSION.Focus();
                }
                else if (CheckInternetConnection() == true)
                {
                    // Both ids come from HardwareInfo and are sliced into the enrolment number
                    // below, so their lengths decide whether that step succeeds.
                    pid = SALEMERCHANT.CLASS.HardwareInfo.GetProcessorId();
                    hdid = SALEMERCHANT.CLASS.HardwareInfo.GetHDDSerialNo();

                    string macAddresses = "";
                    foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet && nic.OperationalStatus == OperationalStatus.Up)
                        {
                            macAddresses += nic.GetPhysicalAddress().ToString();
                            padd = "Physical Address :" + macAddresses;

                        }
                    }
                    // Only the first entry of the host's address list is checked for IPv6: if that
                    // entry is IPv4, ipv6address becomes empty even when an IPv6 address appears
                    // later in the list. An empty list makes addresses[0] throw, and the general
                    // catch shows that message before anything is written.
                    System.Net.IPAddress[] addresses = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
                    if (addresses[0].AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        ipv6address = addresses[0].ToString();
                    }
                    else
                    {
                        ipv6address = "";
                    }
                    // The loop keeps the first IPv4 address in list order and stops; if there is
                    // none, ipv4address stays empty and pip follows it.
                    string ipv4address = "";

                    foreach (IPAddress ips in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                    {
                        if (ips.AddressFamily == AddressFamily.InterNetwork)
                        {
                            ipv4address = ips.ToString();
                            break;
                        }
                    }
                    if (ipv4address == "")
                    {
                        pip = "";
                    }
                    else
                    {
                        pip = ipv4address;
                    }

                    DateTime thisDay = DateTime.Now;
                    // The user's expiry is 35 days ahead: a registration on day N yields day N+35,
                    // formatted as day/month/year.
                    thisDay = thisDay.AddDays(+35);
                    // This text is reused three ways: encrypted by EDDate for the user row and for
                    // AUTOENROLL, and parsed by Convert.ToDateTime for LICENSE_ACTIVE.
                    string today = thisDay.ToString("dd/MM/yyyy");
                    // The DNS column receives the same first IPv4 address as PIP_Address; both are
                    // empty when no IPv4 address exists.
                    dnsaddress = pip;

                    // The enrolment number is built from fixed text, characters 3–9 of the
                    // processor id (seven characters), more fixed text, characters 2–6 of the disk
                    // serial (five characters) and closing fixed text. A processor id ABCDEFGHIJ
                    // gives DEFGHIJ, and a serial 0123456789 gives 23456. A processor id shorter
                    // than 10 characters or a serial shorter than 7 makes Substring throw, which
                    // the general catch reports before any database work.
                    enroll = "AUTO" + pid.Substring(3, 7) + "TELRONO" + hdid.Substring(2, 5) + "2015POS";
                    // One plain enrolment number, two encrypted forms: the EDLicense result goes
                    // to AUTOENROLL.Enroll_No, the EDEncryptEnroll result to
                    // Server_Info.GETENCRYPT, and the plain value goes to LICENSE_ACTIVE and the
                    // mail.
                    encryptenroll = SALEMERCHANT.CLASS.EDLicense.Encrypt(enroll);
                    getencrypt = SALEMERCHANT.CLASS.EDEncryptEnroll.Encrypt(enroll);
                    unienroll = "<UNIVERSAL_ENROLL_KEY>";
                    encryptpwd = SALEMERCHANT.CLASS.EDPassword.Encrypt(txtPASSWORD.Text.Trim());
                    // Encrypted password and user id for the Admin registration row that inreg1
                    // inserts; both pass through EDPassword, like the user's password.
                    adminpwd = SALEMERCHANT.CLASS.EDPassword.Encrypt("<ADMIN_PASSWORD>");
                    auid = SALEMERCHANT.CLASS.EDPassword.Encrypt("telrono@2020");

                    // Every command from here to the seed inserts is only prepared, all on con,
                    // and nothing runs until con is opened further down. Every column of the
                    // registration table is nullable. User id and password columns are 120
                    // characters wide although the form limits them to 10, since they receive
                    // EDPassword output.
                    SqlCommand cmded = new SqlCommand("CREATE TABLE [dbo].[TELRONO_REGISTRATION]([UserId][nvarchar](120) NULL,[Password][nvarchar](120) NULL,[EDATE][nvarchar](135) NULL,[CreateDate][date] NULL,[Address1][nvarchar](85) NULL,[Address2][nvarchar](85) NULL,[GSTIN][nvarchar](20) NULL,[MOBILENO][nvarchar](12) NULL,[WEBSITE][nvarchar](50) NULL,[UserLevel][nvarchar](12) NULL,[Location][nvarchar](80) NULL,[FirmName][nvarchar](120) NULL)", con);
                    // The firm table mirrors the firm fields of the registration table without any
                    // login columns.
                    SqlCommand cmded1 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_FIRM]([CreateDate][date] NULL,[Address1][nvarchar](85) NULL,[Address2][nvarchar](85) NULL,[GSTIN][nvarchar](20) NULL,[MOBILENO][nvarchar](12) NULL,[WEBSITE][nvarchar](50) NULL,[Location][nvarchar](80) NULL,[FirmName][nvarchar](120) NULL)", con);

                    // The AUTOENROLL inserts below put encrypted text into Status, ActiveFlash,
                    // ActiveSms, UActive and ExpiryDate, so these columns are nvarchar rather than
                    // bit or date; BegDays is the only int.
                    SqlCommand cmded2 = new SqlCommand("CREATE TABLE [dbo].[AUTOENROLL]([Enroll_No][nvarchar](150) NULL,[Machine_Name][nvarchar](120) NULL,[Location][nvarchar](80) NULL, [Status][nvarchar](135) NULL,[Firm][nvarchar](250) NULL,[Session][nvarchar](20) NULL,[InstallDate][nvarchar](150) NULL,[ExpiryDate][nvarchar](150) NULL,[BegDays][int] NULL,[BalAmount][nvarchar](25) NULL,[Message][nvarchar](250) NULL,[ActiveFlash][nvarchar](135) NULL,[ActiveSms][nvarchar](135) NULL,[UActive][nvarchar](135) NULL)", con);

                    // Server_Info receives one row describing this machine during the transaction;
                    // its Session and Firm columns are left null by that insert.
                    SqlCommand cmded3 = new SqlCommand("CREATE TABLE [dbo].[Server_Info]([PC_Name][nvarchar](40) NULL, [IP_Address][nvarchar](50) NULL,[IPV6_Address][nvarchar](80) NULL,[PIP_Address][nvarchar](120) NULL,[DNS_Address][nvarchar](120) NULL,[MS][bit] NULL,[GETENCRYPT][nvarchar](150) NULL,[Location][nvarchar](max) NULL,[Firm][nvarchar](250) NULL,[Session][nvarchar](20) NULL)", con);

                    // Bill line items. Quantities, weights and rate are decimal(18,2), while
                    // Amount, SubTotal and the tax figures are stored as text. Pid is an identity,
                    // so the server numbers the rows.
                    SqlCommand cmded4 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_BILL]([Pid][int] IDENTITY(1, 1) NOT NULL,[BillNo][nvarchar](25) NULL,[Particular][nvarchar](155) NULL,[HSN][varchar](10) NULL,[Quantity][decimal](18, 2) NULL,[Weight_Kg][decimal](18, 2) NULL,[Weight_Qtl][decimal](18, 2) NULL,[Rate][decimal](18, 2) NULL,[TaxCode][nvarchar](15) NULL,[Amount][nvarchar](20) NULL,[NTRate][nvarchar](20) NULL,[SubTotal][nvarchar](20) NULL,[TaxAmount][nvarchar](20) NULL,[NonTaxAmount][nvarchar](20) NULL,[TaxPercentage][nvarchar](12) NULL,[Tax][nvarchar](20) NULL,[SGSTPercentage][nvarchar](12) NULL,[SGSTAmount][nvarchar](20) NULL,[CGSTPercentage][nvarchar](12) NULL,[CGSTAmount][nvarchar](20) NULL,[Type][nvarchar](20) NULL,[Status][nvarchar](20) NULL,[Date][date] NULL,[AddDate][datetime] NULL,[ModifyDate][datetime] NULL,[CCode][varchar](18) NULL,[SCode][varchar](18) NULL,[MName][nvarchar](80) NULL,[Session][nvarchar](20) NULL,[Firm][nvarchar](120) NULL)", con);
                    // Bill headers with totals, a split of the amount by payment mode and
                    // transport details; BillId is an identity, and SP_BILLPRINT_MASTER finds a
                    // header by BillNo, BillType, BillStatus, Session and Firm.
                    SqlCommand cmded5 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_BILLPRINT]([BillId][int] IDENTITY(1, 1) NOT NULL,[BillNo][nvarchar](25) NULL,[BillDate][date] NULL,[TypeBill][varchar](20) NULL,[EITax][varchar](15) NULL,[NonTaxableAmt][nvarchar](20) NULL,[TaxableAmt][nvarchar](20) NULL,[SGST][nvarchar](20) NULL,[CGST][nvarchar](20) NULL,[IGST][nvarchar](20) NULL,[GST][nvarchar](20) NULL,[RoundOff][nvarchar](20) NULL,[NetAmount][nvarchar](20) NULL,[FareAmount] [decimal](15, 2) NULL,[AdvanceAmount] [decimal](15, 2) NULL,[RemainingAmount] [decimal](15, 2) NULL,[SettMode] [varchar](50) NULL,[Cash][nvarchar](20) NULL,[Cheque][nvarchar](20) NULL,[BankTransfer][nvarchar](20) NULL,[Paytm][nvarchar](20) NULL,[UPI][nvarchar](20) NULL,[GPay][nvarchar](20) NULL,[PhonePe][nvarchar](20) NULL,[Credit][nvarchar](20) NULL,[AddDate][datetime] NULL,[ModifyDate][datetime] NULL,[BillType][nvarchar](20) NULL,[BillStatus][nvarchar](20) NULL,[BCCode][varchar](18) NULL,[BSCode][varchar](18) NULL,[BBrokerName][varchar](95) NULL,[BBrokerMobileNo][varchar](13) NULL,[BBrokerAltMobileNo][varchar](13) NULL,[BTransporterName][varchar](95) NULL,[BPalty][varchar](95) NULL,[BDriverName][varchar](95) NULL,[BDriverMobNo][varchar](13) NULL,[BDriverAltMobNo][varchar](13) NULL,[BDriverLicNo][varchar](25) NULL,[BTruckNo][varchar](20) NULL,[BTruckOwnerName][varchar](95) NULL,[BTOMobNo][varchar](13) NULL,[BTOAltMobNo][varchar](13) NULL,[MName][nvarchar](80) NULL,[Remark][nvarchar](120) NULL,[Session][nvarchar](20) NULL,[Firm][nvarchar](120) NULL)", con);
                    SqlCommand cmded56 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_COUNTRY]([CountryId][int] IDENTITY(1, 1) NOT NULL,[CountryName][nvarchar](55) NULL)", con);
                    // CStatus 'C' marks live customers and 'D' soft-deleted ones; CUSTOMERSEARCH
                    // and SP_CUSTOMER_MASTER match only 'C' rows, so a deleted code can be reused
                    // by inserting a new row.
                    SqlCommand cmded6 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_CUSTOMER]([CustId][int] IDENTITY(1, 1) NOT NULL,[Code][nvarchar](20) NULL,[MobileNo][nvarchar](11) NULL,[CustomerName][nvarchar](95) NULL,[EmailId][nvarchar](95) NULL,[AadharNo][nvarchar](15) NULL,[PanNo][nvarchar](12) NULL,[Address][nvarchar](125) NULL,[State][nvarchar](55) NULL,[StateCode][nvarchar](8) NULL,[Country][nvarchar](55) NULL,[FirmName][nvarchar](155) NULL,[GSTINNo][nvarchar](18) NULL,[GSTUID][nvarchar](25) NULL,[GSTPWD][nvarchar](25) NULL,[GSTFileNo][nvarchar](20) NULL,[ITRUID][nvarchar](25) NULL,[ITRPWD][nvarchar](25) NULL,[ITRFileNo][nvarchar](20) NULL,[GSTRType][nvarchar](20) NULL,[CustomerType][nvarchar](20) NULL,[StateType][nvarchar](20) NULL,[AddDate][datetime] NULL,[ModifyDate][datetime] NULL,[Reference][nvarchar](85) NULL,[CStatus][nvarchar](5) NULL)", con);
                    // Holds both GST and ITR entries per customer, told apart by Type; IGStatus
                    // follows the same 'C' and 'D' convention as customers.
                    SqlCommand cmded7 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_CUSTOMERIGTYPE]([CustIGId][int] IDENTITY(1, 1) NOT NULL,[PartyCode][nvarchar](20) NULL,[CustMobNo][nvarchar](11) NULL,[IGType][nvarchar](85) NULL,[IGSpecify][nvarchar](85) NULL,[IGTerm][nvarchar](20) NULL,[IGActive][bit] NULL,[Type][nvarchar](10) NULL,[AddDate][datetime] NULL,[ModifyDate][datetime] NULL,[IGStatus][nvarchar](5) NULL)", con);
                    SqlCommand cmded8 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_ITRGST]([ITRGSTID][int] IDENTITY(1, 1) NOT NULL,[ITRGSTTYPE][nvarchar](85) NULL,[IsSpecify][bit] NULL,[Type][nvarchar](10) NULL)", con);
                    SqlCommand cmded9 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_PRODUCTSERVICE]([ProductId][int] IDENTITY(1, 1) NOT NULL,[Product][nvarchar](155) NULL,[HSN][varchar](10) NULL,[Rate][numeric](18, 2) NULL,[Gst][nvarchar](12) NULL,[Type][nvarchar](12) NULL,[Term][nvarchar](20) NULL,[IsSpecify][bit] NULL,[Firm][nvarchar](120) NULL)", con);

                    SqlCommand cmded10 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_ROUNDOFF]([RoundOffTax][nvarchar](15) NULL,[RoundOffValue][nvarchar](15) NULL,[Tax_Type][nvarchar](15) NULL,[Value_Type][nvarchar](15) NULL,[Firm][nvarchar](250) NULL,[Session][nvarchar](20) NULL) ", con);
                    // Sessions per firm; the single row seeded at registration carries the session
                    // text from the form and the status text True.
                    SqlCommand cmded11 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_SESSION]([SessionId][int] IDENTITY(1, 1) NOT NULL,[Session][nvarchar](20) NULL,[Status][nvarchar](12) NULL,[Firm][nvarchar](250) NULL)", con);
                    // State names with two-character codes, filled by the seed inserts further
                    // down.
                    SqlCommand cmded12 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_STATE]([StateId][int] IDENTITY(1, 1) NOT NULL,[StateName][nvarchar](55) NULL,[StateCode][nvarchar](8) NULL)", con);
                    SqlCommand cmded13 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_TAXCODESETUP]([TaxCodeId][int] IDENTITY(1, 1) NOT NULL,[Tax_Code][nvarchar](30) NULL,[Tax_Name][nvarchar](30) NULL,[Tax_Short_Name][nvarchar](30) NULL,[Tax_Type][nvarchar](25) NULL,[Tax_Status][nvarchar](10) NULL,[Effective_Date][nvarchar](30) NULL,[Location][nvarchar](max) NULL,[Firm][nvarchar](250) NULL,[Session][nvarchar](20) NULL)", con);
                    SqlCommand cmded14 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_TAXSTRUCTURE]([TaxStrucId][int] IDENTITY(1, 1) NOT NULL,[Tax_Structure_Code][nvarchar](30) NULL,[STType][nvarchar](12) NULL,[Tax_Serial_No][int] NULL,[S_No][int] NULL,[Tax_Code][nvarchar](25) NULL,[Tax_Type][nvarchar](25) NULL,[Description][nvarchar](25) NULL,[Status][nvarchar](10) NULL,[Cummulative_Type][nvarchar](15) NULL,[Factor][nvarchar](10) NULL,[STax][nvarchar](25) NULL,[CalculatedOn][nvarchar](30) NULL,[TaxOn][nvarchar](30) NULL,[TaxOnDiscount][nvarchar](10) NULL,[Effective_Date][nvarchar](10) NULL,[Location][nvarchar](max) NULL,[Firm][nvarchar](250) NULL,[Session][nvarchar](20) NULL)", con);
                    // Prefix plus Reference_No form the current number of each series, found by
                    // Transaction_Description; the CURRSERIES procedures increment Reference_No in
                    // place while keeping its width.
                    SqlCommand cmded15 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_TRANSACTIONTYPE]([TransactionId][int] IDENTITY(1, 1) NOT NULL,[Transaction_Type][nvarchar](10) NULL,[Transaction_Description][nvarchar](50) NULL,[Reference_No][nvarchar](10) NULL,[Transaction_Location][nvarchar](70) NULL,[Prefix][nvarchar](10) NULL,[Ref_Auto][int] NULL,[Location][nvarchar](max) NULL,[Firm][nvarchar](250) NULL,[Session][nvarchar](20) NULL)", con);
                    // Header, footer, other text, GSTIN and a logo per firm; image is SQL Server's
                    // legacy binary type.
                    SqlCommand cmded16 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_HFO]([HFOId][int] IDENTITY(1, 1) NOT NULL,[Header][nvarchar](300) NULL,[Footer][nvarchar](300) NULL,[Other][nvarchar](300) NULL,[GSTIN][varchar](20) NULL,[CompanyLogo][image] NULL,[Firm][nvarchar](120) NULL)", con);

                    // One book for bills, receipts, payments, GIFile entries and opening balances,
                    // told apart by Type; PRTStatus 'C' marks live rows and 'D' soft-deleted ones.
                    SqlCommand cmded17 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_MISC]([Id][int] IDENTITY(1, 1) NOT NULL,[Name][nvarchar](65) NULL,[IsSpecify][bit] NULL,[Type][nvarchar](20) NULL)", con);
                    SqlCommand cmded18 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_TRANSACTIONBOOK]([Vid][int] IDENTITY(1, 1) NOT NULL,[VoucherNo][nvarchar](20) NULL,[Code][nvarchar](20) NULL,[BalType][nvarchar](10) NULL,[Debit][numeric](18, 2) NULL,[Credit][numeric](18, 2) NULL,[Taxable][numeric](18, 2) NULL,[Payable][numeric](18, 2) NULL,[Paid][numeric](18, 2) NULL,[PRTDate][date] NULL,[PRTStatus][nvarchar](20) NULL,[PRTHead][nvarchar](65) NULL,[GSTITRType][nvarchar](155) NULL,[Term][nvarchar](20) NULL,[GIMonth][nvarchar](150) NULL,[FeeAmount][numeric](18, 2) NULL,[TaxableAmt][numeric](18, 2) NULL,[SettMode][nvarchar](65) NULL,[ChequeNo][nvarchar](20) NULL,[BankName][nvarchar](65) NULL,[ReceivedBy][nvarchar](75) NULL,[PaidBy][nvarchar](75) NULL,[Remark][nvarchar](120) NULL,[FinYear][nvarchar](20) NULL,[ActAssYear][bit] NULL,[AssYear][nvarchar](20) NULL,[Type][nvarchar](25) NULL,[Firm][nvarchar](120) NULL,[Session][nvarchar](20) NULL)", con);

                    // The broker, driver, transporter and truck tables share one layout: an
                    // identity key, a short status column where 'C' marks live rows, and add and
                    // modify dates set by their master procedures.
                    SqlCommand cmded19 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_BROKER]([Broker_Id][int] IDENTITY(1, 1) NOT NULL,[Broker_Name][varchar](95) NULL,[Broker_MobNo][varchar](12) NULL,[Broker_AltMobNo][varchar](12) NULL,[Broker_Status][varchar](8) NULL,[AddDate][date] NULL,[ModifyDate][date] NULL)", con);
                    SqlCommand cmded20 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_DRIVER]([Driver_Id][int] IDENTITY(1, 1) NOT NULL,[Driver_Name][varchar](95) NULL,[Driver_MobNo][varchar](12) NULL,[Driver_AltMobNo][varchar](12) NULL,[Driver_LicenseNo][varchar](25) NULL,[Driver_Status][varchar](8) NULL,[AddDate][date] NULL,[ModifyDate][date] NULL)", con);
                    SqlCommand cmded21 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_TRANSPORTER]([Transporter_Id][int] IDENTITY(1, 1) NOT NULL,[Transporter_Name][varchar](95) NULL,[Transporter_MobNo][varchar](12) NULL,[Transporter_Status][varchar](8) NULL,[AddDate][date] NULL,[ModifyDate][date] NULL)", con);
                    SqlCommand cmded22 = new SqlCommand("CREATE TABLE [dbo].[TELRONO_TRUCKDETAIL]([Truck_Id][int] IDENTITY(1, 1) NOT NULL,[Truck_No][varchar](22) NULL,[TruckOwner_Name][varchar](95) NULL,[TOMob_No][varchar](12) NULL,[TOAltMob_No][varchar](12) NULL,[Truck_Status][varchar](8) NULL,[AddDate][date] NULL,[ModifyDate][date] NULL)", con);

                    // CREATE PROCEDURE must be the only statement in its batch, so each procedure
                    // gets its own command. CUSTOMERSEARCH returns a live customer's fields
                    // through OUTPUT parameters and sets TEXTRETURN to empty, or sets a not-found
                    // text and leaves the outputs unassigned. As in the other search procedures, a
                    // deadlock (error 1205) is rolled back, followed by a 50 ms wait and a jump
                    // back to RETRY. Other errors are rolled back and not raised again.
                    SqlCommand getdata = new SqlCommand("CREATE PROCEDURE [dbo].[CUSTOMERSEARCH] @Code nvarchar(20) = NULL,@MobileNo nvarchar(11) OUTPUT,@CustomerName nvarchar(95) OUTPUT,@EmailId nvarchar(95) OUTPUT,@AadharNo nvarchar(52) OUTPUT,@PanNo nvarchar(12) OUTPUT,@Address nvarchar(125) OUTPUT,@State nvarchar(55) OUTPUT,@StateCode nvarchar(8) OUTPUT,@Country nvarchar(55) OUTPUT,@FirmName nvarchar(155) OUTPUT,@GSTINNo nvarchar(18) OUTPUT,@GSTUID nvarchar(25) OUTPUT,@GSTPWD nvarchar(25) OUTPUT,@GSTFileNo nvarchar(20) OUTPUT,@ITRUID nvarchar(25) OUTPUT,@ITRPWD nvarchar(25) OUTPUT,@ITRFileNo nvarchar(20) OUTPUT,@GSTRType nvarchar(20) OUTPUT,@CustomerType nvarchar(20) OUTPUT,@StateType nvarchar(20) OUTPUT,@Reference nvarchar(120) OUTPUT, @TEXTRETURN nvarchar(35) OUTPUT AS RETRY: BEGIN TRANSACTION BEGIN TRY IF EXISTS(SELECT CustomerName FROM TELRONO_CUSTOMER WHERE Code= @Code and CStatus='C') BEGIN SELECT @MobileNo=MobileNo,@CustomerName=CustomerName,@EmailId=EmailId,@AadharNo=AadharNo,@PanNo=PanNo,@Address=Address,@State=State,@StateCode=StateCode,@Country=Country,@FirmName=FirmName,@GSTINNo=GSTINNo,@GSTUID=GSTUID,@GSTPWD=GSTPWD,@GSTFileNo=GSTFileNo,@ITRUID=ITRUID,@ITRPWD=ITRPWD,@ITRFileNo=ITRFileNo,@GSTRType=GSTRType,@CustomerType=CustomerType,@StateType=StateType,@Reference=Reference from TELRONO_CUSTOMER where Code= @Code and CStatus='C' set @TEXTRETURN = '' END ELSE BEGIN set @TEXTRETURN = 'CUSTOMER NOT FOUND' END COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    // Returns the current number and advances the stored one. CurrNo is
                    // Prefix+Reference_No; the text from its first digit onward is the number,
                    // which is incremented and zero-padded back to its old width. Example: prefix
                    // INV and 0099 give CurrNo INV0099, then 99+1=100 is padded to 0100. 999
                    // becomes 1000 because the new width is larger, and a one-digit 9 becomes 10.
                    // Only Reference_No is updated, matched by description, session and firm.
                    SqlCommand getseries = new SqlCommand("CREATE PROCEDURE [dbo].[GETBILLCURRSERIES] @Transaction_Description VARCHAR(20)=NULL,@Session nvarchar(20)=NULL,@Firm nvarchar(200)=NULL,@CurrNo nvarchar(20) OUTPUT AS declare @billvalue as varchar(20) ,@billchar as nvarchar(20) ,@numval as nvarchar(20) ,@numval1 as nvarchar(20) ,@fseries as nvarchar(20) ,@numericvalue1 as nvarchar(20),@fref as nvarchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrNo=Prefix+Reference_No FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm SELECT @numericvalue1=SUBSTRING(@CurrNo,PATINDEX('%[0-9]%',@CurrNo),LEN(@CurrNo)) SELECT @billvalue=LEFT(@CurrNo,PATINDEX('%[0-9]%',@CurrNo)-1) select @billchar=@billvalue select @numval= @numericvalue select @numericvalue=@numericvalue1 select @numval1=@numericvalue+1 if Len(@numericvalue1) = 1 begin select @fref = @numval1 end else begin if Len(@numval1)>Len(@numericvalue1) begin select @fref = @numval1 end else begin select @fref = Replicate('0', Len(@numericvalue1) - Len(Cast(@numval1 as Varchar))) + Cast(@numval1 as Varchar) end end UPDATE TELRONO_TRANSACTIONTYPE SET Reference_No = @fref WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    // GETBILLSERIES only reads: it returns the current series and Ref_Auto without
                    // incrementing, so two calls give the same value, unlike GETBILLCURRSERIES.
                    SqlCommand getseries1 = new SqlCommand("CREATE PROCEDURE [dbo].[GETBILLSERIES] @Transaction_Description VARCHAR(20)=NULL,@Session nvarchar(20)=NULL,@Firm nvarchar(200)=NULL,@CurrSeries nvarchar(20) OUTPUT,@RefAuto nvarchar(10) OUTPUT AS declare @billvalue as varchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrSeries=Prefix+Reference_No,@RefAuto=Ref_Auto FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    // Looks up a product or service by name and type and returns its Term and
                    // IsSpecify, with the same found or not-found contract on TEXTRETURN as
                    // CUSTOMERSEARCH.
                    SqlCommand getitr = new SqlCommand("CREATE PROCEDURE [dbo].[ITRGSTSEARCH] @Product nvarchar(155) = NULL,@Type nvarchar(16) = NULL,@Term nvarchar(22) OUTPUT,@IsSpecify bit output, @TEXTRETURN nvarchar(35) OUTPUT AS RETRY: BEGIN TRANSACTION BEGIN TRY IF EXISTS(SELECT Term,IsSpecify FROM TELRONO_PRODUCTSERVICE WHERE Product= @Product and Type = @Type) BEGIN SELECT @Term=Term,@IsSpecify=IsSpecify from TELRONO_PRODUCTSERVICE WHERE Product= @Product and Type = @Type set @TEXTRETURN = '' END ELSE BEGIN set @TEXTRETURN = 'PRODUCT/SERVICE NOT FOUND' END COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    // Matches on product name and firm, the same pair SP_PRODUCSTSERVICE_MASTER
                    // upserts on, and returns rate, GST, type, term and IsSpecify through OUTPUT
                    // parameters.
                    SqlCommand getproduct = new SqlCommand("CREATE PROCEDURE [dbo].[PRODUCTSERVICESEARCH] @Product nvarchar(155) = NULL,@Firm nvarchar(120) = NULL,@PSRate numeric(18,2) OUTPUT,@PSGst nvarchar(12) OUTPUT,@PSType nvarchar(15) OUTPUT,@PSTerm nvarchar(22) OUTPUT,@PSIsSpecify bit OUTPUT, @TEXTRETURN nvarchar(35) OUTPUT AS RETRY: BEGIN TRANSACTION BEGIN TRY IF EXISTS(SELECT Rate FROM TELRONO_PRODUCTSERVICE WHERE Product= @Product and Firm = @Firm) BEGIN SELECT @PSRate=Rate,@PSGst=Gst,@PSType=Type,@PSTerm=Term,@PSIsSpecify=IsSpecify from TELRONO_PRODUCTSERVICE where Product= @Product and Firm = @Firm set @TEXTRETURN = '' END ELSE BEGIN set @TEXTRETURN = 'PRODUCT/SERVICE NOT FOUND' END COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);

                    // Action 1 updates a line whose BillNo, Particular, Rate, TaxCode, Type,
                    // Status, Session and Firm all match and inserts one otherwise. Because Rate
                    // and TaxCode are part of the match, saving a line with a new rate adds a row
                    // instead of changing the old one. Action 3 writes the given Status onto every
                    // line of the bill and action 4 deletes them; both report a missing bill
                    // through @result.
                    string spbillmaster = "CREATE PROCEDURE [dbo].[SP_BILL_MASTER] @Action nvarchar(20) = NULL, @BillNo nvarchar(25) = NULL,@Particular nvarchar(155)=NULL,@HSN varchar(10) = NULL,@Quantity decimal(18,2) = NULL,@Weight_Kg decimal(18,2) = NULL,@Weight_Qtl decimal(18,2) = NULL,@Rate decimal(18,2) = NULL,@TaxCode nvarchar(15) = NULL,@Amount nvarchar(20) = NULL,@NTRate nvarchar(20) = NULL,@SubTotal nvarchar(20) = NULL,@TaxAmount nvarchar(20) = NULL,@NonTaxAmount nvarchar(20) = NULL,@TaxPercentage nvarchar(12) = NULL,@Tax nvarchar(20) = NULL,@SGSTPercentage nvarchar(12) = NULL, @SGSTAmount nvarchar(20) = NULL,@CGSTPercentage nvarchar(12) = NULL, @CGSTAmount nvarchar(20) = NULL,@Type nvarchar(20) = NULL,@Status nvarchar(20) = NULL,@Date date = NULL,@CCode varchar(18) = NULL,@SCode varchar(18) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@MName nvarchar(80) = NULL , @result nvarchar(50) output as if @Action = '1' begin if Exists(select BillNo from TELRONO_BILL where Particular=@Particular and Rate=@Rate and TaxCode=@TaxCode and BillNo = @BillNo and Type=@Type and Status=@Status and Session=@Session and Firm=@Firm ) begin update TELRONO_BILL set HSN=@HSN,Quantity=@Quantity,Weight_Kg=@Weight_Kg,Weight_Qtl=@Weight_Qtl,Amount=@Amount,NTRate=@NTRate,SubTotal=@SubTotal,TaxAmount=@TaxAmount,NonTaxAmount=@NonTaxAmount,TaxPercentage=@TaxPercentage,Tax=@Tax,SGSTPercentage=@SGSTPercentage,SGSTAmount=@SGSTAmount,CGSTPercentage=@CGSTPercentage,CGSTAmount=@CGSTAmount,Date=@Date,CCode=@CCode,SCode=@SCode,MName=@MName,ModifyDate=GETDATE() where Particular=@Particular and Rate=@Rate and TaxCode=@TaxCode and BillNo = @BillNo and Type=@Type and Status=@Status and Session=@Session and Firm=@Firm begin set @result = 'BILL RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_BILL(BillNo,Particular,HSN,Quantity,Weight_Kg,Weight_Qtl,Rate,TaxCode,Amount,NTRate,SubTotal,TaxAmount,NonTaxAmount,TaxPercentage,Tax,SGSTPercentage,SGSTAmount,CGSTPercentage,CGSTAmount,Type,Status,Date,AddDate,CCode,SCode,Session,Firm,MName)values(@BillNo,@Particular,@HSN,@Quantity,@Weight_Kg,@Weight_Qtl,@Rate,@TaxCode,@Amount,@NTRate,@SubTotal,@TaxAmount,@NonTaxAmount,@TaxPercentage,@Tax,@SGSTPercentage,@SGSTAmount,@CGSTPercentage,@CGSTAmount,@Type,@Status,@Date,GETDATE(),@CCode,@SCode,@Session,@Firm,@MName) begin set @result = 'BILL SAVED SUCCESSFULLY' end end end if @Action='3' begin if Exists(select BillNo from TELRONO_BILL where BillNo = @BillNo and Type=@Type and Session=@Session and Firm=@Firm ) begin update TELRONO_BILL set Status=@Status where BillNo = @BillNo and Type=@Type and Session=@Session and Firm=@Firm begin set @result = 'BILL RECORD DELETED SUCCESSFULLY' end end else begin set @result='BILL DOES NOT EXIST' end end if @Action='4' begin if Exists(select BillNo from TELRONO_BILL where BillNo = @BillNo and Type=@Type and Session=@Session and Firm=@Firm ) begin delete from TELRONO_BILL where BillNo = @BillNo and Type=@Type and Session=@Session and Firm=@Firm begin set @result = 'BILL RECORD DELETED SUCCESSFULLY' end end else begin set @result='BILL DOES NOT EXIST' end end";
                    SqlCommand spbillcreate = new SqlCommand(spbillmaster, con);
                    // Same action scheme for bill headers: 1 upserts by BillNo, BillType,
                    // BillStatus, Session and Firm, 3 overwrites BillStatus, and 4 deletes.
                    // GETDATE() fills ModifyDate on update and AddDate on insert.
                    string spbillprint = "CREATE PROCEDURE [dbo].[SP_BILLPRINT_MASTER] @Action nvarchar(20) = NULL, @BillNo nvarchar(25) = NULL,@BillDate date = NULL,@TypeBill varchar(20) = NULL,@EITax varchar(15) = NULL,@NonTaxableAmt nvarchar(20) = NULL,@TaxableAmt nvarchar(20) = NULL,@SGST nvarchar(20) = NULL,@CGST nvarchar(20) = NULL,@IGST nvarchar(20) = NULL,@GST nvarchar(20) = NULL,@RoundOff nvarchar(20) = NULL,@NetAmount nvarchar(20) = NULL,@FareAmount decimal(15,2) = NULL,@AdvanceAmount decimal(15,2) = NULL,@RemainingAmount decimal(15,2) = NULL,@SettMode [varchar](50) = NULL,@BillType nvarchar(20) = NULL,@BillStatus nvarchar(20) = NULL,@BCCode varchar(18) = NULL,@BSCode varchar(18) = NULL,@BBrokerName varchar(95) = NULL,@BBrokerMobileNo varchar(13) = NULL,@BBrokerAltMobileNo varchar(13) = NULL,@BTransporterName varchar(95) = NULL,@BPalty varchar(95) = NULL,@BDriverName varchar(95) = NULL,@BDriverMobNo varchar(13) = NULL,@BDriverAltMobNo varchar(13) = NULL,@BDriverLicNo varchar(25) = NULL,@BTruckNo varchar(20) = NULL,@BTruckOwnerName varchar(95) = NULL,@BTOMobNo varchar(13) = NULL,@BTOAltMobNo varchar(13) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL, @MName nvarchar(80) = NULL,@Remark nvarchar(120) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select BillNo from TELRONO_BILLPRINT where BillNo = @BillNo and BillType=@BillType and BillStatus=@BillStatus and Session=@Session and Firm=@Firm ) begin update TELRONO_BILLPRINT set BillDate=@BillDate,TypeBill=@TypeBill,EITax=@EITax,NonTaxableAmt=@NonTaxableAmt,TaxableAmt=@TaxableAmt,SGST=@SGST,CGST=@CGST,IGST=@IGST,GST=@GST,RoundOff=@RoundOff,NetAmount=@NetAmount,FareAmount=@FareAmount,AdvanceAmount=@AdvanceAmount,RemainingAmount=@RemainingAmount,SettMode=@SettMode,ModifyDate=GETDATE(),BCCode=@BCCode,BSCode=@BSCode,BBrokerName=@BBrokerName,BBrokerMobileNo=@BBrokerMobileNo,BBrokerAltMobileNo=@BBrokerAltMobileNo,BTransporterName=@BTransporterName,BPalty=@BPalty,BDriverName=@BDriverName,BDriverMobNo=@BDriverMobNo,BDriverAltMobNo=@BDriverAltMobNo,BDriverLicNo=@BDriverLicNo,BTruckNo=@BTruckNo,BTruckOwnerName=@BTruckOwnerName,BTOMobNo=@BTOMobNo,BTOAltMobNo=@BTOAltMobNo,MName=@MName,Remark=@Remark where BillNo=@BillNo and BillType=@BillType and BillStatus=@BillStatus and Session=@Session and Firm=@Firm begin set @result = 'BILL RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_BILLPRINT(BillNo,BillDate,TypeBill,EITax,NonTaxableAmt,TaxableAmt,SGST,CGST,IGST,GST,RoundOff,NetAmount,FareAmount,AdvanceAmount,RemainingAmount,SettMode,AddDate,BillType,BillStatus,BCCode,BSCode,BBrokerName,BBrokerMobileNo,BBrokerAltMobileNo,BTransporterName,BPalty,BDriverName,BDriverMobNo,BDriverAltMobNo,BDriverLicNo,BTruckNo,BTruckOwnerName,BTOMobNo,BTOAltMobNo,MName,Remark,Session,Firm)values(@BillNo,@BillDate,@TypeBill,@EITax,@NonTaxableAmt,@TaxableAmt,@SGST,@CGST,@IGST,@GST,@RoundOff,@NetAmount,@FareAmount,@AdvanceAmount,@RemainingAmount,@SettMode,GETDATE(),@BillType,@BillStatus,@BCCode,@BSCode,@BBrokerName,@BBrokerMobileNo,@BBrokerAltMobileNo,@BTransporterName,@BPalty,@BDriverName,@BDriverMobNo,@BDriverAltMobNo,@BDriverLicNo,@BTruckNo,@BTruckOwnerName,@BTOMobNo,@BTOAltMobNo,@MName,@Remark,@Session,@Firm) begin set @result = 'BILL SAVED SUCCESSFULLY' end end end if @Action='3' begin if Exists(select BillNo from TELRONO_BILLPRINT where BillNo = @BillNo and BillType=@BillType and Session=@Session and Firm=@Firm ) begin update  TELRONO_BILLPRINT set BillStatus=@BillStatus where BillNo = @BillNo and BillType=@BillType and Session=@Session and Firm=@Firm begin set @result = 'BILL RECORD DELETED SUCCESSFULLY' end end else begin set @result='BILL DOES NOT EXIST' end end if @Action='4' begin if Exists(select BillNo from TELRONO_BILLPRINT where BillNo = @BillNo and BillType=@BillType and Session=@Session and Firm=@Firm ) begin delete from TELRONO_BILLPRINT where BillNo = @BillNo and BillType=@BillType and Session=@Session and Firm=@Firm begin set @result = 'BILL RECORD DELETED SUCCESSFULLY' end end else begin set @result='BILL DOES NOT EXIST' end end";
                    SqlCommand spbillcreate1 = new SqlCommand(spbillprint, con);

                    // Action 1 upserts every column of a live customer by Code. Action 2 upserts
                    // only identity and address fields, so on update email, tax logins and types
                    // keep their values, and on insert they stay null. Action 3 soft-deletes by
                    // setting CStatus to 'D'.
                    string spcustmaster = "CREATE PROCEDURE [dbo].[SP_CUSTOMER_MASTER] @Action nvarchar(20) = NULL,@Code nvarchar(20) = NULL, @MobileNo nvarchar(11) = NULL,@CustomerName nvarchar(95)=NULL,@EmailId nvarchar(95) = NULL,@AadharNo nvarchar(15) = NULL,@PanNo nvarchar(12) = NULL,@Address nvarchar(125) = NULL,@State nvarchar(55) = NULL,@StateCode nvarchar(10) = NULL,@Country nvarchar(55) = NULL,@FirmName nvarchar(155) = NULL,@GSTINNo nvarchar(18) = NULL,@GSTUID nvarchar(25) = NULL,@GSTPWD nvarchar(25) = NULL,@GSTFileNo nvarchar(25) = NULL,@ITRUID nvarchar(25) = NULL,@ITRPWD nvarchar(25) = NULL,@ITRFileNo nvarchar(25) = NULL,@GSTRType nvarchar(20) = NULL,@CustomerType nvarchar(20) = NULL, @StateType nvarchar(20) = NULL,@Reference nvarchar(90) = NULL , @result nvarchar(50) output as if @Action = '1' begin if Exists(select CustomerName from TELRONO_CUSTOMER where Code = @Code and CStatus='C') begin update TELRONO_CUSTOMER set MobileNo=@MobileNo,CustomerName=@CustomerName,EmailId=@EmailId,AadharNo=@AadharNo,PanNo=@PanNo,Address=@Address,State=@State,StateCode=@StateCode,Country=@Country,FirmName=@FirmName,GSTINNo=@GSTINNo,GSTUID=@GSTUID,GSTPWD=@GSTPWD,GSTFileNo=@GSTFileNo,ITRUID=@ITRUID,ITRPWD=@ITRPWD,ITRFileNo=@ITRFileNo,GSTRType=@GSTRType,CustomerType=@CustomerType,StateType=@StateType,Reference=@Reference,ModifyDate=GETDATE() where Code = @Code and CStatus='C' begin set @result = 'CUSTOMER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_CUSTOMER(Code,MobileNo,CustomerName,EmailId,AadharNo,PanNo,Address,State,StateCode,Country,FirmName,GSTINNo,GSTUID,GSTPWD,GSTFileNo,ITRUID,ITRPWD,ITRFileNo,GSTRType,CustomerType,StateType,Reference,CStatus,AddDate)values(@Code,@MobileNo,@CustomerName,@EmailId,@AadharNo,@PanNo,@Address,@State,@StateCode,@Country,@FirmName,@GSTINNo,@GSTUID,@GSTPWD,@GSTFileNo,@ITRUID,@ITRPWD,@ITRFileNo,@GSTRType,@CustomerType,@StateType,@Reference,'C',GETDATE()) begin set @result = 'CUSTOMER SAVED SUCCESSFULLY' end end end if @Action = '2' begin if Exists(select CustomerName from TELRONO_CUSTOMER where Code = @Code and CStatus='C') begin update TELRONO_CUSTOMER set MobileNo=@MobileNo,CustomerName=@CustomerName,AadharNo=@AadharNo,PanNo=@PanNo,Address=@Address,State=@State,StateCode=@StateCode,Country=@Country,FirmName=@FirmName,GSTINNo=@GSTINNo,ModifyDate=GETDATE() where Code = @Code and CStatus='C' begin set @result = 'CUSTOMER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_CUSTOMER(Code,MobileNo,CustomerName,AadharNo,PanNo,Address,State,StateCode,Country,FirmName,GSTINNo,CStatus,AddDate)values(@Code,@MobileNo,@CustomerName,@AadharNo,@PanNo,@Address,@State,@StateCode,@Country,@FirmName,@GSTINNo,'C',GETDATE()) begin set @result = 'CUSTOMER SAVED SUCCESSFULLY' end end end if @Action='3' begin if Exists(select CustomerName from TELRONO_CUSTOMER where Code = @Code and CStatus='C') begin update  TELRONO_CUSTOMER set CStatus='D' where Code=@Code and CStatus='C' begin set @result = 'CUSTOMER RECORD DELETED SUCCESSFULLY' end end else begin set @result='CUSTOMER DOES NOT EXIST' end end";
                    SqlCommand spcustcreate = new SqlCommand(spcustmaster, con);
                    // Action 1 upserts one GST entry by party code and IGType among live rows;
                    // action 2 soft-deletes every live entry of the party with the given Type.
                    string spcustigtype = "CREATE PROCEDURE [dbo].[SP_CUSTOMERGST_MASTER] @Action nvarchar(20) = NULL, @PartyCode nvarchar(20) = NULL, @CustMobNo nvarchar(11) = NULL,@IGType nvarchar(85)=NULL,@IGSpecify nvarchar(85) = NULL,@IGTerm nvarchar(20) = NULL,@IGActive bit = NULL,@Type nvarchar(10) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select IGType from TELRONO_CUSTOMERIGTYPE where PartyCode = @PartyCode and IGType = @IGType and IGStatus='C') begin update TELRONO_CUSTOMERIGTYPE set CustMobNo=@CustMobNo,IGSpecify=@IGSpecify,IGTerm=@IGTerm,IGActive=@IGActive,Type=@Type,ModifyDate=GETDATE() where PartyCode=@PartyCode and IGType=@IGType and IGStatus='C' begin set @result = 'GST UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_CUSTOMERIGTYPE(PartyCode,CustMobNo,IGType,IGSpecify,IGTerm,IGActive,Type,IGStatus,AddDate)values(@PartyCode,@CustMobNo,@IGType,@IGSpecify,@IGTerm,@IGActive,@Type,'C',GETDATE()) begin set @result = 'GST SAVED SUCCESSFULLY' end end end if @Action='2' begin if Exists(select IGType from TELRONO_CUSTOMERIGTYPE where PartyCode = @PartyCode and IGStatus='C' and Type=@Type) begin update  TELRONO_CUSTOMERIGTYPE set IGStatus='D' where PartyCode=@PartyCode and IGStatus='C' and Type=@Type begin set @result = 'CUSTOMER GST RECORD DELETED SUCCESSFULLY' end end else begin set @result='CUSTOMER DOES NOT EXIST' end end";
                    SqlCommand spcustigtype1 = new SqlCommand(spcustigtype, con);

                    // Same statements as the GST procedure apart from its result texts; both write
                    // the same table and only the Type value separates ITR rows from GST rows.
                    string spitr = "CREATE PROCEDURE [dbo].[SP_CUSTOMERITR_MASTER] @Action nvarchar(20) = NULL,@PartyCode nvarchar(20) = NULL, @CustMobNo nvarchar(11) = NULL,@IGType nvarchar(85)=NULL,@IGSpecify nvarchar(85) = NULL,@IGTerm nvarchar(20) = NULL,@IGActive bit = NULL,@Type nvarchar(10) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select IGType from TELRONO_CUSTOMERIGTYPE where PartyCode = @PartyCode and IGType = @IGType and IGStatus='C' ) begin update TELRONO_CUSTOMERIGTYPE set CustMobNo=@CustMobNo,IGSpecify=@IGSpecify,IGTerm=@IGTerm,IGActive=@IGActive,Type=@Type,ModifyDate=GETDATE() where PartyCode=@PartyCode and IGType=@IGType and IGStatus='C' begin set @result = 'ITR UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_CUSTOMERIGTYPE(PartyCode,CustMobNo,IGType,IGSpecify,IGTerm,IGActive,Type,IGStatus,AddDate)values(@PartyCode,@CustMobNo,@IGType,@IGSpecify,@IGTerm,@IGActive,@Type,'C',GETDATE()) begin set @result = 'ITR SAVED SUCCESSFULLY' end end end if @Action='2' begin if Exists(select IGType from TELRONO_CUSTOMERIGTYPE where PartyCode = @PartyCode and IGStatus='C' and Type=@Type) begin update  TELRONO_CUSTOMERIGTYPE set IGStatus='D' where PartyCode=@PartyCode and IGStatus='C' and Type=@Type begin set @result = 'CUSTOMER ITR RECORD DELETED SUCCESSFULLY' end end else begin set @result='CUSTOMER DOES NOT EXIST' end end";
                    SqlCommand spitr1 = new SqlCommand(spitr, con);

                    // Upsert keyed by type name and Type; an update changes only IsSpecify.
                    string spitrgst = "CREATE PROCEDURE [dbo].[SP_ITRGST_MASTER] @Action nvarchar(20) = NULL, @ITRGSTTYPE nvarchar(85) = NULL,@IsSpecify bit=NULL,@Type nvarchar(12) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select ITRGSTTYPE from TELRONO_ITRGST where ITRGSTTYPE = @ITRGSTTYPE and Type=@Type) begin update TELRONO_ITRGST set IsSpecify=@IsSpecify where ITRGSTTYPE = @ITRGSTTYPE and Type=@Type begin set @result = 'ITR/GST TYPE UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_ITRGST(ITRGSTTYPE,IsSpecify,Type)values(@ITRGSTTYPE,@IsSpecify,@Type) begin set @result = 'ITR/GST TYPE SAVED SUCCESSFULLY' end end end";
                    SqlCommand spigmaster = new SqlCommand(spitrgst, con);
                    // Upsert keyed by product name and firm, so the same product under two firms
                    // gives two rows with their own rate and GST.
                    string spproduct = "CREATE PROCEDURE [dbo].[SP_PRODUCSTSERVICE_MASTER] @Action nvarchar(20) = NULL, @ProductName nvarchar(155) = NULL,@HSN varchar(10) = NULL,@Rate numeric(18,2)=NULL,@Gst nvarchar(12) = NULL,@IsSpecify bit=NULL,@Type nvarchar(16) = NULL,@Term nvarchar(22) = NULL,@Firm nvarchar(120) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select Product from TELRONO_PRODUCTSERVICE where Product = @ProductName and Firm=@Firm) begin update TELRONO_PRODUCTSERVICE set HSN=@HSN,Rate=@Rate,Gst=@Gst,Type=@Type,Term=@Term,IsSpecify=@IsSpecify where Product=@ProductName and Firm=@Firm begin set @result = 'PRODUCT/SERVICE UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_PRODUCTSERVICE(Product,HSN,Rate,Gst,Type,Term,IsSpecify,Firm)values(@ProductName,@HSN,@Rate,@Gst,@Type,@Term,@IsSpecify,@Firm) begin set @result = 'PRODUCT/SERVICE SAVED SUCCESSFULLY' end end end";
                    SqlCommand spproductcreate = new SqlCommand(spproduct, con);
                    // The broker, driver and truck procedures upsert among live rows, keyed by
                    // name (by truck number for trucks). An update sets ModifyDate, and an insert
                    // sets status 'C' and AddDate.
                    string spbroker = "CREATE PROCEDURE [dbo].[SP_BROKER_MASTER] @Action nvarchar(20) = NULL,@Broker_Name varchar(95) = NULL, @Broker_MobNo varchar(12) = NULL, @Broker_AltMobNo varchar(12) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select Broker_Name from TELRONO_BROKER where Broker_Name = @Broker_Name and Broker_Status='C') begin update TELRONO_BROKER set Broker_MobNo=@Broker_MobNo,Broker_AltMobNo=@Broker_AltMobNo,ModifyDate=GETDATE() where Broker_Name = @Broker_Name and Broker_Status='C' begin set @result = 'BROKER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_BROKER(Broker_Name,Broker_MobNo,Broker_AltMobNo,Broker_Status,AddDate)values(@Broker_Name,@Broker_MobNo,@Broker_AltMobNo,'C',GETDATE()) begin set @result = 'BROKER SAVED SUCCESSFULLY' end end end ";
                    SqlCommand spbrokercreate = new SqlCommand(spbroker, con);
                    string spdriver = "CREATE PROCEDURE [dbo].[SP_DRIVER_MASTER] @Action nvarchar(20) = NULL,@Driver_Name varchar(95) = NULL, @Driver_MobNo varchar(12) = NULL, @Driver_AltMobNo varchar(12) = NULL, @Driver_LicenseNo varchar(25) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select Driver_Name from TELRONO_DRIVER where Driver_Name = @Driver_Name and Driver_Status='C') begin update TELRONO_DRIVER set Driver_MobNo=@Driver_MobNo,Driver_AltMobNo=@Driver_AltMobNo,Driver_LicenseNo=@Driver_LicenseNo,ModifyDate=GETDATE() where Driver_Name = @Driver_Name and Driver_Status='C' begin set @result = 'DRIVER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_DRIVER(Driver_Name,Driver_MobNo,Driver_AltMobNo,Driver_LicenseNo,Driver_Status,AddDate)values(@Driver_Name,@Driver_MobNo,@Driver_AltMobNo,@Driver_LicenseNo,'C',GETDATE()) begin set @result = 'DRIVER SAVED SUCCESSFULLY' end end end";
                    SqlCommand spdrivercreate = new SqlCommand(spdriver, con);
                    // Inside this single-line string, -- starts a T-SQL comment that runs to the
                    // end of the text, so nothing after the action 1 block belongs to the stored
                    // procedure.
                    string sptransporter = "CREATE PROCEDURE [dbo].[SP_TRANSPORTER_MASTER] @Action nvarchar(20) = NULL,@Transporter_Name varchar(95) = NULL, @Transporter_MobNo varchar(12) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select Transporter_Name from TELRONO_TRANSPORTER where Transporter_Name = @Transporter_Name and Transporter_Status='C') begin update TELRONO_TRANSPORTER set Transporter_MobNo=@Transporter_MobNo,ModifyDate=GETDATE() where Transporter_Name = @Transporter_Name and Transporter_Status='C' begin set @result = 'TRANSPORTER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_TRANSPORTER(Transporter_Name,Transporter_MobNo,Transporter_Status,AddDate)values(@Transporter_Name,@Transporter_MobNo,'C',GETDATE()) begin set @result = 'TRANSPORTER SAVED SUCCESSFULLY' end end end --if @Action = '2' begin if Exists(select CustomerName from TELRONO_CUSTOMER where Code = @Code and CStatus='C') begin update TELRONO_CUSTOMER set MobileNo=@MobileNo,CustomerName=@CustomerName,AadharNo=@AadharNo,PanNo=@PanNo,Address=@Address,State=@State,StateCode=@StateCode,Country=@Country,FirmName=@FirmName,GSTINNo=@GSTINNo,ModifyDate=GETDATE() where Code = @Code and CStatus='C' begin set @result = 'CUSTOMER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_CUSTOMER(Code,MobileNo,CustomerName,AadharNo,PanNo,Address,State,StateCode,Country,FirmName,GSTINNo,CStatus,AddDate)values(@Code,@MobileNo,@CustomerName,@AadharNo,@PanNo,@Address,@State,@StateCode,@Country,@FirmName,@GSTINNo,'C',GETDATE()) begin set @result = 'CUSTOMER SAVED SUCCESSFULLY' end end end if @Action='3' begin if Exists(select CustomerName from TELRONO_CUSTOMER where Code = @Code and CStatus='C') begin update  TELRONO_CUSTOMER set CStatus='D' where Code=@Code and CStatus='C' begin set @result = 'CUSTOMER RECORD DELETED SUCCESSFULLY' end end else begin set @result='CUSTOMER DOES NOT EXIST' end end";
                    SqlCommand sptransportercreate = new SqlCommand(sptransporter, con);
                    string sptruck = "CREATE PROCEDURE [dbo].[SP_TRUCK_MASTER] @Action nvarchar(20) = NULL,@Truck_No varchar(22) = NULL,@TruckOwner_Name varchar(95) = NULL, @TOMob_No varchar(12) = NULL, @TOAltMob_No varchar(12) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select TruckOwner_Name from TELRONO_TRUCKDETAIL where Truck_No = @Truck_No and Truck_Status='C') begin update TELRONO_TRUCKDETAIL set TruckOwner_Name=@TruckOwner_Name,TOMob_No=@TOMob_No,TOAltMob_No=@TOAltMob_No,ModifyDate=GETDATE() where Truck_No = @Truck_No and Truck_Status='C' begin set @result = 'TRUCK RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_TRUCKDETAIL(Truck_No,TruckOwner_Name,TOMob_No,TOAltMob_No,Truck_Status,AddDate)values(@Truck_No,@TruckOwner_Name,@TOMob_No,@TOAltMob_No,'C',GETDATE()) begin set @result = 'TRCUK RECORD SAVED SUCCESSFULLY' end end end";
                    SqlCommand sptruckcreate = new SqlCommand(sptruck, con);

                    // Same increment logic as GETBILLCURRSERIES, but the SELECT and the UPDATE
                    // filter only on Transaction_Description. Session, Firm and
                    // Transaction_Location are accepted but not used, so one counter per
                    // description serves every firm and session. Its read-only partner,
                    // GETCUSTSERIES, filters on description and firm.
                    SqlCommand getoccurance = new SqlCommand("CREATE PROCEDURE [dbo].[GETCUSTCURRSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrNo nvarchar(20) OUTPUT AS declare @billvalue as varchar(20) ,@billchar as nvarchar(20) ,@numval as nvarchar(20) ,@numval1 as nvarchar(20) ,@fseries as nvarchar(20) ,@numericvalue1 as nvarchar(20),@fref as nvarchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrNo=Prefix+Reference_No FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description SELECT @numericvalue1=SUBSTRING(@CurrNo,PATINDEX('%[0-9]%',@CurrNo),LEN(@CurrNo)) SELECT @billvalue=LEFT(@CurrNo,PATINDEX('%[0-9]%',@CurrNo)-1) select @billchar=@billvalue select @numval= @numericvalue select @numericvalue=@numericvalue1 select @numval1=@numericvalue+1 if Len(@numericvalue1) = 1 begin select @fref = @numval1 end else begin if Len(@numval1)>Len(@numericvalue1) begin select @fref = @numval1 end else begin select @fref = Replicate('0', Len(@numericvalue1) - Len(Cast(@numval1 as Varchar))) + Cast(@numval1 as Varchar) end end UPDATE TELRONO_TRANSACTIONTYPE SET Reference_No = @fref WHERE Transaction_Description=@Transaction_Description COMMIT TRANSACTION  END  TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand getoccurance1 = new SqlCommand("CREATE PROCEDURE [dbo].[GETCUSTSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrSeries nvarchar(20) OUTPUT,@RefAuto nvarchar(10) OUTPUT AS declare @billvalue as varchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrSeries=Prefix+Reference_No,@RefAuto=Ref_Auto FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    // The GIFile, payment, receipt and tax-receipt pairs repeat the bill pair: the
                    // CURRSERIES procedure returns the number and advances it, while the SERIES
                    // procedure only reads. All of them match description, session and firm, and
                    // Transaction_Location is accepted without being used.
                    SqlCommand getoccurance2 = new SqlCommand("CREATE PROCEDURE [dbo].[GETGIFILECURRSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrNo nvarchar(20) OUTPUT AS declare @billvalue as varchar(20) ,@billchar as nvarchar(20) ,@numval as nvarchar(20) ,@numval1 as nvarchar(20) ,@fseries as nvarchar(20) ,@numericvalue1 as nvarchar(20),@fref as nvarchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrNo=Prefix+Reference_No FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm SELECT @numericvalue1=SUBSTRING(@CurrNo,PATINDEX('%[0-9]%',@CurrNo),LEN(@CurrNo)) SELECT @billvalue=LEFT(@CurrNo,PATINDEX('%[0-9]%',@CurrNo)-1) select @billchar=@billvalue select @numval= @numericvalue select @numericvalue=@numericvalue1 select @numval1=@numericvalue+1 if Len(@numericvalue1) = 1 begin select @fref = @numval1 end else begin if Len(@numval1)>Len(@numericvalue1) begin select @fref = @numval1 end else begin select @fref = Replicate('0', Len(@numericvalue1) - Len(Cast(@numval1 as Varchar))) + Cast(@numval1 as Varchar) end end UPDATE TELRONO_TRANSACTIONTYPE SET Reference_No = @fref WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand getoccurance3 = new SqlCommand("CREATE PROCEDURE [dbo].[GETGIFILESERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrSeries nvarchar(20) OUTPUT,@RefAuto nvarchar(10) OUTPUT AS declare @billvalue as varchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrSeries=Prefix+Reference_No,@RefAuto=Ref_Auto FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand getoccurance4 = new SqlCommand("CREATE PROCEDURE [dbo].[GETPAYMENTCURRSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200)= NULL,@CurrNo nvarchar(20) OUTPUT AS declare @billvalue as varchar(20) ,@billchar as nvarchar(20) ,@numval as nvarchar(20) ,@numval1 as nvarchar(20) ,@fseries as nvarchar(20) ,@numericvalue1 as nvarchar(20),@fref as nvarchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrNo=Prefix+Reference_No FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm SELECT @numericvalue1=SUBSTRING(@CurrNo,PATINDEX('%[0-9]%',@CurrNo),LEN(@CurrNo)) SELECT @billvalue=LEFT(@CurrNo,PATINDEX('%[0-9]%',@CurrNo)-1) select @billchar=@billvalue select @numval= @numericvalue select @numericvalue=@numericvalue1 select @numval1=@numericvalue+1 if Len(@numericvalue1) = 1 begin select @fref = @numval1 end else begin if Len(@numval1)>Len(@numericvalue1) begin select @fref = @numval1 end else begin select @fref = Replicate('0', Len(@numericvalue1) - Len(Cast(@numval1 as Varchar))) + Cast(@numval1 as Varchar) end end UPDATE TELRONO_TRANSACTIONTYPE SET Reference_No = @fref WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand getoccurance5 = new SqlCommand("CREATE PROCEDURE [dbo].[GETPAYMENTSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrSeries nvarchar(20) OUTPUT,@RefAuto nvarchar(10) OUTPUT AS declare @billvalue as varchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrSeries=Prefix+Reference_No,@RefAuto=Ref_Auto FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand getoccurance6 = new SqlCommand("CREATE PROCEDURE [dbo].[GETRECEIPTCURRSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrNo nvarchar(20) OUTPUT AS declare @billvalue as varchar(20) ,@billchar as nvarchar(20) ,@numval as nvarchar(20) ,@numval1 as nvarchar(20) ,@fseries as nvarchar(20) ,@numericvalue1 as nvarchar(20),@fref as nvarchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrNo=Prefix+Reference_No FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm SELECT @numericvalue1=SUBSTRING(@CurrNo,PATINDEX('%[0-9]%',@CurrNo),LEN(@CurrNo)) SELECT @billvalue=LEFT(@CurrNo,PATINDEX('%[0-9]%',@CurrNo)-1) select @billchar=@billvalue select @numval= @numericvalue select @numericvalue=@numericvalue1 select @numval1=@numericvalue+1 if Len(@numericvalue1) = 1 begin select @fref = @numval1 end else begin if Len(@numval1)>Len(@numericvalue1) begin select @fref = @numval1 end else begin select @fref = Replicate('0', Len(@numericvalue1) - Len(Cast(@numval1 as Varchar))) + Cast(@numval1 as Varchar) end end UPDATE TELRONO_TRANSACTIONTYPE SET Reference_No = @fref WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand getoccurance7 = new SqlCommand("CREATE PROCEDURE [dbo].[GETRECEIPTSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrSeries nvarchar(20) OUTPUT,@RefAuto nvarchar(10) OUTPUT AS declare @billvalue as varchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrSeries=Prefix+Reference_No,@RefAuto=Ref_Auto FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand getoccurance8 = new SqlCommand("CREATE PROCEDURE [dbo].[GETTAXRECEIPTCURRSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrNo nvarchar(20) OUTPUT AS declare @billvalue as varchar(20) ,@billchar as nvarchar(20) ,@numval as nvarchar(20) ,@numval1 as nvarchar(20) ,@fseries as nvarchar(20) ,@numericvalue1 as nvarchar(20),@fref as nvarchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrNo=Prefix+Reference_No FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm SELECT @numericvalue1=SUBSTRING(@CurrNo,PATINDEX('%[0-9]%',@CurrNo),LEN(@CurrNo)) SELECT @billvalue=LEFT(@CurrNo,PATINDEX('%[0-9]%',@CurrNo)-1) select @billchar=@billvalue select @numval= @numericvalue select @numericvalue=@numericvalue1 select @numval1=@numericvalue+1 if Len(@numericvalue1) = 1 begin select @fref = @numval1 end else begin if Len(@numval1)>Len(@numericvalue1) begin select @fref = @numval1 end else begin select @fref = Replicate('0', Len(@numericvalue1) - Len(Cast(@numval1 as Varchar))) + Cast(@numval1 as Varchar) end end UPDATE TELRONO_TRANSACTIONTYPE SET Reference_No = @fref WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand getoccurance9 = new SqlCommand("CREATE PROCEDURE [dbo].[GETTAXRECEIPTSERIES] @Transaction_Description VARCHAR(20) = NULL,@Transaction_Location nvarchar(15) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(200) = NULL,@CurrSeries nvarchar(20) OUTPUT,@RefAuto nvarchar(10) OUTPUT AS declare @billvalue as varchar(20) declare @numericvalue as bigint RETRY: BEGIN TRANSACTION BEGIN TRY SELECT @CurrSeries=Prefix+Reference_No,@RefAuto=Ref_Auto FROM TELRONO_TRANSACTIONTYPE WHERE Transaction_Description=@Transaction_Description and Session=@Session and Firm=@Firm COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);

                    // Fetches one live GIFile voucher of this session and firm by number into
                    // OUTPUT parameters; @Action has no default and must be supplied, though the
                    // body never reads it.
                    SqlCommand gifilesearch = new SqlCommand("CREATE PROCEDURE [dbo].[GIFILESEARCH] @Action nvarchar(20), @VoucherNo nvarchar(20) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@Code nvarchar(20) OUTPUT,@PRTDate date OUTPUT,@GSTITRType nvarchar(155) OUTPUT,@Term nvarchar(22) OUTPUT,@GIMonth nvarchar(180) OUTPUT,@FeeAmount numeric(18,2) OUTPUT,@TaxableAmt numeric(18,2) OUTPUT,@FinYear nvarchar(20) OUTPUT,@ActAssYear bit OUTPUT,@AssYear nvarchar(20) OUTPUT,@Remark nvarchar(110) OUTPUT,@TEXTRETURN nvarchar(35) OUTPUT AS RETRY: BEGIN TRANSACTION BEGIN TRY IF EXISTS(SELECT Code FROM TELRONO_TRANSACTIONBOOK WHERE VoucherNo= @VoucherNo and PRTStatus='C' and Type='GIFile' and Session=@Session and Firm=@Firm) BEGIN SELECT @Code=Code,@PRTDate=PRTDate,@GSTITRType=GSTITRType,@Term=Term,@GIMonth=GIMonth,@FeeAmount=FeeAmount,@TaxableAmt=TaxableAmt,@FinYear=FinYear,@ActAssYear=ActAssYear,@AssYear=AssYear,@Remark=Remark from TELRONO_TRANSACTIONBOOK where VoucherNo= @VoucherNo and PRTStatus='C' and Type='GIFile' and Session=@Session and Firm=@Firm set @TEXTRETURN = '' END ELSE BEGIN set @TEXTRETURN = 'GIFILE NOT FOUND' END COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    SqlCommand miscsearch = new SqlCommand("CREATE PROCEDURE [dbo].[MISCSEARCH] @Name nvarchar(65) = NULL,@Type nvarchar(16) = NULL,@IsSpecify bit output, @TEXTRETURN nvarchar(35) OUTPUT AS RETRY: BEGIN TRANSACTION BEGIN TRY IF EXISTS(SELECT IsSpecify FROM TELRONO_MISC WHERE Name= @Name and Type = @Type) BEGIN SELECT @IsSpecify=IsSpecify from TELRONO_MISC WHERE Name= @Name and Type = @Type set @TEXTRETURN = '' END ELSE BEGIN set @TEXTRETURN = 'MISC. TYPE NOT FOUND' END COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    // For action 1, the amount is Debit plus Credit with nulls taken as zero,
                    // which works because SP_OPNBAL_MASTER fills only one side. A 500 stored as
                    // Credit 500 and Debit 0 comes back as 500 with its stored type. With no live
                    // row the result is Dr and 0.00, and other actions leave both outputs unset.
                    // Unlike the searches above, there is no transaction or retry wrapper.
                    SqlCommand opnbal = new SqlCommand("CREATE PROCEDURE [dbo].[OPNBALSEARCH] @Action nvarchar(20),@Code nvarchar(20) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@GBalType nvarchar(10) OUTPUT,@GBalAmt numeric(18,2) OUTPUT, @TEXTRETURN nvarchar(35) OUTPUT as if @Action = '1' begin if Exists(select Type from TELRONO_TRANSACTIONBOOK where Code = @Code and PRTStatus = 'C' and Type = 'Opening Balance' and Session = @Session and Firm = @Firm) begin select @GBalType = BalType,@GBalAmt = (ISNULL(Debit, 0) + ISNULL(Credit, 0))  from TELRONO_TRANSACTIONBOOK where Code = @Code and PRTStatus = 'C' and Type = 'Opening Balance'  and Session = @Session and Firm = @Firm end else begin set @GBalType = 'Dr' set @GBalAmt = 0.00 end end", con);
                    // Reads one live voucher of Type 'Payment' for the session and firm, returning
                    // its amount from Credit, the column SP_PAYMENT_MASTER writes.
                    SqlCommand paymentsearch = new SqlCommand("CREATE PROCEDURE [dbo].[PAYMENTSEARCH] @Action nvarchar(20), @VoucherNo nvarchar(20) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@Code nvarchar(20) OUTPUT,@PRTDate date OUTPUT,@PRTHead nvarchar(55) OUTPUT,@SettMode nvarchar(55) OUTPUT,@ChequeNo nvarchar(20) OUTPUT,@Credit numeric(18,2) OUTPUT,@BankName nvarchar(55) OUTPUT,@PaidBy nvarchar(75) OUTPUT,@Remark nvarchar(120) OUTPUT,@TEXTRETURN nvarchar(35) OUTPUT AS RETRY: BEGIN TRANSACTION BEGIN TRY IF EXISTS(SELECT Code FROM TELRONO_TRANSACTIONBOOK WHERE VoucherNo= @VoucherNo and PRTStatus='C' and Type='Payment' and Session=@Session and Firm=@Firm) BEGIN SELECT @Code=Code,@PRTDate=PRTDate,@PRTHead=PRTHead,@Credit=Credit,@SettMode=SettMode,@ChequeNo=ChequeNo,@BankName=BankName,@PaidBy=PaidBy,@Remark=Remark from TELRONO_TRANSACTIONBOOK where VoucherNo= @VoucherNo and PRTStatus='C' and Type='Payment' and Session=@Session and Firm=@Firm set @TEXTRETURN = '' END ELSE BEGIN set @TEXTRETURN = 'RECEIPT NOT FOUND' END COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);
                    // Same lookup for Type 'Receipt', returning ReceivedBy instead of PaidBy.
                    SqlCommand receiptsearch = new SqlCommand("CREATE PROCEDURE [dbo].[RECEIPTSEARCH] @Action nvarchar(20), @VoucherNo nvarchar(20) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@Code nvarchar(20) OUTPUT,@PRTDate date OUTPUT,@PRTHead nvarchar(55) OUTPUT,@SettMode nvarchar(55) OUTPUT,@ChequeNo nvarchar(20) OUTPUT,@Credit numeric(18,2) OUTPUT,@BankName nvarchar(55) OUTPUT,@ReceivedBy nvarchar(75) OUTPUT,@Remark nvarchar(120) OUTPUT,@TEXTRETURN nvarchar(35) OUTPUT AS RETRY: BEGIN TRANSACTION BEGIN TRY IF EXISTS(SELECT Code FROM TELRONO_TRANSACTIONBOOK WHERE VoucherNo= @VoucherNo and PRTStatus='C' and Type='Receipt' and Session=@Session and Firm=@Firm) BEGIN SELECT @Code=Code,@PRTDate=PRTDate,@PRTHead=PRTHead,@Credit=Credit,@SettMode=SettMode,@ChequeNo=ChequeNo,@BankName=BankName,@ReceivedBy=ReceivedBy,@Remark=Remark from TELRONO_TRANSACTIONBOOK where VoucherNo= @VoucherNo and PRTStatus='C' and Type='Receipt' and Session=@Session and Firm=@Firm set @TEXTRETURN = '' END ELSE BEGIN set @TEXTRETURN = 'RECEIPT NOT FOUND' END COMMIT TRANSACTION END TRY BEGIN CATCH PRINT 'Rollback Transaction' ROLLBACK TRANSACTION IF ERROR_NUMBER() = 1205 BEGIN WAITFOR DELAY '00:00:00.05' GOTO RETRY END END CATCH", con);

                    // Bill entries in the transaction book: action 1 upserts by voucher number,
                    // session and firm among live rows, action 2 soft-deletes, and action 4
                    // removes the live row outright.
                    string spbillbook = "CREATE PROCEDURE [dbo].[SP_BILLBOOK_MASTER] @Action nvarchar(20), @VoucherNo nvarchar(20) = NULL,@Code nvarchar(20) = NULL,@PRTDate date = NULL,@PRTHead nvarchar(155) = NULL,@GSTITRType nvarchar(155) = NULL,@Term nvarchar(22) = NULL,@GIMonth nvarchar(180) = NULL,@Debit numeric(18,2) = NULL,@Credit numeric(18,2) = NULL,@FeeAmount numeric(18,2) = NULL,@TaxableAmt numeric(18,2) = NULL,@FinYear nvarchar(20) = NULL,@ActAssYear bit = NULL,@AssYear nvarchar(20) = NULL,@Remark nvarchar(110) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@result nvarchar(50) OUTPUT as if @Action='1' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Bill' and Session=@Session and Firm=@Firm) begin update TELRONO_TRANSACTIONBOOK set PRTDate=@PRTDate,Code=@Code,Debit=@Debit,Credit=@Credit,Remark=@Remark where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Bill' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_TRANSACTIONBOOK(VoucherNo,Code,PRTDate,PRTStatus,Debit,Credit,Remark,Type,Session,Firm)values(@VoucherNo,@Code,@PRTDate,'C',@Debit,@Credit,@Remark,'Bill',@Session,@Firm) begin set @result = 'VOUCHER RECORD SAVED SUCCESSFULLY' end end end if @Action='2' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Bill' and Session=@Session and Firm=@Firm) begin update TELRONO_TRANSACTIONBOOK set PRTStatus='D' where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Bill' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD DELETED SUCCESSFULLY' end end else begin set @result='VOUCHER DOES NOT EXIST' end end if @Action='4' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Bill' and Session=@Session and Firm=@Firm) begin delete from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Bill' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD DELETED SUCCESSFULLY' end end else begin set @result='VOUCHER DOES NOT EXIST' end end";
                    SqlCommand createbill = new SqlCommand(spbillbook, con);

                    // GIFile vouchers follow the same scheme with actions 1 and 2 only, and store
                    // their fee and taxable amounts in their own columns rather than in Debit or
                    // Credit.
                    string spgifile = "CREATE PROCEDURE [dbo].[SP_GIFILE_MASTER] @Action nvarchar(20), @VoucherNo nvarchar(20) = NULL,@Code nvarchar(20) = NULL,@PRTDate date = NULL,@PRTHead nvarchar(155) = NULL,@GSTITRType nvarchar(155) = NULL,@Term nvarchar(22) = NULL,@GIMonth nvarchar(180) = NULL,@FeeAmount numeric(18,2) = NULL,@TaxableAmt numeric(18,2) = NULL,@FinYear nvarchar(20) = NULL,@ActAssYear bit = NULL,@AssYear nvarchar(20) = NULL,@Remark nvarchar(110) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@result nvarchar(50) OUTPUT as if @Action='1' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='GIFile' and Session=@Session and Firm=@Firm) begin update TELRONO_TRANSACTIONBOOK set PRTDate=@PRTDate,Code=@Code,PRTHead=@PRTHead,GSTITRType=@GSTITRType,Term=@Term,GIMonth=@GIMonth,FinYear=@FinYear,ActAssYear=@ActAssYear,AssYear=@AssYear,FeeAmount=@FeeAmount,TaxableAmt=@TaxableAmt,Remark=@Remark where VoucherNo=@VoucherNo and PRTStatus='C' and Type='GIFile' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_TRANSACTIONBOOK(VoucherNo,Code,PRTDate,PRTStatus,PRTHead,GSTITRType,Term,GIMonth,FinYear,ActAssYear,Assyear,FeeAmount,TaxableAmt,Remark,Type,Session,Firm)values(@VoucherNo,@Code,@PRTDate,'C',@PRTHead,@GSTITRType,@Term,@GIMonth,@FinYear,@ActAssYear,@Assyear,@FeeAmount,@TaxableAmt,@Remark,'GIFile',@Session,@Firm) begin set @result = 'VOUCHER RECORD SAVED SUCCESSFULLY' end end end if @Action='2' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='GIFile' and Session=@Session and Firm=@Firm) begin update TELRONO_TRANSACTIONBOOK set PRTStatus='D' where VoucherNo=@VoucherNo and PRTStatus='C' and Type='GIFile' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD DELETED SUCCESSFULLY' end end else begin set @result='VOUCHER DOES NOT EXIST' end end";
                    SqlCommand creategifile = new SqlCommand(spgifile, con);
                    // Upsert keyed by name and Type; an update changes only IsSpecify, like
                    // SP_ITRGST_MASTER.
                    string spmisc = "CREATE PROCEDURE [dbo].[SP_MISC_MASTER] @Action nvarchar(20) = NULL, @Name nvarchar(85) = NULL,@IsSpecify bit = NULL,@Type nvarchar(20) = NULL, @result nvarchar(50) output as if @Action = '1' begin if Exists(select Name from TELRONO_MISC where Name = @Name and Type=@Type) begin update TELRONO_MISC set IsSpecify=@IsSpecify where Name = @Name and Type=@Type begin set @result = 'MISC. TYPE UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_MISC(Name,IsSpecify,Type)values(@Name,@IsSpecify,@Type) begin set @result = 'MISC. TYPE SAVED SUCCESSFULLY' end end end";
                    SqlCommand createmisc = new SqlCommand(spmisc, con);
                    // There is one live opening balance per code, session and firm. Type Dr puts
                    // the amount in Debit and 0.00 in Credit, any other type the reverse, and
                    // every save resets PRTDate to the current date. Action 2 soft-deletes the
                    // balance and leaves @result null when none exists.
                    string spopnbal = "CREATE PROCEDURE [dbo].[SP_OPNBAL_MASTER] @Action nvarchar(20),@Code nvarchar(20) = NULL,@OpnBalType nvarchar(20) = NULL,@OpnBal numeric(18,2) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL, @result nvarchar(50) OUTPUT as if @Action = '1' begin if Exists(select Type from TELRONO_TRANSACTIONBOOK where Code = @Code and PRTStatus = 'C' and Type = 'Opening Balance' and Session = @Session and Firm = @Firm) begin if (@OpnBalType = 'Dr') Begin update TELRONO_TRANSACTIONBOOK set BalType = @OpnBalType,Debit = @OpnBal,Credit = 0.00,PRTDate = GETDATE() where Code = @Code and PRTStatus = 'C' and Type = 'Opening Balance' and Session = @Session and Firm = @Firm end else Begin update TELRONO_TRANSACTIONBOOK set BalType = @OpnBalType,Debit = 0.00,Credit = @OpnBal,PRTDate = GETDATE() where Code = @Code and PRTStatus = 'C' and Type = 'Opening Balance' and Session = @Session and Firm = @Firm End begin set @result = 'OPENING BALANCE SAVED SUCCESSFULLY' end end else begin if (@OpnBalType = 'Dr') Begin insert into TELRONO_TRANSACTIONBOOK(Code, BalType, Debit, Credit, PRTDate, PRTStatus, Type, Session, Firm)values(@Code, @OpnBalType, @OpnBal, 0.00, GETDATE(), 'C', 'Opening Balance', @Session, @Firm) End else Begin insert into TELRONO_TRANSACTIONBOOK(Code, BalType, Debit, Credit, PRTDate, PRTStatus, Type, Session, Firm)values(@Code, @OpnBalType, 0.00, @OpnBal, GETDATE(), 'C', 'Opening Balance', @Session, @Firm) End begin set @result = 'OPENING BALANCE SAVED SUCCESSFULLY' end end end if @Action = '2' begin if Exists(select Type from TELRONO_TRANSACTIONBOOK where Code = @Code and PRTStatus = 'C' and Type = 'Opening Balance' and Session = @Session and Firm = @Firm) begin update TELRONO_TRANSACTIONBOOK set PRTStatus = 'D' where Code = @Code and PRTStatus = 'C' and Type = 'Opening Balance' and Session = @Session and Firm = @Firm begin set @result = 'OPENING BALANCE DELETED SUCCESSFULLY' end end end";
                    SqlCommand createopnbal = new SqlCommand(spopnbal, con);
                    // Payment vouchers keep their amount only in Credit; the update and insert
                    // never touch Debit.
                    string sppayment = "CREATE PROCEDURE [dbo].[SP_PAYMENT_MASTER] @Action nvarchar(20), @VoucherNo nvarchar(20) = NULL,@Code nvarchar(20) = NULL,@PRTDate date = NULL,@PRTHead nvarchar(65) = NULL,@SettMode nvarchar(65) = NULL,@ChequeNo nvarchar(20) = NULL,@BankName nvarchar(65) = NULL,@Credit numeric(18,2) = NULL,@PaidBy nvarchar(75) = NULL,@Remark nvarchar(120) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@result nvarchar(50) OUTPUT as if @Action='1' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Payment' and Session=@Session and Firm=@Firm) begin update TELRONO_TRANSACTIONBOOK set PRTDate=@PRTDate,Code=@Code,PRTHead=@PRTHead,Credit=@Credit,SettMode=@SettMode,ChequeNo=@ChequeNo,BankName=@BankName,PaidBy=@PaidBy,Remark=@Remark where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Payment' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_TRANSACTIONBOOK(VoucherNo,Code,PRTDate,PRTStatus,PRTHead,Credit,SettMode,ChequeNo,BankName,PaidBy,Remark,Type,Session,Firm)values(@VoucherNo,@Code,@PRTDate,'C',@PRTHead,@Credit,@SettMode,@ChequeNo,@BankName,@PaidBy,@Remark,'Payment',@Session,@Firm) begin set @result = 'VOUCHER RECORD SAVED SUCCESSFULLY' end end end if @Action='2' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Payment' and Session=@Session and Firm=@Firm) begin update TELRONO_TRANSACTIONBOOK set PRTStatus='D' where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Payment' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD DELETED SUCCESSFULLY' end end else begin set @result='VOUCHER DOES NOT EXIST' end end";
                    SqlCommand createpayment = new SqlCommand(sppayment, con);
                    // Receipt vouchers accept both Debit and Credit and otherwise mirror payments,
                    // with ReceivedBy in place of PaidBy.
                    string sprecceipt = "CREATE PROCEDURE [dbo].[SP_RECEIPT_MASTER] @Action nvarchar(20), @VoucherNo nvarchar(20) = NULL,@Code nvarchar(20) = NULL,@PRTDate date = NULL,@PRTHead nvarchar(65) = NULL,@SettMode nvarchar(65) = NULL,@ChequeNo nvarchar(20) = NULL,@BankName nvarchar(65) = NULL,@Debit numeric(18,2) = NULL,@Credit numeric(18,2) = NULL,@ReceivedBy nvarchar(75) = NULL,@Remark nvarchar(120) = NULL,@Session nvarchar(20) = NULL,@Firm nvarchar(120) = NULL,@result nvarchar(50) OUTPUT as if @Action='1' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Receipt' and Session=@Session and Firm=@Firm) begin update TELRONO_TRANSACTIONBOOK set PRTDate=@PRTDate,Code=@Code,PRTHead=@PRTHead,Debit=@Debit,Credit=@Credit,SettMode=@SettMode,ChequeNo=@ChequeNo,BankName=@BankName,ReceivedBy=@ReceivedBy,Remark=@Remark where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Receipt' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD UPDATED SUCCESSFULLY' end end else begin insert into TELRONO_TRANSACTIONBOOK(VoucherNo,Code,PRTDate,PRTStatus,PRTHead,Debit,Credit,SettMode,ChequeNo,BankName,ReceivedBy,Remark,Type,Session,Firm)values(@VoucherNo,@Code,@PRTDate,'C',@PRTHead,@Debit,@Credit,@SettMode,@ChequeNo,@BankName,@ReceivedBy,@Remark,'Receipt',@Session,@Firm) begin set @result = 'VOUCHER RECORD SAVED SUCCESSFULLY' end end end if @Action='2' begin if Exists (select Code from TELRONO_TRANSACTIONBOOK where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Receipt' and Session=@Session and Firm=@Firm) begin update TELRONO_TRANSACTIONBOOK set PRTStatus='D' where VoucherNo=@VoucherNo and PRTStatus='C' and Type='Receipt' and Session=@Session and Firm=@Firm begin set @result = 'VOUCHER RECORD DELETED SUCCESSFULLY' end end else begin set @result='VOUCHER DOES NOT EXIST' end end";
                    SqlCommand createreacipt = new SqlCommand(sprecceipt, con);

                    // A parameterised insert of the machine details collected above; AddWithValue
                    // derives each parameter's type from the .NET value passed.
                    SqlCommand siserverinfo = new SqlCommand("insert into Server_Info(PC_Name,IP_Address,IPV6_Address,PIP_Address,DNS_Address,MS,GETENCRYPT,Location)values(@PC_Name,@IP_Address,@IPV6_Address,@PIP_Address,@DNS_Address,@MS,@GETENCRYPT,@Location)", con);
                    siserverinfo.Parameters.AddWithValue("@PC_Name", pcname);
                    siserverinfo.Parameters.AddWithValue("@IP_Address", ipaddress);
                    siserverinfo.Parameters.AddWithValue("@IPV6_Address", ipv6address);
                    siserverinfo.Parameters.AddWithValue("@PIP_Address", pip);
                    siserverinfo.Parameters.AddWithValue("@DNS_Address", dnsaddress);
                    // mscheck stays null when GETDRIVE was never called, and ?? turns that null
                    // into an empty string.
                    siserverinfo.Parameters.AddWithValue("@MS", mscheck ?? "");
                    siserverinfo.Parameters.AddWithValue("@GETENCRYPT", getencrypt);
                    siserverinfo.Parameters.AddWithValue("@Location", txtLOCATION.Text.Trim());
                    // Seed rows: one country and 37 states with their codes. The codes run 01 to
                    // 24 and then 26 to 38, because 25 is never inserted. From sistate25, which
                    // carries code 26, the variable numbers and the codes differ by one.
                    SqlCommand sicountry = new SqlCommand("INSERT into [TELRONO_COUNTRY] ([CountryName]) VALUES ( N'India')", con);
                    SqlCommand sistate1 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Jammu and Kashmir', N'01')", con);
                    SqlCommand sistate2 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Himachal Pradesh', N'02')", con);
                    SqlCommand sistate3 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Punjab', N'03')", con);
                    SqlCommand sistate4 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Chandigarh', N'04')", con);
                    SqlCommand sistate5 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Uttarakhand', N'05')", con);
                    SqlCommand sistate6 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Haryana', N'06')", con);
                    SqlCommand sistate7 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Delhi', N'07')", con);
                    SqlCommand sistate8 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Rajsthan', N'08')", con);
                    SqlCommand sistate9 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Uttar Pradesh', N'09')", con);
                    SqlCommand sistate10 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Bihar', N'10')", con);
                    SqlCommand sistate11 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Sikkim', N'11')", con);
                    SqlCommand sistate12 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Arunachal Pradesh', N'12')", con);
                    SqlCommand sistate13 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Nagaland', N'13')", con);
                    SqlCommand sistate14 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Manipur', N'14')", con);
                    SqlCommand sistate15 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Mizoram', N'15')", con);
                    SqlCommand sistate16 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Tripura', N'16')", con);
                    SqlCommand sistate17 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Meghlaya', N'17')", con);
                    SqlCommand sistate18 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Assam', N'18')", con);
                    SqlCommand sistate19 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'West Bengal', N'19')", con);
                    SqlCommand sistate20 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Jharkhand', N'20')", con);
                    SqlCommand sistate21 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Odisha', N'21')", con);
                    SqlCommand sistate22 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Chhatishgarh', N'22')", con);
                    SqlCommand sistate23 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Madhya Pradesh', N'23')", con);
                    SqlCommand sistate24 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Gujarat', N'24')", con);
                    SqlCommand sistate25 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Dadra and Nagar Haveli and Daman and Diu', N'26')", con);
                    SqlCommand sistate26 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Maharashtra', N'27')", con);
                    SqlCommand sistate27 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Andhar Pradesh (Before Division)', N'28')", con);
                    SqlCommand sistate28 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Karnataka', N'29')", con);
                    SqlCommand sistate29 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Goa', N'30')", con);
                    SqlCommand sistate30 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Lakshdweep', N'31')", con);
                    SqlCommand sistate31 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Kerala', N'32')", con);
                    SqlCommand sistate32 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Tamil Nadu', N'33')", con);
                    SqlCommand sistate33 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Puducherry', N'34')", con);
                    SqlCommand sistate34 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Andaman and Nicobar Islands', N'35')", con);
                    SqlCommand sistate35 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Telangana', N'36')", con);
                    SqlCommand sistate36 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Andhra Pradesh', N'37')", con);
                    SqlCommand sistate37 = new SqlCommand("INSERT into [TELRONO_STATE]( [StateName], [StateCode]) VALUES( N'Ladakh', N'38')", con);
                    // The first session row takes the session text and firm name from the form,
                    // with Status stored as the text True.
                    SqlCommand sisession = new SqlCommand("INSERT into [TELRONO_SESSION]( Session,Status,Firm) VALUES(@Session,@Status,@Firm)", con);
                    sisession.Parameters.AddWithValue("@Session", txtSESSION.Text.Trim());
                    sisession.Parameters.AddWithValue("@Status", "True");
                    sisession.Parameters.AddWithValue("@Firm", txtFIRMNAME.Text.Trim());

                    // Order matters from here: the transaction opens first, tables are created
                    // before the procedures and the seed inserts that refer to them, and the seed
                    // rows are inserted only after their tables exist.
                    con.Open();
                    // BEGIN TRANSACTION is sent as its own batch and stays open on the connection,
                    // so every later command on con joins it until COMMIT. SET XACT_ABORT ON makes
                    // a run-time error roll the whole transaction back, so a failure leaves none
                    // of the created tables or procedures behind.
                    new SqlCommand("SET XACT_ABORT ON BEGIN TRANSACTION", con).ExecuteNonQuery();
                    cmded.ExecuteNonQuery();
                    cmded1.ExecuteNonQuery();
                    cmded2.ExecuteNonQuery();
                    cmded3.ExecuteNonQuery();
                    cmded4.ExecuteNonQuery();
                    cmded5.ExecuteNonQuery();
                    cmded56.ExecuteNonQuery();
                    cmded6.ExecuteNonQuery();
                    cmded7.ExecuteNonQuery();
                    cmded8.ExecuteNonQuery();
                    cmded9.ExecuteNonQuery();
                    cmded10.ExecuteNonQuery();
                    cmded11.ExecuteNonQuery();
                    cmded12.ExecuteNonQuery();
                    cmded13.ExecuteNonQuery();
                    cmded14.ExecuteNonQuery();
                    cmded15.ExecuteNonQuery();
                    cmded16.ExecuteNonQuery();
                    cmded17.ExecuteNonQuery();
                    cmded18.ExecuteNonQuery();
                    cmded19.ExecuteNonQuery();
                    cmded20.ExecuteNonQuery();
                    cmded21.ExecuteNonQuery();
                    cmded22.ExecuteNonQuery();
                    // Procedures follow the tables, one ExecuteNonQuery per procedure, since each
                    // CREATE PROCEDURE must be a batch of its own.
                    getdata.ExecuteNonQuery();
                    getseries.ExecuteNonQuery();
                    getseries1.ExecuteNonQuery();
                    getitr.ExecuteNonQuery();
                    getproduct.ExecuteNonQuery();
                    spbillcreate.ExecuteNonQuery();
                    spbillcreate1.ExecuteNonQuery();
                    spcustcreate.ExecuteNonQuery();
                    spcustigtype1.ExecuteNonQuery();
                    spitr1.ExecuteNonQuery();
                    spigmaster.ExecuteNonQuery();
                    spproductcreate.ExecuteNonQuery();
                    spbrokercreate.ExecuteNonQuery();
                    spdrivercreate.ExecuteNonQuery();
                    sptransportercreate.ExecuteNonQuery();
                    sptruckcreate.ExecuteNonQuery();
                    getoccurance.ExecuteNonQuery();
                    getoccurance1.ExecuteNonQuery();
                    getoccurance2.ExecuteNonQuery();
                    getoccurance3.ExecuteNonQuery();
                    getoccurance4.ExecuteNonQuery();
                    getoccurance5.ExecuteNonQuery();
                    getoccurance6.ExecuteNonQuery();
                    getoccurance7.ExecuteNonQuery();
                    getoccurance8.ExecuteNonQuery();
                    getoccurance9.ExecuteNonQuery();
                    gifilesearch.ExecuteNonQuery();
                    miscsearch.ExecuteNonQuery();
                    opnbal.ExecuteNonQuery();
                    paymentsearch.ExecuteNonQuery();
                    receiptsearch.ExecuteNonQuery();
                    createbill.ExecuteNonQuery();
                    creategifile.ExecuteNonQuery();
                    createmisc.ExecuteNonQuery();
                    createopnbal.ExecuteNonQuery();
                    createreacipt.ExecuteNonQuery();
                    createpayment.ExecuteNonQuery();
                    // The machine row, the country, the states and the first session go in last,
                    // still inside the same transaction as the schema.
                    siserverinfo.ExecuteNonQuery();
                    sicountry.ExecuteNonQuery();
                    sistate1.ExecuteNonQuery();
                    sistate2.ExecuteNonQuery();
                    sistate3.ExecuteNonQuery();
                    sistate4.ExecuteNonQuery();
                    sistate5.ExecuteNonQuery();
                    sistate6.ExecuteNonQuery();
                    sistate7.ExecuteNonQuery();
                    sistate8.ExecuteNonQuery();
                    sistate9.ExecuteNonQuery();
                    sistate10.ExecuteNonQuery();
                    sistate11.ExecuteNonQuery();
                    sistate12.ExecuteNonQuery();
                    sistate13.ExecuteNonQuery();
                    sistate14.ExecuteNonQuery();
                    sistate15.ExecuteNonQuery();
                    sistate16.ExecuteNonQuery();
                    sistate17.ExecuteNonQuery();
                    sistate18.ExecuteNonQuery();
                    sistate19.ExecuteNonQuery();
                    sistate20.ExecuteNonQuery();
                    sistate21.ExecuteNonQuery();
                    sistate22.ExecuteNonQuery();
                    sistate23.ExecuteNonQuery();
                    sistate24.ExecuteNonQuery();
                    sistate25.ExecuteNonQuery();
                    sistate26.ExecuteNonQuery();
                    sistate27.ExecuteNonQuery();
                    sistate28.ExecuteNonQuery();
                    sistate29.ExecuteNonQuery();
                    sistate30.ExecuteNonQuery();
                    sistate31.ExecuteNonQuery();
                    sistate32.ExecuteNonQuery();
                    sistate33.ExecuteNonQuery();
                    sistate34.ExecuteNonQuery();
                    sistate35.ExecuteNonQuery();
                    sistate36.ExecuteNonQuery();
                    sistate37.ExecuteNonQuery();
                    sisession.ExecuteNonQuery();
                    // The commit makes the schema and seed rows permanent before any registration
                    // row is written. Closing here lets the later block reopen con, and its
                    // inserts run outside any explicit transaction.
                    new SqlCommand("COMMIT TRANSACTION", con).ExecuteNonQuery();
                    con.Close();

                    // The Admin row's expiry is 2365 days ahead, about six and a half years,
                    // against 35 days for the user row, and it is stored only in EDDate-encrypted
                    // form.
                    thisDay = DateTime.Now;
                    thisDay = thisDay.AddDays(+2365);
                    string today8 = thisDay.ToString("dd/MM/yyyy");
                    string teday = SALEMERCHANT.CLASS.EDDate.Encrypt(today8);

                    // The user row holds the firm details from the form, the user id as typed and
                    // the password encrypted with EDPassword. Its level is T, EDATE is the
                    // encrypted 35-day date and CreateDate is today's date without the time.
                    SqlCommand inreg = new SqlCommand("insert into TELRONO_REGISTRATION(FirmName,Location,Address1,Address2,GSTIN,MOBILENO,WEBSITE,UserId,Password,UserLevel,EDATE,CreateDate)values(@FirmName,@Location,@Address1,@Address2,@GSTIN,@MOBILENO,@WEBSITE,@UserId,@Password,@UserLevel,@EDATE,@CreateDate)", con);
                    inreg.Parameters.AddWithValue("@FirmName", txtFIRMNAME.Text.Trim());
                    inreg.Parameters.AddWithValue("@Location", txtLOCATION.Text.Trim());
                    inreg.Parameters.AddWithValue("@Address1", txtADDRESS1.Text.Trim());
                    inreg.Parameters.AddWithValue("@Address2", txtADDRESS2.Text.Trim());
                    inreg.Parameters.AddWithValue("@GSTIN", txtGSTINNO.Text.Trim());
                    inreg.Parameters.AddWithValue("@MOBILENO", txtMOBILE.Text.Trim());
                    inreg.Parameters.AddWithValue("@WEBSITE", txtWEBSITE.Text.Trim());
                    inreg.Parameters.AddWithValue("@UserId", txtUID.Text.Trim());
                    inreg.Parameters.AddWithValue("@Password", SALEMERCHANT.CLASS.EDPassword.Encrypt(txtPASSWORD.Text.Trim()));
                    inreg.Parameters.AddWithValue("@UserLevel", "T");
                    inreg.Parameters.AddWithValue("@EDATE", SALEMERCHANT.CLASS.EDDate.Encrypt(today));
                    inreg.Parameters.AddWithValue("@CreateDate", DateTime.Now.Date);

                    // The Admin row repeats the firm and location and adds a fixed website, the
                    // encrypted admin id and password prepared earlier, level Admin and the
                    // 2365-day EDATE.
                    SqlCommand inreg1 = new SqlCommand("insert into TELRONO_REGISTRATION(FirmName,Location,WEBSITE,UserId,Password,UserLevel,EDATE,CreateDate)values(@FirmName,@Location,@WEBSITE,@UserId,@Password,@UserLevel,@EDATE,@CreateDate)", con);
                    inreg1.Parameters.AddWithValue("@FirmName", txtFIRMNAME.Text.Trim());
                    inreg1.Parameters.AddWithValue("@Location", txtLOCATION.Text.Trim());
                    inreg1.Parameters.AddWithValue("@WEBSITE", "https://www.vendor.example");
                    inreg1.Parameters.AddWithValue("@UserId", auid);
                    inreg1.Parameters.AddWithValue("@Password", adminpwd);
                    inreg1.Parameters.AddWithValue("@UserLevel", "Admin");
                    inreg1.Parameters.AddWithValue("@EDATE", teday);
                    inreg1.Parameters.AddWithValue("@CreateDate", DateTime.Now.Date);

                    // The firm row mirrors the firm fields of the user row and carries no login
                    // data.
                    SqlCommand inreg2 = new SqlCommand("insert into TELRONO_FIRM(FirmName,Location,Address1,Address2,GSTIN,MOBILENO,WEBSITE,CreateDate)values(@FirmName,@Location,@Address1,@Address2,@GSTIN,@MOBILENO,@WEBSITE,@CreateDate)", con);
                    inreg2.Parameters.AddWithValue("@FirmName", txtFIRMNAME.Text.Trim());
                    inreg2.Parameters.AddWithValue("@Location", txtLOCATION.Text.Trim());
                    inreg2.Parameters.AddWithValue("@Address1", txtADDRESS1.Text.Trim());
                    inreg2.Parameters.AddWithValue("@Address2", txtADDRESS2.Text.Trim());
                    inreg2.Parameters.AddWithValue("@GSTIN", txtGSTINNO.Text.Trim());
                    inreg2.Parameters.AddWithValue("@MOBILENO", txtMOBILE.Text.Trim());
                    inreg2.Parameters.AddWithValue("@WEBSITE", txtWEBSITE.Text.Trim());
                    inreg2.Parameters.AddWithValue("@CreateDate", DateTime.Now.Date);

                    // The licence row goes to the other database through oconn and is written
                    // before any local registration row, so it remains even if a later local
                    // insert fails.
                    SqlCommand lis = new SqlCommand("insert into LICENSE_ACTIVE(Firm,Location,MachineName,InstallDate,ExpiryDate,BegDays,Type,SoftwareType,LicenseNo,TotalAmount,PayAmount,BalAmount,Active,ActiveFlash,ActiveSms,UActive)values(@Firm,@Location, @MachineName, @InstallDate, @ExpiryDate, @BegDays,@Type,@SoftwareType, @LicenseNo, @TotalAmount, @PayAmount, @BalAmount, @Active, @ActiveFlash, @ActiveSms,@UActive)", oconn);
                    lis.Parameters.AddWithValue("@Firm", txtFIRMNAME.Text.Trim());
                    lis.Parameters.AddWithValue("@Location", txtLOCATION.Text.Trim());
                    lis.Parameters.AddWithValue("@MachineName", mname);
                    // InstallDate and ExpiryDate pass through dd/MM/yyyy text and
                    // Convert.ToDateTime, which parses with the current culture, so the parse
                    // depends on that culture reading the day first; a parse failure ends in the
                    // general catch with nothing local written.
                    lis.Parameters.AddWithValue("@InstallDate", Convert.ToDateTime(DateTime.Now.ToString("dd/MM/yyyy")));
                    lis.Parameters.AddWithValue("@ExpiryDate", Convert.ToDateTime(today));
                    // BegDays is 7 here and in the enrolment row; all amounts start at 0, Active
                    // is True, and the three other flags are False.
                    lis.Parameters.AddWithValue("@BegDays", 7);
                    lis.Parameters.AddWithValue("@Type", "New Intallation");
                    lis.Parameters.AddWithValue("@SoftwareType", "Transport");
                    lis.Parameters.AddWithValue("@LicenseNo", enroll);
                    lis.Parameters.AddWithValue("@TotalAmount", "0");
                    lis.Parameters.AddWithValue("@PayAmount", "0");
                    lis.Parameters.AddWithValue("@BalAmount", "0");
                    lis.Parameters.AddWithValue("@Active", "True");
                    lis.Parameters.AddWithValue("@ActiveFlash", "False");
                    lis.Parameters.AddWithValue("@ActiveSms", "False");
                    lis.Parameters.AddWithValue("@UActive", "False");
                    // oconn is opened only around this one insert and closed right after it.
                    oconn.Open();
                    lis.ExecuteNonQuery();
                    oconn.Close();

                    // In the enrolment row, BalAmount is the literal '0' in the SQL and
                    // InstallDate is stored as plain dd/MM/yyyy text. The expiry, the enrolment
                    // number and all four flags are stored encrypted, and each flag encrypts the
                    // text False.
                    SqlCommand enrol = new SqlCommand("insert into AUTOENROLL(Firm,Location,Machine_Name,InstallDate,ExpiryDate,BegDays,Enroll_No,BalAmount,Status,ActiveFlash,ActiveSms,UActive)values(@Firm,@Location,@Machine_Name,@InstallDate,@ExpiryDate,@BegDays,@Enroll_No,'0',@Status,@ActiveFlash,@ActiveSms,@UActive)", con);
                    enrol.Parameters.AddWithValue("@Firm", txtFIRMNAME.Text.Trim());
                    enrol.Parameters.AddWithValue("@Location", txtLOCATION.Text.Trim());
                    enrol.Parameters.AddWithValue("@Machine_Name", mname);
                    enrol.Parameters.AddWithValue("@InstallDate", DateTime.Now.ToString("dd/MM/yyyy"));
                    enrol.Parameters.AddWithValue("@ExpiryDate", SALEMERCHANT.CLASS.EDDate.Encrypt(today));
                    enrol.Parameters.AddWithValue("@BegDays", 7);
                    enrol.Parameters.AddWithValue("@Enroll_No", encryptenroll);
                    enrol.Parameters.AddWithValue("@Status", SALEMERCHANT.CLASS.EDIActive.Encrypt("False"));
                    enrol.Parameters.AddWithValue("@ActiveFlash", SALEMERCHANT.CLASS.EDIActive.Encrypt("False"));
                    enrol.Parameters.AddWithValue("@ActiveSms", SALEMERCHANT.CLASS.EDIActive.Encrypt("False"));
                    enrol.Parameters.AddWithValue("@UActive", SALEMERCHANT.CLASS.EDIActive.Encrypt("False"));
                    // The registration, Admin, firm and enrolment rows are inserted one at a time
                    // in that order without a transaction; if one fails, the rows already inserted
                    // remain.
                    con.Open();
                    inreg.ExecuteNonQuery();
                    inreg1.ExecuteNonQuery();
                    inreg2.ExecuteNonQuery();
                    enrol.ExecuteNonQuery();
                    con.Close();

                    // A plain-text summary with firm, address, contact, user id, hardware ids and
                    // the unencrypted enrolment number is sent to a fixed mailbox through
                    // SendAdminMail.
                    string toaddress = "registrations@vendor.example";
                    string subject = "New Company Information";
                    string message = "Company Name:" + txtFIRMNAME.Text.Trim() + " Address:" + txtADDRESS1.Text.Trim() + "," + txtADDRESS2.Text.Trim() + " Contact No." + txtMOBILE.Text.Trim() + " Supervisor Id:" + txtUID.Text.Trim() + " Processor Id:" + pid + " Harddisk Id:" + hdid + " Physical Address:" + mpid + " Enroll No. :" + enroll;
                    SendAdminMail.SendAdminEmail(toaddress, subject, message);
                    // The success message is modal, so the restart below starts only after the
                    // user dismisses it.
                    MessageBox.Show("FIRM REGISTERED SUCCESSFULLY");
                    // Running the Windows shutdown command with /r restarts the machine once
                    // registration is complete.
                    System.Diagnostics.Process.Start(@"ShutDown", "/r");
                }
                else
                {
                    // With no internet, nothing has been created or written yet; the form stays
                    // open for another attempt.
                    MessageBox.Show("Net Connection not Available");
                }
            }
            catch (System.Data.SqlClient.SqlException SQLDBException)
            {
                // SQL errors from any stage show their message. An error inside the schema
                // transaction is rolled back by XACT_ABORT, but licence or registration rows
                // written by earlier steps stay.
                MessageBox.Show(SQLDBException.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Closing con here covers failures that happen while it is open; on the success
                // path it is already closed, and Close has no effect then.
                con.Close();
            }
        }

        /// <summary>
        /// Reports connectivity by opening a stream to a fixed public web address. Any exception,
        /// whether a name lookup failure, a timeout or an HTTP error, turns into false. The using
        /// blocks dispose of the stream and the client even though the method returns from inside
        /// them.
        /// </summary>
        public static bool CheckInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                {
                    using (client.OpenRead("http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Closing the form abandons registration; the database created in REGISTER_Load stays in
        /// place.
        /// </summary>
        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Typing into a box hides the validation tooltip shown on it, so the hint disappears as
        /// soon as the user starts correcting the field.
        /// </summary>
        private void txtFIRMNAME_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtFIRMNAME);
        }

        private void txtGSTINNO_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtGSTINNO);
        }

        private void txtMOBILE_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtMOBILE);
        }

        private void txtUID_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtUID);
        }

        private void txtPASSWORD_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtPASSWORD);
        }

        /// <summary>
        /// KeyPreview is set on the form, so Enter reaches this handler before the focused control.
        /// Suppressing the key stops it reaching that control, and focus moves forward to the next
        /// tab stop, wrapping from the last one to the first. Tab order runs firm name, location,
        /// addresses, GSTIN, mobile, website, session, user id, password, then the two buttons.
        /// </summary>
        private void REGISTER_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                SelectNextControl(this.ActiveControl, true, true, true, true);
            }
        }

        private void txtLOCATION_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtLOCATION);
        }

        /// <summary>
        /// The session box accepts digits, control keys such as Backspace, and a single hyphen.
        /// With text 12, typing - is accepted; with 12-3, a second - is rejected; letters and
        /// spaces are always rejected.
        /// </summary>
        private void txtSESSION_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtSESSION);
            // A hyphen is rejected only when the text already contains one, so its position is not
            // checked: -12 passes as well as 12-13.
            if (e.KeyChar == '-')
            {
                if (txtSESSION.Text.Contains('-'))
                {
                    e.Handled = true;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '-'))
            {
                // Setting Handled drops the character before it reaches the box, which leaves the
                // text unchanged.
                e.Handled = true;
            }
        }
    }
}
