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
            // 
            // OutlookStyleUIView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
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
    }
}
