/*
 * Declares the model that readers fill and writers read: a base class with the fields any item may
 * hold, and one subclass per kind of item. Each subclass constructor sets m_objIPMClassType, so
 * code can switch on it without testing types. The classes are serializable sets of public fields
 * with no logic beyond those constructors. Their lists are untyped ArrayLists created empty with
 * the object, so they start non-null and callers must cast the elements. An Attachment holds
 * either bytes or, when IsEmbeded, another item in EmbeddedMessage.
 */
using System;
using System.Collections;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The kind of a folder. One enum for the whole program: the reader sets it, the views, the
    /// exports and the writer switch on it.
    /// </summary>
    [Serializable]
    public enum FolderType
    {
        /// <summary>
        /// UnknownFolderType is 0, so an unset FolderType field reads as unknown. The rest follow
        /// in order, Mail 1 through Journal 8, so inserting a member shifts every later number and
        /// would misread numbers that were serialized earlier.
        /// </summary>
        UnknownFolderType,
        Mail,
        Inbox,
        Calendar,
        Contacts,
        DistributionList,
        Notes,
        Tasks,
        Journal
    }

    /// <summary>
    /// The message class of an item.
    /// </summary>
    [Serializable]
    public enum IPMClassType
    {
        /// <summary>
        /// IPM_MAIL is 0, the default, so a GenericMessageItem built directly rather than through a
        /// subclass reports itself as mail.
        /// </summary>
        IPM_MAIL,
        IPM_CONTACT,
        IPM_DISTLIST,
        IPM_APPOINTMENT,
        IPM_TASK,
        IPM_STICKYNOTE,
        IPM_Journal
    }

    /// <summary>
    /// What every item holds. Public fields, as DistListEntry and Folder hold theirs; a date
    /// that was never set stays DateTime.MinValue.
    /// </summary>
    [Serializable()]
    public class GenericMessageItem
    {
        public IPMClassType m_objIPMClassType;
        /// <summary>
        /// Filled in order. The OST reader puts Attachment objects here and numbers their Position
        /// from 1.
        /// </summary>
        public ArrayList Attachments = new ArrayList();

        public bool AlternateRecipientAllowed, AutoForwarded, DeleteAfterSubmit, DownloadPictures, HidePaperClip,
            NoAging, OriginatorDeliveryReportRequested, ReadReceiptRequested, RecipientReassignmentProhibited,
            ReminderOverrideDefault, ReminderPlaySound, ReminderSet;
        public int _Reserved4, BodyFormat, FlagIcon, FlagStatus, Importance, InternetCodepage, Sensitivity;
        public long Flags;
        /// <summary>
        /// HeaderFields uses SentOn and, on a Mail, ReceivedDateTime; it never reads ReceivedTime.
        /// </summary>
        public DateTime DeferredDeliveryTime, ReminderTime, SentOn, ExpiryTime, FlagDueBy, ReceivedTime;
        /// <summary>
        /// The OST reader sets fields by reflection from their exact public names, so renaming a
        /// field here breaks listings written with the old name. A string that is never set stays
        /// null, and HeaderFields leaves it out.
        /// </summary>
        public string BCC, BillingInformation, Body, CC, Categories, Companies, Contacts, ConversationTopic,
            FlagRequest, HTMLBody, MessageClass, Mileage, RTFBody, ReceivedByName, ReceivedOnBehalfOfName,
            ReceivedOnBehalfOfEntryID, ReminderSoundFile, SenderEmailAddress, SenderEmailType, SenderEntryID,
            SenderName, SentOnBehalfOfEmailAddress, SentOnBehalfOfEmailType, SentOnBehalfOfEntryID,
            SentOnBehalfOfName, Subject, To, VotingOptions, VotingResponse;
    }

    [Serializable()]
    public class Mail : GenericMessageItem
    {
        /// <summary>
        /// The mail's EML file: the reader names it, MailManipulator writes it.
        /// </summary>
        public string m_strEMLFilePath;
        public string BodyPrefix, InetAcctID, InetAcctName, InternetMessageID, ListUnsubscribe, NextSendAcct,
            PrimarySentAcct, RemoteEID, TransportMessageHeader, XMailer;
        public byte[] ByteArrHtmlBody;
        /// <summary>
        /// Separate from the base ReceivedTime. HeaderFields shows it as Date when SentOn is unset.
        /// </summary>
        public DateTime ReceivedDateTime;

        public Mail() { m_objIPMClassType = IPMClassType.IPM_MAIL; }
    }

    [Serializable()]
    public class AppointmentItem : GenericMessageItem
    {
        public bool AllDayEvent, AllowNewTimeProposal, ApptCounterProposal, ConferenceServerAllowExternal,
            ForceUpdateToAllAttendees, IsOnlineMeeting, IsRecurring, MeetingRequestWasSent, NetMeetingAutoStart,
            ResponseRequested, SendAsICal, UnRead;
        public int ApptAuxFlags, ApptColor, ApptCounterProposalDuration, ApptProposalNum, AutoStartWhen, BusyStatus,
            Duration, IntendedBusyStatus, MeetingStatus, NetMeetingType, RecurrenceType, ReminderMinutesBeforeStart,
            TaskMode;
        /// <summary>
        /// Start and End are the only dates HeaderFields shows. The UTC and time-zone fields beside
        /// them are set on their own, and nothing here derives one from another.
        /// </summary>
        public DateTime ClipStart, ClipEnd, CommonStart, CommonEnd, Start, End, StartUTC, EndUTC,
            StartInStartTimeZone, EndInEndTimeZone, ReplyTime;
        /// <summary>
        /// RequiredAttendees is the text HeaderFields shows as Attendees. The Recipients list below
        /// is kept separately.
        /// </summary>
        public string ICSPath, ConferenceServerPassword, GlobalAppointmentID, Location, MeetingWorkspaceURL,
            NetMeetingDocPathName, NetMeetingOrganizerAlias, NetMeetingServer, NetShowURL, OptionalAttendees,
            RequiredAttendees, Resources, ReceivedByEntryID, RecurrenceState, RecurrenceString, TimeZone;
        /// <summary>
        /// The attendees, each a DistListEntry.
        /// </summary>
        public ArrayList Recipients = new ArrayList();
        /// <summary>
        /// Null unless a reader sets it. IsRecurring is a separate flag.
        /// </summary>
        public Recurrence RecurrenceObject;

        public AppointmentItem() { m_objIPMClassType = IPMClassType.IPM_APPOINTMENT; }
    }

    [Serializable()]
    public class ContactItem : GenericMessageItem
    {
        /// <summary>
        /// Journal here is a flag on the contact, unrelated to JournalItem.
        /// </summary>
        public bool Journal, ReplyRequested, ResponseRequested, Sent, UnRead;
        public int Gender, SelectedMailingAddress, ReminderMinutesBeforeStart, TaskMode, ContactCharSet,
            ConfDefServerIndex, FileUnderId;
        public DateTime Anniversary, Birthday;
        /// <summary>
        /// HeaderFields shows only FileAs, Email1Address, CompanyName and the business and mobile
        /// numbers. The other fields simply travel with the item.
        /// </summary>
        public string AssistantName, AssistantTelephoneNumber, Business2TelephoneNumber, BusinessAddress,
            BusinessAddressCity, BusinessAddressCountry, BusinessAddressPostOfficeBox, BusinessAddressPostalCode,
            BusinessAddressState, BusinessAddressStreet, BusinessFaxNumber, BusinessHomePage,
            BusinessTelephoneNumber, CallbackTelephoneNumber, CarTelephoneNumber, Children,
            CompanyMainTelephoneNumber, CompanyName, ComputerNetworkName, ContactAccount, CustomerID, Department,
            Email1Address, Email1AddressType, Email1DisplayName, Email1EntryID, Email2Address, Email2AddressType,
            Email2DisplayName, Email2EntryID, Email3Address, Email3AddressType, Email3DisplayName, Email3EntryID,
            FTPSite, FileAs, FirstName, FullName, GovernmentIDNumber, Hobby, Home2TelephoneNumber, HomeAddress,
            HomeAddressCity, HomeAddressCountry, HomeAddressPostOfficeBox, HomeAddressPostalCode, HomeAddressState,
            HomeAddressStreet, HomeFaxNumber, HomeTelephoneNumber, IMAddress, ISDNNumber, Initials,
            InternetFreeBusyAddress, JobTitle, Language, LastName, MailingAddress, MailingAddressCity,
            MailingAddressCountry, MailingAddressPostOfficeBox, MailingAddressPostalCode, MailingAddressState,
            MailingAddressStreet, ManagerName, MiddleName, MobileTelephoneNumber, NetMeetingAlias,
            NetMeetingServer, NickName, OfficeLocation, OrganizationalIDNumber, OtherAddress, OtherAddressCity,
            OtherAddressCountry, OtherAddressPostOfficeBox, OtherAddressPostalCode, OtherAddressState,
            OtherAddressStreet, OtherFaxNumber, OtherTelephoneNumber, PagerNumber, PersonalHomePage,
            PrimaryTelephoneNumber, Profession, RadioTelephoneNumber, ReferredBy, Spouse, Suffix,
            TTYTDDTelephoneNumber, TelexNumber, Title, User1, User2, User3, User4, UserCertificate, WebPage,
            YomiCompanyName, YomiFirstName, YomiLastName, ReceivedByEntryID, ContactItemData, ConfServerNames,
            Fax1AddrType, Fax1EmailAddress, Fax1OriginalDisplayName, Fax2AddrType, Fax2EmailAddress,
            Fax2OriginalDisplayName, Fax3AddrType, Fax3EmailAddress, Fax3OriginalDisplayName, ReferredBy2,
            WorkAddressCountryCode, HomeAddressCountryCode, OtherAddressCountryCode, AddressCountryCode, Location;

        public ContactItem() { m_objIPMClassType = IPMClassType.IPM_CONTACT; }
    }

    [Serializable()]
    public class DistListItem : GenericMessageItem
    {
        public int CheckSum;
        /// <summary>
        /// A name of its own, separate from Subject, which is what HeaderFields shows.
        /// </summary>
        public string DLName;
        /// <summary>
        /// The members, each a DistListEntry.
        /// </summary>
        public ArrayList Members = new ArrayList();

        public DistListItem() { m_objIPMClassType = IPMClassType.IPM_DISTLIST; }
    }

    [Serializable()]
    public class NoteItem : GenericMessageItem
    {
        /// <summary>
        /// Plain ints whose unit this code does not fix. HeaderFields shows nothing of a note but
        /// its Subject.
        /// </summary>
        public int Color, Height, Width, Left, Top;
        public string ConversationIndex, ReceivedByEntryID;
        public bool Sent, UnRead;

        public NoteItem() { m_objIPMClassType = IPMClassType.IPM_STICKYNOTE; }
    }

    [Serializable()]
    public class TaskItem : GenericMessageItem
    {
        public bool Complete, IsRecurring, Sent, TeamTask, UnRead, TaskAccepted, TaskResetReminder, TaskDeadOccur,
            TaskFCreator;
        public int ActualWork, TotalWork, Ordinal, PercentComplete, Status, TaskHistory, DelegationState;
        public DateTime DateCompleted, StartDate, DueDate;
        /// <summary>
        /// Recurrence here is a string with the same name as the Recurrence class. In a type
        /// position, as on the next line, C# still finds the class. In an expression inside
        /// TaskItem, however, the bare name means this string.
        /// </summary>
        public string CardData, Owner, Role, SchedulePlusPriority, StatusOnCompletionRecipients,
            StatusUpdateRecipients, ReceivedByEntryID, Recurrence;
        public Recurrence ObjectRecurrence;

        public TaskItem() { m_objIPMClassType = IPMClassType.IPM_TASK; }
    }

    [Serializable()]
    public class JournalItem : GenericMessageItem
    {
        public DateTime CreationTime, Start, End;
        public int Duration;
        public bool DocPosted, DocPrinted, DocRouted, DocSaved, UnRead;
        /// <summary>
        /// Type is free text, which HeaderFields shows as is.
        /// </summary>
        public string Type, EntryID, ReceivedByEntryID;

        /// <summary>
        /// The OST reader builds this class for the message class "IPM.Activity".
        /// </summary>
        public JournalItem() { m_objIPMClassType = IPMClassType.IPM_Journal; }
    }

    /// <summary>
    /// An attachment: its bytes, or, when IsEmbeded, the item it carries.
    /// </summary>
    [Serializable()]
    public class Attachment
    {
        /// <summary>
        /// Null on an embedded attachment built by the OST reader, which fills EmbeddedMessage
        /// instead.
        /// </summary>
        public byte[] AsArray;
        public bool AttachmentContactPhoto, Hidden, IsEmbeded;
        public int AttachmentLinkID, Position, Type;
        public string ContentID, ContentLocation, DisplayName, FileName, PathName;
        /// <summary>
        /// Typed object, so any value fits here. The OST reader stores a GenericMessageItem and
        /// names the attachment after that item's Subject.
        /// </summary>
        public object EmbeddedMessage;
    }
}
