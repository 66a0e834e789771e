// Stand-in for Crystal Reports' ReportDocument (a report renderer, not to be had here). It keeps
// the template's path (the .rpt templates are not rebuilt), the DataTable and the parameter values,
// and prints them as plain lines. Close unloads it; Dispose closes it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class PrintOptions
    {
        public string PrinterName { get; set; }
    }

    public class ReportDocument : IDisposable
    {
        public string FileName { get; private set; }
        public bool IsLoaded { get; private set; }
        public DataTable DataSource { get; private set; }
        public Dictionary<string, object> ParameterValues { get; } = new Dictionary<string, object>();
        public PrintOptions PrintOptions { get; } = new PrintOptions();

        /// <summary>
        /// The file is neither opened nor checked, so a missing path loads here, whereas Crystal
        /// Reports throws.
        /// </summary>
        public void Load(string filename)
        {
            FileName = filename;
            IsLoaded = true;
        }

        public void Close()
        {
            IsLoaded = false;
        }

        public void Dispose()
        {
            Close();
        }

        public void SetDataSource(DataTable dataTable)
        {
            DataSource = dataTable;
        }

        public void SetParameterValue(string name, object val)
        {
            ParameterValues[name] = val;
        }

        /// <summary>
        /// startPageN and endPageN are ignored and every line prints, whereas Crystal Reports
        /// prints only the range asked for.
        /// </summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            List<string> lines = ReportText.Lines(this);
            int next = 0;
            using (PrintDocument document = new PrintDocument())
            using (Font font = new Font(FontFamily.GenericMonospace, 8))
            {
                document.DocumentName = FileName;
                document.PrinterSettings.PrinterName = PrintOptions.PrinterName;
                document.PrinterSettings.Copies = (short)nCopies;
                document.PrinterSettings.Collate = collated;
                document.PrintPage += (sender, e) =>
                {
                    float y = e.MarginBounds.Top;
                    while (next < lines.Count && y + font.GetHeight(e.Graphics) <= e.MarginBounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y);
                        y += font.GetHeight(e.Graphics);
                    }
                    e.HasMorePages = next < lines.Count;
                };
                document.Print();
            }
        }
    }
}
