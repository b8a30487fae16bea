/*
 * Holds the shared path for writers that turn each item into a file of its own. A subclass
 * supplies only the extension and how an item is written to a given path. AddItem picks a free
 * name, creates the folder, logs any exception and reports the item through one of the two events.
 * AddFolder builds under the root given to the constructor, but AddItem writes to the folder named
 * in its params, so the two share no state and need no call order. HeaderFields turns an item into
 * label and value rows for subclasses that show the header as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    /// <summary>
    /// Class name : FileWriter.
    /// purpose : the base of the writers that write each item as a file of its own (MSG, PDF):
    /// AddFolder makes the folder under the export's root, AddItem writes the item into its
    /// DestinationFolderPath as DestinationFileNameWithoutExtension, adding "(1)", "(2)" to a name
    /// that exists, and each item is reported through the success or failure event.
    /// </summary>
    public abstract class FileWriter : IWriter
    {
        #region Class Variables

        private const string CLASS_NAME = "FileWriter";
        /// <summary>
        /// Static, so every instance of every subclass logs through one logger named "FileWriter".
        /// </summary>
        protected static global::Logger.ExceptionLogger m_objLogFile = new global::Logger.ExceptionLogger(CLASS_NAME);
        private readonly string m_strRootPath;

        public event ExportEventHandler OnExportSuccess;
        public event ExportEventHandler OnExportFailure;

        #endregion

        protected FileWriter(string p_strRootPath)
        {
            m_strRootPath = p_strRootPath;
        }

        #region Behaviors

        /// <summary>
        /// The files' extension, with its dot.
        /// </summary>
        protected abstract string Extension { get; }

        protected abstract void WriteItem(GenericMessageItem p_objItem, string p_strPath);

        public bool AddFolder(Folder p_objFolder)
        {
            try
            {
                // Trimming leaves exactly one backslash between the two parts: root "C:\Out\" and
                // folder "\Inbox\Sub\" give "C:\Out\Inbox\Sub". CreateDirectory also makes missing
                // parents and does nothing for a folder that exists.
                Directory.CreateDirectory(m_strRootPath.TrimEnd('\\') + "\\" + p_objFolder.m_folderPath.Trim('\\'));
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddFolder", ex);
                return false;
            }
        }

        public bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            bool l_bCreated = false;
            // Built before the try so the finally can report even a failure at the first step,
            // such as a null folder.
            ItemInfo l_objInfo = new ItemInfo();
            try
            {
                l_objInfo.FolderPath = p_objFolder.m_folderPath;
                l_objInfo.ReaderID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                // Null params or a null item write nothing and throw nothing. l_bCreated stays
                // false, so the finally reports a failure.
                if (null != p_objParams && null != p_objParams.objGenericMsgItem)
                {
                    l_objInfo.Subject = p_objParams.objGenericMsgItem.Subject;
                    string l_strFolder = p_objParams.DestinationFolderPath.TrimEnd('\\') + "\\";
                    string l_strName = RemoveInvalidChars(p_objParams.DestinationFileNameWithoutExtension);
                    // A name made only of removed characters, such as "???", would leave just the
                    // extension, so it becomes "Untitled".
                    if (l_strName.Length == 0)
                        l_strName = "Untitled";
                    string l_strPath = l_strFolder + l_strName + Extension;
                    // Probes until a name is free: with "Report" and ".pdf", if Report.pdf exists
                    // it tries Report(1).pdf, then Report(2).pdf, and so on. File.Exists is false
                    // while the folder is still missing, so there the first name is taken.
                    for (int l_nCount = 1; File.Exists(l_strPath); l_nCount++)
                        l_strPath = l_strFolder + l_strName + "(" + l_nCount + ")" + Extension;
                    Directory.CreateDirectory(l_strFolder);
                    WriteItem(p_objParams.objGenericMsgItem, l_strPath);
                    l_objInfo.EmlPath = l_strPath;
                    l_bCreated = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddItem", ex);
            }
            finally
            {
                // Runs after the catch, so an exception from WriteItem is logged before the
                // failure event is raised.
                if (l_bCreated)
                    OnExportSuccess?.Invoke(l_objInfo);
                else
                {
                    l_objInfo.ErrorMsg = "Fail To Export";
                    OnExportFailure?.Invoke(l_objInfo);
                }
            }
            return l_bCreated;
        }

        public void Release()
        {
        }

        /// <summary>
        /// The name without the characters a Windows file name cannot hold.
        /// </summary>
        public static string RemoveInvalidChars(string p_strName)
        {
            StringBuilder l_objName = new StringBuilder();
            // A null name counts as empty. Control characters below space are dropped along with
            // the nine listed characters: "a/b:c" gives "abc".
            foreach (char l_cChar in p_strName ?? string.Empty)
                if (l_cChar >= ' ' && "\\/:*?\"<>|".IndexOf(l_cChar) < 0)
                    l_objName.Append(l_cChar);
            return l_objName.ToString();
        }

        /// <summary>
        /// The item's header, as label and value, for the writers that show it as text.
        /// </summary>
        protected static List<KeyValuePair<string, string>> HeaderFields(GenericMessageItem p_objItem)
        {
            // A list of pairs rather than a dictionary, since labels repeat: each distribution
            // list member adds its own "Member" row.
            List<KeyValuePair<string, string>> l_lstFields = new List<KeyValuePair<string, string>>();
            Action<string, object> l_objAdd = (p_strLabel, p_objValue) =>
            {
                // A DateTime of MinValue counts as unset and gives null, and other dates print as
                // "yyyy-MM-dd HH:mm". Everything else goes through Convert.ToString, where null
                // gives an empty string. Empty values are left out.
                string l_strValue = p_objValue is DateTime ? ((DateTime)p_objValue == DateTime.MinValue ? null : ((DateTime)p_objValue).ToString("yyyy-MM-dd HH:mm")) : Convert.ToString(p_objValue);
                if (!string.IsNullOrEmpty(l_strValue))
                    l_lstFields.Add(new KeyValuePair<string, string>(p_strLabel, l_strValue));
            };
            l_objAdd("Subject", p_objItem.Subject);
            // The item classes each derive directly from GenericMessageItem, so at most one of
            // these casts succeeds. A note or a plain item gets only the Subject row.
            Mail l_objMail = p_objItem as Mail;
            AppointmentItem l_objAppointment = p_objItem as AppointmentItem;
            ContactItem l_objContact = p_objItem as ContactItem;
            TaskItem l_objTask = p_objItem as TaskItem;
            JournalItem l_objJournal = p_objItem as JournalItem;
            DistListItem l_objList = p_objItem as DistListItem;
            if (null != l_objMail)
            {
                l_objAdd("From", string.IsNullOrEmpty(l_objMail.SenderEmailAddress) ? l_objMail.SenderName : l_objMail.SenderName + " <" + l_objMail.SenderEmailAddress + ">");
                l_objAdd("To", l_objMail.To);
                l_objAdd("Cc", l_objMail.CC);
                // Falls back to ReceivedDateTime when SentOn is unset. If both are unset the row
                // is dropped.
                l_objAdd("Date", l_objMail.SentOn == DateTime.MinValue ? l_objMail.ReceivedDateTime : l_objMail.SentOn);
            }
            if (null != l_objAppointment)
            {
                l_objAdd("Location", l_objAppointment.Location);
                l_objAdd("Start", l_objAppointment.Start);
                l_objAdd("End", l_objAppointment.End);
                l_objAdd("Attendees", l_objAppointment.RequiredAttendees);
            }
            if (null != l_objContact)
            {
                l_objAdd("File As", l_objContact.FileAs);
                l_objAdd("E-mail", l_objContact.Email1Address);
                l_objAdd("Company", l_objContact.CompanyName);
                l_objAdd("Business phone", l_objContact.BusinessTelephoneNumber);
                l_objAdd("Mobile phone", l_objContact.MobileTelephoneNumber);
            }
            if (null != l_objTask)
            {
                l_objAdd("Start", l_objTask.StartDate);
                l_objAdd("Due", l_objTask.DueDate);
                // An int is never empty, so a task at 0 percent still gets the row "0".
                l_objAdd("% Complete", l_objTask.PercentComplete);
            }
            if (null != l_objJournal)
            {
                l_objAdd("Type", l_objJournal.Type);
                l_objAdd("Start", l_objJournal.Start);
                l_objAdd("End", l_objJournal.End);
            }
            if (null != l_objList)
                foreach (DistListEntry l_objMember in l_objList.Members)
                    l_objAdd("Member", l_objMember.Name + " <" + l_objMember.EmailID + ">");
            return l_lstFields;
        }

        #endregion
    }
}
