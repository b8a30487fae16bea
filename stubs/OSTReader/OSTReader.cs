// STAND-IN for the OST reader: no served package reads the OST format, and a reader of it would
// outgrow all its callers. It implements the project's own IReader2 over a plain UTF-8 text
// listing saved with the .ost extension, read through TORTEZA.MemoryMappedFiles.CFile:
//
//   [Folder]              a folder: "Path: \Inbox\Sub" and "Type: Mail" (a FolderType name)
//   [Item]                an item of the folder above it: "MessageClass: IPM.Note" (IPM.Note,
//                         IPM.Appointment, IPM.Contact, IPM.DistList, IPM.StickyNote, IPM.Task or
//                         IPM.Activity), then "Name: value" lines named after the model's fields
//                         ("\n" in a value is a line break; dates as yyyy-MM-dd HH:mm),
//                         "Attachment: name; base64 content", "Member: name; address; type"
//   [Embedded]            an item carried as an attachment by the item above it
//
// Lines that are empty or start with '#' are passed over.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MemoryMappedFiles;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.OST
{
    public class OSTReader : IReader2
    {
        #region Class Variables

        private const string CLASS_NAME = "OSTReader";
        private const string MAILBOX_ID = "0";
        private static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger(CLASS_NAME);

        private readonly Guid m_Guid = Guid.NewGuid();
        private string m_strPath;
        private readonly List<Folder> m_lstFolders = new List<Folder>();
        private readonly Dictionary<Folder, List<GenericItemID>> m_dictFolderItems = new Dictionary<Folder, List<GenericItemID>>();
        private readonly Dictionary<string, GenericMessageItem> m_dictItems = new Dictionary<string, GenericMessageItem>();

        #endregion

        public string m_strSrcFilePath { get { return m_strPath; } }
        public Guid m_ReaderGuid { get { return m_Guid; } }

        public event ItemFoundEventHandler OnItemFound;

        #region Reading

        /// <summary>
        /// Reads the listing; false, and logged, for a missing or malformed file. Quick and
        /// advanced scans both read the whole file.
        /// </summary>
        public bool OpenFile(string p_strSrcFilePath, ScanType p_ScanType)
        {
            m_strPath = p_strSrcFilePath;
            CFile l_objFile = new CFile(p_strSrcFilePath);
            try
            {
                if (!l_objFile.OpenFile())
                {
                    m_objLogFile.LogError(CLASS_NAME, "OpenFile", "cannot open " + p_strSrcFilePath);
                    return false;
                }
                byte[] l_arrBytes;
                l_objFile.ReadData(out l_arrBytes, 0, (uint)new FileInfo(p_strSrcFilePath).Length);
                Parse(Encoding.UTF8.GetString(l_arrBytes).Split('\n'));
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "OpenFile", p_strSrcFilePath, ex);
                m_lstFolders.Clear();
                m_dictItems.Clear();
                return false;
            }
            finally
            {
                l_objFile.CloseFile();
            }
        }

        private void Parse(string[] p_arrLines)
        {
            Folder l_objFolder = null;
            GenericMessageItem l_objItem = null, l_objTarget = null;
            string l_strBlock = null;
            for (int l_nLine = 0; l_nLine < p_arrLines.Length; l_nLine++)
            {
                string l_strLine = p_arrLines[l_nLine].TrimEnd('\r');
                if (l_strLine.Trim().Length == 0 || l_strLine.StartsWith("#"))
                    continue;
                int l_nColon = l_strLine.IndexOf(": ");
                string l_strName = l_nColon > 0 ? l_strLine.Substring(0, l_nColon) : l_strLine;
                string l_strValue = l_nColon > 0 ? l_strLine.Substring(l_nColon + 2).Replace("\\n", "\n") : null;
                if (l_strLine == "[Folder]" || l_strLine == "[Item]" || l_strLine == "[Embedded]")
                {
                    if (l_strLine != "[Folder]" && (null == l_objFolder || (l_strLine == "[Embedded]" && null == l_objItem)))
                        throw new InvalidDataException("line " + (l_nLine + 1) + ": " + l_strLine + " belongs to nothing");
                    if (l_strLine == "[Folder]")
                    {
                        l_objFolder = new Folder(new FolderID(m_Guid.ToString(), MAILBOX_ID, (m_lstFolders.Count + 1).ToString()), Path.GetFileName(m_strPath), string.Empty, string.Empty);
                        m_lstFolders.Add(l_objFolder);
                        m_dictFolderItems[l_objFolder] = new List<GenericItemID>();
                        l_objItem = null;
                    }
                    l_strBlock = l_strLine;
                    l_objTarget = null;
                }
                else if (l_strBlock == "[Folder]" && l_strName == "Path")
                {
                    l_objFolder.m_folderPath = l_strValue;
                    l_objFolder.m_strFolderName = l_strValue.Substring(l_strValue.LastIndexOf('\\') + 1);
                    Folder l_objParent = m_lstFolders.Find(f => f.m_folderPath == l_strValue.Remove(l_strValue.LastIndexOf('\\')));
                    l_objFolder.m_parentFolderID = null == l_objParent ? string.Empty : l_objParent.m_objFolderID.m_strFolderID;
                }
                else if (l_strBlock == "[Folder]" && l_strName == "Type")
                    l_objFolder.m_FolderType = (FolderType)Enum.Parse(typeof(FolderType), l_strValue);
                else if (null == l_objTarget && l_strName == "MessageClass" && null != l_strBlock && l_strBlock != "[Folder]")
                {
                    l_objTarget = NewItem(l_strValue);
                    l_objTarget.MessageClass = l_strValue;
                    if (l_strBlock == "[Item]")
                        AddItem(l_objFolder, l_objItem = l_objTarget);
                    else
                        l_objItem.Attachments.Add(new Attachment { IsEmbeded = true, EmbeddedMessage = l_objTarget, Position = l_objItem.Attachments.Count + 1 });
                }
                else if (null != l_objTarget && l_nColon > 0)
                    SetField(l_objTarget, l_strName, l_strValue);
                else
                    throw new InvalidDataException("line " + (l_nLine + 1) + ": " + l_strLine);
            }
            // An embedded item is named after its subject.
            foreach (GenericMessageItem l_objOwner in m_dictItems.Values)
                foreach (Attachment l_objAttachment in l_objOwner.Attachments)
                    if (l_objAttachment.IsEmbeded)
                        l_objAttachment.FileName = l_objAttachment.DisplayName = ((GenericMessageItem)l_objAttachment.EmbeddedMessage).Subject;
        }

        private static GenericMessageItem NewItem(string p_strMessageClass)
        {
            switch (p_strMessageClass)
            {
                case "IPM.Note": return new Mail();
                case "IPM.Appointment": return new AppointmentItem();
                case "IPM.Contact": return new ContactItem();
                case "IPM.DistList": return new DistListItem();
                case "IPM.StickyNote": return new NoteItem();
                case "IPM.Task": return new TaskItem();
                case "IPM.Activity": return new JournalItem();
                default: throw new InvalidDataException("unknown message class " + p_strMessageClass);
            }
        }

        /// <summary>
        /// Gives the item its ID (of the kind that fits it) in its folder; a mail also gets the
        /// path of its EML file.
        /// </summary>
        private void AddItem(Folder p_objFolder, GenericMessageItem p_objItem)
        {
            string l_strID = (m_dictItems.Count + 1).ToString();
            GenericItemID l_objID = p_objItem is JournalItem ? new JournalID(m_Guid.ToString(), MAILBOX_ID, p_objFolder.m_objFolderID.m_strFolderID, l_strID)
                : p_objItem is Mail ? new MailID() : p_objItem is AppointmentItem ? new AppointmentID() : p_objItem is ContactItem ? new ContactID()
                : p_objItem is DistListItem ? new DistributionListID() : p_objItem is NoteItem ? (GenericItemID)new NoteID() : new TaskID();
            if (!(p_objItem is JournalItem))
            {
                l_objID.m_objFolderID = p_objFolder.m_objFolderID;
                l_objID.m_strGenericID = l_strID;
            }
            if (p_objItem is Mail)
                ((Mail)p_objItem).m_strEMLFilePath = Path.Combine(Path.GetTempPath(), m_Guid.ToString("N") + "-" + l_strID + ".eml");
            m_dictFolderItems[p_objFolder].Add(l_objID);
            m_dictItems[l_strID] = p_objItem;
        }

        private static void SetField(GenericMessageItem p_objItem, string p_strName, string p_strValue)
        {
            string[] l_arrParts = p_strValue.Split(new[] { "; " }, StringSplitOptions.None);
            if (p_strName == "Attachment" && l_arrParts.Length == 2)
            {
                p_objItem.Attachments.Add(new Attachment { FileName = l_arrParts[0], DisplayName = l_arrParts[0], AsArray = Convert.FromBase64String(l_arrParts[1]), Type = 1, Position = p_objItem.Attachments.Count + 1 });
                return;
            }
            if (p_strName == "Member" && l_arrParts.Length == 3 && p_objItem is DistListItem)
            {
                ((DistListItem)p_objItem).Members.Add(new DistListEntry { Name = l_arrParts[0], EmailID = l_arrParts[1], Type = l_arrParts[2] });
                return;
            }
            FieldInfo l_objField = p_objItem.GetType().GetField(p_strName, BindingFlags.Public | BindingFlags.Instance);
            if (null == l_objField)
                throw new InvalidDataException("no field " + p_strName + " in " + p_objItem.GetType().Name);
            l_objField.SetValue(p_objItem, l_objField.FieldType == typeof(DateTime)
                ? DateTime.Parse(p_strValue, CultureInfo.InvariantCulture)
                : Convert.ChangeType(p_strValue, l_objField.FieldType, CultureInfo.InvariantCulture));
        }

        #endregion

        #region IReader2

        public Folder[] GetFolders()
        {
            return m_lstFolders.ToArray();
        }

        /// <summary>
        /// Raises OnItemFound for each item of the folder; false for a folder it does not hold.
        /// </summary>
        public bool GetFolderItems(GetParams p_objParams, FolderID p_objFolderID)
        {
            Folder l_objFolder = m_lstFolders.Find(f => f.m_objFolderID.m_strFolderID == p_objFolderID.m_strFolderID);
            if (null == l_objFolder)
                return false;
            foreach (GenericItemID l_objID in m_dictFolderItems[l_objFolder])
                if (null != OnItemFound)
                    OnItemFound(this, p_objParams, l_objID, m_dictItems[l_objID.m_strGenericID]);
            return true;
        }

        private T GetItem<T>(GenericItemID p_objID) where T : GenericMessageItem
        {
            GenericMessageItem l_objItem;
            return m_dictItems.TryGetValue(p_objID.m_strGenericID, out l_objItem) ? l_objItem as T : null;
        }

        /// <summary>
        /// Every getter ignores p_objParams, so an item comes back with all its attachments even
        /// when AttachFilter.ExcludeAll is set. GetParams, by contrast, has ExcludeAll leave every
        /// attachment out of the items a reader returns.
        /// </summary>
        public Mail GetMail(GetParams p_objParams, MailID p_objID) { return GetItem<Mail>(p_objID); }
        public AppointmentItem GetCalendar(GetParams p_objParams, AppointmentID p_objID) { return GetItem<AppointmentItem>(p_objID); }
        public ContactItem GetContact(GetParams p_objParams, ContactID p_objID) { return GetItem<ContactItem>(p_objID); }
        public DistListItem GetDistributionList(GetParams p_objParams, DistributionListID p_objID) { return GetItem<DistListItem>(p_objID); }
        public NoteItem GetNote(GetParams p_objParams, NoteID p_objID) { return GetItem<NoteItem>(p_objID); }
        public TaskItem GetTask(GetParams p_objParams, TaskID p_objID) { return GetItem<TaskItem>(p_objID); }
        public JournalItem GetJournal(GetParams p_objParams, JournalID p_objID) { return GetItem<JournalItem>(p_objID); }

        #endregion
    }
}
