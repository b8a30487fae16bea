/*
 * Converts one source appointment into a new Redemption RDO appointment inside a given PST folder.
 * setProperties adds a blank item to the folder and copies the scalar fields, skipping unset
 * dates, null bodies and out-of-range values. It writes each attachment to a staging file beside
 * the PST and embeds it by value. It then either stores raw recurrence data in named properties or
 * rebuilds an RDO recurrence pattern from the source's daily, weekly, monthly or yearly rule.
 * Errors are logged through m_objLogFile per field group, per attachment and for the whole call,
 * and a monthly rule listing several relative weekdays makes setProperties call itself once per
 * extra entry.
 */
using System;
using System.IO;
using System.Linq;
using Redemption;
using TORTEZA.SysMessagingItems;
using System.Windows.Forms;
using Logger;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        #region Private functions
        /// <summary>
        /// Returns true unless an exception reaches the outer catch or a recursive call for a
        /// further monthly weekday entry returns false; failures caught by the inner handlers are
        /// only logged. Each call adds one new item to the folder passed in, and a monthly
        /// nth-weekday rule rewrites the source's Week_Day text as it goes.
        /// </summary>
        private bool setProperties(AppointmentItem p_AppointmentItem, RDOFolder p_RdoFolder)
        {
            // Passed with each LogError call from this method.
            const string METHOD_NAME = "setProperties";
            RDOAppointmentItem l_AppointmentItem = null;
            AppointmentItem l_objAppointmentItem = null;
            RDOFolder l_RdoFolder = null;

            // Starts true; only the outer catch and the recursive monthly call can change it.
            bool blRetVal = true;

            try
            {
                //Proper Names
                l_RdoFolder = p_RdoFolder;
                l_objAppointmentItem = p_AppointmentItem;

                // Each call, including every recursive one, adds a fresh appointment to the target
                // folder; nothing here looks for an existing item, so two calls for the same
                // source give two items.
                l_AppointmentItem = (RDOAppointmentItem)l_RdoFolder.Items.Add(rdoItemType.olAppointmentItem);
                // Field copying has its own catch: the first failing setter skips every field
                // after it, but attachments, recurrence and saving still run and the return value
                // stays true.
                try
                {
                    // Fixed message class for every item written here, whatever the source's own
                    // class.
                    l_AppointmentItem.MessageClass = "IPM.Appointment";
                    
                    // Most fields below are plain one-to-one copies; only the guarded ones skip
                    // values the source uses for "not set".
                    l_AppointmentItem.AlternateRecipientAllowed = l_objAppointmentItem.AlternateRecipientAllowed;
                    l_AppointmentItem.AutoForwarded = l_objAppointmentItem.AutoForwarded;

                    l_AppointmentItem.BCC = l_objAppointmentItem.BCC;
                    l_AppointmentItem.BillingInformation = l_objAppointmentItem.BillingInformation;
                    // Bodies are only copied when present, so a null source body leaves the new
                    // item's default in place; plain, HTML and RTF bodies are assigned in that
                    // order, all after BodyFormat.
                    if(null != l_objAppointmentItem.Body)
                    l_AppointmentItem.Body = l_objAppointmentItem.Body;
                    l_AppointmentItem.BodyFormat = l_objAppointmentItem.BodyFormat;
                    // Cast by numeric value into the RDO enumeration, as are MeetingStatus and
                    // NetMeetingType; no range check is made for these, unlike Importance below.
                    l_AppointmentItem.BusyStatus = (rdoBusyStatus)l_objAppointmentItem.BusyStatus;
                    // Categories has its own catch, so a failure here is logged with err and
                    // copying continues with CC instead of skipping the remaining fields.
                    try
                    {
                        l_AppointmentItem.Categories = l_objAppointmentItem.Categories;
                    }
                    catch (Exception err)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "error in setting categories", err);
                    }
                    l_AppointmentItem.CC = l_objAppointmentItem.CC;
                    l_AppointmentItem.Companies = l_objAppointmentItem.Companies;
                    l_AppointmentItem.ConferenceServerAllowExternal = l_objAppointmentItem.ConferenceServerAllowExternal;
                    l_AppointmentItem.ConferenceServerPassword = l_objAppointmentItem.ConferenceServerPassword;
                    l_AppointmentItem.ConversationTopic = l_objAppointmentItem.ConversationTopic;
                    // DateTime.MinValue and MaxValue are treated as "no date": a source date equal
                    // to either leaves the target's own value, and the same test guards every date
                    // field below.
                    if (l_objAppointmentItem.DeferredDeliveryTime != DateTime.MaxValue && l_objAppointmentItem.DeferredDeliveryTime != DateTime.MinValue)
                        l_AppointmentItem.DeferredDeliveryTime = l_objAppointmentItem.DeferredDeliveryTime;
                    l_AppointmentItem.DeleteAfterSubmit = l_objAppointmentItem.DeleteAfterSubmit;
                    l_AppointmentItem.DownloadPictures = l_objAppointmentItem.DownloadPictures;
                    if (l_objAppointmentItem.EndInEndTimeZone != DateTime.MinValue && l_objAppointmentItem.EndInEndTimeZone != DateTime.MaxValue)
                        l_AppointmentItem.EndInEndTimeZone = l_objAppointmentItem.EndInEndTimeZone;
                    if (l_objAppointmentItem.EndUTC != DateTime.MinValue && l_objAppointmentItem.EndUTC != DateTime.MaxValue)
                        l_AppointmentItem.EndUTC = l_objAppointmentItem.EndUTC;
                    if(l_objAppointmentItem.FlagDueBy != DateTime.MinValue && l_objAppointmentItem.FlagDueBy != DateTime.MaxValue) 
                        l_AppointmentItem.FlagDueBy = l_objAppointmentItem.FlagDueBy;
                    l_AppointmentItem.FlagIcon = l_objAppointmentItem.FlagIcon;
                    l_AppointmentItem.FlagRequest = l_objAppointmentItem.FlagRequest;
                    l_AppointmentItem.FlagStatus = l_objAppointmentItem.FlagStatus;
                    l_AppointmentItem.GlobalAppointmentID = l_objAppointmentItem.GlobalAppointmentID;
                    l_AppointmentItem.HidePaperClip = l_objAppointmentItem.HidePaperClip;
                    if (null != l_objAppointmentItem.HTMLBody)
                        l_AppointmentItem.HTMLBody = l_objAppointmentItem.HTMLBody;
                    
                    // Only values 0 through 2 are passed on; anything else, such as 3 or -1,
                    // leaves the target's default importance.
                    if (l_objAppointmentItem.Importance >= 0 && l_objAppointmentItem.Importance <= 2)
                        l_AppointmentItem.Importance = l_objAppointmentItem.Importance;

                    l_AppointmentItem.InternetCodepage = l_objAppointmentItem.InternetCodepage;
                    l_AppointmentItem.IsOnlineMeeting = l_objAppointmentItem.IsOnlineMeeting;
                    l_AppointmentItem.Location = l_objAppointmentItem.Location;
                    l_AppointmentItem.MeetingStatus = (rdoMeetingStatus)l_objAppointmentItem.MeetingStatus;
                    l_AppointmentItem.MeetingWorkspaceURL = l_objAppointmentItem.MeetingWorkspaceURL;
                    l_AppointmentItem.Mileage = l_objAppointmentItem.Mileage;
                    l_AppointmentItem.NetMeetingAutoStart = l_objAppointmentItem.NetMeetingAutoStart;
                    l_AppointmentItem.NetMeetingDocPathName = l_objAppointmentItem.NetMeetingDocPathName;
                    l_AppointmentItem.NetMeetingOrganizerAlias = l_objAppointmentItem.NetMeetingOrganizerAlias;
                    l_AppointmentItem.NetMeetingServer = l_objAppointmentItem.NetMeetingServer;
                    l_AppointmentItem.NetMeetingType = (rdoNetMeetingType)l_objAppointmentItem.NetMeetingType;
                    l_AppointmentItem.NetShowURL = l_objAppointmentItem.NetShowURL;
                    l_AppointmentItem.NoAging = l_objAppointmentItem.NoAging;
                    l_AppointmentItem.OptionalAttendees = l_objAppointmentItem.OptionalAttendees;
                    l_AppointmentItem.OriginatorDeliveryReportRequested = l_objAppointmentItem.OriginatorDeliveryReportRequested;
                    l_AppointmentItem.ReadReceiptRequested = l_objAppointmentItem.ReadReceiptRequested;
                    // Received-by and on-behalf identities are copied as given, with no null or
                    // empty checks.
                    l_AppointmentItem.ReceivedByEntryID = l_objAppointmentItem.ReceivedByEntryID;
                    l_AppointmentItem.ReceivedByName = l_objAppointmentItem.ReceivedByName;
                    l_AppointmentItem.ReceivedOnBehalfOfEntryID = l_objAppointmentItem.ReceivedOnBehalfOfEntryID;
                    l_AppointmentItem.ReceivedOnBehalfOfName = l_objAppointmentItem.ReceivedOnBehalfOfName;
                    if (l_objAppointmentItem.ReceivedTime != DateTime.MinValue && l_objAppointmentItem.ReceivedTime != DateTime.MaxValue)
                        l_AppointmentItem.ReceivedTime = l_objAppointmentItem.ReceivedTime;
                    l_AppointmentItem.RecipientReassignmentProhibited = l_objAppointmentItem.RecipientReassignmentProhibited;

                    // Reminder fields are copied only when the source has a reminder set, so a
                    // source without one leaves every reminder setting of the new item,
                    // ReminderSet included, at its default.
                    if (l_objAppointmentItem.ReminderSet)
                    {
                        l_AppointmentItem.ReminderMinutesBeforeStart = l_objAppointmentItem.ReminderMinutesBeforeStart;
                        l_AppointmentItem.ReminderOverrideDefault = l_objAppointmentItem.ReminderOverrideDefault;
                        l_AppointmentItem.ReminderPlaySound = l_objAppointmentItem.ReminderPlaySound;
                        l_AppointmentItem.ReminderSet = l_objAppointmentItem.ReminderSet;
                        l_AppointmentItem.ReminderSoundFile = l_objAppointmentItem.ReminderSoundFile;
                        if (l_objAppointmentItem.ReminderTime != DateTime.MinValue && l_objAppointmentItem.ReminderTime != DateTime.MaxValue)
                            l_AppointmentItem.ReminderTime = l_objAppointmentItem.ReminderTime;
                    }
                    if (l_objAppointmentItem.ReplyTime != DateTime.MinValue && l_objAppointmentItem.ReplyTime != DateTime.MaxValue)
                        l_AppointmentItem.ReplyTime = l_objAppointmentItem.ReplyTime;
                    l_AppointmentItem.RequiredAttendees = l_objAppointmentItem.RequiredAttendees;
                    l_AppointmentItem.Resources = l_objAppointmentItem.Resources;
                    l_AppointmentItem.ResponseRequested = l_objAppointmentItem.ResponseRequested;
                    if (null != l_objAppointmentItem.RTFBody)
                        l_AppointmentItem.RTFBody = l_objAppointmentItem.RTFBody;
                    l_AppointmentItem.SendAsICal = l_objAppointmentItem.SendAsICal;
                    l_AppointmentItem.SenderEmailAddress = l_objAppointmentItem.SenderEmailAddress;
                    l_AppointmentItem.SenderEmailType = l_objAppointmentItem.SenderEmailType;
                    l_AppointmentItem.SenderEntryID = l_objAppointmentItem.SenderEntryID;
                    l_AppointmentItem.SenderName = l_objAppointmentItem.SenderName;
                    l_AppointmentItem.Sensitivity = l_objAppointmentItem.Sensitivity;
                    if (l_objAppointmentItem.SentOn != DateTime.MinValue && l_objAppointmentItem.SentOn != DateTime.MaxValue)
                        l_AppointmentItem.SentOn = l_objAppointmentItem.SentOn;
                    l_AppointmentItem.SentOnBehalfOfEmailAddress = l_objAppointmentItem.SentOnBehalfOfEmailAddress;
                    l_AppointmentItem.SentOnBehalfOfEmailType = l_objAppointmentItem.SentOnBehalfOfEmailType;
                    l_AppointmentItem.SentOnBehalfOfEntryID = l_objAppointmentItem.SentOnBehalfOfEntryID;
                    l_AppointmentItem.SentOnBehalfOfName = l_objAppointmentItem.SentOnBehalfOfName;
                    // The time-zone and UTC variants are assigned before Start and End, so when
                    // both kinds are present the local Start and End are the last ones written,
                    // followed by AllDayEvent.
                    if (l_objAppointmentItem.StartInStartTimeZone != DateTime.MinValue && l_objAppointmentItem.StartInStartTimeZone != DateTime.MaxValue)
                        l_AppointmentItem.StartInStartTimeZone = l_objAppointmentItem.StartInStartTimeZone;
                    if (l_objAppointmentItem.StartUTC != DateTime.MinValue && l_objAppointmentItem.StartUTC != DateTime.MaxValue)
                        l_AppointmentItem.StartUTC = l_objAppointmentItem.StartUTC;
                    if (l_objAppointmentItem.Start != DateTime.MinValue && l_objAppointmentItem.Start != DateTime.MaxValue)
                        l_AppointmentItem.Start = l_objAppointmentItem.Start;
                    if (l_objAppointmentItem.End != DateTime.MinValue && l_objAppointmentItem.End != DateTime.MaxValue)
                        l_AppointmentItem.End = l_objAppointmentItem.End;

                    l_AppointmentItem.Duration = l_AppointmentItem.Duration;
                    l_AppointmentItem.AllDayEvent = l_objAppointmentItem.AllDayEvent;

                    l_AppointmentItem.Subject = l_objAppointmentItem.Subject;
                    l_AppointmentItem.To = l_objAppointmentItem.To;
                    l_AppointmentItem.UnRead = l_objAppointmentItem.UnRead;
                    l_AppointmentItem.VotingOptions = l_objAppointmentItem.VotingOptions;
                    l_AppointmentItem.VotingResponse = l_objAppointmentItem.VotingResponse;
                    
                }
                catch (Exception err)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Exception : in Propert assigning" + err.ToString());
                }

                #region Attachments

                // Attachments are processed only when the collection exists and is non-empty; each
                // one has its own try, so a bad attachment is logged and skipped while the rest
                // are still added.
                if (l_objAppointmentItem.Attachments != null && l_objAppointmentItem.Attachments.Count > 0)
                {
                    for (int itr = 0; itr < l_objAppointmentItem.Attachments.Count; itr++)
                    {
                        try
                        {
                            TORTEZA.SysMessagingItems.Attachment l_objAppointmentItemAttachment =
                                (TORTEZA.SysMessagingItems.Attachment)l_objAppointmentItem.Attachments[itr];
                            // Attachment bytes are staged on disk in an Attach folder beside the
                            // PST file named by m_pstFileName; the folder is created on first need
                            // and reused by later attachments and calls.
                            string AttachPath = Path.GetDirectoryName(m_pstFileName);

                            AttachPath = AttachPath + Path.DirectorySeparatorChar + "Attach";

                            if (!Directory.Exists(AttachPath))
                            {
                                Directory.CreateDirectory(AttachPath);
                            }

                            // NUL, carriage-return and line-feed characters are removed and the
                            // cleaned name is stored in the attachment object's FileName; a null
                            // name skips this step.
                            if (null != l_objAppointmentItemAttachment.FileName)
                            {
                                l_objAppointmentItemAttachment.FileName = l_objAppointmentItemAttachment.FileName.Replace("\0", "");
                                l_objAppointmentItemAttachment.FileName = l_objAppointmentItemAttachment.FileName.Replace("\r", "");
                                l_objAppointmentItemAttachment.FileName = l_objAppointmentItemAttachment.FileName.Replace("\n", "");
                            }

                            string l_AttachDir = AttachPath;
                            // Path.GetFileName keeps only the last segment, so a name such as
                            // sub\report.pdf is staged as Attach\report.pdf.
                            AttachPath = AttachPath + Path.DirectorySeparatorChar + Path.GetFileName(l_objAppointmentItemAttachment.FileName);

                            // The staging folder is normalised to end in exactly one separator,
                            // and the staged path must resolve inside it. A name of .. survives
                            // GetFileName, resolves to the PST's own folder, fails the prefix test
                            // and throws, which the per-attachment catch logs. The trailing
                            // separator stops a sibling such as Attach2 from matching by prefix.
                            string l_FullAttachDir = Path.GetFullPath(l_AttachDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                            if (!Path.GetFullPath(AttachPath).StartsWith(l_FullAttachDir, StringComparison.OrdinalIgnoreCase))
                                throw new ArgumentException("Attachment file name does not name a file: " + l_objAppointmentItemAttachment.FileName);

                            // The whole attachment is held as one byte array and written to the
                            // staging path, replacing any file of the same name already there.
                            Byte[] byteArray = l_objAppointmentItemAttachment.AsArray;
                            File.WriteAllBytes(AttachPath, byteArray);

                            // Embedded by value from the staged file at position itr, with the
                            // cleaned name as its display name.
                            l_AppointmentItem.Attachments.Add(AttachPath,
                                                              rdoAttachmentType.olByValue,
                                                              itr,
                                                              l_objAppointmentItemAttachment.FileName);

                            // Deleted only after the add returns; if the write or the add throws,
                            // the catch runs instead and the staged file stays in the Attach
                            // folder.
                            if (File.Exists(AttachPath))
                                File.Delete(AttachPath);

                            l_objAppointmentItemAttachment = null;
                        }
                        catch (Exception err)
                        {
                            // Logs the failed attachment and moves on to the next index; the
                            // return value is unchanged.
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "While adding attachment :: ", err);
                        }
                    }
                }

                #endregion

                // Recurring sources take one of two routes: copy the raw recurrence data into
                // named properties, or rebuild a pattern from RecurrenceObject. Non-recurring
                // sources are simply saved.
                if (l_objAppointmentItem.IsRecurring == true)
                {

                    // The raw route needs a non-null RecurrenceState and a RecurrenceType above
                    // zero; if either is missing, the pattern is rebuilt from RecurrenceObject
                    // instead.
                    if (l_objAppointmentItem != null && l_objAppointmentItem.RecurrenceState != null && l_objAppointmentItem.RecurrenceType > 0)
                    {
                        try
                        {
                            // The numeric type is written through set_Fields to a named property
                            // given by its schema string; a failure is logged with LogInformation
                            // and then LogError and does not stop the state write below.
                            if(l_objAppointmentItem.RecurrenceType > 0 )
                                l_AppointmentItem.set_Fields("http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82310003", l_objAppointmentItem.RecurrenceType);
                        }
                        catch (Exception err)
                        {
                            m_objLogFile.LogInformation("Error in setting recurrence type");
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, err);
                        }
                        try
                        {
                            // An empty state string is skipped rather than written; the item is
                            // saved after both writes whether or not either one failed.
                            if (!String.IsNullOrEmpty(l_objAppointmentItem.RecurrenceState))
                                l_AppointmentItem.set_Fields("http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82160102", l_objAppointmentItem.RecurrenceState);
                        }
                        catch (Exception err)
                        {
                            m_objLogFile.LogInformation("Error in setting recurrence state");
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, err);
                        }
                        l_AppointmentItem.Save();
                    }
                    else
                    {
                #region Recurring Appointment Data
                        //For Recurring items
                        RDORecurrencePattern pattern = null;
                        // The RDO pattern is fetched from the new item before choosing a rule; the
                        // branches set fields on it, and each Save below stores them with the
                        // item.
                        pattern = l_AppointmentItem.GetRecurrencePattern();
                        // Local alias of the source's recurrence rule; the rule tests read the
                        // same object through l_objAppointmentItem.RecurrenceObject, so a null
                        // rule throws at the first test and the outer catch returns false.
                        Recurrence l_RecurrenceObject = l_objAppointmentItem.RecurrenceObject;

                        // Scratch variables for the weekly and monthly rules. A RecurrencePattern
                        // other than Daily, Weekly, Monthly or Yearly matches no branch, and then
                        // this method does not save the item.
                        string[] arrayWeekDays;
                        string stringWeekDays, currentRec;
                        string[] arrayReMonday;
                        string weekDayRelMon;
                        int forIndex;
                        string[] weekdayArray;
                        /*Daily Recurring Appointment*/

                        #region DailyRecurrence
                        /*
                         olRecursDaily (0) You will move forward on the Calendar by either whole days (if the appointment is not an all - day event) or whole - day 
                         increments (if the appointment is an all - day event). The observed interval between each recurrence is equal to Interval.
                         */
                        if (l_objAppointmentItem.RecurrenceObject.RecurrencePattern == RecType.Daily)
                        {
                            // Daily-rule failures are logged here, and the item is still saved
                            // below with whatever was set.
                            try
                            {
                                // Daily rule: a null DailyRecurrence skips every pattern setting,
                                // though the item is still saved. Interval is only set when
                                // positive, so 0 keeps the pattern's own interval.
                                if (l_RecurrenceObject.DailyRecurrence != null)
                                {
                                    pattern.RecurrenceType = rdoRecurrenceType.rdoRecurrenceDaily;

                                    if (l_RecurrenceObject.DailyRecurrence.Interval > 0)
                                        pattern.Interval = l_RecurrenceObject.DailyRecurrence.Interval;
                                    
                                    // Occurrences is copied as given, before the dates; a MinValue
                                    // or MaxValue start date is treated as unset and leaves the
                                    // pattern's start alone.
                                    pattern.Occurrences = l_RecurrenceObject.DailyRecurrence.Occurrence;
                                    if (l_RecurrenceObject.RecurrenceStartDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceStartDate != DateTime.MaxValue)
                                        pattern.PatternStartDate = l_RecurrenceObject.RecurrenceStartDate;

                                    #region end date setting

                                    // When an end date is used, equal start and end are pushed one
                                    // millisecond apart, so a rule starting and ending at the same
                                    // midnight ends one millisecond after it; with no end date,
                                    // NoEndDate is set instead.
                                    if (!l_RecurrenceObject.DailyRecurrence.NoEndDate)
                                    {
                                        if (l_RecurrenceObject.RecurrenceEndDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceEndDate != DateTime.MaxValue)
                                        {
                                            if (l_RecurrenceObject.RecurrenceEndDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceEndDate != DateTime.MaxValue)
                                            {
                                                if (l_RecurrenceObject.RecurrenceEndDate == l_RecurrenceObject.RecurrenceStartDate)
                                                    pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate.AddMilliseconds(1);
                                                else
                                                    pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate;
                                            }
                                        }
                                    }
                                    else
                                    {

                                        pattern.NoEndDate = true;
                                    }

                                    #endregion

                                    // EveryWeekDay replaces the mask with Monday through Friday,
                                    // the same five bits the yearly WeekDay case sets.
                                    if (l_RecurrenceObject.DailyRecurrence.EveryWeekDay)
                                    {
                                        pattern.DayOfWeekMask = (int)rdoDayOfWeek.olMonday |
                                                                (int)rdoDayOfWeek.olTuesday |
                                                                (int)rdoDayOfWeek.olWednesday |
                                                                (int)rdoDayOfWeek.olThursday |
                                                                (int)rdoDayOfWeek.olFriday;
                                    }

                                }

                            }
                            catch (Exception err)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, err);
                            }

                            l_AppointmentItem.Save();
                        }
                        #endregion

                        #region WeeklyRecurrence
                        /*
                        olRecursWeekly (1) The recurrence interval is equal to Interval weeks. The Calendar will move forward by weekly 
                        increments on each occurrence or recurrence. Observed recurrences or occurrences will occur on whichever days of 
                        the week the DayOfWeekMask property is set to. (The DayOfWeekMask property is ignored if the RecurrenceType 
                        property is set to olRecursDaily.)
                         * */

                        //Weekly Recurrence
                        else if (l_objAppointmentItem.RecurrenceObject.RecurrencePattern == RecType.Weekly)
                        {
                            // Weekly rule: unlike the daily rule it has no local try, so a failure
                            // goes to the outer catch and the call returns false; with
                            // WeeklyRecurrence null the item is saved without a weekly pattern.
                            // Interval is copied even when it is zero.
                            if (l_objAppointmentItem.RecurrenceObject.WeeklyRecurrence != null)
                            {
                                pattern.RecurrenceType = rdoRecurrenceType.rdoRecurrenceWeekly;
                                pattern.Interval = l_RecurrenceObject.WeeklyRecurrence.Interval;
                                pattern.Occurrences = l_RecurrenceObject.WeeklyRecurrence.Occurrence;

                                if (l_RecurrenceObject.RecurrenceStartDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceStartDate != DateTime.MaxValue)
                                    pattern.PatternStartDate = l_RecurrenceObject.RecurrenceStartDate;

                                // End-date handling matches the daily rule, including the
                                // one-millisecond push when start and end are equal.
                                if (!l_RecurrenceObject.WeeklyRecurrence.NoEndDate)
                                {
                                    if (l_RecurrenceObject.RecurrenceEndDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceEndDate != DateTime.MaxValue)
                                    {
                                        if (l_RecurrenceObject.RecurrenceEndDate == l_RecurrenceObject.RecurrenceStartDate)
                                            pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate.AddMilliseconds(1);
                                        else
                                            pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate;
                                    }
                                }
                                else
                                {

                                    pattern.NoEndDate = true;
                                }
                                // WeekDays is a semicolon list of digits 0 to 6, with 0 for Sunday
                                // and 1 for Monday. Each known digit ORs its day into the
                                // pattern's current mask and other tokens are ignored, so "1;3;5"
                                // gives Monday, Wednesday and Friday, and "1;1" the same as "1". A
                                // null WeekDays throws into the outer catch.
                                arrayWeekDays = l_RecurrenceObject.WeeklyRecurrence.WeekDays.Split(';');
                                stringWeekDays = string.Empty;
                                foreach (string currentWeek in arrayWeekDays)
                                {
                                    switch (currentWeek)
                                    {
                                        case "1":
                                            {
                                                pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olMonday;
                                            } break;
                                        case "2": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olTuesday; } break;
                                        case "3": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olWednesday; } break;
                                        case "4": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olThursday; } break;
                                        case "5": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olFriday; } break;
                                        case "6": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olSaturday; } break;
                                        case "0": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olSunday ; } break;
                                        default: break;
                                    }
                                }

                            }
                            l_AppointmentItem.Save();
                        }

                        #endregion

                        #region Monthly Recurrence
                        /*
                        Monthly Recurrence
                        olRecursMonthly (2) The item will occur every month, or every Interval number of months, on the day of the month specified 
                        with DayOfMonth. Set the DayOfMonth property to set the day of the month that the appointment will occur. If DayOfMonth 
                        is set to a value that is not valid for a given month, the appointment will occur on the last day of that month. For example,
                        if Interval is set to 1 and DayOfMonth is set to 31, the appointment will occur on the 31st day of January, but on the 
                        28th, 29th,or 30th, depending upon the year, of February. If Interval is set to 1 and DayOfMonth is 31, the appointment 
                        will occur on the 31st day of months having 31 days but on the last day of all other months.
                        olRecursMonthNth (3) The appointment occurs on a relative occurrence of the day each month or every Interval month(s); 
                        for example, the Third Wednesday of every month, or every other month, if Interval is set to 2. For this setting, set 
                        DayOfWeekMask to the day the appointment will occur. Set the Instance property to the occurrence number that the setting 
                        will occur. Set Instance to 5 if the item will occur on the last occurrence of the day.
                         */

                        else if (l_objAppointmentItem.RecurrenceObject.RecurrencePattern == RecType.Monthly)
                        {
                            // Monthly rule: RecSubType.Day gives a fixed day of the month; any
                            // other subtype gives an nth-weekday rule built from the Week_Day
                            // text.
                            if (l_objAppointmentItem.RecurrenceObject.MonthlyRecurrence != null)
                            {
                                if (l_RecurrenceObject.MonthlyRecurrence.RecSubType == RecSubType.Day)
                                {
                                    pattern.RecurrenceType = rdoRecurrenceType.rdoRecurrenceMonthly;
                                    // This sub-branch has no local try, so any exception here,
                                    // such as from the conversion, reaches the outer catch and the
                                    // call returns false.
                                    pattern.DayOfMonth = Convert.ToInt32(l_RecurrenceObject.MonthlyRecurrence.DayOfMonth);
                                    pattern.Interval = l_RecurrenceObject.MonthlyRecurrence.Interval;
                                    pattern.Occurrences = l_RecurrenceObject.MonthlyRecurrence.Occurrence;

                                    if (l_RecurrenceObject.RecurrenceStartDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceStartDate != DateTime.MaxValue)
                                        pattern.PatternStartDate = l_RecurrenceObject.RecurrenceStartDate;

                                    if (!l_RecurrenceObject.MonthlyRecurrence.NoEndDate)
                                    {
                                        if (l_RecurrenceObject.RecurrenceEndDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceEndDate != DateTime.MaxValue)
                                        {
                                            if (l_RecurrenceObject.RecurrenceEndDate == l_RecurrenceObject.RecurrenceStartDate)
                                                pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate.AddMilliseconds(1);
                                            else
                                                pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate;
                                        }
                                    }
                                    else
                                    {

                                        pattern.NoEndDate = true;
                                    }
                                    // Saved inside this sub-branch; the nth-weekday sub-branch
                                    // saves separately.
                                    l_AppointmentItem.Save();
                                }
                                else
                                {
                                    try
                                    {
                                        arrayReMonday = null;
                                        // Week_Day holds semicolon-separated entries, each read
                                        // below as instance.weekday. The first entry is used for
                                        // this item and the rest is written back to Week_Day; with
                                        // no semicolon the remainder is empty. For "2.3;4.5" this
                                        // call builds second Wednesday and leaves "4.5".
                                        weekDayRelMon = l_RecurrenceObject.MonthlyRecurrence.Week_Day;

                                        arrayReMonday = weekDayRelMon.Split(';');
                                        if (weekDayRelMon.Contains(";"))
                                        {
                                            forIndex = weekDayRelMon.IndexOf(';');
                                            weekDayRelMon = weekDayRelMon.Substring(forIndex + 1);
                                            l_RecurrenceObject.MonthlyRecurrence.Week_Day = weekDayRelMon;
                                        }
                                        else
                                        {
                                            weekDayRelMon = "";
                                            l_RecurrenceObject.MonthlyRecurrence.Week_Day = weekDayRelMon;
                                        }

                                       

                                        // Interval, Occurrences and the dates are set as in the
                                        // other rules, before the weekday fields.
                                        pattern.Interval = l_RecurrenceObject.MonthlyRecurrence.Interval;
                                        pattern.Occurrences = l_RecurrenceObject.MonthlyRecurrence.Occurrence;

                                        if (l_RecurrenceObject.RecurrenceStartDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceStartDate != DateTime.MaxValue)
                                            pattern.PatternStartDate = l_RecurrenceObject.RecurrenceStartDate;

                                        if (!l_RecurrenceObject.MonthlyRecurrence.NoEndDate)
                                        {
                                            if (l_RecurrenceObject.RecurrenceEndDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceEndDate != DateTime.MaxValue)
                                            {
                                                if (l_RecurrenceObject.RecurrenceEndDate == l_RecurrenceObject.RecurrenceStartDate)
                                                    pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate.AddMilliseconds(1);
                                                else
                                                    pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate;
                                            }
                                        }
                                        else
                                        {
                                            pattern.NoEndDate = true;
                                        }
                                        // The mask is cleared first, so only the one weekday from
                                        // the first entry is set on this item.
                                        pattern.DayOfWeekMask = 0;
                                        if(arrayReMonday.Length != 0)
                                        {
                                            currentRec = arrayReMonday[0];
                                            weekdayArray = currentRec.Split('.');
                                            // weekdayArray[0] becomes Instance and weekdayArray[1]
                                            // the weekday digit, using the weekly rule's 0-to-6
                                            // numbering. An entry without a dot, or with a
                                            // non-numeric instance, throws; the relative catch
                                            // logs it and this item is not saved.
                                            pattern.Instance = Convert.ToInt32(weekdayArray[0]);
                                            switch (weekdayArray[1])
                                            {
                                                case "1":
                                                    {
                                                        pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olMonday;
                                                    } break;
                                                case "2": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olTuesday; } break;
                                                case "3": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olWednesday; } break;
                                                case "4": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olThursday; } break;
                                                case "5": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olFriday; } break;
                                                case "6": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olSaturday; } break;
                                                case "0": { pattern.DayOfWeekMask = pattern.DayOfWeekMask | (int)rdoDayOfWeek.olSunday; } break;
                                                default: break;
                                            }
                                        }
                                       
                                        // RecurrenceType is assigned after the weekday fields,
                                        // then the item is saved.
                                        pattern.RecurrenceType = rdoRecurrenceType.rdoRecurrenceMonthNth;
                                        l_AppointmentItem.Save();

                                        // The shortened Week_Day is stored back on the source, so
                                        // the recursive call below starts at the next entry. Each
                                        // further entry yields its own appointment in the folder,
                                        // with all fields and attachments copied again; for
                                        // "2.3;4.5" the folder gets two items, and the last call,
                                        // finding no semicolon, ends the chain. The recursive
                                        // result replaces blRetVal.
                                        l_objAppointmentItem.RecurrenceObject = l_RecurrenceObject;
                                        if (!string.IsNullOrEmpty(weekDayRelMon))
                                        {
                                            blRetVal = setProperties(l_objAppointmentItem, p_RdoFolder);
                                        }
                                    }
                                    catch (Exception err)
                                    {
                                        // Failures in the nth-weekday branch are logged here and
                                        // leave the return value unchanged.
                                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Exception(relative) :" + err.ToString());
                                    }
                                }
                            }
                            // With the monthly data missing, the item is still saved without a
                            // monthly pattern.
                            else
                                l_AppointmentItem.Save();
                        }


                        #endregion

                        #region YearlyRecurrence
                        /*
                        Yearly Recurrence
                        olRecursYearly (5) The appointment observes an annual recurrence, occurring every Interval year(s) on the day of the month specified by DayOfMonth.
                        olRecursYearNth (6) The appointment occurs on a relative occurrence of the day each year or every Interval year(s). For this 
                        setting, set DayOfWeekMask to the day the appointment will occur and set Instance to the occurrence number that the setting 
                        will occur. Set Instance to 5 if the item will occur on the last occurrence of the day.
                         */

                        else if (l_objAppointmentItem.RecurrenceObject.RecurrencePattern == RecType.Yearly)
                        {
                            // Yearly rule: without YearlyRecurrence the item is saved without a
                            // yearly pattern; as with the weekly and monthly-day rules, exceptions
                            // here go to the outer catch.
                            if (l_objAppointmentItem.RecurrenceObject.YearlyRecurrence != null)
                            {
                                // RecurrenceType is set to yearly first and then set again by the
                                // subtype test below, to yearly or to the nth-weekday form.
                                pattern.RecurrenceType = rdoRecurrenceType.rdoRecurrenceYearly;
                                pattern.Interval = l_RecurrenceObject.YearlyRecurrence.Interval;
                                pattern.Occurrences = l_RecurrenceObject.YearlyRecurrence.Occurrence;

                                if (l_RecurrenceObject.RecurrenceStartDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceStartDate != DateTime.MaxValue)
                                    pattern.PatternStartDate = l_RecurrenceObject.RecurrenceStartDate;

                                if (!l_RecurrenceObject.YearlyRecurrence.NoEndDate)
                                {
                                    if (l_RecurrenceObject.RecurrenceEndDate != DateTime.MinValue && l_RecurrenceObject.RecurrenceEndDate != DateTime.MaxValue)
                                    {
                                        if (l_RecurrenceObject.RecurrenceEndDate == l_RecurrenceObject.RecurrenceStartDate)
                                            pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate.AddMilliseconds(1);
                                        else
                                            pattern.PatternEndDate = l_RecurrenceObject.RecurrenceEndDate;
                                    }
                                }
                                else
                                {

                                    pattern.NoEndDate = true;
                                }
                                if (l_objAppointmentItem.RecurrenceObject.YearlyRecurrence.RecSubType == RecSubType.Day)
                                {
                                    pattern.RecurrenceType = rdoRecurrenceType.rdoRecurrenceYearly;
                                    // MonthOfYear is the numeric value of MonthOfYearEnum.
                                    pattern.MonthOfYear = (int)l_RecurrenceObject.YearlyRecurrence.MonthOfYearEnum;
                                    
                                }
                                else
                                {
                                    // rel starts at 1, so a WeekEnum outside the listed cases
                                    // gives the first occurrence; First to Fouth map to 1 through
                                    // 4 and Last maps to 5.
                                    int rel = 1;
                                    pattern.RecurrenceType = rdoRecurrenceType.rdoRecurrenceYearNth;

                                    switch (l_objAppointmentItem.RecurrenceObject.YearlyRecurrence.WeekEnum)
                                    {
                                        case Weeks.First:
                                            rel = 1;
                                            break;
                                        case Weeks.Second:
                                            rel = 2;
                                            break;
                                        case Weeks.Third:
                                            rel = 3;
                                            break;
                                        case Weeks.Fouth:
                                            rel = 4;
                                            break;
                                        case Weeks.Last:
                                            rel = 5;
                                            break;
                                        default:
                                            break;
                                    }
                                    pattern.Instance = Convert.ToInt32(rel);

                                //    Weekday can be one of the following: 
                                //1.olSunday = 1
                                //2. olMonday = 2
                                //3. olTuesday = 4
                                //4. olWednesday = 8
                                //5. olThursday = 16
                                //6. olFriday = 32
                                //7. olSaturday = 64
                                //8.every Monday-Friday =62
                           //8. olSunday + olSaturday = 65
                                 //9.olDayOfWeekAll (127) 
                                    switch (l_objAppointmentItem.RecurrenceObject.YearlyRecurrence.WeekDaysEnum)
                                    {
                                        // Each single day replaces the mask outright rather than
                                        // ORing; WeekDay sets Monday to Friday, SaSu Saturday and
                                        // Sunday, and All sets all seven day bits. An unlisted
                                        // value leaves the mask as the pattern already had it.
                                        case WeekDays.Sun:
                                            {
                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olSunday;
                                            } break;
                                        case WeekDays.Mon:
                                            {
                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olMonday;
                                            } break;
                                        case WeekDays.Tue:
                                            {
                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olTuesday;
                                            } break;
                                        case WeekDays.Wed:
                                            {
                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olWednesday;
                                            } break;
                                        case WeekDays.Thu:
                                            {
                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olThursday;
                                            } break;
                                        case WeekDays.Fri:
                                            {
                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olFriday;
                                            } break;
                                        case WeekDays.Sat:
                                            {
                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olSaturday;
                                            } break;
                                        case WeekDays.WeekDay:
                                            {

                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olMonday |
                                                                        (int)rdoDayOfWeek.olTuesday |
                                                                        (int)rdoDayOfWeek.olWednesday |
                                                                        (int)rdoDayOfWeek.olThursday |
                                                                        (int)rdoDayOfWeek.olFriday;

                                            } break;
                                        case WeekDays.SaSu:// wdWeekendDay:
                                            {
                                                pattern.DayOfWeekMask = (int)rdoDayOfWeek.olSunday |
                                                                        (int)rdoDayOfWeek.olSaturday;
                                            } break;
                                        case WeekDays.All:
                                            {
                                                pattern.DayOfWeekMask = 127;
                                            } break;
                                        default:
                                            break;
                                    }
                                }

                                // Saved once the yearly fields are set. If the yearly data is
                                // missing, the item is saved without a yearly pattern.
                                l_AppointmentItem.Save();
                            }
                            else
                                l_AppointmentItem.Save();
                        }
                        #endregion
                #endregion
                    }
                }
                else
                {
                    // Non-recurring sources are saved with only the copied fields and attachments.
                    l_AppointmentItem.Save();
                }
            }
                catch (Exception err)
            {
                // Any exception not caught further in lands here, including those from Items.Add,
                // reading the attachment collection, the recurrence tests and the weekly,
                // monthly-day and yearly rules, and the call then returns false.
                blRetVal = false;
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Exception :" + err.ToString());
            }
            return blRetVal;
        }

        private void constructweekdaysstring()
        {
        }
        #endregion

    }
}
