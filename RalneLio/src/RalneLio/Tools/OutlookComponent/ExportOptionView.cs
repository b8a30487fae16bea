/*
 * Builds the export dialog in code: the format, the naming convention, the destination with a PST
 * split size and, for a folder export, a check-box copy of the main window's folder tree. Ticking
 * folders feeds ViewManager's list of selected folders, and the tick carries down to the
 * subfolders. Export closes the form only when ExportCanceled has been cleared after the
 * presenter's ExportClicked, while Cancel always closes. After ShowDialog the caller reads the
 * choices once, as a Common.ExportInfo, through GetExportInfo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GalneVan.Tools.SysButton;
using TORTEZA.SysMessagingItems;

namespace RalneLio.Tools.OutlookComponent
{
    /// <summary>
    /// Class name : ExportOptionView.
    /// purpose : the export dialog: the format, the file naming, the destination, the PST split
    /// and, for a folder export, the folders to export. ExportOptionPresenter sets its texts and
    /// checks it before the export.
    /// </summary>
    public class ExportOptionView : GalneVan.Tools.SysForm.SysForm
    {
        #region Class Variables

        private const string CLASS_NAME = "ExportOptionView";
        private ExportOptionPresenter m_objPresenter;
        /// <summary>
        /// This is set before InitializeComponent reads it for the folder box's visibility and the
        /// button row's position.
        /// </summary>
        private Common.ExportType m_ExpType;
        private SysLabel sysLabel_Title, sysLabel_PSTDescpn, sysLabel_MSGDescpn, sysLabelEMLDescpn, sysLabelPDFDecpn, sysLbl_EMLMsg;
        private GroupBox sysgroupBox_ExportAs, sysGrpBox_NamConv, sysGroupBox_Dest, sysGrpBox_FolderTree;
        private RadioButton sysRadioBtn_PST, sysRadioBtn_MSG, sysRadioBtn_EML, sysRadioBtn_PDF;
        private ComboBox comboBoxNamConv;
        private TextBox sysTextBox;
        private CheckBox checkBoxSplit;
        private NumericUpDown numericSplitSize;
        internal TreeView treeViewFolders;
        private Button sysButton_Browse, sysButton_Export, sysButton_Cancel;

        #endregion

        #region Constructor

        /// <summary>
        /// For a folder export the dialog shows the folder tree of p_objSourceTree with check boxes.
        /// </summary>
        public ExportOptionView(Common.ExportType p_ExpType, TreeView p_objSourceTree)
        {
            m_ExpType = p_ExpType;
            InitializeComponent();
            // Starts true, and nothing in this class clears it. The Export button closes the form
            // only after it has been cleared.
            ExportCanceled = true;
            // Copies are added because a TreeNode can belong to only one TreeView. The copies keep
            // Name and Tag, so the AfterCheck handler still finds each Folder.
            if (p_ExpType == Common.ExportType.ExpFolders)
                foreach (TreeNode l_objNode in p_objSourceTree.Nodes)
                    treeViewFolders.Nodes.Add(CopyNode(l_objNode));
            // This runs for every export type. For a type other than a folder export the tree is
            // empty.
            treeViewFolders.ExpandAll();
            m_objPresenter = new ExportOptionPresenter(this);
            m_objPresenter.InitializeControlTextFromResource();
        }

        /// <summary>
        /// Two layouts: a folder export puts the buttons at y 570 with a client height of 606, and
        /// any other type puts them at 365 and 401 with the tree box hidden. The split controls are
        /// enabled only while PST is checked. Its CheckedChanged fires both when PST is checked and
        /// when it is unchecked, so this one handler covers every format change. DestPath follows
        /// the text box through TextChanged, which includes text set through sysTextBoxText.
        /// </summary>
        private void InitializeComponent()
        {
            sysLabel_Title = new SysLabel { Location = new Point(12, 10), AutoSize = true, Font = new Font("Tahoma", 10F, FontStyle.Bold) };
            sysgroupBox_ExportAs = new GroupBox { Location = new Point(12, 35), Size = new Size(420, 150) };
            sysRadioBtn_PST = new RadioButton { Location = new Point(10, 20), Width = 60, Checked = true };
            sysRadioBtn_MSG = new RadioButton { Location = new Point(10, 50), Width = 60 };
            sysRadioBtn_EML = new RadioButton { Location = new Point(10, 80), Width = 60 };
            sysRadioBtn_PDF = new RadioButton { Location = new Point(10, 110), Width = 60 };
            sysLabel_PSTDescpn = new SysLabel { Location = new Point(75, 24), Size = new Size(340, 26) };
            sysLabel_MSGDescpn = new SysLabel { Location = new Point(75, 54), Size = new Size(340, 26) };
            sysLabelEMLDescpn = new SysLabel { Location = new Point(75, 84), Size = new Size(340, 26) };
            sysLabelPDFDecpn = new SysLabel { Location = new Point(75, 114), Size = new Size(340, 26) };
            sysgroupBox_ExportAs.Controls.AddRange(new Control[] { sysRadioBtn_PST, sysRadioBtn_MSG, sysRadioBtn_EML, sysRadioBtn_PDF,
                sysLabel_PSTDescpn, sysLabel_MSGDescpn, sysLabelEMLDescpn, sysLabelPDFDecpn });
            sysLbl_EMLMsg = new SysLabel { Location = new Point(12, 190), Size = new Size(420, 18), ForeColor = Color.MidnightBlue };

            sysGrpBox_NamConv = new GroupBox { Location = new Point(12, 210), Size = new Size(420, 55) };
            comboBoxNamConv = new ComboBox { Location = new Point(10, 22), Width = 400, DropDownStyle = ComboBoxStyle.DropDownList };
            comboBoxNamConv.Items.AddRange(new object[] { "Subject", "Subject_Date", "Date_Subject", "Sender_Subject" });
            comboBoxNamConv.SelectedIndex = 0;
            sysGrpBox_NamConv.Controls.Add(comboBoxNamConv);

            sysGroupBox_Dest = new GroupBox { Location = new Point(12, 270), Size = new Size(420, 85) };
            sysTextBox = new TextBox { Location = new Point(10, 22), Width = 310 };
            sysButton_Browse = new Button { Location = new Point(328, 20), Size = new Size(82, 24) };
            checkBoxSplit = new CheckBox { Location = new Point(10, 52), Width = 230, Text = "Split the PST past this size (GB):" };
            numericSplitSize = new NumericUpDown { Location = new Point(245, 52), Width = 60, Minimum = 1, Maximum = 50, Value = 2 };
            sysGroupBox_Dest.Controls.AddRange(new Control[] { sysTextBox, sysButton_Browse, checkBoxSplit, numericSplitSize });

            sysGrpBox_FolderTree = new GroupBox { Location = new Point(12, 360), Size = new Size(420, 200), Visible = m_ExpType == Common.ExportType.ExpFolders };
            treeViewFolders = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
            treeViewFolders.AfterCheck += treeViewFolders_AfterCheck;
            sysGrpBox_FolderTree.Controls.Add(treeViewFolders);

            int l_nBottom = m_ExpType == Common.ExportType.ExpFolders ? 570 : 365;
            sysButton_Export = new Button { Location = new Point(262, l_nBottom), Size = new Size(82, 26) };
            sysButton_Cancel = new Button { Location = new Point(350, l_nBottom), Size = new Size(82, 26) };
            sysButton_Browse.Click += (s, e) => m_objPresenter.BrowseClicked();
            sysButton_Export.Click += (s, e) => { m_objPresenter.ExportClicked(); if (!ExportCanceled) Close(); };
            sysButton_Cancel.Click += (s, e) => { m_objPresenter.CancelClicked(); Close(); };
            sysTextBox.TextChanged += (s, e) => DestPath = sysTextBox.Text;
            EventHandler l_objFormatChanged = (s, e) => { checkBoxSplit.Enabled = numericSplitSize.Enabled = sysRadioBtn_PST.Checked; };
            sysRadioBtn_PST.CheckedChanged += l_objFormatChanged;

            Controls.AddRange(new Control[] { sysLabel_Title, sysgroupBox_ExportAs, sysLbl_EMLMsg, sysGrpBox_NamConv, sysGroupBox_Dest,
                sysGrpBox_FolderTree, sysButton_Export, sysButton_Cancel });
            CancelButton = sysButton_Cancel;
            ClientSize = new Size(444, l_nBottom + 36);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = CLASS_NAME;
            Text = "Export";
        }

        #endregion

        #region Behaviors

        /// <summary>
        /// Copies Text, Name and Tag down the whole subtree. The Tag object is shared with the
        /// source node, and every copy starts unchecked.
        /// </summary>
        private static TreeNode CopyNode(TreeNode p_objNode)
        {
            TreeNode l_objCopy = new TreeNode(p_objNode.Text) { Name = p_objNode.Name, Tag = p_objNode.Tag };
            foreach (TreeNode l_objChild in p_objNode.Nodes)
                l_objCopy.Nodes.Add(CopyNode(l_objChild));
            return l_objCopy;
        }

        /// <summary>
        /// A folder's box adds it to, or takes it from, the folders to export; a box carries down
        /// to the subfolders.
        /// </summary>
        private void treeViewFolders_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting a child's Checked raises AfterCheck again for that child, so the whole
            // subtree is walked through the event, and each folder node adds or removes its own
            // ID. The file node has no Folder tag, so it adds no ID of its own, but it still
            // passes its tick to its children.
            try
            {
                Folder l_objFolder = e.Node.Tag as Folder;
                if (null != l_objFolder)
                    ViewManager.AddFolderIdToSelectedList(l_objFolder.m_objFolderID, e.Node.Checked);
                foreach (TreeNode l_objChild in e.Node.Nodes)
                    l_objChild.Checked = e.Node.Checked;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "treeViewFolders_AfterCheck", ex);
            }
        }

        internal bool CheckIfMailsSelectedForExport()
        {
            // True only for a non-null, non-empty list. The main window sets the list to null
            // before it opens this dialog, so only folders ticked in this dialog count.
            return null != ViewManager.m_SelectedMailFolders && ViewManager.m_SelectedMailFolders.Count > 0;
        }

        /// <summary>
        /// What the dialog was given, as the export takes it.
        /// </summary>
        internal Common.ExportInfo GetExportInfo(object p_objExportItem)
        {
            Common.ExportInfo l_objInfo = new Common.ExportInfo();
            l_objInfo.ExportType = m_ExpType;
            l_objInfo.ExportItem = p_objExportItem;
            l_objInfo.ExpAs = ExpAs;
            // WriterName is the enum's name, for example "PST".
            l_objInfo.WriterName = ExpAs.ToString();
            // The program's own paths are kept in the '\' form that its export code splits on.
            l_objInfo.DestFolderPath = l_objInfo.ShortFolderPath = DestPath.Replace('/', '\\').TrimEnd('\\');
            l_objInfo.DestFileNameWithOutExt = "Export";
            // The combo's item order must match the enum's values: index 0 ("Subject") becomes the
            // enum value 0.
            l_objInfo.NameConv = (Common.NamingConvention)comboBoxNamConv.SelectedIndex;
            l_objInfo.IsSplitPSTSelected = checkBoxSplit.Checked;
            // The spin box keeps the value between 1 and 50, 2 by default. It is copied even when
            // Split is off or disabled.
            l_objInfo.SplitCount = (long)numericSplitSize.Value;
            return l_objInfo;
        }

        #endregion

        #region Properties

        internal bool ExportCanceled { get; set; }
        internal string DestPath { get; set; }
        internal Common.ExportType ExpType { get { return m_ExpType; } }

        internal Common.ExportAs ExpAs
        {
            get
            {
                // PST is the fallback when none of MSG, EML or PDF is checked.
                return sysRadioBtn_MSG.Checked ? Common.ExportAs.MSG : sysRadioBtn_EML.Checked ? Common.ExportAs.EML
                    : sysRadioBtn_PDF.Checked ? Common.ExportAs.PDF : Common.ExportAs.PST;
            }
        }

        internal string sysTextBoxText { set { sysTextBox.Text = value; } }
        /// <summary>
        /// The title text also replaces the "Export" window caption.
        /// </summary>
        internal string sysLabel_TitleText { set { sysLabel_Title.Text = value; Text = value; } }
        internal string sysgroupBox_ExportAsText { set { sysgroupBox_ExportAs.Text = value; } }
        internal string sysRadioBtn_PSTText { set { sysRadioBtn_PST.Text = value; } }
        internal string sysRadioBtn_MSGText { set { sysRadioBtn_MSG.Text = value; } }
        internal string sysRadioBtn_EMLText { set { sysRadioBtn_EML.Text = value; } }
        internal string sysRadioBtn_PDFText { set { sysRadioBtn_PDF.Text = value; } }
        internal string sysLabel_PSTDescpnText { set { sysLabel_PSTDescpn.Text = value; } }
        internal string sysLabel_MSGDescpnText { set { sysLabel_MSGDescpn.Text = value; } }
        internal string sysLabelEMLDescpnText { set { sysLabelEMLDescpn.Text = value; } }
        internal string sysLabelPDFDecpnText { set { sysLabelPDFDecpn.Text = value; } }
        internal string sysGrpBox_NamConvText { set { sysGrpBox_NamConv.Text = value; } }
        internal string sysGroupBox_DestText { set { sysGroupBox_Dest.Text = value; } }
        internal string sysButton_BrowseText { set { sysButton_Browse.Text = value; } }
        internal string sysButton_ExportText { set { sysButton_Export.Text = value; } }
        internal string sysButton_CancelText { set { sysButton_Cancel.Text = value; } }
        internal string sysGrpBox_FolderTreeText { set { sysGrpBox_FolderTree.Text = value; } }
        internal string sysLbl_EMLMsgText { set { sysLbl_EMLMsg.Text = value; } }

        #endregion
    }
}
