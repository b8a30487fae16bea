using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// This Class hold the JournalID for Items. if item tyep is JournalReader
    /// If FolderType =3.
    /// </summary>
    [Serializable()]
    public class JournalID : GenericItemID
    {
        #region Public Feilds
        /// <summary>
        /// Unique ID for an Journal Reader Item
        /// </summary>
        public string strJournalID;
        #endregion

        #region JournalID Construcors and Methods

        /// <summary>
        /// JournalID object Consturactor with
        /// No Arguments
        /// </summary>
        public JournalID()
        {
        }

        /// <summary>
        /// Consturactor <newobject><object>JournalID</object></newobject> object  with
        /// <param name="p_objJournalID"><newparam><object>JournalID</object></newparam> object</param>
        /// </summary>
        public JournalID(JournalID p_objJournalID)
        {
            m_objFolderID = new FolderID(p_objJournalID.m_objFolderID);
            // The copied folder is always marked as a journal reader folder, whatever type the
            // source carried.
            this.m_objFolderID.m_FolderType = (int)Enums.eFolderIDTypes.FOLDER_TYPE_JOURNALREADER;
            // strJournalID and m_strGenericID are set together so the generic ID and the journal
            // ID stay equal.
            this.m_strGenericID = this.strJournalID = p_objJournalID.strJournalID;
        }

        /// <summary>
        /// Consturactor <newobject><object>JournalID</object></newobject> object  with
        /// <param name="p_strReaderID"><newparam><object>ReaderID</object></newparam> object</param>
        /// <param name="p_strMailboxID"><newparam><object>MailboxID</object></newparam> object</param>
        /// <param name="p_strFolderID"><newparam><object>FolderID</object></newparam> object</param>
        /// <param name="p_strJournalID"><newparam><object>JournalID</object></newparam> object</param>
        /// </summary>
        public JournalID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strJournalID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
            this.m_objFolderID.m_FolderType = (int)Enums.eFolderIDTypes.FOLDER_TYPE_JOURNALREADER;

            this.m_strGenericID = this.strJournalID = p_strJournalID;
        }

        /// <summary>
        /// This Methodproduce the unique Jodurnal Reader Item id.
        /// </summary>
        /// <returns><newreturn><value><object>Unique ID </object></value></newreturn></returns>
        public string GetUniqueID()
        {
            // The folder key comes first and the item ID last, joined by an underscore, which is
            // the layout GetJournalIDObject expects when it splits the key again.
            return m_objFolderID.GetUniqueFolderID() + "_" + strJournalID;
        }

        /// <summary>
        /// <see cref="JournalID"/> object from string Id.
        /// </summary>
        /// <param name="p_strUniqueID">
        /// <see cref="UniqueID"/> unique Id to retrive the Journal Item ID object
        /// </param>
        /// <returns>
        /// <see cref="JournalID"/> object Will return null id failed else return retrieved
        /// <see cref="JournalID"/> object.
        /// </returns>
        public static JournalID GetJournalIDObject(string p_strUniqueID)
        {
            JournalID l_objJournalID = null;
            char l_cSeperator = '_';
            string[] obj_Split;
            string l_strID = String.Empty;
            // A null key throws here instead of returning null.
            if (p_strUniqueID.Contains(l_cSeperator.ToString()))
            {
                obj_Split = p_strUniqueID.Split(l_cSeperator);
                // Five parts means four from the folder key plus the item ID; any other count, or
                // a key with no underscore, returns null. The split is on every underscore, so an
                // ID that contains one cannot be rebuilt.
                if (obj_Split.Length == 5)
                {
                    l_objJournalID = new JournalID();
                    // Everything before the last underscore is handed back to FolderID to rebuild
                    // the folder part, so this must match the format GetUniqueFolderID writes.
                    l_strID = p_strUniqueID.Substring(0, p_strUniqueID.LastIndexOf(l_cSeperator));
                    l_objJournalID.m_objFolderID = FolderID.GetFolderObject(l_strID);

                    l_objJournalID.m_strGenericID = l_objJournalID.strJournalID = obj_Split[obj_Split.Length - 1];
                }
            }
            return l_objJournalID;
        }
        #endregion
    }
}
