/*
 * A base grid control lists one folder's items. Each subclass supplies the middle column names and
 * one item's values for them, and NewTable and AddRow build a DataTable with a bool check column
 * first and the item's GenericItemID last, in the hidden Tag column. ShowTable binds that table,
 * and once binding completes the grid hides Tag, leaves only the check column editable and centres
 * a select-all check box over its header. Selecting a row raises ItemSelected, and the context
 * menu raises ExportRequested, both with the ID read back from the Tag cell of the row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList.ViewUserControls
{
    /// <summary>
    /// Class name : ViewUserControl.
    /// purpose : the grid that shows a folder's items: the "Select All" check column with its
    /// header box, the item's own columns, and its ID in the hidden "Tag" column. Each kind of
    /// folder has its own view that names the columns.
    /// </summary>
    public abstract class ViewUserControl : UserControl
    {
        #region Class Variables

        /// <summary>
        /// This name is shared by the DataTable column and the grid column bound to it, which is
        /// how the grid code finds the check column.
        /// </summary>
        internal const string SELECT_COLUMN = "Select All";
        /// <summary>
        /// The cell holds the GenericItemID that selection and export read back with "as", so a
        /// value of another type reaches them as null.
        /// </summary>
        internal const string TAG_COLUMN = "Tag";

        internal DataGridView m_objGrid;
        private CheckBox m_chkSelectAll;
        private ContextMenuStrip m_objMenu;
        /// <summary>
        /// Set on every mouse press in the grid, this is the row "Export this item" acts on.
        /// </summary>
        private DataGridViewRow m_objRowUnderMouse;

        /// <summary>
        /// An item was selected: its ID.
        /// </summary>
        internal event Action<GenericItemID> ItemSelected;
        /// <summary>
        /// An export was asked for: the checked items, or the one item (its ID).
        /// </summary>
        internal event Action<Common.ExportType, GenericItemID> ExportRequested;

        #endregion

        #region Constructor

        protected ViewUserControl()
        {
            m_objGrid = new DataGridView();
            m_objGrid.Dock = DockStyle.Fill;
            m_objGrid.AllowUserToAddRows = false;
            m_objGrid.AllowUserToDeleteRows = false;
            m_objGrid.RowHeadersVisible = false;
            m_objGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_objGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_objGrid.BackgroundColor = Color.White;
            m_objGrid.DataBindingComplete += m_objGrid_DataBindingComplete;
            // Committing each edit at once puts a click in a check cell into the DataTable
            // straight away rather than when the cell is left.
            m_objGrid.CurrentCellDirtyStateChanged += (s, e) => m_objGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            m_objGrid.SelectionChanged += m_objGrid_SelectionChanged;
            m_objGrid.CellMouseDown += m_objGrid_CellMouseDown;

            m_chkSelectAll = new CheckBox();
            m_chkSelectAll.Size = new Size(15, 15);
            m_chkSelectAll.BackColor = Color.Transparent;
            // The header box's state goes out, with this view's type name, through
            // ViewManager.StoreCkBoxValue.
            m_chkSelectAll.Click += (s, e) => RalneLio.Tools.OutlookComponent.ViewManager.StoreCkBoxValue(GetType().Name, m_chkSelectAll.Checked);
            // As a child of the grid, the box is drawn over the header; its place is set once
            // binding completes.
            m_objGrid.Controls.Add(m_chkSelectAll);

            m_objMenu = new ContextMenuStrip();
            // A checked-items export carries no ID.
            m_objMenu.Items.Add("Export checked items", null, (s, e) => RaiseExport(Common.ExportType.ExpSelectedItems, null));
            // The row is the one under the mouse when the menu was opened; it is null for a header
            // click, and RaiseExport then raises nothing.
            m_objMenu.Items.Add("Export this item", null, (s, e) => RaiseExport(Common.ExportType.ExpSingleItem, m_objRowUnderMouse));
            m_objGrid.ContextMenuStrip = m_objMenu;

            Controls.Add(m_objGrid);
        }

        #endregion

        #region Columns

        /// <summary>
        /// The item's own columns, between the check column and the hidden Tag.
        /// </summary>
        protected abstract string[] Columns { get; }

        /// <summary>
        /// The item's values for Columns.
        /// </summary>
        protected abstract object[] Values(GenericMessageItem p_objItem);

        /// <summary>
        /// An unset DateTime.MinValue shows as an empty cell; any other value as "yyyy-MM-dd
        /// HH:mm".
        /// </summary>
        protected static string DateText(DateTime p_dtValue)
        {
            return p_dtValue == DateTime.MinValue ? string.Empty : p_dtValue.ToString("yyyy-MM-dd HH:mm");
        }

        #endregion

        #region Behaviors

        /// <summary>
        /// A table for one folder of this view's kind, with no rows.
        /// </summary>
        internal DataTable NewTable()
        {
            // The column order, check first, then Columns, then Tag, is the order AddRow fills a
            // row in.
            DataTable l_dtTable = new DataTable();
            l_dtTable.Columns.Add(SELECT_COLUMN, typeof(bool));
            foreach (string l_strColumn in Columns)
                l_dtTable.Columns.Add(l_strColumn, typeof(string));
            l_dtTable.Columns.Add(TAG_COLUMN, typeof(object));
            return l_dtTable;
        }

        internal void AddRow(DataTable p_dtTable, GenericItemID p_objID, GenericMessageItem p_objItem)
        {
            object[] l_arrValues = Values(p_objItem);
            // Values must give as many values as Columns names: for mails, 3 values make a row of
            // 5, which is false, From, Subject, Received and the ID.
            object[] l_arrRow = new object[l_arrValues.Length + 2];
            l_arrRow[0] = false;
            l_arrValues.CopyTo(l_arrRow, 1);
            l_arrRow[l_arrRow.Length - 1] = p_objID;
            p_dtTable.Rows.Add(l_arrRow);
        }

        internal void ShowTable(DataTable p_dtTable)
        {
            // The header box is cleared before a new folder is shown, as no row of it starts
            // checked.
            m_chkSelectAll.Checked = false;
            m_objGrid.DataSource = p_dtTable;
        }

        internal void ClearView()
        {
            m_objGrid.DataSource = null;
            m_chkSelectAll.Checked = false;
        }

        /// <summary>
        /// Checks or unchecks every row of the folder shown.
        /// </summary>
        internal void StoreCkBoxValue(bool p_bChecked)
        {
            // With nothing bound, as after ClearView, there is nothing to check.
            DataTable l_dtTable = m_objGrid.DataSource as DataTable;
            if (null == l_dtTable)
                return;
            // Ending any open edit first keeps a pending value in the edited cell from standing
            // against the value set below.
            m_objGrid.EndEdit();
            foreach (DataRow l_objRow in l_dtTable.Rows)
                l_objRow[SELECT_COLUMN] = p_bChecked;
            // The header box is brought in line with the rows.
            m_chkSelectAll.Checked = p_bChecked;
        }

        #endregion

        #region Controls Event

        private void m_objGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Binding also completes when the data source is set to null; without a Tag column
            // there is nothing to lay out.
            if (!m_objGrid.Columns.Contains(TAG_COLUMN))
                return;
            m_objGrid.Columns[TAG_COLUMN].Visible = false;
            m_objGrid.Columns[SELECT_COLUMN].HeaderText = string.Empty;
            m_objGrid.Columns[SELECT_COLUMN].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            m_objGrid.Columns[SELECT_COLUMN].Width = 30;
            // Only the check column can be edited; every other column is read-only.
            foreach (DataGridViewColumn l_objColumn in m_objGrid.Columns)
                l_objColumn.ReadOnly = l_objColumn.Name != SELECT_COLUMN;
            // Row -1 is the header row of column 0, the check column; the 15-by-15 box is centred
            // in it, so a header 30 wide and 21 high puts it 7 and 3 pixels in.
            Rectangle l_objHeader = m_objGrid.GetCellDisplayRectangle(0, -1, true);
            m_chkSelectAll.Location = new Point(l_objHeader.X + (l_objHeader.Width - 15) / 2, l_objHeader.Y + (l_objHeader.Height - 15) / 2);
        }

        private void m_objGrid_SelectionChanged(object sender, EventArgs e)
        {
            // With no current row, as after clearing, nothing is raised.
            if (null != m_objGrid.CurrentRow && null != ItemSelected)
                ItemSelected(m_objGrid.CurrentRow.Cells[TAG_COLUMN].Value as GenericItemID);
        }

        private void m_objGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // RowIndex is -1 on the header, which leaves no row under the mouse.
            m_objRowUnderMouse = e.RowIndex >= 0 ? m_objGrid.Rows[e.RowIndex] : null;
        }

        private void RaiseExport(Common.ExportType p_ExportType, DataGridViewRow p_objRow)
        {
            // A single-item export needs a row; a checked-items export is raised whenever someone
            // listens.
            if (null != ExportRequested && (null != p_objRow || p_ExportType != Common.ExportType.ExpSingleItem))
                ExportRequested(p_ExportType, null == p_objRow ? null : p_objRow.Cells[TAG_COLUMN].Value as GenericItemID);
        }

        #endregion
    }

    public class MailsViewUserControl : ViewUserControl
    {
        protected override string[] Columns { get { return new[] { "From", "Subject", "Received" }; } }

        protected override object[] Values(GenericMessageItem p_objItem)
        {
            Mail l_objMail = (Mail)p_objItem;
            // The sender's name falls back to the address, and the received time to the sent time
            // when it is unset.
            return new object[] { l_objMail.SenderName ?? l_objMail.SenderEmailAddress, l_objMail.Subject,
                DateText(l_objMail.ReceivedDateTime == DateTime.MinValue ? l_objMail.SentOn : l_objMail.ReceivedDateTime) };
        }
    }

    public class CalendarsViewUserControl : ViewUserControl
    {
        protected override string[] Columns { get { return new[] { "Subject", "Location", "Start", "End" }; } }

        protected override object[] Values(GenericMessageItem p_objItem)
        {
            AppointmentItem l_objItem = (AppointmentItem)p_objItem;
            return new object[] { l_objItem.Subject, l_objItem.Location, DateText(l_objItem.Start), DateText(l_objItem.End) };
        }
    }

    public class ContactsViewUserControl : ViewUserControl
    {
        protected override string[] Columns { get { return new[] { "File As", "E-mail", "Phone" }; } }

        protected override object[] Values(GenericMessageItem p_objItem)
        {
            // The contacts view also lists distribution lists, shown by their name and a fixed
            // label with no phone.
            ContactItem l_objContact = p_objItem as ContactItem;
            if (null == l_objContact)
                return new object[] { ((DistListItem)p_objItem).DLName, "(distribution list)", string.Empty };
            return new object[] { l_objContact.FileAs, l_objContact.Email1Address,
                l_objContact.BusinessTelephoneNumber ?? l_objContact.MobileTelephoneNumber ?? l_objContact.HomeTelephoneNumber };
        }
    }

    public class TasksViewUserControl : ViewUserControl
    {
        protected override string[] Columns { get { return new[] { "Subject", "Due Date", "% Complete" }; } }

        protected override object[] Values(GenericMessageItem p_objItem)
        {
            TaskItem l_objTask = (TaskItem)p_objItem;
            // The percentage is shown as the whole number the task holds.
            return new object[] { l_objTask.Subject, DateText(l_objTask.DueDate), l_objTask.PercentComplete.ToString() };
        }
    }

    public class NotesViewUserControl : ViewUserControl
    {
        protected override string[] Columns { get { return new[] { "Subject", "Text" }; } }

        protected override object[] Values(GenericMessageItem p_objItem)
        {
            return new object[] { p_objItem.Subject, p_objItem.Body };
        }
    }

    public class JournalsViewUserControl : ViewUserControl
    {
        protected override string[] Columns { get { return new[] { "Subject", "Type", "Start" }; } }

        protected override object[] Values(GenericMessageItem p_objItem)
        {
            JournalItem l_objEntry = (JournalItem)p_objItem;
            return new object[] { l_objEntry.Subject, l_objEntry.Type, DateText(l_objEntry.Start) };
        }
    }
}
