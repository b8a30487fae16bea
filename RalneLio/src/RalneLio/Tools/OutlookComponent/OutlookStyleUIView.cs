/*
 * Runs the main window. It registers itself and six item views with ViewManager, lists each added
 * file with its folders in a tree, and shows the selected folder's view above the preview pane.
 * Add File and Remove File keep ViewManager and the tree in step. Export asks for options, runs
 * ViewManager.Export on a background thread and shows a report back on the window's thread. During
 * the export the progress labels accept updates from any thread, and Stop raises a shared flag
 * that is cleared when each export starts.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.ViewUserControls;
using RalneLio.Tools.OutlookComponent.View;
using TORTEZA.SysMessagingItems;

namespace RalneLio.Tools.OutlookComponent
{
    /// <summary>
    /// Class name : OutlookStyleUIView.
    /// purpose : the main window: the menu and tool strip, the folder tree of the added files,
    /// the panel that shows the selected folder's view, the preview and the export progress.
    /// </summary>
    public partial class OutlookStyleUIView : GalneVan.Tools.SysForm.SysForm
    {
        #region Class Variables

        private const string CLASS_NAME = "OutlookStyleUIView";

        #endregion

        #region Constructor

        public OutlookStyleUIView()
        {
            InitializeComponent();
            // ViewManager keeps this window in a static reference, and a later instance would
            // replace it.
            ViewManager.OutlookStyleUIObj = this;
            // Each view is stored in ViewDict under its type name, for example
            // "MailsViewUserControl". Item selections go to the preview, and a view's export
            // request opens the same export flow as the menu.
            foreach (ViewUserControl l_objView in new ViewUserControl[] { new MailsViewUserControl(), new CalendarsViewUserControl(),
                new ContactsViewUserControl(), new TasksViewUserControl(), new NotesViewUserControl(), new JournalsViewUserControl() })
            {
                l_objView.Dock = DockStyle.Fill;
                l_objView.ItemSelected += View_ItemSelected;
                l_objView.ExportRequested += (p_ExportType, p_objItemID) => Export(p_ExportType, p_objItemID);
                ViewManager.ViewDict[l_objView.GetType().Name] = l_objView;
            }
            try
            {
                // One resource manager is shared through Common.ClassObjects and created only if
                // none exists. If the lookup throws, the error is logged and the Designer's
                // "Export" texts stay.
                if (null == Common.ClassObjects.ResourceStrManager)
                    Common.ClassObjects.ResourceStrManager = new SYSLocalLibrary.ClassResourceManager(this.GetType().Namespace + ".OutlookComponent", typeof(OutlookStyleUIView).Assembly);
                menuItemExport.Text = toolStripButtonExport.Text = Common.ClassObjects.ResourceStrManager.GetString("OUTLOOKSTYLEUIFORM_EXPORT", Common.Strings.AppLanguage);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Constructor", ex);
            }
            Text = Common.Strings.Product;
        }

        #endregion

        #region Folder tree

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The splitters are placed once the window has its size.
            splitContainerMain.SplitterDistance = 240;
            // For example, a right pane 500 px high gives 300 px to the view panel and 200 px to
            // the preview.
            splitContainerRight.SplitterDistance = splitContainerRight.Height * 3 / 5;
        }

        /// <summary>
        /// A node for the file (its path as key and tag) with its folders under it, each holding
        /// its Folder and keyed by its folder key.
        /// </summary>
        internal void AddFileNode(string p_strFilePath, Folder[] p_arrFolders)
        {
            // "C:\Data\box.ost" shows as "box.ost", and a path with no backslash shows whole
            // (index -1 + 1 = 0). The full path is the node's Name, which Remove File and
            // GetFolderFromFolderListTreeView look it up by.
            TreeNode l_objFileNode = new TreeNode(p_strFilePath.Substring(p_strFilePath.LastIndexOf('\\') + 1)) { Name = p_strFilePath, Tag = p_strFilePath };
            // A folder goes under the node keyed by its parent ID; when several nodes match, the
            // last one wins. Only nodes added so far are searched, so a parent must come earlier
            // in the array than its children, or a child lands directly under the file node.
            foreach (Folder l_objFolder in p_arrFolders)
            {
                TreeNode l_objParent = l_objFileNode;
                foreach (TreeNode l_objNode in l_objFileNode.Nodes.Find(FolderKeyOf(l_objFolder.m_objFolderID, l_objFolder.m_parentFolderID), true))
                    l_objParent = l_objNode;
                l_objParent.Nodes.Add(new TreeNode(l_objFolder.m_strFolderName) { Name = ViewManager.FolderKey(l_objFolder.m_objFolderID), Tag = l_objFolder });
            }
            folderTreeView.Nodes.Add(l_objFileNode);
            l_objFileNode.Expand();
        }

        /// <summary>
        /// The parent's key is built with the sibling's reader and mailbox IDs, so it matches only
        /// folders of the same mailbox.
        /// </summary>
        private static string FolderKeyOf(FolderID p_objSibling, string p_strFolderID)
        {
            return ViewManager.FolderKey(new FolderID(p_objSibling.m_objMailboxId.m_strReaderID, p_objSibling.m_objMailboxId.m_strMailboxID, p_strFolderID));
        }

        /// <summary>
        /// The Folder of the node with the key under the file's node, and its path in the tree
        /// ("\box.ost\Inbox\Sub"); null when there is none.
        /// </summary>
        internal object GetFolderFromFolderListTreeView(string p_strFolderKey, string p_strSrcFilePath, out string p_strFolderPath)
        {
            // Only the first matching node counts. The file node is matched by its path at the top
            // level only. The out path stays empty when nothing matches.
            p_strFolderPath = string.Empty;
            foreach (TreeNode l_objFileNode in folderTreeView.Nodes.Find(p_strSrcFilePath, false))
            {
                foreach (TreeNode l_objNode in l_objFileNode.Nodes.Find(p_strFolderKey, true))
                {
                    p_strFolderPath = "\\" + l_objNode.FullPath;
                    return l_objNode.Tag;
                }
            }
            return null;
        }

        /// <summary>
        /// The old view and preview are cleared first. When ShowFolder returns null the panel stays
        /// empty.
        /// </summary>
        private void folderTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                panelView.Controls.Clear();
                mainUserControl.ClearView();
                Folder l_objFolder = e.Node.Tag as Folder;
                if (null == l_objFolder)
                {
                    // The file's own node: the Hex tab shows the file.
                    mainUserControl.ShowItem(e.Node.Tag);
                    return;
                }
                ViewUserControl l_objView = ViewManager.ShowFolder(l_objFolder);
                if (null != l_objView)
                    panelView.Controls.Add(l_objView);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "folderTreeView_AfterSelect", ex);
            }
        }

        private void View_ItemSelected(GenericItemID p_objItemID)
        {
            try
            {
                // A null ID passes null on to ShowItem.
                mainUserControl.ShowItem(null == p_objItemID ? null : ViewManager.GetItem(p_objItemID));
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "View_ItemSelected", ex);
            }
        }

        internal void ClearPreview()
        {
            mainUserControl.ClearView();
        }

        #endregion

        #region Controls Event

        private void menuItemAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The results are read after ShowDialog and before the dialog is disposed. A
                // canceled dialog or an empty path does nothing, and only a false return from
                // AddFile raises the alert.
                using (AddFileView l_objAddFile = new AddFileView())
                {
                    l_objAddFile.ShowDialog(this);
                    if (!l_objAddFile.AddFileCanceled && !string.IsNullOrEmpty(l_objAddFile.SelectedFilePath)
                        && !ViewManager.AddFile(l_objAddFile.SelectedFilePath, l_objAddFile.SelectedScanType))
                        PrinoVex.Gadgets.Util.ShowAlert(Common.Strings.Company, Common.Strings.Company + " " + Common.Strings.Product,
                            "The file could not be read, or it is open already: " + l_objAddFile.SelectedFilePath,
                            PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.ERROR);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "menuItemAddFile_Click", ex);
            }
        }

        private void menuItemRemoveFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Climbs from any selected folder to the file node, whose Tag is the path. Nothing
                // happens when no node is selected.
                TreeNode l_objNode = folderTreeView.SelectedNode;
                while (null != l_objNode && null != l_objNode.Parent)
                    l_objNode = l_objNode.Parent;
                if (null == l_objNode)
                    return;
                ViewManager.RemoveFileInfoFrmDtStruct((string)l_objNode.Tag);
                folderTreeView.Nodes.Remove(l_objNode);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "menuItemRemoveFile_Click", ex);
            }
        }

        private void menuItemExport_Click(object sender, EventArgs e)
        {
            Export(Common.ExportType.ExpFolders, null);
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            // This only sets the flag. The progress panel stays until ExportFinished runs.
            ViewManager.m_ExpStopFlag = true;
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "menuItemExit_Click", ex);
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Asks for the export's options, then runs it off the window's thread with its progress
        /// shown, and shows its report at the end.
        /// </summary>
        private void Export(Common.ExportType p_ExportType, GenericItemID p_objItemID)
        {
            try
            {
                Common.ExportInfo l_objInfo;
                // Folders ticked in an earlier export do not carry over. The options are read
                // before the dialog is disposed, and Export is disabled until ExportFinished, so
                // only one export runs from here at a time.
                ViewManager.m_SelectedMailFolders = null;
                using (ExportOptionView l_objOptions = new ExportOptionView(p_ExportType, folderTreeView))
                {
                    l_objOptions.ShowDialog(this);
                    if (l_objOptions.ExportCanceled)
                        return;
                    l_objInfo = l_objOptions.GetExportInfo(p_objItemID);
                }
                ViewManager.m_ExpStopFlag = false;
                panelProgress.Visible = true;
                menuItemExport.Enabled = toolStripButtonExport.Enabled = false;
                Thread l_objExport = new Thread(() =>
                {
                    // The report list is handed back through BeginInvoke, so ExportFinished runs
                    // on the window's thread. As a background thread, it does not keep the process
                    // alive.
                    ArrayList l_lstMap = ViewManager.Export(l_objInfo);
                    BeginInvoke((MethodInvoker)(() => ExportFinished(l_lstMap)));
                });
                l_objExport.IsBackground = true;
                l_objExport.Start();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Export", ex);
            }
        }

        /// <summary>
        /// Hides the progress panel, turns Export back on and shows the report as a modal dialog.
        /// </summary>
        private void ExportFinished(ArrayList p_lstMap)
        {
            try
            {
                panelProgress.Visible = false;
                menuItemExport.Enabled = toolStripButtonExport.Enabled = true;
                using (ExportReport l_objReport = new ExportReport())
                {
                    l_objReport.ReportData = p_lstMap;
                    l_objReport.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ExportFinished", ex);
            }
        }

        /// <summary>
        /// Called off the window's thread, it reposts itself with BeginInvoke without waiting, so
        /// the label is written only on the window's thread.
        /// </summary>
        internal void UpdateFolderNmInExpPrg(string p_strFolderName)
        {
            if (InvokeRequired)
                BeginInvoke((MethodInvoker)(() => UpdateFolderNmInExpPrg(p_strFolderName)));
            else
                sysLabelFolderName.Text = p_strFolderName;
        }

        internal void UpdateItmCntInExpPrg(string p_strItemCount)
        {
            if (InvokeRequired)
                BeginInvoke((MethodInvoker)(() => UpdateItmCntInExpPrg(p_strItemCount)));
            else
                sysLabelItemCount.Text = p_strItemCount;
        }

        #endregion
    }
}
