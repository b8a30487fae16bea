/*
 * Turns whatever object the hex view receives into a string that InitViewDetails returns as the
 * view details. Errors are logged under the class name instead of being thrown, and the caller
 * then gets an empty string.
 */
using System;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter
{
    /// <summary>
    /// class to Handle HEX View
    /// </summary>
    internal class HexViewPresenter : ViewPresenter
    {
        #region VARIABLE DECLARATION

        private string CLASS_NAME = "HexViewPresenter";

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Default Constructor
        /// assign CLASS_NAME to current object type
        /// </summary>
        public HexViewPresenter()
        {
            try
            {
                // Uses the runtime type name, so a derived class logs under its own name. If this
                // fails, the initializer value is kept.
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
            string l_strPath = string.Empty;

            try
            {
                // Convert.ToString gives an empty string for null, so this result is never null. A
                // string input comes back unchanged.
                l_strPath = Convert.ToString(p_objectToView); 
            }
            catch (Exception exception)
            {
                MainUserControl.LogError(CLASS_NAME, "InitViewDetails", exception);
            }
            finally
            {
                p_objectToView = null;
            }

            return l_strPath;
        }

        #endregion
    }
}
