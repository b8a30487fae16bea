/*
 * Builds the Add File dialog in code, with a read-only path box and Browse button, a Quick or
 * Advance scan choice, and Add File and Cancel buttons. Each button hands its click to
 * AddFilePresenter, and Add File and Cancel then close the form. The caller reads AddFileCanceled,
 * SelectedFilePath and SelectedScanType after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GalneVan.Tools.SysButton;
using TORTEZA.MailExaminerCommon;

namespace RalneLio.Tools.OutlookComponent
{
    /// <summary>
    /// Class name : AddFileView.
    /// purpose : the Add File dialog: the file to open and the scan mode. AddFilePresenter sets
    /// its texts and answers its buttons.
    /// </summary>
    public class AddFileView : GalneVan.Tools.SysForm.SysForm
    {
        #region Class Variables

        private const string CLASS_NAME = "AddFileView";
        private AddFilePresenter m_objPresenter;
        private SysLabel labelHeader, labelSelectFile, labelScanMode;
        private TextBox textBoxFilePath;
        private RadioButton radioButtonQuick, radioButtonAdvance;
        private Button buttonBrowse, buttonAddFile, buttonCancel;

        #endregion

        #region Constructor

        public AddFileView()
        {
            InitializeComponent();
            // Closing the dialog any other way than Add File counts as a cancel.
            AddFileCanceled = true;
            // The presenter is created after InitializeComponent because the text setters it calls
            // write into the controls built there.
            m_objPresenter = new AddFilePresenter(this);
            m_objPresenter.InitializeControlLabelsFromResourceFile();
        }

        /// <summary>
        /// The click lambdas read m_objPresenter only when clicked, so it can be assigned after
        /// this method. The path box is read-only, so the path changes only through
        /// SelectedFilePath.
        /// </summary>
        private void InitializeComponent()
        {
            labelHeader = new SysLabel { Location = new Point(12, 12), AutoSize = true, Font = new Font("Tahoma", 10F, FontStyle.Bold) };
            labelSelectFile = new SysLabel { Location = new Point(12, 45), AutoSize = true };
            textBoxFilePath = new TextBox { Location = new Point(12, 65), Width = 330, ReadOnly = true };
            buttonBrowse = new Button { Location = new Point(350, 63), Size = new Size(80, 24) };
            labelScanMode = new SysLabel { Location = new Point(12, 100), AutoSize = true };
            radioButtonQuick = new RadioButton { Location = new Point(20, 120), AutoSize = true, Checked = true };
            radioButtonAdvance = new RadioButton { Location = new Point(180, 120), AutoSize = true };
            buttonAddFile = new Button { Location = new Point(260, 160), Size = new Size(80, 26) };
            buttonCancel = new Button { Location = new Point(350, 160), Size = new Size(80, 26) };
            buttonBrowse.Click += (s, e) => m_objPresenter.btnBrowse_Click();
            buttonAddFile.Click += (s, e) => { m_objPresenter.btnAddFile_Click(); Close(); };
            buttonCancel.Click += (s, e) => { m_objPresenter.btnCancel_Click(); Close(); };
            Controls.AddRange(new Control[] { labelHeader, labelSelectFile, textBoxFilePath, buttonBrowse, labelScanMode,
                radioButtonQuick, radioButtonAdvance, buttonAddFile, buttonCancel });
            AcceptButton = buttonAddFile;
            CancelButton = buttonCancel;
            ClientSize = new Size(444, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = CLASS_NAME;
            Text = "Add File";
        }

        #endregion

        #region Properties

        internal bool AddFileCanceled { get; set; }

        internal string SelectedFilePath
        {
            get { return textBoxFilePath.Text; }
            set { textBoxFilePath.Text = value; }
        }

        internal ScanType SelectedScanType
        {
            // Quick is checked at start, and anything but Advance counts as QuickScan.
            get { return radioButtonAdvance.Checked ? ScanType.AdvanceScan : ScanType.QuickScan; }
        }

        /// <summary>
        /// The header text also replaces the "Add File" window caption.
        /// </summary>
        internal string LabelHeaderText { set { labelHeader.Text = value; Text = value; } }
        internal string LabelSelectFileText { set { labelSelectFile.Text = value; } }
        internal string LabelScanModeText { set { labelScanMode.Text = value; } }
        internal string RadioButton_QuickText { set { radioButtonQuick.Text = value; } }
        internal string RadioButton_AdvanceText { set { radioButtonAdvance.Text = value; } }
        internal string BtnAddFileText { set { buttonAddFile.Text = value; } }
        internal string BtnBrowseText { set { buttonBrowse.Text = value; } }
        internal string BtnCancelText { set { buttonCancel.Text = value; } }

        #endregion
    }
}
