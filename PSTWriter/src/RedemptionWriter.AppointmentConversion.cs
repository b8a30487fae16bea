/*
 * Copies an appointment from the program's own messaging model onto a Redemption appointment
 * object, one property at a time. The method first forces the meeting status and then walks the
 * attachments. File attachments are added directly, and embedded messages are handed to
 * MapToRDOEmbeddedAttachmentObject. It then copies plain fields and the recipients with their
 * attendee roles, and finishes with extended named properties written through set_Fields. Most
 * fields are copied only when they hold a meaningful value (a non-empty string, a true flag, an
 * in-range number, or a date other than a sentinel), so missing values leave the target's defaults
 * in place.
 */
using System;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
        #region AppointmentItemToRDOAppt


        /// <summary>
        /// Fills rdoAppObj in place from apptItem; the caller owns both objects and must save the
        /// target itself, because only attachments are saved here. It returns false only when
        /// either argument is null. Otherwise it returns true even if exceptions were caught and
        /// logged partway through, so true means "attempted", not "fully copied". The ref on
        /// rdoAppObj is never used to replace the object.
        /// </summary>
        public bool AppointmentItemToRDOAppt(TORTEZA.SysMessagingItems.AppointmentItem apptItem, ref Redemption.RDOAppointmentItem rdoAppObj)
        {
            // Per-attachment marker that is true only when the current attachment was counted as
            // an inline image; it gates the Hidden copy further down.
            bool bIsSet = false;
            // Both inputs are checked before the try, so a null argument is reported by the return
            // value rather than by a logged exception.
            if (null == apptItem || null == rdoAppObj)
                return false;
            try
            {
                // Written unconditionally, whatever the source item says, so every converted
                // appointment is marked as a meeting.
                rdoAppObj.MeetingStatus = Redemption.rdoMeetingStatus.olMeeting;
                // Only positive values are copied; zero or negative leaves the target's existing
                // value.
                if (apptItem._Reserved4 > 0)
                    rdoAppObj._Reserved4 = apptItem._Reserved4;
                // Boolean properties throughout are copied only when true, so a false source value
                // never overwrites the target's default.
                if (apptItem.AllDayEvent)
                    rdoAppObj.AllDayEvent = apptItem.AllDayEvent;
                if (apptItem.AlternateRecipientAllowed)
                    rdoAppObj.AlternateRecipientAllowed = apptItem.AlternateRecipientAllowed;
                //attachments

                if (null != apptItem.Attachments && apptItem.Attachments.Count > 0)
                {
                    // Shared across loop iterations, but the finally block releases it and resets
                    // it to null after each attachment, so no iteration sees the previous one's
                    // COM object.
                    Redemption.RDOAttachment RDOAttach = null;

                    #region working

                    // Counts attachments whose ContentID was judged to belong to the HTML body; it
                    // is compared with the total attachment count after the loop.
                    int iEmbededImageInBody = 0;

                    foreach (TORTEZA.SysMessagingItems.Attachment objAttach in apptItem.Attachments)
                    {
                        try
                        {
                            // Skips attachments that are neither embedded nor carry byte content.
                            // An embedded attachment whose EmbeddedMessage is null falls through
                            // to the regular add path below.
                            if (!objAttach.IsEmbeded && null == objAttach.AsArray)
                            {
                                continue;
                            }
                            if (objAttach.IsEmbeded && null != objAttach.EmbeddedMessage)
                            {
                                // The helper takes the parent by ref object, so the typed
                                // reference is boxed into a local first; the helper may also
                                // assign RDOAttach, which the finally block then releases.
                                object myItem = rdoAppObj;

                                // The lower-case full type name tells the helper what kind of
                                // parent item it is attaching to.
                                string sType = "torteza.sysmessagingitems.appointmentitem";
                                MapToRDOEmbeddedAttachmentObject(sType, ref myItem, ref RDOAttach, objAttach);
                                // continue still runs the finally block, so whatever the helper
                                // left in RDOAttach is released.
                                continue;
                            }
                            // The attachment is created from its bytes, type, position and display
                            // name in one call; the properties below are then set again only when
                            // the source has a value.
                            RDOAttach = rdoAppObj.Attachments.Add(objAttach.AsArray, objAttach.Type, objAttach.Position, objAttach.DisplayName);

                            // Reset for each attachment so an inline verdict from an earlier
                            // attachment cannot carry over.
                            bIsSet = false;


                            if (!string.IsNullOrEmpty(objAttach.DisplayName))
                                RDOAttach.DisplayName = objAttach.DisplayName;
                            if (!string.IsNullOrEmpty(objAttach.FileName))
                                RDOAttach.FileName = objAttach.FileName;
                            if (!string.IsNullOrEmpty(objAttach.PathName))
                                RDOAttach.PathName = objAttach.PathName;
                            // Position zero or below is left as whatever Add produced.
                            if (objAttach.Position > 0)
                                RDOAttach.Position = objAttach.Position;
                            if (!string.IsNullOrEmpty(objAttach.ContentID))
                            {
                                // The ContentID is stored under an integer property tag before the
                                // body check, so it is written even when the attachment is not
                                // counted as inline.
                                RDOAttach.set_Fields(923926558, objAttach.ContentID);
                                // An attachment counts as inline when there is no HTML body at
                                // all, or when the body contains the ContentID anywhere as a
                                // substring. Example: ContentID "img1" with a body holding
                                // "cid:img1" counts, and one with an HTML body lacking that text
                                // does not.
                                if ((null == apptItem.HTMLBody) || (null != apptItem.HTMLBody && apptItem.HTMLBody.IndexOf(objAttach.ContentID) != -1))
                                {
                                    bIsSet = true;
                                    iEmbededImageInBody++;
                                }
                            }
                            // Hidden is copied only for attachments counted as inline; a hidden
                            // source attachment without a matching ContentID stays visible.
                            if (bIsSet && objAttach.Hidden)
                                RDOAttach.Hidden = objAttach.Hidden;
                            // Each non-embedded attachment is saved individually inside the loop,
                            // before its COM reference is released.
                            RDOAttach.Save();

                        }
                        catch (Exception ex1)
                        {
                            // A failure on one attachment is logged and the loop moves on, so the
                            // remaining attachments are still processed.
                            m_objLogFile.LogInformation("In Attachment loop");
                            m_objLogFile.LogInformation(ex1.Message);
                            m_objLogFile.LogInformation(ex1.StackTrace);
                            continue;
                        }
                        finally
                        {
                            if (null != RDOAttach)
                                if (System.Runtime.InteropServices.Marshal.IsComObject(RDOAttach)) System.Runtime.InteropServices.Marshal.ReleaseComObject(RDOAttach);
                            RDOAttach = null;
                        }
                    }
                    try
                    {

                        // The boolean named property is set only when every attachment was counted
                        // as inline. Skipped attachments, embedded messages and failed ones never
                        // increment the counter. Example: 3 attachments with 2 inline leaves it
                        // unset, while 2 of 2 sets it.
                        if (iEmbededImageInBody == apptItem.Attachments.Count)
                        {
                            rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8514000B", true);

                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion
                }
                if (apptItem.AutoForwarded)
                    rdoAppObj.AutoForwarded = apptItem.AutoForwarded;

                if (!string.IsNullOrEmpty(apptItem.BillingInformation))
                    rdoAppObj.BillingInformation = apptItem.BillingInformation;
                if (!string.IsNullOrEmpty(apptItem.Body))
                    rdoAppObj.Body = apptItem.Body;
                // BodyFormat is copied only for 1 to 3; 0 or anything above 3 leaves the target's
                // format unchanged.
                if (apptItem.BodyFormat > 0 && apptItem.BodyFormat < 4)
                    rdoAppObj.BodyFormat = apptItem.BodyFormat;
                // Only 1 to 3 pass this check, so a source BusyStatus of 0 is never written and
                // the target keeps its default.
                if (apptItem.BusyStatus > 0 && apptItem.BusyStatus < 4)
                    rdoAppObj.BusyStatus = (Redemption.rdoBusyStatus)apptItem.BusyStatus;

                if (!string.IsNullOrEmpty(apptItem.Categories))
                    rdoAppObj.Categories = apptItem.Categories;
                if (!string.IsNullOrEmpty(apptItem.Companies))
                    rdoAppObj.Companies = apptItem.Companies;
                if (apptItem.ConferenceServerAllowExternal)
                    rdoAppObj.ConferenceServerAllowExternal = apptItem.ConferenceServerAllowExternal;
                if (!string.IsNullOrEmpty(apptItem.ConferenceServerPassword))
                    rdoAppObj.ConferenceServerPassword = apptItem.ConferenceServerPassword;
                if (!string.IsNullOrEmpty(apptItem.ConversationTopic))
                    rdoAppObj.ConversationTopic = apptItem.ConversationTopic;
                // The sentinel date parsed here in invariant culture marks "no value" in the
                // source model. Each date property below is copied only when it differs from that
                // sentinel, and the same test is repeated for every date field.
                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.DeferredDeliveryTime)
                    rdoAppObj.DeferredDeliveryTime = apptItem.DeferredDeliveryTime;
                if (apptItem.DeleteAfterSubmit)
                    rdoAppObj.DeleteAfterSubmit = apptItem.DeleteAfterSubmit;
                if (apptItem.DownloadPictures)
                    rdoAppObj.DownloadPictures = apptItem.DownloadPictures;

                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.ExpiryTime)
                    rdoAppObj.ExpiryTime = apptItem.ExpiryTime;

                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.FlagDueBy)
                    rdoAppObj.FlagDueBy = apptItem.FlagDueBy;
                // FlagIcon is accepted only in the range 1 to 6.
                if (apptItem.FlagIcon > 0 && apptItem.FlagIcon <= 6)
                    rdoAppObj.FlagIcon = apptItem.FlagIcon;
                if (!string.IsNullOrEmpty(apptItem.FlagRequest))
                    rdoAppObj.FlagRequest = apptItem.FlagRequest;
                if (apptItem.FlagStatus > 0)
                    rdoAppObj.FlagStatus = apptItem.FlagStatus;
                if (apptItem.ForceUpdateToAllAttendees)
                    rdoAppObj.ForceUpdateToAllAttendees = apptItem.ForceUpdateToAllAttendees;
                if (!string.IsNullOrEmpty(apptItem.GlobalAppointmentID))
                    rdoAppObj.GlobalAppointmentID = apptItem.GlobalAppointmentID;
                if (apptItem.HidePaperClip)
                    rdoAppObj.HidePaperClip = apptItem.HidePaperClip;
                if (!string.IsNullOrEmpty(apptItem.HTMLBody))
                    rdoAppObj.HTMLBody = apptItem.HTMLBody;
                // Importance accepts 0 to 2, so unlike most numeric fields a zero value is copied.
                if (apptItem.Importance >= 0 && apptItem.Importance <= 2)
                    rdoAppObj.Importance = apptItem.Importance;
                if (apptItem.InternetCodepage > 0)
                    rdoAppObj.InternetCodepage = apptItem.InternetCodepage;
                if (apptItem.IsOnlineMeeting)
                    rdoAppObj.IsOnlineMeeting = apptItem.IsOnlineMeeting;
                if (!string.IsNullOrEmpty(apptItem.Location))
                    rdoAppObj.Location = apptItem.Location;
                if (!string.IsNullOrEmpty(apptItem.MeetingWorkspaceURL))
                    rdoAppObj.MeetingWorkspaceURL = apptItem.MeetingWorkspaceURL;
                // Both branches end with the same value: any class other than the exact,
                // case-sensitive "IPM.Appointment" is replaced by it, e.g.
                // "IPM.Appointment.Custom" becomes "IPM.Appointment".
                if (!string.IsNullOrEmpty(apptItem.MessageClass) && apptItem.MessageClass == "IPM.Appointment")
                    rdoAppObj.MessageClass = apptItem.MessageClass;
                else
                    rdoAppObj.MessageClass = "IPM.Appointment";

                if (!string.IsNullOrEmpty(apptItem.Mileage))
                    rdoAppObj.Mileage = apptItem.Mileage;
                if (apptItem.NetMeetingAutoStart)
                    rdoAppObj.NetMeetingAutoStart = apptItem.NetMeetingAutoStart;
                if (!string.IsNullOrEmpty(apptItem.NetMeetingDocPathName))
                    rdoAppObj.NetMeetingDocPathName = apptItem.NetMeetingDocPathName;
                if (!string.IsNullOrEmpty(apptItem.NetMeetingOrganizerAlias))
                    rdoAppObj.NetMeetingOrganizerAlias = apptItem.NetMeetingOrganizerAlias;
                if (!string.IsNullOrEmpty(apptItem.NetMeetingServer))
                    rdoAppObj.NetMeetingServer = apptItem.NetMeetingServer;
                if (!string.IsNullOrEmpty(apptItem.NetShowURL))
                    rdoAppObj.NetShowURL = apptItem.NetShowURL;
                if (apptItem.NoAging)
                    rdoAppObj.NoAging = apptItem.NoAging;
                if (apptItem.OriginatorDeliveryReportRequested)
                    rdoAppObj.OriginatorDeliveryReportRequested = apptItem.OriginatorDeliveryReportRequested;
                if (apptItem.ReadReceiptRequested)
                    rdoAppObj.ReadReceiptRequested = apptItem.ReadReceiptRequested;

                if (!string.IsNullOrEmpty(apptItem.ReceivedByName))
                    rdoAppObj.ReceivedByName = apptItem.ReceivedByName;
                if (!string.IsNullOrEmpty(apptItem.ReceivedOnBehalfOfName))
                    rdoAppObj.ReceivedOnBehalfOfName = apptItem.ReceivedOnBehalfOfName;
                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.ReceivedTime)
                    rdoAppObj.ReceivedTime = apptItem.ReceivedTime;
                if (apptItem.RecipientReassignmentProhibited)
                    rdoAppObj.RecipientReassignmentProhibited = apptItem.RecipientReassignmentProhibited;

                //recipients
                try
                {
                    // The recipient block has its own try, so a failure here is logged with the
                    // class and method name and the remaining appointment fields are still copied.
                    if (null != apptItem.Recipients)
                    {
                        int iNCount = 0;
                        long nFlags = 0;
                        // Attendee role written to each recipient in the else branch; it is reset
                        // to -1 for every recipient.
                        long nAttendees = -1;
                        iNCount = 0;

                        for (; iNCount < apptItem.Recipients.Count; iNCount++)
                        {
                            // The cast throws if an entry is not a DistListEntry, which ends the
                            // whole recipient loop through the catch below.
                            TORTEZA.SysMessagingItems.DistListEntry objRecp = (TORTEZA.SysMessagingItems.DistListEntry)apptItem.Recipients[iNCount];
                            // flags must parse as a long; a null or non-numeric string throws,
                            // stopping the loop and skipping ResolveAll for every recipient.
                            nFlags = long.Parse(objRecp.flags);
                            rdoAppObj.Recipients.Add(objRecp.Name);
                            // Recipients are reached by iNCount + 1 because the collection is
                            // 1-based. This depends on the target having no recipients before the
                            // loop, so that the n-th Add lands at position n + 1.
                            rdoAppObj.Recipients[iNCount + 1].Address = objRecp.EmailID;
                            // Bit value 2 selects this branch. Example: flags "3" gives 3 & 2 = 2
                            // and takes it, while "1" gives 0 and goes to the role lookup instead.
                            if ((nFlags & 2) == 2)
                            {
                                // The parsed flags are written back as a property. In this branch
                                // the email, type and entry ID are written without null checks,
                                // unlike the else branch.
                                rdoAppObj.Recipients[iNCount + 1].set_Fields(@"http://schemas.microsoft.com/mapi/proptag/0x5FFD0003", nFlags);

                                rdoAppObj.Recipients[iNCount + 1].set_Fields(@"http://schemas.microsoft.com/mapi/proptag/0x3003001E", objRecp.EmailID);
                                rdoAppObj.Recipients[iNCount + 1].set_Fields(@"http://schemas.microsoft.com/mapi/proptag/0x3002001E", objRecp.Type);
                                rdoAppObj.Recipients[iNCount + 1].set_Fields(@"http://schemas.microsoft.com/mapi/proptag/0x5FF70102", objRecp.EntryID);
                            }
                            else
                            {

                                // The role comes from substring matches against the attendee
                                // strings, checked in this order: required = 1, optional = 2,
                                // resource = 3. A short name contained in a longer one also
                                // matches, e.g. "Ann" inside "Anne". A recipient in no list is
                                // written as -1.
                                nAttendees = -1;
                                if (null != apptItem.RequiredAttendees && apptItem.RequiredAttendees.IndexOf(objRecp.Name) != -1)
                                    nAttendees = 1;
                                else if (null != apptItem.OptionalAttendees && apptItem.OptionalAttendees.IndexOf(objRecp.Name) != -1)
                                    nAttendees = 2;
                                else if (null != apptItem.Resources && apptItem.Resources.IndexOf(objRecp.Name) != -1)
                                    nAttendees = 3;

                                // The role found above, or -1 when the name is in none of the
                                // three lists, is written for every recipient in this branch.
                                rdoAppObj.Recipients[iNCount + 1].set_Fields("http://schemas.microsoft.com/mapi/proptag/0x0C150003", nAttendees);

                                if (null != objRecp.EmailID)
                                    rdoAppObj.Recipients[iNCount + 1].set_Fields(@"http://schemas.microsoft.com/mapi/proptag/0x3003001E", objRecp.EmailID);

                                if (null != objRecp.Type)
                                    rdoAppObj.Recipients[iNCount + 1].set_Fields(@"http://schemas.microsoft.com/mapi/proptag/0x3002001E", objRecp.Type);

                                if (null != objRecp.EntryID)
                                    rdoAppObj.Recipients[iNCount + 1].set_Fields(@"http://schemas.microsoft.com/mapi/proptag/0x5FF70102", objRecp.EntryID);
                            }
                        }
                        // Resolution runs once, after all recipients are added, and uses the same
                        // false argument for every recipient.
                        rdoAppObj.Recipients.ResolveAll(false);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "AppointmentItemToRDOAppt", ex);
                }

                if (apptItem.ReminderMinutesBeforeStart > 0)
                    rdoAppObj.ReminderMinutesBeforeStart = apptItem.ReminderMinutesBeforeStart;
                if (apptItem.ReminderOverrideDefault)
                    rdoAppObj.ReminderOverrideDefault = apptItem.ReminderOverrideDefault;
                if (apptItem.ReminderPlaySound)
                    rdoAppObj.ReminderPlaySound = apptItem.ReminderPlaySound;
                // Unlike the other boolean fields, ReminderSet is written in both cases, so a
                // false source explicitly clears the target's reminder.
                if (apptItem.ReminderSet)
                    rdoAppObj.ReminderSet = true;
                else
                    rdoAppObj.ReminderSet = false;
                if (!string.IsNullOrEmpty(apptItem.ReminderSoundFile))
                    rdoAppObj.ReminderSoundFile = apptItem.ReminderSoundFile;
                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.ReminderTime)
                    rdoAppObj.ReminderTime = apptItem.ReminderTime;
                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.ReplyTime)
                    rdoAppObj.ReplyTime = apptItem.ReplyTime;
                if (apptItem.ResponseRequested)
                    rdoAppObj.ResponseRequested = apptItem.ResponseRequested;
                if (!string.IsNullOrEmpty(apptItem.RTFBody))
                    rdoAppObj.RTFBody = apptItem.RTFBody;
                if (apptItem.SendAsICal)
                    rdoAppObj.SendAsICal = apptItem.SendAsICal;

                if (!string.IsNullOrEmpty(apptItem.SenderEmailAddress))
                    rdoAppObj.SenderEmailAddress = apptItem.SenderEmailAddress;
                if (!string.IsNullOrEmpty(apptItem.SenderEmailType))
                    rdoAppObj.SenderEmailType = apptItem.SenderEmailType;
                if (!string.IsNullOrEmpty(apptItem.SenderEntryID))
                    rdoAppObj.SenderEntryID = apptItem.SenderEntryID;
                if (!string.IsNullOrEmpty(apptItem.SenderName))
                    rdoAppObj.SenderName = apptItem.SenderName;
                // Sensitivity accepts 0 to 3, so zero is copied.
                if (apptItem.Sensitivity >= 0 && apptItem.Sensitivity < 4)
                    rdoAppObj.Sensitivity = apptItem.Sensitivity;
                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.SentOn)
                    rdoAppObj.SentOn = apptItem.SentOn;
                if (!string.IsNullOrEmpty(apptItem.SentOnBehalfOfEmailAddress))
                    rdoAppObj.SentOnBehalfOfEmailAddress = apptItem.SentOnBehalfOfEmailAddress;
                if (!string.IsNullOrEmpty(apptItem.SentOnBehalfOfEmailType))
                    rdoAppObj.SentOnBehalfOfEmailType = apptItem.SentOnBehalfOfEmailType;
                if (!string.IsNullOrEmpty(apptItem.SentOnBehalfOfEntryID))
                    rdoAppObj.SentOnBehalfOfEntryID = apptItem.SentOnBehalfOfEntryID;
                if (!string.IsNullOrEmpty(apptItem.SentOnBehalfOfName))
                    rdoAppObj.SentOnBehalfOfName = apptItem.SentOnBehalfOfName;

                // Duration is written first, then Start, then End, so when all three are present
                // End is the last of them to be set.
                if (apptItem.Duration > 0)
                    rdoAppObj.Duration = apptItem.Duration;
                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.Start)
                    rdoAppObj.Start = apptItem.Start;
                if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.End)
                    rdoAppObj.End = apptItem.End;
                if (!string.IsNullOrEmpty(apptItem.Subject))
                    rdoAppObj.Subject = apptItem.Subject;
                if (!string.IsNullOrEmpty(apptItem.VotingOptions))
                    rdoAppObj.VotingOptions = apptItem.VotingOptions;
                if (!string.IsNullOrEmpty(apptItem.VotingResponse))
                    rdoAppObj.VotingResponse = apptItem.VotingResponse;
                // Written unconditionally and outside its own try; if it throws, control jumps to
                // the outer catch and none of the named properties below are written.
                rdoAppObj.set_Fields(235339779, (long)apptItem.Flags);
                // From here each named-property write has its own try with an empty catch, so one
                // rejected property does not stop the rest, and failures are not logged. The last
                // four hex digits of each name give the MAPI property type, for example 000B
                // boolean, 0003 32-bit integer, 001F Unicode string, 0040 time and 0102 binary.
                try
                {
                    if (apptItem.MeetingRequestWasSent)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/8229000B", apptItem.MeetingRequestWasSent);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    // ApptColor is written only for 1 to 10.
                    if (apptItem.ApptColor > 0 && apptItem.ApptColor <= 10)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82140003", apptItem.ApptColor);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    // IntendedBusyStatus is written only for 1 to 4, a wider upper bound than the
                    // BusyStatus check above.
                    if (apptItem.IntendedBusyStatus > 0 && apptItem.IntendedBusyStatus <= 4)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82240003", apptItem.IntendedBusyStatus);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (apptItem.ApptCounterProposalDuration > 0)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82560003", apptItem.ApptCounterProposalDuration);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (apptItem.ApptAuxFlags > 0)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82070003", apptItem.ApptAuxFlags);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (apptItem.ApptCounterProposal)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/8257000B", apptItem.ApptCounterProposal);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (apptItem.ApptProposalNum > 0)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82590003", apptItem.ApptProposalNum);
                }
                catch (Exception ex)
                {
                }
                // The write happens only when AllowNewTimeProposal is true, so whenever this
                // property is written its value is false; a false source writes nothing.
                try
                {
                    // 0x825A is the "not allow propose" flag, so it takes the opposite value.
                    if (apptItem.AllowNewTimeProposal)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/825A000B", !apptItem.AllowNewTimeProposal);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (apptItem.IsRecurring)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/8223000B", apptItem.IsRecurring);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (apptItem.RecurrenceType > 0)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82310003", apptItem.RecurrenceType);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (!string.IsNullOrEmpty(apptItem.RecurrenceString))
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/8232001F", apptItem.RecurrenceString);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    // RecurrenceState is a string in the source model but goes to a binary-typed
                    // property; set_Fields receives the string as is.
                    if (!string.IsNullOrEmpty(apptItem.RecurrenceState))
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82160102", apptItem.RecurrenceState);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (!string.IsNullOrEmpty(apptItem.TimeZone))
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/8234001F", apptItem.TimeZone);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    // ClipStart and ClipEnd use the same sentinel-date test as the plain date
                    // fields, each inside its own try.
                    if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.ClipStart)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82350040", apptItem.ClipStart);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.ClipEnd)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82360040", apptItem.ClipEnd);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (apptItem.AutoStartWhen > 0)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062002-0000-0000-C000-000000000046}/82450003", apptItem.AutoStartWhen);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    // The CommonStart, CommonEnd, TaskMode and Contacts properties sit in a
                    // different property-set GUID from the appointment properties above.
                    if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.CommonStart)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85160040", apptItem.CommonStart);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    if ((DateTime.Parse("1/1/4500 12:00:00 AM", System.Globalization.CultureInfo.InvariantCulture)) != apptItem.CommonEnd)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85170040", apptItem.CommonEnd);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (apptItem.TaskMode > 0)
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85180003", apptItem.TaskMode);

                }
                catch (Exception ex)
                {
                }
                try
                {
                    // Contacts is a single string here but is written to a multi-valued string
                    // property.
                    if (!string.IsNullOrEmpty(apptItem.Contacts))
                        rdoAppObj.set_Fields(@"http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/853A101F", apptItem.Contacts);

                }
                catch (Exception ex)
                {
                }

            }//try
            catch (Exception ex)
            {
                // Any exception not caught by an inner try, such as a rejected plain property,
                // abandons every later assignment. It is logged as message and stack trace only,
                // and the method still returns true.
                m_objLogFile.LogInformation(ex.Message);
                m_objLogFile.LogInformation(ex.StackTrace);
            }
            return true;
        }

        #endregion


    } //class

} //namespace
