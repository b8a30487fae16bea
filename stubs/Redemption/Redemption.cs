// STAND-IN for the Redemption COM library (Outlook MAPI), which exists for Windows only.
// It holds only the members that the PST writer (PSTWriter/) calls. A store is a plain text
// file at the PST's path: its folders live in memory under IPMRootFolder, and each item saved is
// appended to the file as a block (folder path, message class, the properties set through
// setters, Fields and set_Fields, recipients, members, recurrence, attachments), so the file grows
// as items are written and can be read back. SaveAs(path, olMSG) writes the same block to path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Redemption
{
    public enum rdoItemType { olMailItem, olAppointmentItem, olContactItem, olTaskItem, olJournalItem, olNoteItem, olDistributionListItem }
    public enum rdoDefaultFolders { olFolderCalendar = 9, olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderInbox = 6 }
    public enum rdoAttachmentType { olByValue = 1 }
    public enum rdoSaveAsType { olMSG = 3 }
    public enum rdoBodyFormat { olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }
    public enum rdoMeetingStatus { olMeeting = 1 }
    public enum rdoRecurrenceType
    {
        rdoRecurrenceDaily = 0, rdoRecurrenceWeekly = 1, rdoRecurrenceMonthly = 2, rdoRecurrenceMonthNth = 3, rdoRecurrenceYearly = 5, rdoRecurrenceYearNth = 6,
        olRecursDaily = 0, olRecursWeekly = 1, olRecursMonthly = 2, olRecursYearly = 5
    }
    public enum rdoDayOfWeek { olSunday = 1, olMonday = 2, olTuesday = 4, olWednesday = 8, olThursday = 16, olFriday = 32, olSaturday = 64 }
    public enum rdoBusyStatus { }
    public enum rdoNetMeetingType { }
    public enum rdoFileUnderId { }
    public enum rdoGender { }
    public enum rdoMailingAddress { }
    public enum rdoNoteColor { }
    public enum rdoTaskDelegationState { }

    /// <summary>
    /// The properties set on an object, by name or by property tag, in the order first set.
    /// </summary>
    public class RDOPropertyBag
    {
        private readonly List<string> m_lstNames = new List<string>();
        private readonly Dictionary<string, object> m_dictValues = new Dictionary<string, object>();

        internal T Get<T>(string p_strName)
        {
            object l_objValue;
            return m_dictValues.TryGetValue(p_strName, out l_objValue) && l_objValue is T ? (T)l_objValue : default(T);
        }

        internal void Set(string p_strName, object p_objValue)
        {
            if (!m_dictValues.ContainsKey(p_strName))
                m_lstNames.Add(p_strName);
            m_dictValues[p_strName] = p_objValue;
        }

        public RDOFields Fields { get { return new RDOFields(this); } }

        public void set_Fields(object p_objKey, object p_objValue)
        {
            Set(RDOFields.KeyName(p_objKey), p_objValue);
        }

        /// <summary>
        /// "Name: value" for each property, joined by the separator.
        /// </summary>
        internal string Describe(string p_strSeparator)
        {
            List<string> l_lstParts = new List<string>();
            foreach (string l_strName in m_lstNames)
            {
                object l_objValue = m_dictValues[l_strName];
                string l_strValue = l_objValue is DateTime ? ((DateTime)l_objValue).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)
                    : l_objValue is byte[] ? ((byte[])l_objValue).Length + " bytes" : Convert.ToString(l_objValue);
                l_lstParts.Add(l_strName + ": " + (l_strValue ?? string.Empty).Replace("\r", "").Replace("\n", "\\n"));
            }
            return string.Join(p_strSeparator, l_lstParts.ToArray());
        }
    }

    /// <summary>
    /// The Fields[...] form of set_Fields: a property tag (number or "0x..." text) or a DASL name.
    /// </summary>
    public class RDOFields
    {
        private readonly RDOPropertyBag m_objOwner;

        internal RDOFields(RDOPropertyBag p_objOwner) { m_objOwner = p_objOwner; }

        internal static string KeyName(object p_objKey)
        {
            return p_objKey is int ? "0x" + ((int)p_objKey).ToString("X8") : Convert.ToString(p_objKey);
        }

        public object this[object p_objKey]
        {
            get { return m_objOwner.Get<object>(KeyName(p_objKey)); }
            set { m_objOwner.Set(KeyName(p_objKey), value); }
        }
    }

    public class RDOSession
    {
        private RDOPstStore m_objStore;

        /// <summary>
        /// Creates the store file at p_strPath (format 1), or opens the one there (format 2).
        /// </summary>
        public RDOPstStore LogonPstStore(string p_strPath, object p_objFormat = null, object p_objDisplayName = null, object p_objPassword = null, object p_objEncryption = null)
        {
            if (!File.Exists(p_strPath))
            {
                if (2 == Convert.ToInt32(p_objFormat))
                    throw new FileNotFoundException("No store at " + p_strPath, p_strPath);
                // Only the display name is used, and it goes into the first line of a plain text
                // file. The password and encryption arguments are ignored here, while Redemption
                // applies them to the PST file it creates.
                File.WriteAllText(p_strPath, "[Store] " + Convert.ToString(p_objDisplayName) + Environment.NewLine);
            }
            m_objStore = new RDOPstStore(p_strPath);
            return m_objStore;
        }

        /// <summary>
        /// The folder at a '\'-separated path under the store's IPM root; throws when there is none.
        /// </summary>
        public RDOFolder GetFolderFromPath(string p_strPath)
        {
            RDOFolder l_objFolder = m_objStore.IPMRootFolder;
            foreach (string l_strName in p_strPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                l_objFolder = l_objFolder.Folders.Find(l_strName);
                if (null == l_objFolder)
                    throw new IOException("No folder " + p_strPath);
            }
            return l_objFolder;
        }
    }

    public class RDOPstStore
    {
        internal readonly string m_strPath;

        internal RDOPstStore(string p_strPath)
        {
            m_strPath = p_strPath;
            // Each logon starts with an empty in-memory folder tree, even when the file already
            // holds items. Folders added in an earlier session must be added again before
            // GetFolderFromPath can find them. Redemption, by contrast, opens an existing PST
            // together with the folders already in it.
            IPMRootFolder = new RDOFolder(this, null, string.Empty);
        }

        public RDOFolder IPMRootFolder { get; private set; }

        public void ValidateIPMTree() { }
    }

    public class RDOFolder
    {
        internal readonly RDOPstStore m_objStore;
        private readonly RDOFolder m_objParent;

        internal RDOFolder(RDOPstStore p_objStore, RDOFolder p_objParent, string p_strName)
        {
            m_objStore = p_objStore;
            m_objParent = p_objParent;
            Name = p_strName;
            Folders = new RDOFolders(this);
            Items = new RDOItems(this);
        }

        public string Name { get; private set; }
        public RDOFolders Folders { get; private set; }
        public RDOItems Items { get; private set; }

        /// <summary>
        /// "\Inbox\Sub"; the IPM root is "".
        /// </summary>
        internal string FolderPath { get { return null == m_objParent ? string.Empty : m_objParent.FolderPath + "\\" + Name; } }
    }

    public class RDOFolders : IEnumerable
    {
        private readonly RDOFolder m_objOwner;
        private readonly List<RDOFolder> m_lstFolders = new List<RDOFolder>();

        internal RDOFolders(RDOFolder p_objOwner) { m_objOwner = p_objOwner; }

        internal RDOFolder Find(string p_strName)
        {
            return m_lstFolders.Find(f => string.Equals(f.Name, p_strName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A new subfolder; throws when one of that name exists.
        /// </summary>
        public RDOFolder Add(string p_strName, object p_objType = null)
        {
            if (null != Find(p_strName))
                throw new IOException("A folder named " + p_strName + " exists");
            RDOFolder l_objFolder = new RDOFolder(m_objOwner.m_objStore, m_objOwner, p_strName);
            m_lstFolders.Add(l_objFolder);
            return l_objFolder;
        }

        public IEnumerator GetEnumerator() { return m_lstFolders.GetEnumerator(); }
    }

    public class RDOItems
    {
        private readonly RDOFolder m_objOwner;

        internal RDOItems(RDOFolder p_objOwner) { m_objOwner = p_objOwner; }

        /// <summary>
        /// A new, unsaved item of the type in this folder.
        /// </summary>
        public object Add(object p_objType = null)
        {
            RDOItem l_objItem;
            switch ((rdoItemType)p_objType)
            {
                case rdoItemType.olAppointmentItem: l_objItem = new RDOAppointmentItem(); break;
                case rdoItemType.olContactItem: l_objItem = new RDOContactItem(); break;
                case rdoItemType.olTaskItem: l_objItem = new RDOTaskItem(); break;
                case rdoItemType.olJournalItem: l_objItem = new RDOJournalItem(); break;
                case rdoItemType.olNoteItem: l_objItem = new RDONoteItem(); break;
                case rdoItemType.olDistributionListItem: l_objItem = new RDODistListItem(); break;
                default: l_objItem = new RDOMail(); break;
            }
            l_objItem.m_objFolder = m_objOwner;
            return l_objItem;
        }
    }

    /// <summary>
    /// What every item has; Save appends the item's block to its store file.
    /// </summary>
    public abstract class RDOItem : RDOPropertyBag
    {
        internal RDOFolder m_objFolder;
        internal readonly List<string> m_lstLines = new List<string>();
        internal RDORecurrencePattern m_objRecurrence;

        protected RDOItem(string p_strMessageClass)
        {
            MessageClass = p_strMessageClass;
            Attachments = new RDOAttachments();
            Recipients = new RDORecipients();
        }

        public bool AlternateRecipientAllowed { get => Get<bool>("AlternateRecipientAllowed"); set => Set("AlternateRecipientAllowed", value); }
        public bool AutoForwarded { get => Get<bool>("AutoForwarded"); set => Set("AutoForwarded", value); }
        public bool DeleteAfterSubmit { get => Get<bool>("DeleteAfterSubmit"); set => Set("DeleteAfterSubmit", value); }
        public bool DownloadPictures { get => Get<bool>("DownloadPictures"); set => Set("DownloadPictures", value); }
        public bool HidePaperClip { get => Get<bool>("HidePaperClip"); set => Set("HidePaperClip", value); }
        public bool NoAging { get => Get<bool>("NoAging"); set => Set("NoAging", value); }
        public bool OriginatorDeliveryReportRequested { get => Get<bool>("OriginatorDeliveryReportRequested"); set => Set("OriginatorDeliveryReportRequested", value); }
        public bool ReadReceiptRequested { get => Get<bool>("ReadReceiptRequested"); set => Set("ReadReceiptRequested", value); }
        public bool RecipientReassignmentProhibited { get => Get<bool>("RecipientReassignmentProhibited"); set => Set("RecipientReassignmentProhibited", value); }
        public bool ReminderOverrideDefault { get => Get<bool>("ReminderOverrideDefault"); set => Set("ReminderOverrideDefault", value); }
        public bool ReminderPlaySound { get => Get<bool>("ReminderPlaySound"); set => Set("ReminderPlaySound", value); }
        public bool ReminderSet { get => Get<bool>("ReminderSet"); set => Set("ReminderSet", value); }
        public bool UnRead { get => Get<bool>("UnRead"); set => Set("UnRead", value); }
        public bool Sent { get => Get<bool>("Sent"); set => Set("Sent", value); }
        public string BCC { get => Get<string>("BCC"); set => Set("BCC", value); }
        public string BillingInformation { get => Get<string>("BillingInformation"); set => Set("BillingInformation", value); }
        public string Body { get => Get<string>("Body"); set => Set("Body", value); }
        public string CC { get => Get<string>("CC"); set => Set("CC", value); }
        public string Categories { get => Get<string>("Categories"); set => Set("Categories", value); }
        public string Companies { get => Get<string>("Companies"); set => Set("Companies", value); }
        public string ConversationTopic { get => Get<string>("ConversationTopic"); set => Set("ConversationTopic", value); }
        public string FlagRequest { get => Get<string>("FlagRequest"); set => Set("FlagRequest", value); }
        public string HTMLBody { get => Get<string>("HTMLBody"); set => Set("HTMLBody", value); }
        public string MessageClass { get => Get<string>("MessageClass"); set => Set("MessageClass", value); }
        public string Mileage { get => Get<string>("Mileage"); set => Set("Mileage", value); }
        public string RTFBody { get => Get<string>("RTFBody"); set => Set("RTFBody", value); }
        public string ReceivedByName { get => Get<string>("ReceivedByName"); set => Set("ReceivedByName", value); }
        public string ReceivedOnBehalfOfName { get => Get<string>("ReceivedOnBehalfOfName"); set => Set("ReceivedOnBehalfOfName", value); }
        public string ReminderSoundFile { get => Get<string>("ReminderSoundFile"); set => Set("ReminderSoundFile", value); }
        public string SenderEmailAddress { get => Get<string>("SenderEmailAddress"); set => Set("SenderEmailAddress", value); }
        public string SenderEmailType { get => Get<string>("SenderEmailType"); set => Set("SenderEmailType", value); }
        public string SenderEntryID { get => Get<string>("SenderEntryID"); set => Set("SenderEntryID", value); }
        public string SenderName { get => Get<string>("SenderName"); set => Set("SenderName", value); }
        public string SentOnBehalfOfEmailAddress { get => Get<string>("SentOnBehalfOfEmailAddress"); set => Set("SentOnBehalfOfEmailAddress", value); }
        public string SentOnBehalfOfEmailType { get => Get<string>("SentOnBehalfOfEmailType"); set => Set("SentOnBehalfOfEmailType", value); }
        public string SentOnBehalfOfEntryID { get => Get<string>("SentOnBehalfOfEntryID"); set => Set("SentOnBehalfOfEntryID", value); }
        public string SentOnBehalfOfName { get => Get<string>("SentOnBehalfOfName"); set => Set("SentOnBehalfOfName", value); }
        public string Subject { get => Get<string>("Subject"); set => Set("Subject", value); }
        public string To { get => Get<string>("To"); set => Set("To", value); }
        public string VotingOptions { get => Get<string>("VotingOptions"); set => Set("VotingOptions", value); }
        public string VotingResponse { get => Get<string>("VotingResponse"); set => Set("VotingResponse", value); }
        public string ReceivedOnBehalfOfEntryID { get => Get<string>("ReceivedOnBehalfOfEntryID"); set => Set("ReceivedOnBehalfOfEntryID", value); }
        public string ReceivedByEntryID { get => Get<string>("ReceivedByEntryID"); set => Set("ReceivedByEntryID", value); }
        public int BodyFormat { get => Get<int>("BodyFormat"); set => Set("BodyFormat", value); }
        public int FlagIcon { get => Get<int>("FlagIcon"); set => Set("FlagIcon", value); }
        public int FlagStatus { get => Get<int>("FlagStatus"); set => Set("FlagStatus", value); }
        public int Importance { get => Get<int>("Importance"); set => Set("Importance", value); }
        public int InternetCodepage { get => Get<int>("InternetCodepage"); set => Set("InternetCodepage", value); }
        public int Sensitivity { get => Get<int>("Sensitivity"); set => Set("Sensitivity", value); }
        public int _Reserved4 { get => Get<int>("_Reserved4"); set => Set("_Reserved4", value); }
        public DateTime DeferredDeliveryTime { get => Get<DateTime>("DeferredDeliveryTime"); set => Set("DeferredDeliveryTime", value); }
        public DateTime ReceivedTime { get => Get<DateTime>("ReceivedTime"); set => Set("ReceivedTime", value); }
        public DateTime ReminderTime { get => Get<DateTime>("ReminderTime"); set => Set("ReminderTime", value); }
        public DateTime SentOn { get => Get<DateTime>("SentOn"); set => Set("SentOn", value); }
        public DateTime ExpiryTime { get => Get<DateTime>("ExpiryTime"); set => Set("ExpiryTime", value); }
        public DateTime FlagDueBy { get => Get<DateTime>("FlagDueBy"); set => Set("FlagDueBy", value); }
        public object Parent { get { return m_objFolder; } }
        public RDOAttachments Attachments { get; private set; }
        public RDORecipients Recipients { get; private set; }

        public void Save()
        {
            // Each call appends a new block to the store file, so saving the same item twice
            // leaves two blocks in the file. Redemption commits the item to the store and updates
            // that same message on a later save.
            File.AppendAllText(m_objFolder.m_objStore.m_strPath, Block());
        }

        public void SaveAs(string p_strPath, object p_objType = null)
        {
            // The type argument is ignored and the text block is written to the path. With olMSG,
            // Redemption writes an Outlook message file.
            File.WriteAllText(p_strPath, Block());
        }

        private string Block()
        {
            StringBuilder l_objBlock = new StringBuilder();
            l_objBlock.AppendLine("[Item]");
            l_objBlock.AppendLine("Folder: " + m_objFolder.FolderPath);
            l_objBlock.AppendLine(Describe(Environment.NewLine));
            foreach (RDORecipient l_objRecipient in Recipients.m_lstRecipients)
                l_objBlock.AppendLine("Recipient: " + l_objRecipient.Name + "; " + l_objRecipient.Describe("; "));
            foreach (string l_strLine in m_lstLines)
                l_objBlock.AppendLine(l_strLine);
            if (null != m_objRecurrence)
                l_objBlock.AppendLine("Recurrence: " + m_objRecurrence.Describe("; "));
            foreach (RDOAttachment l_objAttachment in Attachments.m_lstAttachments)
                l_objBlock.AppendLine("Attachment: " + l_objAttachment.Describe("; "));
            l_objBlock.AppendLine("[End]");
            return l_objBlock.ToString();
        }
    }

    public interface IRDOMail { void SaveAs(string p_strPath, object p_objType = null); }
    public interface IRDOAppointmentItem : IRDOMail { }
    public interface IRDOContactItem : IRDOMail { }
    public interface IRDOTaskItem : IRDOMail { }
    public interface IRDONoteItem : IRDOMail { }
    public interface IRDOJournalItem : IRDOMail { }
    public interface IRDODistListItem : IRDOMail { }

    public class RDOMail : RDOItem, IRDOMail
    {
        public RDOMail() : base("IPM.Note") { }
    }

    public class RDOAppointmentItem : RDOItem, IRDOAppointmentItem
    {
        public RDOAppointmentItem() : base("IPM.Appointment") { }

        public bool AllDayEvent { get => Get<bool>("AllDayEvent"); set => Set("AllDayEvent", value); }
        public bool ConferenceServerAllowExternal { get => Get<bool>("ConferenceServerAllowExternal"); set => Set("ConferenceServerAllowExternal", value); }
        public bool ForceUpdateToAllAttendees { get => Get<bool>("ForceUpdateToAllAttendees"); set => Set("ForceUpdateToAllAttendees", value); }
        public bool IsOnlineMeeting { get => Get<bool>("IsOnlineMeeting"); set => Set("IsOnlineMeeting", value); }
        public bool NetMeetingAutoStart { get => Get<bool>("NetMeetingAutoStart"); set => Set("NetMeetingAutoStart", value); }
        public bool ResponseRequested { get => Get<bool>("ResponseRequested"); set => Set("ResponseRequested", value); }
        public bool SendAsICal { get => Get<bool>("SendAsICal"); set => Set("SendAsICal", value); }
        public rdoBusyStatus BusyStatus { get => Get<rdoBusyStatus>("BusyStatus"); set => Set("BusyStatus", value); }
        public rdoMeetingStatus MeetingStatus { get => Get<rdoMeetingStatus>("MeetingStatus"); set => Set("MeetingStatus", value); }
        public rdoNetMeetingType NetMeetingType { get => Get<rdoNetMeetingType>("NetMeetingType"); set => Set("NetMeetingType", value); }
        public string ConferenceServerPassword { get => Get<string>("ConferenceServerPassword"); set => Set("ConferenceServerPassword", value); }
        public string GlobalAppointmentID { get => Get<string>("GlobalAppointmentID"); set => Set("GlobalAppointmentID", value); }
        public string Location { get => Get<string>("Location"); set => Set("Location", value); }
        public string MeetingWorkspaceURL { get => Get<string>("MeetingWorkspaceURL"); set => Set("MeetingWorkspaceURL", value); }
        public string NetMeetingDocPathName { get => Get<string>("NetMeetingDocPathName"); set => Set("NetMeetingDocPathName", value); }
        public string NetMeetingOrganizerAlias { get => Get<string>("NetMeetingOrganizerAlias"); set => Set("NetMeetingOrganizerAlias", value); }
        public string NetMeetingServer { get => Get<string>("NetMeetingServer"); set => Set("NetMeetingServer", value); }
        public string NetShowURL { get => Get<string>("NetShowURL"); set => Set("NetShowURL", value); }
        public string OptionalAttendees { get => Get<string>("OptionalAttendees"); set => Set("OptionalAttendees", value); }
        public string RequiredAttendees { get => Get<string>("RequiredAttendees"); set => Set("RequiredAttendees", value); }
        public string Resources { get => Get<string>("Resources"); set => Set("Resources", value); }
        public int Duration { get => Get<int>("Duration"); set => Set("Duration", value); }
        public int ReminderMinutesBeforeStart { get => Get<int>("ReminderMinutesBeforeStart"); set => Set("ReminderMinutesBeforeStart", value); }
        public DateTime End { get => Get<DateTime>("End"); set => Set("End", value); }
        public DateTime EndInEndTimeZone { get => Get<DateTime>("EndInEndTimeZone"); set => Set("EndInEndTimeZone", value); }
        public DateTime EndUTC { get => Get<DateTime>("EndUTC"); set => Set("EndUTC", value); }
        public DateTime Start { get => Get<DateTime>("Start"); set => Set("Start", value); }
        public DateTime StartInStartTimeZone { get => Get<DateTime>("StartInStartTimeZone"); set => Set("StartInStartTimeZone", value); }
        public DateTime StartUTC { get => Get<DateTime>("StartUTC"); set => Set("StartUTC", value); }
        public DateTime ReplyTime { get => Get<DateTime>("ReplyTime"); set => Set("ReplyTime", value); }
        public RDORecurrencePattern GetRecurrencePattern()
        {
            return m_objRecurrence ?? (m_objRecurrence = new RDORecurrencePattern());
        }
    }

    public class RDOContactItem : RDOItem, IRDOContactItem
    {
        public RDOContactItem() : base("IPM.Contact") { }

        public DateTime Anniversary { get => Get<DateTime>("Anniversary"); set => Set("Anniversary", value); }
        public DateTime Birthday { get => Get<DateTime>("Birthday"); set => Set("Birthday", value); }
        public bool Journal { get => Get<bool>("Journal"); set => Set("Journal", value); }
        public rdoFileUnderId FileUnderId { get => Get<rdoFileUnderId>("FileUnderId"); set => Set("FileUnderId", value); }
        public rdoGender Gender { get => Get<rdoGender>("Gender"); set => Set("Gender", value); }
        public rdoMailingAddress SelectedMailingAddress { get => Get<rdoMailingAddress>("SelectedMailingAddress"); set => Set("SelectedMailingAddress", value); }
        public string AssistantName { get => Get<string>("AssistantName"); set => Set("AssistantName", value); }
        public string AssistantTelephoneNumber { get => Get<string>("AssistantTelephoneNumber"); set => Set("AssistantTelephoneNumber", value); }
        public string Business2TelephoneNumber { get => Get<string>("Business2TelephoneNumber"); set => Set("Business2TelephoneNumber", value); }
        public string BusinessAddress { get => Get<string>("BusinessAddress"); set => Set("BusinessAddress", value); }
        public string BusinessAddressCity { get => Get<string>("BusinessAddressCity"); set => Set("BusinessAddressCity", value); }
        public string BusinessAddressCountry { get => Get<string>("BusinessAddressCountry"); set => Set("BusinessAddressCountry", value); }
        public string BusinessAddressPostOfficeBox { get => Get<string>("BusinessAddressPostOfficeBox"); set => Set("BusinessAddressPostOfficeBox", value); }
        public string BusinessAddressPostalCode { get => Get<string>("BusinessAddressPostalCode"); set => Set("BusinessAddressPostalCode", value); }
        public string BusinessAddressState { get => Get<string>("BusinessAddressState"); set => Set("BusinessAddressState", value); }
        public string BusinessAddressStreet { get => Get<string>("BusinessAddressStreet"); set => Set("BusinessAddressStreet", value); }
        public string BusinessFaxNumber { get => Get<string>("BusinessFaxNumber"); set => Set("BusinessFaxNumber", value); }
        public string BusinessHomePage { get => Get<string>("BusinessHomePage"); set => Set("BusinessHomePage", value); }
        public string BusinessTelephoneNumber { get => Get<string>("BusinessTelephoneNumber"); set => Set("BusinessTelephoneNumber", value); }
        public string CallbackTelephoneNumber { get => Get<string>("CallbackTelephoneNumber"); set => Set("CallbackTelephoneNumber", value); }
        public string CarTelephoneNumber { get => Get<string>("CarTelephoneNumber"); set => Set("CarTelephoneNumber", value); }
        public string Children { get => Get<string>("Children"); set => Set("Children", value); }
        public string CompanyMainTelephoneNumber { get => Get<string>("CompanyMainTelephoneNumber"); set => Set("CompanyMainTelephoneNumber", value); }
        public string CompanyName { get => Get<string>("CompanyName"); set => Set("CompanyName", value); }
        public string ComputerNetworkName { get => Get<string>("ComputerNetworkName"); set => Set("ComputerNetworkName", value); }
        public string ContactAccount { get => Get<string>("ContactAccount"); set => Set("ContactAccount", value); }
        public string CustomerID { get => Get<string>("CustomerID"); set => Set("CustomerID", value); }
        public string Department { get => Get<string>("Department"); set => Set("Department", value); }
        public string Email1Address { get => Get<string>("Email1Address"); set => Set("Email1Address", value); }
        public string Email1AddressType { get => Get<string>("Email1AddressType"); set => Set("Email1AddressType", value); }
        public string Email1DisplayName { get => Get<string>("Email1DisplayName"); set => Set("Email1DisplayName", value); }
        public string Email1EntryID { get => Get<string>("Email1EntryID"); set => Set("Email1EntryID", value); }
        public string Email2Address { get => Get<string>("Email2Address"); set => Set("Email2Address", value); }
        public string Email2AddressType { get => Get<string>("Email2AddressType"); set => Set("Email2AddressType", value); }
        public string Email2DisplayName { get => Get<string>("Email2DisplayName"); set => Set("Email2DisplayName", value); }
        public string Email2EntryID { get => Get<string>("Email2EntryID"); set => Set("Email2EntryID", value); }
        public string Email3Address { get => Get<string>("Email3Address"); set => Set("Email3Address", value); }
        public string Email3AddressType { get => Get<string>("Email3AddressType"); set => Set("Email3AddressType", value); }
        public string Email3DisplayName { get => Get<string>("Email3DisplayName"); set => Set("Email3DisplayName", value); }
        public string Email3EntryID { get => Get<string>("Email3EntryID"); set => Set("Email3EntryID", value); }
        public string FTPSite { get => Get<string>("FTPSite"); set => Set("FTPSite", value); }
        public string FileAs { get => Get<string>("FileAs"); set => Set("FileAs", value); }
        public string FirstName { get => Get<string>("FirstName"); set => Set("FirstName", value); }
        public string FullName { get => Get<string>("FullName"); set => Set("FullName", value); }
        public string GovernmentIDNumber { get => Get<string>("GovernmentIDNumber"); set => Set("GovernmentIDNumber", value); }
        public string Hobby { get => Get<string>("Hobby"); set => Set("Hobby", value); }
        public string Home2TelephoneNumber { get => Get<string>("Home2TelephoneNumber"); set => Set("Home2TelephoneNumber", value); }
        public string HomeAddress { get => Get<string>("HomeAddress"); set => Set("HomeAddress", value); }
        public string HomeAddressCity { get => Get<string>("HomeAddressCity"); set => Set("HomeAddressCity", value); }
        public string HomeAddressCountry { get => Get<string>("HomeAddressCountry"); set => Set("HomeAddressCountry", value); }
        public string HomeAddressPostOfficeBox { get => Get<string>("HomeAddressPostOfficeBox"); set => Set("HomeAddressPostOfficeBox", value); }
        public string HomeAddressPostalCode { get => Get<string>("HomeAddressPostalCode"); set => Set("HomeAddressPostalCode", value); }
        public string HomeAddressState { get => Get<string>("HomeAddressState"); set => Set("HomeAddressState", value); }
        public string HomeAddressStreet { get => Get<string>("HomeAddressStreet"); set => Set("HomeAddressStreet", value); }
        public string HomeFaxNumber { get => Get<string>("HomeFaxNumber"); set => Set("HomeFaxNumber", value); }
        public string HomeTelephoneNumber { get => Get<string>("HomeTelephoneNumber"); set => Set("HomeTelephoneNumber", value); }
        public string IMAddress { get => Get<string>("IMAddress"); set => Set("IMAddress", value); }
        public string ISDNNumber { get => Get<string>("ISDNNumber"); set => Set("ISDNNumber", value); }
        public string Initials { get => Get<string>("Initials"); set => Set("Initials", value); }
        public string InternetFreeBusyAddress { get => Get<string>("InternetFreeBusyAddress"); set => Set("InternetFreeBusyAddress", value); }
        public string JobTitle { get => Get<string>("JobTitle"); set => Set("JobTitle", value); }
        public string Language { get => Get<string>("Language"); set => Set("Language", value); }
        public string LastName { get => Get<string>("LastName"); set => Set("LastName", value); }
        public string MailingAddress { get => Get<string>("MailingAddress"); set => Set("MailingAddress", value); }
        public string MailingAddressCity { get => Get<string>("MailingAddressCity"); set => Set("MailingAddressCity", value); }
        public string MailingAddressCountry { get => Get<string>("MailingAddressCountry"); set => Set("MailingAddressCountry", value); }
        public string MailingAddressPostOfficeBox { get => Get<string>("MailingAddressPostOfficeBox"); set => Set("MailingAddressPostOfficeBox", value); }
        public string MailingAddressPostalCode { get => Get<string>("MailingAddressPostalCode"); set => Set("MailingAddressPostalCode", value); }
        public string MailingAddressState { get => Get<string>("MailingAddressState"); set => Set("MailingAddressState", value); }
        public string MailingAddressStreet { get => Get<string>("MailingAddressStreet"); set => Set("MailingAddressStreet", value); }
        public string ManagerName { get => Get<string>("ManagerName"); set => Set("ManagerName", value); }
        public string MiddleName { get => Get<string>("MiddleName"); set => Set("MiddleName", value); }
        public string MobileTelephoneNumber { get => Get<string>("MobileTelephoneNumber"); set => Set("MobileTelephoneNumber", value); }
        public string NetMeetingAlias { get => Get<string>("NetMeetingAlias"); set => Set("NetMeetingAlias", value); }
        public string NetMeetingServer { get => Get<string>("NetMeetingServer"); set => Set("NetMeetingServer", value); }
        public string NickName { get => Get<string>("NickName"); set => Set("NickName", value); }
        public string OfficeLocation { get => Get<string>("OfficeLocation"); set => Set("OfficeLocation", value); }
        public string OrganizationalIDNumber { get => Get<string>("OrganizationalIDNumber"); set => Set("OrganizationalIDNumber", value); }
        public string OtherAddress { get => Get<string>("OtherAddress"); set => Set("OtherAddress", value); }
        public string OtherAddressCity { get => Get<string>("OtherAddressCity"); set => Set("OtherAddressCity", value); }
        public string OtherAddressCountry { get => Get<string>("OtherAddressCountry"); set => Set("OtherAddressCountry", value); }
        public string OtherAddressPostOfficeBox { get => Get<string>("OtherAddressPostOfficeBox"); set => Set("OtherAddressPostOfficeBox", value); }
        public string OtherAddressPostalCode { get => Get<string>("OtherAddressPostalCode"); set => Set("OtherAddressPostalCode", value); }
        public string OtherAddressState { get => Get<string>("OtherAddressState"); set => Set("OtherAddressState", value); }
        public string OtherAddressStreet { get => Get<string>("OtherAddressStreet"); set => Set("OtherAddressStreet", value); }
        public string OtherFaxNumber { get => Get<string>("OtherFaxNumber"); set => Set("OtherFaxNumber", value); }
        public string OtherTelephoneNumber { get => Get<string>("OtherTelephoneNumber"); set => Set("OtherTelephoneNumber", value); }
        public string PagerNumber { get => Get<string>("PagerNumber"); set => Set("PagerNumber", value); }
        public string PersonalHomePage { get => Get<string>("PersonalHomePage"); set => Set("PersonalHomePage", value); }
        public string PrimaryTelephoneNumber { get => Get<string>("PrimaryTelephoneNumber"); set => Set("PrimaryTelephoneNumber", value); }
        public string Profession { get => Get<string>("Profession"); set => Set("Profession", value); }
        public string RadioTelephoneNumber { get => Get<string>("RadioTelephoneNumber"); set => Set("RadioTelephoneNumber", value); }
        public string ReferredBy { get => Get<string>("ReferredBy"); set => Set("ReferredBy", value); }
        public string Spouse { get => Get<string>("Spouse"); set => Set("Spouse", value); }
        public string Suffix { get => Get<string>("Suffix"); set => Set("Suffix", value); }
        public string TTYTDDTelephoneNumber { get => Get<string>("TTYTDDTelephoneNumber"); set => Set("TTYTDDTelephoneNumber", value); }
        public string TelexNumber { get => Get<string>("TelexNumber"); set => Set("TelexNumber", value); }
        public string Title { get => Get<string>("Title"); set => Set("Title", value); }
        public string User1 { get => Get<string>("User1"); set => Set("User1", value); }
        public string User2 { get => Get<string>("User2"); set => Set("User2", value); }
        public string User3 { get => Get<string>("User3"); set => Set("User3", value); }
        public string User4 { get => Get<string>("User4"); set => Set("User4", value); }
        public string UserCertificate { get => Get<string>("UserCertificate"); set => Set("UserCertificate", value); }
        public string WebPage { get => Get<string>("WebPage"); set => Set("WebPage", value); }
        public string YomiCompanyName { get => Get<string>("YomiCompanyName"); set => Set("YomiCompanyName", value); }
        public string YomiFirstName { get => Get<string>("YomiFirstName"); set => Set("YomiFirstName", value); }
        public string YomiLastName { get => Get<string>("YomiLastName"); set => Set("YomiLastName", value); }
        public void AddPicture(string p_strPath)
        {
            // Only the picture's file name and byte count are recorded, in a line written with the
            // item. Redemption stores the image itself on the contact.
            m_lstLines.Add("Picture: " + Path.GetFileName(p_strPath) + "; " + File.ReadAllBytes(p_strPath).Length + " bytes");
        }
    }

    public class RDOTaskItem : RDOItem, IRDOTaskItem
    {
        public RDOTaskItem() : base("IPM.Task") { }

        public int ActualWork { get => Get<int>("ActualWork"); set => Set("ActualWork", value); }
        public int Ordinal { get => Get<int>("Ordinal"); set => Set("Ordinal", value); }
        public int PercentComplete { get => Get<int>("PercentComplete"); set => Set("PercentComplete", value); }
        public int TotalWork { get => Get<int>("TotalWork"); set => Set("TotalWork", value); }
        public int Status { get => Get<int>("Status"); set => Set("Status", value); }
        public string CardData { get => Get<string>("CardData"); set => Set("CardData", value); }
        public string Owner { get => Get<string>("Owner"); set => Set("Owner", value); }
        public string Role { get => Get<string>("Role"); set => Set("Role", value); }
        public string SchedulePlusPriority { get => Get<string>("SchedulePlusPriority"); set => Set("SchedulePlusPriority", value); }
        public string StatusOnCompletionRecipients { get => Get<string>("StatusOnCompletionRecipients"); set => Set("StatusOnCompletionRecipients", value); }
        public string StatusUpdateRecipients { get => Get<string>("StatusUpdateRecipients"); set => Set("StatusUpdateRecipients", value); }
        public bool Complete { get => Get<bool>("Complete"); set => Set("Complete", value); }
        public bool TeamTask { get => Get<bool>("TeamTask"); set => Set("TeamTask", value); }
        public DateTime DateCompleted { get => Get<DateTime>("DateCompleted"); set => Set("DateCompleted", value); }
        public DateTime StartDate { get => Get<DateTime>("StartDate"); set => Set("StartDate", value); }
        public DateTime DueDate { get => Get<DateTime>("DueDate"); set => Set("DueDate", value); }
        public rdoTaskDelegationState DelegationState { get => Get<rdoTaskDelegationState>("DelegationState"); set => Set("DelegationState", value); }
        public RDORecurrencePattern GetRecurrencePattern()
        {
            return m_objRecurrence ?? (m_objRecurrence = new RDORecurrencePattern());
        }
    }

    public class RDONoteItem : RDOItem, IRDONoteItem
    {
        public RDONoteItem() : base("IPM.StickyNote") { }

        public rdoNoteColor Color { get => Get<rdoNoteColor>("Color"); set => Set("Color", value); }
        public string ConversationIndex { get => Get<string>("ConversationIndex"); set => Set("ConversationIndex", value); }
        public int Height { get => Get<int>("Height"); set => Set("Height", value); }
        public int Left { get => Get<int>("Left"); set => Set("Left", value); }
        public int Top { get => Get<int>("Top"); set => Set("Top", value); }
        public int Width { get => Get<int>("Width"); set => Set("Width", value); }
    }

    public class RDOJournalItem : RDOItem, IRDOJournalItem
    {
        public RDOJournalItem() : base("IPM.Activity") { }

        public bool DocPosted { get => Get<bool>("DocPosted"); set => Set("DocPosted", value); }
        public bool DocPrinted { get => Get<bool>("DocPrinted"); set => Set("DocPrinted", value); }
        public bool DocRouted { get => Get<bool>("DocRouted"); set => Set("DocRouted", value); }
        public bool DocSaved { get => Get<bool>("DocSaved"); set => Set("DocSaved", value); }
        public int Duration { get => Get<int>("Duration"); set => Set("Duration", value); }
        public DateTime Start { get => Get<DateTime>("Start"); set => Set("Start", value); }
        public DateTime End { get => Get<DateTime>("End"); set => Set("End", value); }
        public string Type { get => Get<string>("Type"); set => Set("Type", value); }
    }

    public class RDODistListItem : RDOItem, IRDODistListItem
    {
        public RDODistListItem() : base("IPM.DistList") { }

        public int CheckSum { get => Get<int>("CheckSum"); set => Set("CheckSum", value); }
        public string DLName { get => Get<string>("DLName"); set => Set("DLName", value); }
        public void AddMemberEx(string p_strName, string p_strAddress, string p_strAddressType)
        {
            // The member is kept only as a text line in the item's block. Redemption adds a member
            // entry to the distribution list.
            m_lstLines.Add("Member: " + p_strName + "; " + p_strAddress + "; " + p_strAddressType);
        }
    }

    /// <summary>
    /// How an item repeats; its settings are written with the item.
    /// </summary>
    public class RDORecurrencePattern : RDOPropertyBag
    {
        public rdoRecurrenceType RecurrenceType { get => Get<rdoRecurrenceType>("RecurrenceType"); set => Set("RecurrenceType", value); }
        public int Interval { get => Get<int>("Interval"); set => Set("Interval", value); }
        public int Occurrences { get => Get<int>("Occurrences"); set => Set("Occurrences", value); }
        public int DayOfMonth { get => Get<int>("DayOfMonth"); set => Set("DayOfMonth", value); }
        public int Instance { get => Get<int>("Instance"); set => Set("Instance", value); }
        public int MonthOfYear { get => Get<int>("MonthOfYear"); set => Set("MonthOfYear", value); }
        public int DayOfWeekMask { get => Get<int>("DayOfWeekMask"); set => Set("DayOfWeekMask", value); }
        public DateTime PatternStartDate { get => Get<DateTime>("PatternStartDate"); set => Set("PatternStartDate", value); }
        public DateTime PatternEndDate { get => Get<DateTime>("PatternEndDate"); set => Set("PatternEndDate", value); }
        public bool NoEndDate { get => Get<bool>("NoEndDate"); set => Set("NoEndDate", value); }
    }

    public class RDOAttachments
    {
        internal readonly List<RDOAttachment> m_lstAttachments = new List<RDOAttachment>();

        /// <summary>
        /// A new attachment from a file path or from bytes.
        /// </summary>
        public RDOAttachment Add(object p_objSource, object p_objType = null, object p_objPosition = null, object p_objDisplayName = null)
        {
            RDOAttachment l_objAttachment = new RDOAttachment();
            string l_strPath = p_objSource as string;
            l_objAttachment.DisplayName = Convert.ToString(p_objDisplayName ?? (null == l_strPath ? null : Path.GetFileName(l_strPath)));
            // A source that is neither text nor a byte array throws InvalidCastException here, and
            // the type and position arguments are ignored. Redemption also accepts other sources,
            // such as an existing message.
            l_objAttachment.AsArray = null == l_strPath ? (byte[])p_objSource : File.ReadAllBytes(l_strPath);
            m_lstAttachments.Add(l_objAttachment);
            return l_objAttachment;
        }

        public int Count { get { return m_lstAttachments.Count; } }

        /// <summary>
        /// 1-based, as in MAPI.
        /// </summary>
        public RDOAttachment this[object p_objIndex] { get { return m_lstAttachments[Convert.ToInt32(p_objIndex) - 1]; } }

        public void Remove(object p_objIndex)
        {
            m_lstAttachments.RemoveAt(Convert.ToInt32(p_objIndex) - 1);
        }
    }

    public class RDOAttachment : RDOPropertyBag
    {
        public string DisplayName { get => Get<string>("DisplayName"); set => Set("DisplayName", value); }
        public string FileName { get => Get<string>("FileName"); set => Set("FileName", value); }
        public string PathName { get => Get<string>("PathName"); set => Set("PathName", value); }
        public bool Hidden { get => Get<bool>("Hidden"); set => Set("Hidden", value); }
        public int Position { get => Get<int>("Position"); set => Set("Position", value); }
        public byte[] AsArray { get => Get<byte[]>("AsArray"); set => Set("AsArray", value); }
        /// <summary>
        /// Does nothing in this stub, where attachments are written out only when the owning item's
        /// Save runs. Redemption commits the attachment's own changes here.
        /// </summary>
        public void Save() { }
    }

    public class RDORecipients
    {
        internal readonly List<RDORecipient> m_lstRecipients = new List<RDORecipient>();

        public RDORecipient Add(string p_strName)
        {
            RDORecipient l_objRecipient = new RDORecipient();
            l_objRecipient.Name = p_strName;
            m_lstRecipients.Add(l_objRecipient);
            return l_objRecipient;
        }

        public int Count { get { return m_lstRecipients.Count; } }

        /// <summary>
        /// 1-based, as in MAPI.
        /// </summary>
        public RDORecipient this[int p_nIndex] { get { return m_lstRecipients[p_nIndex - 1]; } }

        /// <summary>
        /// Always returns true without looking anything up, and the dialog flag is ignored.
        /// Redemption resolves each recipient against the address book and returns false when any
        /// recipient stays unresolved.
        /// </summary>
        public bool ResolveAll(bool p_bShowDialog = false) { return true; }
    }

    public class RDORecipient : RDOPropertyBag
    {
        public string Name;
        public string Address { get { return Get<string>("Address"); } set { Set("Address", value); } }
    }
}
