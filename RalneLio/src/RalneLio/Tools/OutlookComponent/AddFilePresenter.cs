/*
 * Handles the logic of the add-file dialog for its view. It fills the view's texts from a shared
 * resource manager, lets the user pick an .ost file, and records on the view whether the dialog
 * was confirmed or cancelled. The view passes itself to the constructor and then forwards its
 * button clicks to the click methods. Browse writes the chosen path into the view's
 * SelectedFilePath. The add and cancel handlers set the view's AddFileCanceled flag, so the
 * dialog's outcome lives on the view rather than in this presenter. Each method catches and logs
 * its exceptions, so a failure is written to the log and does not reach the form.
 */
using System;
using System.Text;

namespace RalneLio.Tools.OutlookComponent
{
    class AddFilePresenter
    {
        #region Class Variables

        /// <summary>
        /// Used both as the logger's name and as the class argument of every LogError call below.
        /// </summary>
        private const string CLASS_NAME = "AddFilePresenter";
        AddFileView m_AddFileObj;
        /// <summary>
        /// Static but reassigned by every constructor, so all instances share the logger of the
        /// most recently built presenter.
        /// </summary>
        private static Logger.ExceptionLogger m_LogObj;

        internal string SelectedFilePath;
        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the view and creates the logger; label loading is not done here, so
        /// InitializeControlLabelsFromResourceFile must be called separately.
        /// </summary>
        public AddFilePresenter(AddFileView p_AddFile)
        {
            m_AddFileObj = p_AddFile;
            m_LogObj = new Logger.ExceptionLogger(CLASS_NAME);
        }
        #endregion

        #region Initialization & Controls Event

        /*******************************************************
             * FUNCTION:         InitializeControlLabelsFromResourceFile
             * DESCRIPTION:      sets the texts of the AddFile form's
             *                   controls from the resource file
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        internal void InitializeControlLabelsFromResourceFile()
        {
            try
            {
                // The resource manager is a shared static, created only when no other code has
                // created it yet, so every presenter reuses one instance. The base name is this
                // type's namespace plus ".OutlookComponent", giving
                // "RalneLio.Tools.OutlookComponent.OutlookComponent", and it is looked up in the
                // assembly that contains OutlookStyleUIView.
                if (null == Common.ClassObjects.ResourceStrManager)
                {
                    Common.ClassObjects.ResourceStrManager =
                            new SYSLocalLibrary.ClassResourceManager(this.GetType().Namespace + ".OutlookComponent", typeof(OutlookStyleUIView).Assembly);
                }

                // Access properties from view
                // which in turn will access same from form
                m_AddFileObj.LabelHeaderText = Common.ClassObjects.ResourceStrManager.GetString("ADDFILEFORM_LABEL_Header", Common.Strings.AppLanguage);
                m_AddFileObj.LabelSelectFileText = Common.ClassObjects.ResourceStrManager.GetString("ADDFILEFORM_LABEL_SELECT_FILE", Common.Strings.AppLanguage);
                m_AddFileObj.LabelScanModeText = Common.ClassObjects.ResourceStrManager.GetString("ADDFILEFORM_SCAN_MODE", Common.Strings.AppLanguage);
                m_AddFileObj.RadioButton_QuickText = Common.ClassObjects.ResourceStrManager.GetString("ADDFILEFORM_RADIOBUTTON_QUICK", Common.Strings.AppLanguage);
                m_AddFileObj.RadioButton_AdvanceText = Common.ClassObjects.ResourceStrManager.GetString("ADDFILEFORM_RADIOBUTTON_ADVANCED", Common.Strings.AppLanguage);
                m_AddFileObj.BtnAddFileText = Common.ClassObjects.ResourceStrManager.GetString("ADDFILEFORM_BUTTON_ADDFILE", Common.Strings.AppLanguage);
                // Browse and Cancel use COMMON_ keys that are shared with other forms, not
                // ADDFILEFORM_ keys.
                m_AddFileObj.BtnBrowseText = Common.ClassObjects.ResourceStrManager.GetString("COMMON_ACTION_BROWSE", Common.Strings.AppLanguage);
                m_AddFileObj.BtnCancelText = Common.ClassObjects.ResourceStrManager.GetString("COMMON_ACTION_CANCEL", Common.Strings.AppLanguage);

            }
            catch (Exception ex)
            {
                // A lookup that throws stops the assignments at that line, so the texts after it
                // keep their previous values.
                m_LogObj.LogError(CLASS_NAME, "InitializeControlLabelsFromResourceFile", ex);
            }
        }

        /*******************************************************
             * FUNCTION:         btnBrowse_Click
             * DESCRIPTION:      invokes when user click on 
             *                   btnBrowse of AddFile form 
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        internal void btnBrowse_Click()
        {
            try
            {
                // Browse catches and logs its own exceptions, so this catch only sees failures
                // outside it.
                Browse();
            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "btnBrowse_Click", ex);
            }
        }

        /*******************************************************
             * FUNCTION:         btnCancel_Click
             * DESCRIPTION:      invokes when user click on 
             *                   btnCancel of AddFile form 
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        internal void btnCancel_Click()
        {
            try
            {
                // True marks the dialog as cancelled; btnAddFile_Click sets the same flag to
                // false.
                m_AddFileObj.AddFileCanceled = true;
            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "btnCancel_Click", ex);
            }
        }

        /*******************************************************
             * FUNCTION:         btnAddFile_Click
             * DESCRIPTION:      invokes when user click on 
             *                   btnAddFile of AddFile form 
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        internal void btnAddFile_Click()
        {
            try
            {
                // Confirms the dialog; the file path itself was already stored on the view by
                // Browse.
                m_AddFileObj.AddFileCanceled = false;

            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "btnAddFile_Click", ex);
            }
        }
        #endregion

        #region Other Functions

        /*******************************************************
             * FUNCTION:         Browse
             * DESCRIPTION:      shows the open file dialog to select a file.
             * PARAMETERS:       
             * SIDE EFFECTS:     
             * RETURNS:          void
        *******************************************************/
        void Browse()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                // Only files with the .ost extension are listed in the dialog.
                ofd.Filter = "OST Files(*.ost)|*.ost";
                if (System.Windows.Forms.DialogResult.OK == ofd.ShowDialog())
                {
                    // If the user cancels or no name is returned, the view's SelectedFilePath
                    // keeps whatever value it had before.
                    if (ofd.FileName != String.Empty)
                    {
                        m_AddFileObj.SelectedFilePath = ofd.FileName;
                    }
                }
                // Releases the dialog after its file name has been copied to the view.
                ofd.Dispose();
            }
            catch (Exception ex)
            {
                m_LogObj.LogError(CLASS_NAME, "Browse", ex);
            }
        }

        #endregion
    }
}
