// Part of the Crystal Reports stand-in: the report as plain lines, for the viewer and the printer.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Shared
{
    public static class ReportText
    {
        public static List<string> Parameters(ReportDocument report)
        {
            return report.ParameterValues.Select(p => p.Key + ": " + p.Value).ToList();
        }

        public static List<string> Lines(ReportDocument report)
        {
            List<string> lines = Parameters(report);
            if (report.DataSource != null)
            {
                DataColumn[] columns = report.DataSource.Columns.Cast<DataColumn>().ToArray();
                lines.Add(string.Join(" | ", columns.Select(c => c.ColumnName)));
                foreach (DataRow row in report.DataSource.Rows)
                {
                    lines.Add(string.Join(" | ", columns.Select(c => row[c].ToString())));
                }
            }
            return lines;
        }
    }
}
