// Stand-in for Crystal Reports' viewer (a report renderer, not to be had here): a toolbar with the
// print button, the report's parameter values, and a read-only grid of the rows it was given.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
    public enum ToolPanelViewType
    {
        None,
        GroupTree,
        ParameterPanel
    }

    public class CrystalReportViewer : UserControl
    {
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly Label parameters = new Label();
        private readonly DataGridView grid = new DataGridView();
        private object reportSource;

        public CrystalReportViewer()
        {
            // The toolbar is named "toolStrip" and its print button "Print".
            toolStrip.Name = "toolStrip";
            toolStrip.Items.Add(new ToolStripButton("Print") { Name = "Print" });
            parameters.Dock = DockStyle.Top;
            parameters.AutoSize = true;
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            // Docked from the last added: the toolbar on top, the parameters, then the grid.
            Controls.Add(grid);
            Controls.Add(parameters);
            Controls.Add(toolStrip);
        }

        public int ActiveViewIndex { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowLogo { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }

        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                reportSource = value;
                ReportDocument report = value as ReportDocument;
                parameters.Text = report == null ? "" : string.Join("\n", ReportText.Parameters(report));
                grid.DataSource = report == null ? null : report.DataSource;
            }
        }
    }
}
