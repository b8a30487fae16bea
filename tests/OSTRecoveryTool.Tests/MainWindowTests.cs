/*
 * Tests drive the main window together with the static ViewManager. Each test builds a window,
 * writes a fresh listing to a temporary .ost file and adds it, then finds folders by name in the
 * window's tree and passes them to ViewManager to fill a view. Helpers take the file's node as the
 * last top-level tree node, walk its descendants to reach a folder's Folder tag, and read a view's
 * rows from the DataTable bound to its grid. One test removes the file again and checks that the
 * dictionaries and grid that held it are emptied. Another drives the add-file dialog through its
 * presenter.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter;
using GalneVan.Widgets.SysMessagingPreviewList.ViewUserControls;
using RalneLio.Tools.OutlookComponent;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Xunit;

// The view manager's state is static, as in the program: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OSTRecoveryTool.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// The main window as the program creates it, with the test's listing added; the path
        /// comes back in the program's own '\' form.
        /// </summary>
        internal static OutlookStyleUIView NewWindowWithFile(string p_strListing, out string p_strPath)
        {
            // The window exists before AddFile runs, and the tests then expect the added file's
            // node in this window's tree.
            OutlookStyleUIView l_objWindow = new OutlookStyleUIView();
            p_strPath = ReaderTests.WriteListing(p_strListing);
            // Each call writes a new GUID-named file, so the path is never open already and
            // AddFile is expected to accept it.
            Assert.True(ViewManager.AddFile(p_strPath, ScanType.QuickScan));
            // A temporary path holding '/' is turned to '\', e.g. "/tmp/boxAB.ost" becomes
            // "\tmp\boxAB.ost"; the tests pass this form back to ViewManager and the window.
            p_strPath = p_strPath.Replace('/', '\\');
            return l_objWindow;
        }

        internal static Folder FolderNode(OutlookStyleUIView p_objWindow, string p_strName)
        {
            // Only the last top-level node, the file just added, is searched, so same-named
            // folders under other top-level nodes are not matched. First throws when no node has
            // the name, and the node's Tag must be a Folder.
            return (Folder)AllNodes(p_objWindow.folderTreeView.Nodes.Cast<TreeNode>().Last()).First(n => n.Text == p_strName).Tag;
        }

        /// <summary>
        /// Yields the descendants of p_objNode depth-first, each child before its own children,
        /// without p_objNode itself. For the test listing under a file node, the order is Inbox,
        /// Sub, Journal.
        /// </summary>
        private static IEnumerable<TreeNode> AllNodes(TreeNode p_objNode)
        {
            foreach (TreeNode l_objChild in p_objNode.Nodes)
                foreach (TreeNode l_objNode in new[] { l_objChild }.Concat(AllNodes(l_objChild)))
                    yield return l_objNode;
        }

        internal static DataTable Rows(ViewUserControl p_objView)
        {
            // The grid is expected to be bound to a DataTable; once the file is removed,
            // DataSource is null and this returns null.
            return (DataTable)p_objView.m_objGrid.DataSource;
        }

        [Fact]
        public void AddedFileShowsItsFoldersInTheTree()
        {
            OutlookStyleUIView l_objWindow = NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            TreeNode l_objFile = l_objWindow.folderTreeView.Nodes.Cast<TreeNode>().Last();
            // The file node is labelled with the file name alone, the text after the last '\'.
            Assert.Equal(l_strPath.Substring(l_strPath.LastIndexOf('\\') + 1), l_objFile.Text);
            // Top-level folders appear in listing order, and Sub sits below Inbox because its path
            // is \Inbox\Sub.
            Assert.Equal(new[] { "Inbox", "Journal" }, l_objFile.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Sub", l_objFile.Nodes[0].Nodes[0].Text);

            Folder l_objSub = FolderNode(l_objWindow, "Sub");
            // Looking the folder up by its key and the file path gives back the same Folder
            // instance, and its path with the file name as first part, e.g.
            // "\boxAB.ost\Inbox\Sub".
            Assert.Same(l_objSub, l_objWindow.GetFolderFromFolderListTreeView(ViewManager.FolderKey(l_objSub.m_objFolderID), l_strPath, out string l_strFolderPath));
            Assert.Equal("\\" + l_objFile.Text + "\\Inbox\\Sub", l_strFolderPath);
            // Adding the same path again is refused.
            Assert.False(ViewManager.AddFile(l_strPath, ScanType.QuickScan));
        }

        [Fact]
        public void AddFileRefusesAnUnreadableFileAndOneOpenAlready()
        {
            OutlookStyleUIView l_objWindow = NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            int l_nNodes = l_objWindow.folderTreeView.Nodes.Count;
            // A listing whose item carries an unknown field name is refused, and neither refusal
            // adds a node to the tree.
            Assert.False(ViewManager.AddFile(ReaderTests.WriteListing("[Folder]\nPath: \\Inbox\n[Item]\nNoSuchField: x\n"), ScanType.QuickScan));
            Assert.False(ViewManager.AddFile(l_strPath, ScanType.QuickScan));
            Assert.Equal(l_nNodes, l_objWindow.folderTreeView.Nodes.Count);
        }

        [Fact]
        public void SelectingAFolderFillsItsViewAndSelectAllChecksEveryRow()
        {
            OutlookStyleUIView l_objWindow = NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            // Inbox gets the mail view with one row, for the Hello item, so the item of the Sub
            // folder is not listed there.
            ViewUserControl l_objView = ViewManager.ShowFolder(FolderNode(l_objWindow, "Inbox"));
            Assert.IsType<MailsViewUserControl>(l_objView);
            DataRow l_objRow = Rows(l_objView).Rows.Cast<DataRow>().Single();
            Assert.Equal("Hello", l_objRow["Subject"]);
            Assert.IsType<MailID>(l_objRow["Tag"]);
            Assert.IsType<JournalsViewUserControl>(ViewManager.ShowFolder(FolderNode(l_objWindow, "Journal")));

            // Inbox is shown again after the journal view, then the mail view's Select All value
            // is stored under its type name. The row read earlier shows true and afterwards false,
            // so the view keeps using the same table.
            ViewManager.ShowFolder(FolderNode(l_objWindow, "Inbox"));
            ViewManager.StoreCkBoxValue(typeof(MailsViewUserControl).Name, true);
            Assert.True((bool)l_objRow["Select All"]);
            ViewManager.StoreCkBoxValue(typeof(MailsViewUserControl).Name, false);
            Assert.False((bool)l_objRow["Select All"]);
        }

        [Fact]
        public void HexTabShowsTheEmlOfTheSelectedMail()
        {
            OutlookStyleUIView l_objWindow = NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            ViewUserControl l_objView = ViewManager.ShowFolder(FolderNode(l_objWindow, "Inbox"));
            // The row's Tag holds the item id that ViewManager resolves to the full Mail.
            Mail l_objMail = (Mail)ViewManager.GetItem((GenericItemID)Rows(l_objView).Rows[0]["Tag"]);
            // With the mail's EML file deleted, the hex presenter still returns the path of an
            // existing EML file.
            File.Delete(l_objMail.m_strEMLFilePath);

            string l_strEml = (string)new MailHexViewPresenter().InitViewDetails(l_objMail);
            Assert.True(File.Exists(l_strEml));
            l_objWindow.mainUserControl.ShowItem(l_objMail);
            // Hex dump rows begin with an eight-digit offset and two spaces.
            Assert.StartsWith("00000000  ", l_objWindow.mainUserControl.m_txtHex.Text);
            Assert.Contains("Subject: Hello", l_objWindow.mainUserControl.m_txtHex.Text.Replace(".", ""));
        }

        [Fact]
        public void RemovingTheFileEmptiesTheDictionariesAndTheViews()
        {
            OutlookStyleUIView l_objWindow = NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            ViewUserControl l_objView = ViewManager.ShowFolder(FolderNode(l_objWindow, "Inbox"));
            // The reader id is taken while the file is shown, so the reader-id dictionaries can be
            // checked after removal.
            string l_strReaderId = ViewManager.m_CurrentlyViewedReadrId;

            ViewManager.RemoveFileInfoFrmDtStruct(l_strPath);
            Assert.False(ViewManager.m_FilePath_ReaderObj.ContainsKey(l_strPath));
            Assert.False(ViewManager.m_ReaderId_ReaderObj.ContainsKey(l_strReaderId));
            Assert.False(ViewManager.m_ReaderId_Dict.ContainsKey(l_strReaderId));
            Assert.Empty(ViewManager.m_FoldId_Dt_Dict);
            Assert.Null(l_objView.m_objGrid.DataSource);
        }

        [Fact]
        public void AddFileDialogTakesItsTextsAndTellsCancelFromAdd()
        {
            using (AddFileView l_objView = new AddFileView())
            {
                Assert.Equal("Add an OST file", l_objView.Text);
                AddFilePresenter l_objPresenter = new AddFilePresenter(l_objView);
                // The presenter's handlers are called directly, without showing the dialog: Add
                // leaves AddFileCanceled false and Cancel sets it.
                l_objPresenter.btnAddFile_Click();
                Assert.False(l_objView.AddFileCanceled);
                l_objPresenter.btnCancel_Click();
                Assert.True(l_objView.AddFileCanceled);
            }
        }
    }
}
