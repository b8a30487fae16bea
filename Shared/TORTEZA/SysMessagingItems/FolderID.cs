using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Kinds of folder ID; the value is kept in FolderID.m_FolderType and ends its unique ID.
    /// </summary>
    public class Enums
    {
        public enum eFolderIDTypes
        {
            FOLDER_TYPE_JOURNALREADER = 3
        }
    }

    /// <summary>
    /// The mailbox of a reader: the reader's ID and the mailbox's own ID.
    /// </summary>
    [Serializable()]
    public class MailboxID
    {
        public string m_strReaderID;
        public string m_strMailboxID;
    }

    /// <summary>
    /// This Class hold the ID of a folder: its mailbox, its own ID and its ID type.
    /// The unique ID is "readerID_mailboxID_folderID_type"; none of the parts may hold '_'.
    /// </summary>
    [Serializable()]
    public class FolderID
    {
        #region Public Feilds
        public MailboxID m_objMailboxId;
        public string m_strFolderID;
        public int m_FolderType;
        #endregion

        #region FolderID Construcors and Methods

        public FolderID()
        {
            m_objMailboxId = new MailboxID();
        }

        public FolderID(FolderID p_objFolderID)
        {
            m_objMailboxId = new MailboxID();
            m_objMailboxId.m_strReaderID = p_objFolderID.m_objMailboxId.m_strReaderID;
            m_objMailboxId.m_strMailboxID = p_objFolderID.m_objMailboxId.m_strMailboxID;
            m_strFolderID = p_objFolderID.m_strFolderID;
            m_FolderType = p_objFolderID.m_FolderType;
        }

        public FolderID(string p_strReaderID, string p_strMailboxID, string p_strFolderID)
        {
            m_objMailboxId = new MailboxID();
            m_objMailboxId.m_strReaderID = p_strReaderID;
            m_objMailboxId.m_strMailboxID = p_strMailboxID;
            m_strFolderID = p_strFolderID;
        }

        /// <summary>
        /// This Method produce the unique folder id, four parts joined by '_'.
        /// </summary>
        public string GetUniqueFolderID()
        {
            return m_objMailboxId.m_strReaderID + "_" + m_objMailboxId.m_strMailboxID + "_" + m_strFolderID + "_" + m_FolderType;
        }

        /// <summary>
        /// <see cref="FolderID"/> object from the string GetUniqueFolderID wrote; null for a key
        /// that has not four parts.
        /// </summary>
        public static FolderID GetFolderObject(string p_strUniqueID)
        {
            string[] l_arrParts = p_strUniqueID.Split('_');
            if (l_arrParts.Length != 4)
                return null;
            FolderID l_objFolderID = new FolderID(l_arrParts[0], l_arrParts[1], l_arrParts[2]);
            l_objFolderID.m_FolderType = Convert.ToInt32(l_arrParts[3]);
            return l_objFolderID;
        }

        /// <summary>
        /// Two IDs of the same folder are equal, so a list finds and removes a copy.
        /// </summary>
        public override bool Equals(object p_obj)
        {
            FolderID l_objOther = p_obj as FolderID;
            return null != l_objOther && l_objOther.GetUniqueFolderID() == GetUniqueFolderID();
        }

        public override int GetHashCode()
        {
            return GetUniqueFolderID().GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// The ID of an item: its folder and its own ID.
    /// </summary>
    [Serializable()]
    public class GenericItemID
    {
        public FolderID m_objFolderID;
        public string m_strGenericID;
    }

    [Serializable()] public class MailID : GenericItemID { }
    [Serializable()] public class AppointmentID : GenericItemID { }
    [Serializable()] public class ContactID : GenericItemID { }
    [Serializable()] public class DistributionListID : GenericItemID { }
    [Serializable()] public class NoteID : GenericItemID { }
    [Serializable()] public class TaskID : GenericItemID { }
}
