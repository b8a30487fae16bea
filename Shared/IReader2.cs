using System;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2
{
    /// <summary>
    /// Raised by GetFolderItems once for each item of the folder, with the params it was given
    /// (their EnumMode tells the caller what the items are for).
    /// </summary>
    public delegate void ItemFoundEventHandler(IReader2 p_objReader, GetParams p_objParams, GenericItemID p_objItemID, GenericMessageItem p_objItem);

    /// <summary>
    /// A mailbox reader: it opens a file, lists its folders, hands back a folder's items through
    /// OnItemFound and returns each item by its ID.
    /// </summary>
    public interface IReader2
    {
        string m_strSrcFilePath { get; }
        Guid m_ReaderGuid { get; }

        event ItemFoundEventHandler OnItemFound;

        /// <summary>
        /// Reads the file; false, and logged, when it is missing or cannot be read.
        /// </summary>
        bool OpenFile(string p_strSrcFilePath, ScanType p_ScanType);
        Folder[] GetFolders();
        bool GetFolderItems(GetParams p_objParams, FolderID p_objFolderID);

        Mail GetMail(GetParams p_objParams, MailID p_objID);
        AppointmentItem GetCalendar(GetParams p_objParams, AppointmentID p_objID);
        ContactItem GetContact(GetParams p_objParams, ContactID p_objID);
        DistListItem GetDistributionList(GetParams p_objParams, DistributionListID p_objID);
        NoteItem GetNote(GetParams p_objParams, NoteID p_objID);
        TaskItem GetTask(GetParams p_objParams, TaskID p_objID);
        JournalItem GetJournal(GetParams p_objParams, JournalID p_objID);
    }
}
