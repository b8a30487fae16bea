/*
 * A serializable record of one mail folder: its mailbox, name, parent ID, path, ID and type, kept
 * in public fields.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class Folder
    {
        public string m_strMailboxName;
        public string m_strFolderName;
        public string m_parentFolderID;
        public string m_folderPath;
        public FolderID m_objFolderID;
        public FolderType m_FolderType;

        public Folder()
        {
            // Only these three strings get empty defaults, so m_folderPath stays null.
            m_strMailboxName = string.Empty;
            m_strFolderName = string.Empty;
            m_parentFolderID = string.Empty;
        }

        public Folder(FolderID p_objFolderID, string p_strMailboxName,
            string p_parentFolderID, string p_strFolderName)
        {
            // Arguments are stored as given, with no null check, and m_folderPath stays null.
            m_objFolderID = p_objFolderID;
            m_strMailboxName = p_strMailboxName;
            m_parentFolderID = p_parentFolderID;
            m_strFolderName = p_strFolderName;
        }
    }

}
