/*
 * Drives the export-options dialog for its view. It loads the dialog's texts from the shared
 * resource manager, lets the user pick a destination folder, checks the settings when Export is
 * pressed, and records on the view whether the export should go ahead. The constructor stores the
 * view and runs Init, which only makes sure the shared resource manager exists;
 * InitializeControlTextFromResource sets the texts separately. ExportClicked checks the
 * destination path, its parent directory and the folder selection, in that order. At the first
 * failure it shows an error alert and returns, leaving ExportCanceled untouched, and only when
 * every check passes does it set ExportCanceled to false. CancelClicked sets it to true, and every
 * method logs its exceptions instead of letting them reach the form.
 */
using System;
using System.Text;

namespace RalneLio.Tools.OutlookComponent
{
    /// <summary>
    /// Class name : ExportOptionPresenter.
    /// purpose : This is generic Class is going to be used to deal with ExportOption
    /// </summary>
    class ExportOptionPresenter
    {
        #region Class Variables

        /// <summary>
        /// Passed as the logger's name and as the class argument of each LogError call.
        /// </summary>
        private const string CLASS_NAME = "ExportOptionPresenter";
        /// <summary>
        /// Static but replaced by every constructor, so all instances log through the logger of the
        /// newest presenter.
        /// </summary>
        private static Logger.ExceptionLogger m_LogObj;
        private ExportOptionView m_ExpOptViewObj;
        #endregion

        #region Constructor

        /// <summary>
        /// The logger is assigned before Init runs, so the catch blocks in Init and its callee have
        /// a logger to write to.
        /// </summary>
        public ExportOptionPresenter(ExportOptionView p_ExportOptionViewObj)
        { 
            m_LogObj=new Logger.ExceptionLogger(CLASS_NAME);
            m_ExpOptViewObj = p_ExportOptionViewObj;
            Init();
        }
        #endregion

        #region Initialization & Controls Event

        private void Init()
        {
            try
            {                
                // This callee catches and logs its own exceptions, so Init's catch only sees
                // failures outside it.
                InitializeControlLabelsFrmResource();
            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "Init", ex);
            }
       }

        /*******************************************************
             * FUNCTION:         InitializeControlLabelsFrmResource
             * DESCRIPTION:      creates the resource manager 
             *                   if not created yet
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        private void InitializeControlLabelsFrmResource()
        {
            try
            {
                // Creates the shared manager only when it is still null; if another class already
                // created it, that instance is reused as it is. It uses the same base name and
                // assembly as InitializeControlTextFromResource, so it does not matter which of
                // the two runs first.
                if (null == Common.ClassObjects.ResourceStrManager)
                    Common.ClassObjects.ResourceStrManager =
                        new SYSLocalLibrary.ClassResourceManager(this.GetType().Namespace + ".OutlookComponent",typeof(OutlookStyleUIView).Assembly);
            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "InitializeControlLabelsFrmResource", ex);
            }
        }

        /*******************************************************
             * FUNCTION:         ExportClicked
             * DESCRIPTION:      invokes when user click on export 
             *                   button of export option form
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        internal void ExportClicked()
        {
            try
            {
                //// validate destination path before proceeding with export
                if (true == String.IsNullOrEmpty(m_ExpOptViewObj.DestPath))
                {
                    // A null or empty destination shows an error alert, and the return leaves
                    // ExportCanceled at its previous value.
                    PrinoVex.Gadgets.Util.ShowAlert(Common.Strings.Company, Common.Strings.Company + " "
                        + Common.Strings.Product, Common.Message.SELECT_DESTINATION_EXPORT,
                        PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.ERROR);
                    return;
                }

                // Only the parent of DestPath has to exist. For example, "D:\Export\Mail" passes
                // when "D:\Export" exists. A drive root has no parent, so the root itself must exist.
                if (false == System.IO.Directory.Exists(
                    System.IO.Path.GetDirectoryName(m_ExpOptViewObj.DestPath) ?? m_ExpOptViewObj.DestPath))
                {
                    // Shown when the directory required by the check above is missing; returning
                    // here also leaves ExportCanceled unchanged.
                    PrinoVex.Gadgets.Util.ShowAlert(Common.Strings.Company, Common.Strings.Company + " "
                    + Common.Strings.Product, Common.Message.DEST_DIR_DOES_NOT_EXITS,
                    PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.ERROR);
                    return;
                }

                // The selected-folders check applies only to the ExpFolders export type; every
                // other type skips straight to confirming.
                if (m_ExpOptViewObj.ExpType == Common.ExportType.ExpFolders)
                {
                    // validate if folders are selected for export
                    if (false == m_ExpOptViewObj.CheckIfMailsSelectedForExport())
                    {
                        PrinoVex.Gadgets.Util.ShowAlert(Common.Strings.Company, Common.Strings.Company + " "
                         + Common.Strings.Product, Common.Message.SELECT_FOLDERS_TO_EXPORT,
                         PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.ERROR);
                        return;
                    }
                }
                // Reached only after every check has passed; false means the export should
                // proceed.
                m_ExpOptViewObj.ExportCanceled = false;
            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "ExportClicked", ex);
            }

        }

        /*******************************************************
             * FUNCTION:         BrowseClicked
             * DESCRIPTION:      invokes when user click on Browse 
             *                   button of export option form
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        internal void BrowseClicked()
        {
            try
            {
                    // Both branches open a folder browser and copy the chosen folder into the text
                    // box and into DestPath, so every ExpAs value, PST included, ends up with a
                    // folder as its destination.
                    if (m_ExpOptViewObj.ExpAs == Common.ExportAs.PST)
                    {
                        System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                        if (System.Windows.Forms.DialogResult.OK == fbd.ShowDialog())
                        {
                            // The text box and DestPath are set together, so the path the user
                            // sees is the same one ExportClicked validates.
                            m_ExpOptViewObj.sysTextBoxText = fbd.SelectedPath;
                            m_ExpOptViewObj.DestPath = fbd.SelectedPath;
                        }
                        // The dialog is disposed whether or not the user confirmed; if the user
                        // cancelled, neither the text box nor DestPath changes.
                        fbd.Dispose();
                        fbd = null;
                    }
                    else
                    {
                        System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                        if (System.Windows.Forms.DialogResult.OK == fbd.ShowDialog())
                        {
                            m_ExpOptViewObj.sysTextBoxText = fbd.SelectedPath;
                            m_ExpOptViewObj.DestPath =  fbd.SelectedPath;
                        
                        }
                        fbd.Dispose();
                        fbd = null;
                    }
            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "BrowseClicked", ex);
            }
        }

        /*******************************************************
             * FUNCTION:         CancelClicked
             * DESCRIPTION:      invokes when user click on Cancel 
             *                   button of export option form
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        internal void CancelClicked()
        {
            try
            {
                // True marks the export as cancelled; ExportClicked sets the same flag to false
                // once all its checks pass.
                m_ExpOptViewObj.ExportCanceled = true;
            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "CancelClicked", ex);
            }
        }
        #endregion

        #region Text Initialization & Controls Event

        /*******************************************************
             * FUNCTION:         InitializeControlTextFromResource
             * DESCRIPTION:      sets the texts of the export option
             *                   form's controls from the resource file
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        internal void InitializeControlTextFromResource()
        {
            try
            {
                // Repeats the lazy creation, so this method still works if Init failed or has not
                // created the manager yet.
                if (null == Common.ClassObjects.ResourceStrManager)
                    Common.ClassObjects.ResourceStrManager =
                        new SYSLocalLibrary.ClassResourceManager(this.GetType().Namespace + ".OutlookComponent",
                        typeof(OutlookStyleUIView).Assembly);

                // Every text is looked up in the current AppLanguage. A lookup that throws stops
                // the assignments at that line, so the later controls keep their old text.
                m_ExpOptViewObj.sysLabel_TitleText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_LABEL_TITLE", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysgroupBox_ExportAsText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_GROUPBOX_EXPORT_AS", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysRadioBtn_PSTText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_RADIO_PST", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysRadioBtn_MSGText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_RADIO_MSG", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysRadioBtn_EMLText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_RADIO_EML", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysRadioBtn_PDFText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_RADIO_PDF", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysLabel_PSTDescpnText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_LABEL_PSTDESC", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysLabel_MSGDescpnText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_LABEL_MSGDESC", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysLabelEMLDescpnText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_LABEL_EMLDESC", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysLabelPDFDecpnText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_LABEL_PDFDESC", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysGrpBox_NamConvText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_GROUPBOX_NAM_CONV", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysGroupBox_DestText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_GROUPBOX_DEST", Common.Strings.AppLanguage);
                // Browse and Cancel use the shared COMMON_ keys, and Export reuses a key from the
                // OUTLOOKSTYLEUIFORM_ set.
                m_ExpOptViewObj.sysButton_BrowseText = Common.ClassObjects.ResourceStrManager.GetString("COMMON_ACTION_BROWSE", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysButton_ExportText = Common.ClassObjects.ResourceStrManager.GetString("OUTLOOKSTYLEUIFORM_EXPORT", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysButton_CancelText = Common.ClassObjects.ResourceStrManager.GetString("COMMON_ACTION_CANCEL", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysGrpBox_FolderTreeText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_GRPBOX_FOLDER_TREE_EXPORT", Common.Strings.AppLanguage);
                m_ExpOptViewObj.sysLbl_EMLMsgText = Common.ClassObjects.ResourceStrManager.GetString("EXPORTOPTION_LABEL_EMLMSG", Common.Strings.AppLanguage);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the dialog stays open with whatever texts were set
                // before the failure.
                m_LogObj.LogError(CLASS_NAME, "InitializeControlTextFromResource", ex);
            }
        }

        #endregion
    }
}
