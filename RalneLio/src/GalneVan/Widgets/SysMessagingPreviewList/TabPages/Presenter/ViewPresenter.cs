using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter
{
    /// <summary>
    /// The base of a preview tab's presenter: from the item to view, what the tab shows.
    /// </summary>
    internal abstract class ViewPresenter
    {
        internal abstract object InitViewDetails(object p_objectToView);
    }

    /// <summary>
    /// The base of a mail's presenters: they show the mail's EML file.
    /// </summary>
    internal abstract class MailViewPresenter : ViewPresenter
    {
        /// <summary>
        /// Writes the mail's EML file at the path the mail holds.
        /// </summary>
        protected bool ConvertEmailItemToEml(Mail p_objMail)
        {
            return new MailManipulator().convertEmailItemToEml(ref p_objMail, p_objMail.m_strEMLFilePath, UserInput.TempFolderPath);
        }
    }
}
