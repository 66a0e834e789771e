using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SALEMERCHANT.Tests
{
    /// <summary>
    /// Runs a step of a window on the test's thread and answers each message box (and, where a
    /// test asks, each other dialog) that it opens, so that nothing waits for a person.
    /// </summary>
    internal static class Ui
    {
        public static List<string> Run(Action step, Action<Form> onDialog = null)
        {
            var messages = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (open.GetType().Name == "MessageBoxForm")
                        {
                            messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                            open.Close();
                        }
                        else if (open.Modal && onDialog != null)
                        {
                            onDialog(open);
                        }
                    }
                };
                timer.Start();
                step();
                Application.DoEvents();
            }
            return messages;
        }

        /// <summary>Opens the window that the start's arguments name, as Program does.</summary>
        public static List<string> Open(out Form form, params string[] args)
        {
            Form opened = Program.CreateForm(args);
            form = opened;
            return Run(opened.Show);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
