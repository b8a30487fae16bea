using System;
using System.Drawing;
using System.Windows.Forms;
using GalneVan.Tools.SysButton;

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
        }

        #endregion

        #region Controls Event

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
    }
}
