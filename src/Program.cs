/*
 * Builds the startup window from the command-line arguments and runs it as the main form.
 * CreateForm matches the first argument exactly and case-sensitively. For a report form, it passes
 * the remaining positional arguments to that form's data method before returning the form. For
 * partywise, transporter and the register default, some arguments are first wrapped as the Text of
 * new TextBox or ComboBox objects.
 */
using System;
using System.Windows.Forms;
using SALEMERCHANT.ReportForm;

namespace SALEMERCHANT
{
    public static class Program
    {
        /// <summary>
        /// Opens the window named by the first argument; the rest go to that form's data method.
        /// An empty argument "" turns its filter off. No argument opens REGISTER.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Both calls must come before any window is created, which is why CreateForm runs only
            // as Run's argument; otherwise this call throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateForm(args));
        }

        public static Form CreateForm(string[] a)
        {
            // An unknown first word also falls to the default case, so "Sale" with a capital
            // letter opens REGISTER.
            switch (a.Length == 0 ? "register" : a[0])
            {
                case "sale":
                    FormSalePrint sale = new FormSalePrint();
                    // Each case reads fixed positions; "sale" needs six arguments in all, and
                    // fewer throw IndexOutOfRangeException before any window opens.
                    sale.SPData(a[1], a[2], a[3], a[4], a[5]);
                    return sale;
                case "taxcollection":
                    FormTaxCollectionPrint tax = new FormTaxCollectionPrint();
                    tax.SPData(a[1], a[2], a[3], a[4], a[5]);
                    return tax;
                case "productservice":
                    FormPSPrint ps = new FormPSPrint();
                    ps.SPData(a[1], a[2], a[3], a[4], a[5], a[6]);
                    return ps;
                case "partywise":
                    FormPartyWiseSalePrint party = new FormPartyWiseSalePrint();
                    party.PORData(new TextBox { Text = a[1] }, new TextBox { Text = a[2] }, a[3], a[4], a[5], a[6]);
                    return party;
                case "receipt":
                    FormReceiptPrint receipt = new FormReceiptPrint();
                    receipt.SPData(a[1], a[2], a[3], a[4]);
                    return receipt;
                case "transporter":
                    FormTransportPrint transport = new FormTransportPrint();
                    transport.FTPData(new ComboBox { Text = a[1] }, new ComboBox { Text = a[2] }, a[3], a[4], a[5], a[6]);
                    return transport;
                default:
                    REGISTER register = new REGISTER();
                    // With only "register" or an unknown word given, the combo text is "" and the
                    // second value is null; a[2] is read only when there are at least three
                    // arguments.
                    register.GETDRIVE(new ComboBox { Text = a.Length > 1 ? a[1] : "" }, a.Length > 2 ? a[2] : null);
                    return register;
            }
        }
    }
}
