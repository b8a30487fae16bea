/*
 * Copies task and note items from the program's own message model into new items in a PST folder,
 * using Redemption's RDO objects. Each method finds or creates the target folder, adds a new item
 * of the right kind and copies properties across one at a time. File attachments are first written
 * to an "Attach" folder beside the PST file and then added to the item by path. The item is saved
 * at the end. Property copying runs inside an inner try, so a failure there is logged and the
 * partly filled item is still saved. Only a failure in the casting, folder, item creation or Save
 * steps makes a method return false.
 */
using System;
using System.IO;
using System.Collections;
using TORTEZA.SysMessagingItems;
using Redemption;

namespace PSTWriter
{
    /// <summary>
    /// RedemptionWriter class inherits from PSTWriter class 
    /// and contains functionality to save the c# items to Outlook's PST items
    /// Redemption dll which is a wrapper around Outlook's MAPI is used
    /// for saving PST files
    /// WHILE SAVING MEETINGREQUEST ITEM PLEASE MAKE SURE THAT YOUR OUTLOOK
    /// IS NOT OPEN
    /// </summary>
    public partial class RedemptionWriter : PSTWriter
    {
        #region Private_Member_Methods
        /// <summary>
        /// Function which Assigns properties of TaskItem class to
        /// Outlook TaskItem class
        /// Convertion between Outlook Object and C# Object happens here
        /// </summary>
        /// <param name="f_messageItem"></param>
        /// <param name="FolderPath"></param>
        private bool SaveTaskItemToPST(GenericMessageItem f_messageItem, string FolderPath)
        {
            // The name passed to the logger is "createTaskItem", so log entries from this method
            // carry that label and not the method's real name.
            string strMethodName = "createTaskItem";
            RDOFolder folder = null;
            TaskItem taskItem = null;
            RDOTaskItem outlTask = null;
            RDORecurrencePattern outlRecPattern = null;

            ArrayList aryCategories = null;
            // This flag records whether a plain-text body was written. The HTML and RTF branches
            // further down check it, so when Body is non-empty, plain text wins over the other two
            // forms.
            bool IsBodySavedUsingRDOBody = false;
            try
            {
                // Creating the folder, casting and adding the item all sit in the outer try. A
                // failure in any of these logs the error and returns false, and no item is saved.
                folder = CreateFolderIfNotPresent(FolderPath);
                taskItem = (TaskItem)f_messageItem;
                outlTask = (RDOTaskItem)folder.Items.Add(rdoItemType.olTaskItem);
                // Inner try: an exception from any assignment below stops the rest of the copying
                // and is logged. Control then goes on to Save, so a partly filled task is stored
                // and the method still returns true.
                try
                {
                    outlTask.ActualWork = taskItem.ActualWork;
                    outlTask.AlternateRecipientAllowed = taskItem.AlternateRecipientAllowed;
                    outlTask.AutoForwarded = taskItem.AutoForwarded;
                    outlTask.BCC = taskItem.BCC;
                    outlTask.BillingInformation = taskItem.BillingInformation;
                    // Example: with Body "hi" and HTMLBody "<p>hi</p>", only "hi" is written and
                    // the format is plain. The flag set here makes the HTML and RTF branches skip
                    // their bodies.
                    if (!String.IsNullOrEmpty(taskItem.Body))
                    {
                        outlTask.Body = taskItem.Body;
                        outlTask.BodyFormat = (int)rdoBodyFormat.olFormatPlain;
                        IsBodySavedUsingRDOBody = true;
                    }
                    outlTask.CardData = taskItem.CardData;
                    try
                    {
                        // Categories has its own try. A failure from this setter is logged as
                        // information and copying goes on, instead of falling into the inner catch
                        // that would skip every property after it.
                        outlTask.Categories = taskItem.Categories;// To avoid error code 0x80070057
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation(ex.Message);
                        m_objLogFile.LogInformation(ex.StackTrace);
                    }
                    outlTask.CC = taskItem.CC;
                    outlTask.Companies = taskItem.Companies;
                    outlTask.Complete = taskItem.Complete;
                    outlTask.ConversationTopic = taskItem.ConversationTopic;
                    // Dates are copied only when they are neither DateTime.MinValue nor
                    // DateTime.MaxValue. Both extremes are treated as "not set", so the RDO
                    // property keeps its default. Every date property in this method follows the
                    // same rule.
                    if ((taskItem.DateCompleted != DateTime.MinValue) && (taskItem.DateCompleted != DateTime.MaxValue))
                        outlTask.DateCompleted = taskItem.DateCompleted;
                    if ((taskItem.DeferredDeliveryTime != DateTime.MinValue) && (taskItem.DeferredDeliveryTime != DateTime.MaxValue))
                        outlTask.DeferredDeliveryTime = taskItem.DeferredDeliveryTime;
                    // DelegationState is converted by a plain numeric cast, so the source value
                    // must use the same numbering as rdoTaskDelegationState.
                    outlTask.DelegationState = (rdoTaskDelegationState)taskItem.DelegationState;
                    outlTask.DeleteAfterSubmit = taskItem.DeleteAfterSubmit;
                    outlTask.DownloadPictures = taskItem.DownloadPictures;
                    if ((taskItem.ExpiryTime != DateTime.MinValue) && (taskItem.ExpiryTime != DateTime.MaxValue))
                        outlTask.ExpiryTime = taskItem.ExpiryTime;
                    if ((taskItem.FlagDueBy != DateTime.MinValue) && (taskItem.FlagDueBy != DateTime.MaxValue))
                        outlTask.FlagDueBy = taskItem.FlagDueBy;
                    outlTask.FlagIcon = taskItem.FlagIcon;
                    outlTask.FlagRequest = taskItem.FlagRequest;
                    outlTask.FlagStatus = taskItem.FlagStatus;                    
                    outlTask.HidePaperClip = taskItem.HidePaperClip;
                    // HTML is written only when no plain body was saved, and it switches
                    // BodyFormat to HTML.
                    if (!String.IsNullOrEmpty(taskItem.HTMLBody) && !IsBodySavedUsingRDOBody)
                    {
                        outlTask.HTMLBody = taskItem.HTMLBody;
                        outlTask.BodyFormat =(int)rdoBodyFormat.olFormatHTML; 
                    }
                    outlTask.Importance = taskItem.Importance;
                    outlTask.InternetCodepage = taskItem.InternetCodepage;
                    // error code = 0x80070057
                    outlTask.MessageClass = "IPM.Task";
                    outlTask.Mileage = taskItem.Mileage;
                    outlTask.NoAging = taskItem.NoAging;
                    outlTask.Ordinal = taskItem.Ordinal;
                    outlTask.OriginatorDeliveryReportRequested = taskItem.OriginatorDeliveryReportRequested;
                    outlTask.Owner = taskItem.Owner;
                    outlTask.PercentComplete = taskItem.PercentComplete;
                    outlTask.ReadReceiptRequested = taskItem.ReadReceiptRequested;
                    outlTask.ReceivedByEntryID = taskItem.ReceivedByEntryID;
                    outlTask.ReceivedByName = taskItem.ReceivedByName;
                    outlTask.ReceivedOnBehalfOfEntryID = taskItem.ReceivedOnBehalfOfEntryID;
                    outlTask.ReceivedOnBehalfOfName = taskItem.ReceivedOnBehalfOfName;
                    if ((taskItem.ReceivedTime != DateTime.MinValue) && (taskItem.ReceivedTime != DateTime.MaxValue))
                        outlTask.ReceivedTime = taskItem.ReceivedTime;
                    outlTask.RecipientReassignmentProhibited = taskItem.RecipientReassignmentProhibited;
                    outlTask.ReminderOverrideDefault = taskItem.ReminderOverrideDefault;
                    // All reminder fields, including ReminderSet itself, are copied only when the
                    // source has ReminderSet true. Otherwise the new task keeps its reminder
                    // defaults. ReminderTime is also subject to the MinValue/MaxValue rule.
                    if (taskItem.ReminderSet)
                    {
                        outlTask.ReminderPlaySound = taskItem.ReminderPlaySound;
                        outlTask.ReminderSet = taskItem.ReminderSet;
                        outlTask.ReminderSoundFile = taskItem.ReminderSoundFile;
                        {
                            if ((taskItem.ReminderTime != DateTime.MinValue) && (taskItem.ReminderTime != DateTime.MaxValue))
                                outlTask.ReminderTime = taskItem.ReminderTime;
                        }
                    }
                    outlTask.Role = taskItem.Role;
                    
                    // RTF is written only when no plain body was saved. If Body is empty and both
                    // HTMLBody and RTFBody are set, both are written. BodyFormat then ends up as
                    // rich text, because this assignment comes last.
                    if (!String.IsNullOrEmpty(taskItem.RTFBody) && !IsBodySavedUsingRDOBody)
                    {
                        outlTask.RTFBody = taskItem.RTFBody;
                        outlTask.BodyFormat = (int)rdoBodyFormat.olFormatRichText;
                    }
                    
                    outlTask.SchedulePlusPriority = taskItem.SchedulePlusPriority;
                    outlTask.SenderEmailAddress = taskItem.SenderEmailAddress;
                    outlTask.SenderEmailType = taskItem.SenderEmailType;
                    outlTask.SenderEntryID = taskItem.SenderEntryID;
                    outlTask.SenderName = taskItem.SenderName;
                    outlTask.Sensitivity = taskItem.Sensitivity;
                    outlTask.Sent = taskItem.Sent;
                    if ((taskItem.SentOn != DateTime.MinValue) && (taskItem.SentOn != DateTime.MaxValue))
                        outlTask.SentOn = taskItem.SentOn;
                    outlTask.SentOnBehalfOfEmailAddress = taskItem.SentOnBehalfOfEmailAddress;
                    outlTask.SentOnBehalfOfEmailType = taskItem.SentOnBehalfOfEmailType;
                    outlTask.SentOnBehalfOfEntryID = taskItem.SentOnBehalfOfEntryID;
                    outlTask.SentOnBehalfOfName = taskItem.SentOnBehalfOfName;
                    if ((taskItem.StartDate != DateTime.MinValue) && (taskItem.StartDate != DateTime.MaxValue))
                        outlTask.StartDate = taskItem.StartDate;
                    if ((taskItem.DueDate != DateTime.MinValue) && (taskItem.DueDate != DateTime.MaxValue))
                        outlTask.DueDate = taskItem.DueDate;
                    outlTask.Status = taskItem.Status;
                    outlTask.StatusOnCompletionRecipients = taskItem.StatusOnCompletionRecipients;
                    outlTask.StatusUpdateRecipients = taskItem.StatusUpdateRecipients;
                    outlTask.TeamTask = taskItem.TeamTask;
                    outlTask.TotalWork = taskItem.TotalWork;
                    outlTask.Subject = taskItem.Subject;
                    outlTask.To = taskItem.To;
                    outlTask.UnRead = taskItem.UnRead;
                    outlTask.VotingOptions = taskItem.VotingOptions;
                    outlTask.VotingResponse = taskItem.VotingResponse;
                    // Each attachment is handled in its own try. If one attachment fails, the
                    // error is logged and the loop moves on to the next index.
                    if (taskItem.Attachments != null && taskItem.Attachments.Count > 0)
                    {
                        // m_attachment is declared outside the loop and passed by ref to the
                        // embedded-attachment helper for each embedded attachment.
                        RDOAttachment m_attachment = null;
                        for (int i = 0; i < taskItem.Attachments.Count; i++)
                        {
                            try
                            {
                                TORTEZA.SysMessagingItems.Attachment attach = (TORTEZA.SysMessagingItems.Attachment)taskItem.Attachments[i];
                                // A non-embedded attachment goes through a temporary file, because
                                // Attachments.Add here takes a file path. The file lives in an
                                // "Attach" subdirectory next to the PST file, which is created if
                                // it is absent.
                                string attachmentFile = Path.GetDirectoryName(m_pstFileName);
                                attachmentFile = attachmentFile + Path.DirectorySeparatorChar + "Attach";
                                if (!Directory.Exists(attachmentFile))
                                {
                                    Directory.CreateDirectory(attachmentFile);
                                }
                                // NUL, CR and LF characters are removed from the name before it is
                                // used as both the file name and the display name. If FileName is
                                // null, Replace throws and this attachment is skipped through the
                                // catch.
                                attach.FileName = attach.FileName.Replace("\0", "");
                                attach.FileName = attach.FileName.Replace("\r", "");
                                attach.FileName = attach.FileName.Replace("\n", "");
                                // An embedded attachment is passed to
                                // MapToRDOEmbeddedAttachmentObject, with the task boxed as an
                                // object owner. The continue then skips the temp-file steps.
                                if (attach.IsEmbeded)
                                {
                                    object objOwner = outlTask;
                                    MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.taskitem",
                                        ref objOwner, ref m_attachment, attach);
                                    continue;
                                }
                                // Path.GetFileName keeps only the last path segment, so
                                // "docs\a.txt" becomes "Attach\a.txt". WriteAllBytes overwrites
                                // any file already at that path.
                                attachmentFile = attachmentFile + Path.DirectorySeparatorChar + Path.GetFileName(attach.FileName);
                                Byte[] attachItemData = attach.AsArray;
                                File.WriteAllBytes(attachmentFile, attachItemData);
                                // The attachment is added by value, with the loop index as its
                                // position and the cleaned name as its display name. The temporary
                                // file is then deleted once Add returns.
                                outlTask.Attachments.Add(attachmentFile, (int)rdoAttachmentType.olByValue, i, attach.FileName);
                                if (File.Exists(attachmentFile))
                                    File.Delete(attachmentFile);
                                attach = null;
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError(CLASS_NAME, strMethodName,
                                    "While adding attachment :: ", ex);
                            }
                        }
                    }
                    // Recurrence is copied only for recurring tasks. The RDO pattern is taken from
                    // the task and filled in according to the source pattern type. If the
                    // sub-object for that type is null, or the type matches no case, the pattern
                    // is left unchanged.
                    if (taskItem.IsRecurring)
                    {
                        outlRecPattern = outlTask.GetRecurrencePattern();
                        Recurrence objRecPattern = taskItem.ObjectRecurrence;
                        switch (taskItem.ObjectRecurrence.RecurrencePattern)
                        {
                            case RecType.Daily:
                                if (objRecPattern.DailyRecurrence != null)
                                {
                                    outlRecPattern.RecurrenceType = rdoRecurrenceType.olRecursDaily;
                                    // Only the daily case guards Interval, so a value of 0 or less
                                    // leaves the RDO default in place. The weekly case copies
                                    // Interval as it is, and the monthly and yearly cases set no
                                    // interval.
                                    if (objRecPattern.DailyRecurrence.Interval > 0)
                                        outlRecPattern.Interval = objRecPattern.DailyRecurrence.Interval;
                                    // Occurrences and the start date are always set. The end date
                                    // is set only when NoEndDate is false. Example: with NoEndDate
                                    // true, PatternEndDate is not set.
                                    outlRecPattern.Occurrences = objRecPattern.DailyRecurrence.Occurrence;
                                    outlRecPattern.PatternStartDate = objRecPattern.RecurrenceStartDate;
                                    if (!objRecPattern.DailyRecurrence.NoEndDate)
                                        outlRecPattern.PatternEndDate = objRecPattern.RecurrenceEndDate;
                                }
                                break;
                            case RecType.Weekly:
                                // This null check goes through taskItem.ObjectRecurrence, which is
                                // the same object held in objRecPattern.
                                if (taskItem.ObjectRecurrence.WeeklyRecurrence != null)
                                {
                                    outlRecPattern.RecurrenceType = rdoRecurrenceType.olRecursWeekly;
                                    outlRecPattern.Interval = objRecPattern.WeeklyRecurrence.Interval;
                                    outlRecPattern.Occurrences = objRecPattern.WeeklyRecurrence.Occurrence;
                                    outlRecPattern.PatternStartDate = objRecPattern.RecurrenceStartDate;
                                    if (!objRecPattern.WeeklyRecurrence.NoEndDate)
                                        outlRecPattern.PatternEndDate = objRecPattern.RecurrenceEndDate;
                                }
                                break;
                            case RecType.Monthly:
                                if (taskItem.ObjectRecurrence.MonthlyRecurrence != null)
                                {
                                    outlRecPattern.RecurrenceType = rdoRecurrenceType.olRecursMonthly;
                                    outlRecPattern.Occurrences = objRecPattern.MonthlyRecurrence.Occurrence;
                                    outlRecPattern.PatternStartDate = objRecPattern.RecurrenceStartDate;
                                    if (!objRecPattern.MonthlyRecurrence.NoEndDate)
                                        outlRecPattern.PatternEndDate = objRecPattern.RecurrenceEndDate;
                                }
                                break;
                            case RecType.Yearly:
                                if (taskItem.ObjectRecurrence.YearlyRecurrence != null)
                                {
                                    outlRecPattern.RecurrenceType = rdoRecurrenceType.olRecursYearly;
                                    outlRecPattern.Occurrences = objRecPattern.YearlyRecurrence.Occurrence;
                                    outlRecPattern.PatternStartDate = objRecPattern.RecurrenceStartDate;
                                    if (!objRecPattern.YearlyRecurrence.NoEndDate)
                                        outlRecPattern.PatternEndDate = objRecPattern.RecurrenceEndDate;
                                }
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, strMethodName, " Exception :" + ex);
                }
                // Save sits outside the inner try, so it runs even after a copy failure. If Save
                // itself throws, the outer catch logs the error and the method returns false.
                outlTask.Save();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName, " Exception :" + ex);
                return false;
            }
            finally
            {
                // The locals are cleared whether the method succeeds or fails. The method returns
                // true only when Save completed without throwing.
                folder = null;
                taskItem = null;
                outlTask = null;
                aryCategories = null;
            }
            return true;
        }
        /// <summary>
        /// Function which Assigns properties of NoteItem class to
        /// Outlook NoteItem class
        /// Convertion between Outlook Object and C# Object happens here
        /// </summary>
        /// <param name="f_messageItem"></param>
        /// <param name="p_FolderPath"></param>
        private bool SaveNoteItemToPST(GenericMessageItem f_messageItem, string p_FolderPath)
        {
            // The logger label here matches the method name.
            string strMethodName = "SaveNoteItemToPST";
            TORTEZA.SysMessagingItems.NoteItem noteItem = null;
            RDONoteItem outlMessageNote = null;
            RDOFolder outlookTargetFolder = null;
            try
            {
                // The cast comes before the folder lookup, so a non-note item fails before any
                // folder is created.
                noteItem = (TORTEZA.SysMessagingItems.NoteItem)f_messageItem;
                outlookTargetFolder = CreateFolderIfNotPresent(p_FolderPath);
                outlMessageNote = (RDONoteItem)outlookTargetFolder.Items.Add(rdoItemType.olNoteItem);
                // As in the task path, a property failure is logged and skips the rest of the
                // copying, but the note is still saved.
                try
                {                    
                    outlMessageNote.AlternateRecipientAllowed = noteItem.AlternateRecipientAllowed;
                    outlMessageNote.AutoForwarded = noteItem.AutoForwarded;
                    outlMessageNote.BCC = noteItem.BCC;
                    // A null subject is stored as an empty string.
                    if (null == noteItem.Subject)
                        outlMessageNote.Subject = string.Empty;
                    else
                        outlMessageNote.Subject = noteItem.Subject;
                    // BodyFormat is copied straight from the source. There is no precedence flag
                    // here: Body, HTMLBody and RTFBody are each written in that order whenever
                    // they are non-empty.
                    if (!String.IsNullOrEmpty(noteItem.Body))
                        outlMessageNote.Body = noteItem.Body;
                    outlMessageNote.BodyFormat = noteItem.BodyFormat;
                    try
                    {
                        // A Categories failure is logged as an error, and copying continues with
                        // the next property.
                        outlMessageNote.Categories = noteItem.Categories;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, strMethodName,
                            "error in setting categories", ex);
                    }            
                    outlMessageNote.CC = noteItem.CC;
                    // The colour value is converted by a plain cast, so it must use the same
                    // numbering as rdoNoteColor.
                    outlMessageNote.Color = (Redemption.rdoNoteColor)noteItem.Color;
                    outlMessageNote.Companies = noteItem.Companies;
                    try
                    {
                        // Any exception from setting ConversationIndex is swallowed without
                        // logging, and copying continues.
                        outlMessageNote.ConversationIndex = noteItem.ConversationIndex;
                    }
                    catch
                    {
                        //Can Avoided
                        //The RDONoteItem could not be saved. Check persmissions and property values.
                    }  
                    outlMessageNote.ConversationTopic = noteItem.ConversationTopic;
                    if (noteItem.DeferredDeliveryTime != DateTime.MinValue && noteItem.DeferredDeliveryTime != DateTime.MaxValue)
                        outlMessageNote.DeferredDeliveryTime = noteItem.DeferredDeliveryTime;
                    outlMessageNote.DownloadPictures = noteItem.DownloadPictures;
                    if (noteItem.ExpiryTime != DateTime.MaxValue && noteItem.ExpiryTime != DateTime.MinValue)
                        outlMessageNote.ExpiryTime = noteItem.ExpiryTime;
                    if (noteItem.FlagDueBy != DateTime.MinValue && noteItem.FlagDueBy != DateTime.MaxValue)
                        outlMessageNote.FlagDueBy = noteItem.FlagDueBy;
                    outlMessageNote.FlagIcon = noteItem.FlagIcon;
                    outlMessageNote.FlagRequest = noteItem.FlagRequest;
                    outlMessageNote.FlagStatus = noteItem.FlagStatus;
                    outlMessageNote.Height = noteItem.Height;
                    outlMessageNote.HidePaperClip = noteItem.HidePaperClip;
                    if (!String.IsNullOrEmpty(noteItem.HTMLBody))
                        outlMessageNote.HTMLBody = noteItem.HTMLBody;
                    outlMessageNote.Importance = noteItem.Importance;
                    outlMessageNote.InternetCodepage = noteItem.InternetCodepage;
                    outlMessageNote.Left = noteItem.Left;
                    outlMessageNote.Mileage = noteItem.Mileage;
                    outlMessageNote.NoAging = noteItem.NoAging;
                    outlMessageNote.OriginatorDeliveryReportRequested = noteItem.OriginatorDeliveryReportRequested;
                    outlMessageNote.ReadReceiptRequested = noteItem.ReadReceiptRequested;
                    outlMessageNote.ReceivedByEntryID = noteItem.ReceivedByEntryID;
                    outlMessageNote.ReceivedByName = noteItem.ReceivedByName;
                    outlMessageNote.ReceivedOnBehalfOfEntryID = noteItem.ReceivedOnBehalfOfEntryID;
                    outlMessageNote.ReceivedOnBehalfOfName = noteItem.ReceivedOnBehalfOfName;
                    if (noteItem.ReceivedTime != DateTime.MaxValue && noteItem.ReceivedTime != DateTime.MinValue)
                        outlMessageNote.ReceivedTime = noteItem.ReceivedTime;
                    outlMessageNote.RecipientReassignmentProhibited = noteItem.RecipientReassignmentProhibited;
                    // Here ReminderOverrideDefault is copied only inside the reminder block. The
                    // task path sets it unconditionally.
                    if (noteItem.ReminderSet)
                    {
                        outlMessageNote.ReminderOverrideDefault = noteItem.ReminderOverrideDefault;
                        outlMessageNote.ReminderPlaySound = noteItem.ReminderPlaySound;
                        outlMessageNote.ReminderSet = noteItem.ReminderSet;
                        outlMessageNote.ReminderSoundFile = noteItem.ReminderSoundFile;
                        if (noteItem.ReminderTime != DateTime.MinValue &&
                            noteItem.ReminderTime != DateTime.MaxValue)
                            outlMessageNote.ReminderTime = noteItem.ReminderTime;
                    }
                    if (!String.IsNullOrEmpty(noteItem.RTFBody))
                        outlMessageNote.RTFBody = noteItem.RTFBody;
                    outlMessageNote.SenderEmailAddress = noteItem.SenderEmailAddress;
                    outlMessageNote.SenderEmailType = noteItem.SenderEmailType;
                    outlMessageNote.SenderEntryID = noteItem.SenderEntryID;
                    outlMessageNote.SenderName = noteItem.SenderName;
                    outlMessageNote.Sensitivity = noteItem.Sensitivity;
                    outlMessageNote.Sent = noteItem.Sent;
                    if (noteItem.SentOn != DateTime.MaxValue && noteItem.SentOn != DateTime.MinValue)
                        outlMessageNote.SentOn = noteItem.SentOn;
                    outlMessageNote.SentOnBehalfOfEmailAddress = noteItem.SentOnBehalfOfEmailAddress;
                    outlMessageNote.SentOnBehalfOfEmailType = noteItem.SentOnBehalfOfEmailType;
                    outlMessageNote.SentOnBehalfOfEntryID = noteItem.SentOnBehalfOfEntryID;
                    outlMessageNote.SentOnBehalfOfName = noteItem.SentOnBehalfOfName;
                    outlMessageNote.Top = noteItem.Top;
                    // The message class is always "IPM.StickyNote", set after the bodies and
                    // sender fields.
                    outlMessageNote.MessageClass = "IPM.StickyNote";
                    outlMessageNote.To = noteItem.To;
                    outlMessageNote.UnRead = noteItem.UnRead;
                    outlMessageNote.VotingOptions = noteItem.VotingOptions;
                    outlMessageNote.VotingResponse = noteItem.VotingResponse;
                    // Note attachments have no per-attachment try. The first failure ends the
                    // loop, is logged by the inner catch, and the note is saved with the
                    // attachments added so far. Embedded attachments get no special handling here,
                    // and the names are not stripped of control characters.
                    if (noteItem.Attachments != null && noteItem.Attachments.Count > 0)
                    {
                        for (int i = 0; i < noteItem.Attachments.Count; i++)
                        {
                            TORTEZA.SysMessagingItems.Attachment attach = (TORTEZA.SysMessagingItems.Attachment)noteItem.Attachments[i];
                            string attachmentFile = Path.GetDirectoryName(m_pstFileName);
                            attachmentFile = attachmentFile + Path.DirectorySeparatorChar + "Attach";
                            if (!Directory.Exists(attachmentFile))
                            {
                                Directory.CreateDirectory(attachmentFile);
                            }
                            // The file name is used as stored, with only its directory part
                            // removed, or "Untitled" for a nameless one.
                            attachmentFile = attachmentFile + Path.DirectorySeparatorChar + (String.IsNullOrEmpty(attach.FileName) ? "Untitled" : Path.GetFileName(attach.FileName));
                            Byte[] attachItemData = attach.AsArray;
                            File.WriteAllBytes(attachmentFile, attachItemData);
                            // The display name is attach.FileName exactly as stored. The temporary
                            // file is deleted after Add returns.
                            outlMessageNote.Attachments.Add(attachmentFile, (int)rdoAttachmentType.olByValue, i, attach.FileName);
                            if (File.Exists(attachmentFile))
                                File.Delete(attachmentFile);
                            attach = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, strMethodName,
                        " Exception while setting property :" + ex);
                }
                // As with tasks, Save runs after a copy failure too. If it throws, the outer catch
                // logs the error and returns false.
                outlMessageNote.Save();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strMethodName,
                    " Exception :" + ex);
                return false;
            }
            finally
            {
                // The locals are cleared on every path. The method returns true only when Save
                // completed without throwing.
                noteItem = null;
                outlMessageNote = null;
            }
            return true;
        }
        #endregion
    }
}
