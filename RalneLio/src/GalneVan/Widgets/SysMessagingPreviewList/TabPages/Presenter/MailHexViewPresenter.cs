/*
 * Prepares a Mail item for the hex view. InitViewDetails casts the input to Mail, reads the mail's
 * EML file path, and then calls ConvertEmailItemToEml on it. The path is read before the
 * conversion runs, so the value returned is the one the mail held beforehand. Errors are logged
 * rather than thrown.
 */
using System;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter
{
    /// <summary>
    /// class to assign various object to Mail HEX View
    /// </summary>
    internal class MailHexViewPresenter : MailViewPresenter
    {
        #region VARIABLE DECLARATION

        private string CLASS_NAME = "MailHexViewPresenter";

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// assign CLASS_NAME to current object type
        /// </summary>
        public MailHexViewPresenter()
        {
            try
            {
                // Replaces the initializer value with the runtime type name, so subclasses log
                // under their own name.
                CLASS_NAME = this.GetType().Name;
            }
            catch (Exception exception)
            {
                MainUserControl.LogError(CLASS_NAME, "Constructor", exception);
            }
        }

        #endregion

        #region BEHAVIORS

        /// <summary>
        /// creates ViewDetails object
        /// </summary>
        /// <param name="p_objectToView"></param>
        /// <returns></returns>
        internal override object InitViewDetails(object p_objectToView)
        {
            string l_strEMLFilePath = null;

            Mail l_objLocalMail = null;

            try
            {
                // A non-Mail input makes this cast throw, and the catch logs it. A null input
                // casts to null and skips the block.
                l_objLocalMail = (Mail)p_objectToView;
                if (null != l_objLocalMail)
                {
                    l_strEMLFilePath = l_objLocalMail.m_strEMLFilePath;
                    ConvertEmailItemToEml(l_objLocalMail);
                }
            }
            catch (Exception exception)
            {
                MainUserControl.LogError(CLASS_NAME, "InitViewDetails", exception);
            }
            finally
            {
                p_objectToView = null;
                l_objLocalMail = null;
            }

            // Null when the input was null or the cast failed.
            return l_strEMLFilePath;
        }

        #endregion
    }
}
