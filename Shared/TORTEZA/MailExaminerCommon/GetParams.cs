using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// How a reader hands back items: EnumMode says how (IdMode and FolderMode raise the item
    /// events, NO_ACCEPT returns the item), AttachFilter which attachments come with them.
    /// </summary>
    public class GetParams
    {
        public Mode EnumMode;
        public AttachFilterOptions AttachFilter;
    }

    /// <summary>
    /// ExcludeAll leaves every attachment out of the items a reader returns.
    /// </summary>
    public class AttachFilterOptions
    {
        public bool ExcludeAll;
    }
}
