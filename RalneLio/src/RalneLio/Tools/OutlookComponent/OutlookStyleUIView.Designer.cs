namespace RalneLio.Tools.OutlookComponent
{
    partial class OutlookStyleUIView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.sysMenuStrip = new GalneVan.Tools.SysMenuStrip.SysMenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.prinoVextrip = new GalneVan.Tools.PrinoVextrip.PrinoVextrip();
            this.toolStripButtonAddFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemoveFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.folderTreeView = new System.Windows.Forms.TreeView();
            this.splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.panelView = new System.Windows.Forms.Panel();
            this.mainUserControl = new GalneVan.Widgets.SysMessagingPreviewList.MainUserControl();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.sysLabelFolder = new GalneVan.Tools.SysButton.SysLabel();
            this.sysLabelFolderName = new GalneVan.Tools.SysButton.SysLabel();
            this.sysLabelItems = new GalneVan.Tools.SysButton.SysLabel();
            this.sysLabelItemCount = new GalneVan.Tools.SysButton.SysLabel();
            this.buttonStop = new System.Windows.Forms.Button();
            this.sysMenuStrip.SuspendLayout();
            this.prinoVextrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // sysMenuStrip
            // 
            this.sysMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuItemFile });
            this.sysMenuStrip.Name = "sysMenuStrip";
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuItemAddFile, this.menuItemRemoveFile, this.menuItemExport, this.menuItemExit });
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Text = "&File";
            this.menuItemAddFile.Name = "menuItemAddFile";
            this.menuItemAddFile.Text = "&Add File";
            this.menuItemRemoveFile.Name = "menuItemRemoveFile";
            this.menuItemRemoveFile.Text = "&Remove File";
            this.menuItemExport.Name = "menuItemExport";
            this.menuItemExport.Text = "&Export";
            this.menuItemExit.Name = "menuItemExit";
            this.menuItemExit.Text = "E&xit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            this.menuItemAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            this.menuItemRemoveFile.Click += new System.EventHandler(this.menuItemRemoveFile_Click);
            this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
            // 
            // prinoVextrip
            // 
            this.prinoVextrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripButtonAddFile, this.toolStripButtonRemoveFile, this.toolStripButtonExport });
            this.prinoVextrip.Name = "prinoVextrip";
            this.toolStripButtonAddFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonAddFile.Name = "toolStripButtonAddFile";
            this.toolStripButtonAddFile.Text = "Add File";
            this.toolStripButtonRemoveFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonRemoveFile.Name = "toolStripButtonRemoveFile";
            this.toolStripButtonRemoveFile.Text = "Remove File";
            this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Text = "Export";
            this.toolStripButtonAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            this.toolStripButtonRemoveFile.Click += new System.EventHandler(this.menuItemRemoveFile_Click);
            this.toolStripButtonExport.Click += new System.EventHandler(this.menuItemExport_Click);
            // 
            // splitContainerMain: the folder tree, and the view over the preview
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Panel1.Controls.Add(this.folderTreeView);
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerRight);
            this.folderTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.folderTreeView.HideSelection = false;
            this.folderTreeView.PathSeparator = "\\";
            this.folderTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.folderTreeView_AfterSelect);
            this.splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerRight.Panel1.Controls.Add(this.panelView);
            this.splitContainerRight.Panel2.Controls.Add(this.mainUserControl);
            this.panelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // panelProgress: the export's folder, item count and Stop
            // 
            this.panelProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelProgress.Height = 34;
            this.panelProgress.Visible = false;
            this.panelProgress.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.sysLabelFolder, this.sysLabelFolderName, this.sysLabelItems, this.sysLabelItemCount, this.buttonStop });
            this.sysLabelFolder.Location = new System.Drawing.Point(8, 10);
            this.sysLabelFolder.AutoSize = true;
            this.sysLabelFolder.Text = "Exporting folder:";
            this.sysLabelFolderName.Location = new System.Drawing.Point(110, 10);
            this.sysLabelFolderName.Size = new System.Drawing.Size(250, 16);
            this.sysLabelItems.Location = new System.Drawing.Point(370, 10);
            this.sysLabelItems.AutoSize = true;
            this.sysLabelItems.Text = "Items exported:";
            this.sysLabelItemCount.Location = new System.Drawing.Point(470, 10);
            this.sysLabelItemCount.Size = new System.Drawing.Size(60, 16);
            this.buttonStop.Location = new System.Drawing.Point(540, 5);
            this.buttonStop.Size = new System.Drawing.Size(75, 24);
            this.buttonStop.Text = "Stop";
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // OutlookStyleUIView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.panelProgress);
            this.Controls.Add(this.prinoVextrip);
            this.Controls.Add(this.sysMenuStrip);
            this.MainMenuStrip = this.sysMenuStrip;
            this.Name = CLASS_NAME;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OST Recovery Tool";
            this.sysMenuStrip.ResumeLayout(false);
            this.sysMenuStrip.PerformLayout();
            this.prinoVextrip.ResumeLayout(false);
            this.prinoVextrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GalneVan.Tools.SysMenuStrip.SysMenuStrip sysMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemRemoveFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemExport;
        private System.Windows.Forms.ToolStripMenuItem menuItemExit;
        private GalneVan.Tools.PrinoVextrip.PrinoVextrip prinoVextrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddFile;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemoveFile;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        internal System.Windows.Forms.TreeView folderTreeView;
        private System.Windows.Forms.SplitContainer splitContainerRight;
        internal System.Windows.Forms.Panel panelView;
        internal GalneVan.Widgets.SysMessagingPreviewList.MainUserControl mainUserControl;
        private System.Windows.Forms.Panel panelProgress;
        private GalneVan.Tools.SysButton.SysLabel sysLabelFolder;
        internal GalneVan.Tools.SysButton.SysLabel sysLabelFolderName;
        private GalneVan.Tools.SysButton.SysLabel sysLabelItems;
        internal GalneVan.Tools.SysButton.SysLabel sysLabelItemCount;
        private System.Windows.Forms.Button buttonStop;
    }
}
