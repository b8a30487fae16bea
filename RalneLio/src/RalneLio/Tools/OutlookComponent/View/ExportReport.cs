/*
 * Shows a borderless report window that lists exported items in two columns and can save the raw
 * report lines to a CSV file. ReportData holds strings of the form "selected,exported" and is read
 * when the form loads. ExportReport_Load splits each string at its first comma into a text cell
 * and a link cell. Clicking a link cell opens Explorer with that cell's path. Save writes every
 * line unchanged to a new file and never overwrites an existing one, and Cancel closes the form.
 * Errors in each handler go to the SysForm logger instead of being shown to the user.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace RalneLio.Tools.OutlookComponent.View
{
    /// <summary>
    /// Class name : ExportReport.
    /// purpose : Shows the report of exported files and saves it as CSV
    /// </summary>
    public partial class ExportReport : Form
    {
        #region Class Variables

        /// <summary>
        /// Also used by the designer as the form's Name, and as the class argument in every
        /// LogError call.
        /// </summary>
        private const string CLASS_NAME = "ExportReport";
        /// <summary>
        /// Holds strings. Load and save cast each item to string, so an item of another type
        /// throws, which is logged and stops that loop.
        /// </summary>
        private ArrayList m_lstReportData;
        #endregion

        #region Properties

        /// <summary>
        /// The setter replaces the whole list. The grid is built from it only in ExportReport_Load,
        /// so the list must be set before the form loads.
        /// </summary>
        public ArrayList ReportData
        {
            get
            {
                return m_lstReportData;
            }
            set
            {
                m_lstReportData = value;
            }
        }
        #endregion

        #region Constructor

        public ExportReport()
        {
            InitializeComponent();
            // Starts with an empty list, so a form given no data shows an empty grid and saves an
            // empty file.
            m_lstReportData = new ArrayList();
        }
        #endregion

        #region Controls Event

        /*******************************************************
             * FUNCTION:         buttonCancel_Click
             * DESCRIPTION:      closes the report form
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /*******************************************************
             * FUNCTION:         buttonSaveExport_Click
             * DESCRIPTION:      saves the report data to a CSV file
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        private void buttonSaveExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // Adds .csv to the name when the user types none; the filter lists only CSV files.
            sfd.DefaultExt = ".csv";
            sfd.Filter = "CSV Files(*.csv)|*.csv";
            string filePath = null;
            try
            {
                if (DialogResult.OK == sfd.ShowDialog())
                {
                    System.IO.StreamWriter writer = null;
                    int count = 0;
                    filePath = sfd.FileName;
                    // Strips the extension to build candidate names. For "C:\r\report.csv",
                    // basePath is "C:\r\report"; if that file exists, the loop tries
                    // "C:\r\report0.csv", then "report1.csv", and so on until it finds a free
                    // name. An existing file is never overwritten, even if the user agreed to
                    // replace it in the dialog.
                    string basePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filePath),
                        System.IO.Path.GetFileNameWithoutExtension(filePath));

                    // find a file name that does not exist yet
                    while (System.IO.File.Exists(filePath))
                    {
                        filePath = basePath + (count++).ToString() + ".csv";
                    }

                    // Writes each report line exactly as stored, one per line, in the order of
                    // ReportData.
                    writer = new System.IO.StreamWriter(filePath);
                    for (int index = 0; index < ReportData.Count; index++)
                    {
                        string line = (string)ReportData[index];
                        writer.WriteLine(line);
                    }

                    if (null != writer)
                    {
                        writer.Close();
                        writer = null;
                    }

                    // The saved path is shown because it can differ from the name the user chose.
                    // The form closes only if the alert returns OK.
                    if (DialogResult.OK == PrinoVex.Gadgets.Util.ShowAlert(Common.Strings.Company, Common.Strings.Company + " "
                        + Common.Strings.Product, Common.Message.REPORT_SAVED_SUCCESS + " " + filePath,
                        PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.INFORMATION))
                    {
                        this.Close();
                    }
                }
                sfd.Dispose();
                sfd = null;
            }
            catch (Exception ex)
            {
                GalneVan.Tools.SysForm.SysForm.m_objLogFile.LogError(CLASS_NAME, "buttonSaveExport_Click", ex);
            }
        }

        /*******************************************************
             * FUNCTION:         ExportReport_Load
             * DESCRIPTION:      fills the report grid with the 
             *                   selected and exported files
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        private void ExportReport_Load(object sender, EventArgs e)
        {
            DataGridViewColumn selectedColumn = null;
            DataGridViewLinkColumn exportedColumn = null;
            DataGridViewRow row = null;
            try
            {
                // The selected-files column is added first and becomes column index 0, which
                // dataGridViewReport_CellClick relies on.
                selectedColumn = new DataGridViewTextBoxColumn();
                selectedColumn.HeaderText = "Selected files";

                exportedColumn = new DataGridViewLinkColumn();
                exportedColumn.HeaderText = "Exported files";
                // Both columns are in the grid before the link settings, which Mono applies to
                // the grid's rows.
                dataGridViewReport.Columns.Add(selectedColumn);
                dataGridViewReport.Columns.Add(exportedColumn);
                exportedColumn.UseColumnTextForLinkValue = true;
                exportedColumn.Text = "Exported files";
                exportedColumn.ActiveLinkColor = System.Drawing.Color.White;
                exportedColumn.LinkBehavior = LinkBehavior.SystemDefault;
                exportedColumn.LinkColor = System.Drawing.Color.Blue;
                exportedColumn.TrackVisitedState = true;
                exportedColumn.VisitedLinkColor = System.Drawing.Color.YellowGreen;

                for (int index = 0; index < ReportData.Count; index++)
                {
                    string reportLine = (string)ReportData[index];
                    row = new DataGridViewRow();

                    DataGridViewCell textCell = new DataGridViewTextBoxCell();
                    // Keeps the text before the first comma: "a.ost,D:\out\a" gives "a.ost". A
                    // line without a comma makes IndexOf return -1, so Remove throws; that
                    // exception is logged and no further rows are added.
                    textCell.Value = reportLine.Remove(reportLine.IndexOf(","));
                    row.Cells.Add(textCell);

                    DataGridViewLinkCell linkCell = new DataGridViewLinkCell();
                    // Takes everything after the first comma, so "a.ost,D:\out\a" gives
                    // "D:\out\a", and any later commas stay part of the path.
                    linkCell.Value = reportLine.Substring(reportLine.IndexOf(",") + 1);
                    // This per-cell setting overrides the column's white active-link color with
                    // blue.
                    linkCell.ActiveLinkColor = System.Drawing.Color.Blue;
                    row.Cells.Add(linkCell);

                    dataGridViewReport.Rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                GalneVan.Tools.SysForm.SysForm.m_objLogFile.LogError(CLASS_NAME, "ExportReport_Load", ex);
            }
        }

        /*******************************************************
             * FUNCTION:         dataGridViewReport_CellClick
             * DESCRIPTION:      opens the exported location in 
             *                   explorer when its link is clicked
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        private void dataGridViewReport_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // RowIndex -1 is the header row, and column 1 is the exported-files link column.
                // Clicks on the selected-files column are ignored.
                if (e.RowIndex != -1 && e.ColumnIndex == 1)
                {
                    // The clicked link cell's Value is the exported path.
                    string exportedPath = dataGridViewReport.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                    // Starts Explorer from a fixed Windows directory with the exported path as its
                    // argument. A cell whose Value is null makes ToString throw, which is caught
                    // and logged.
                    System.Diagnostics.Process.Start("c:\\windows\\explorer.exe", exportedPath);
                }
            }
            catch (Exception ex)
            {
                GalneVan.Tools.SysForm.SysForm.m_objLogFile.LogError(CLASS_NAME, "dataGridViewReport_CellClick", ex);
            }
        }
        #endregion
    }
}
