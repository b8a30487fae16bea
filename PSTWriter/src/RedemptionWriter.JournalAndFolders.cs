/*
 * Writes journal items into a PST through Redemption and finds or creates the folder path each
 * item goes into. SaveJournalItemToPST first resolves its target folder through
 * CreateFolderIfNotPresent. That method asks the destination session for the whole path, and
 * otherwise walks the backslash-separated segments below m_RDOFolderDest, adding each one and
 * falling back to a name search through CheckIfFolderMatches when an add throws. The two
 * CreateRDOFolder overloads walk paths the same way but skip the session lookup: one gives every
 * level an inbox type, the other types only the last level from the Folder's kind. Segments may
 * carry %2F, %5C and %25 escapes, which are decoded only for name comparison and lookup;
 * removeInvalidChar and getCharSet are string helpers, the first naming attachment staging files.
 */
using System;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using TORTEZA;
using TORTEZA.SysMessagingItems;
using Logger;
using Redemption;


namespace PSTWriter
{
    //! Class RedemptionWriter
    /*!
    This class is used to create PST file using Redemption
    */
    public partial class RedemptionWriter : PSTWriter
    {

        #region SaveJournalItemToPST
        //! SaveJournalItemToPST  function.
        /*!
      This function creates a new journal item and saves it to FolderPath
		*/

        private bool SaveJournalItemToPST(GenericMessageItem f_messageItem, string FolderPath)
        {
            // The source item is copied onto a new Redemption journal item in the resolved folder,
            // which is then saved. The method returns true once Save succeeds, and false when Save
            // or anything outside the inner try throws.
            var methodName = "createJournalItem";
            // This cast comes before the try, so a GenericMessageItem of another kind makes it
            // throw straight to the caller instead of being logged.
            var journalItem = (JournalItem)(f_messageItem);
            Redemption.RDOFolder folder = null;
            ArrayList attachments = null;
            Redemption.RDOAttachments objRDOAttachments = null;
            Redemption.RDOJournalItem rdoJournalItem = null;
            try
            {
                // CreateFolderIfNotPresent logs its own errors and returns null rather than
                // throwing. With a null folder, Items.Add below throws inside the inner try and
                // rdoJournalItem stays null. The Save call then throws into the outer catch, so
                // the method returns false.
                folder = CreateFolderIfNotPresent(FolderPath);

                string subject = journalItem.Subject;
                string body = journalItem.Body;
                DateTime createTime = journalItem.CreationTime;
                DateTime endTime = journalItem.End;
				
                string categories = string.Empty;
                // Reading Categories from the source can throw. The error is swallowed here and
                // the local keeps the empty string.
                try
                {
                    categories = journalItem.Categories;
                }
                catch (System.Exception e)
                {

                }
                attachments = f_messageItem.Attachments;
                objRDOAttachments = null;

                rdoJournalItem = null;

                // Every property and attachment copy sits in this one try. The first failure skips
                // all later assignments and attachments and is logged, and the item is still saved
                // below with whatever had been set by then.
                try
                {
                    // Items.Add creates the journal item inside the target folder; nothing is
                    // persisted until the Save call after this try.
                    rdoJournalItem = (RDOJournalItem)((RDOFolder)folder).Items.Add(rdoItemType.olJournalItem);
                    ((RDOJournalItem)rdoJournalItem).AlternateRecipientAllowed = journalItem.AlternateRecipientAllowed;
                    ((RDOJournalItem)rdoJournalItem).AutoForwarded = journalItem.AutoForwarded;
                    ((RDOJournalItem)rdoJournalItem).BCC = journalItem.BCC;
                    ((RDOJournalItem)rdoJournalItem).BillingInformation = journalItem.BillingInformation;

                    // A null or empty Body is left unset rather than assigned; HTMLBody and
                    // RTFBody follow the same rule below.
                    if (!string.IsNullOrEmpty(journalItem.Body))
                        ((RDOJournalItem)rdoJournalItem).Body = journalItem.Body;

                    ((RDOJournalItem)rdoJournalItem).BodyFormat = journalItem.BodyFormat;
                    // Unlike most other steps in this block, a failure setting categories is
                    // logged here and the remaining copies carry on.
                    try
                    {
                        ((RDOJournalItem)rdoJournalItem).Categories = journalItem.Categories;
                    }
                    catch (System.Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, methodName, "error in setting categories", ex);
                    }

                    ((RDOJournalItem)rdoJournalItem).CC = journalItem.CC;
                    ((RDOJournalItem)rdoJournalItem).Companies = journalItem.Companies;
                    ((RDOJournalItem)rdoJournalItem).ConversationTopic = journalItem.ConversationTopic;

                    // DateTime.MinValue and MaxValue count as no value, so such dates are never
                    // assigned and the property keeps the new item's default. End, ExpiryTime,
                    // FlagDueBy, ReceivedTime, ReminderTime, SentOn and Start use the same guard.
                    if (journalItem.DeferredDeliveryTime != DateTime.MinValue && journalItem.DeferredDeliveryTime != DateTime.MaxValue)
                        ((RDOJournalItem)rdoJournalItem).DeferredDeliveryTime = journalItem.DeferredDeliveryTime;

                    ((RDOJournalItem)rdoJournalItem).DeleteAfterSubmit = journalItem.DeleteAfterSubmit;

                    ((RDOJournalItem)rdoJournalItem).DocPosted = journalItem.DocPosted;
                    ((RDOJournalItem)rdoJournalItem).DocPrinted = journalItem.DocPrinted;
                    ((RDOJournalItem)rdoJournalItem).DocRouted = journalItem.DocRouted;
                    ((RDOJournalItem)rdoJournalItem).DocSaved = journalItem.DocSaved;
                    ((RDOJournalItem)rdoJournalItem).DownloadPictures = journalItem.DownloadPictures;

                    if (journalItem.End != DateTime.MinValue && journalItem.End != DateTime.MaxValue)
                        ((RDOJournalItem)rdoJournalItem).End = journalItem.End;

                    if (journalItem.ExpiryTime != DateTime.MinValue && journalItem.ExpiryTime != DateTime.MaxValue)
                        ((RDOJournalItem)rdoJournalItem).ExpiryTime = journalItem.ExpiryTime;

                    if (journalItem.FlagDueBy != DateTime.MinValue && journalItem.FlagDueBy != DateTime.MaxValue)
                        ((RDOJournalItem)rdoJournalItem).FlagDueBy = journalItem.FlagDueBy;

                    ((RDOJournalItem)rdoJournalItem).FlagIcon = journalItem.FlagIcon;
                    ((RDOJournalItem)rdoJournalItem).FlagRequest = journalItem.FlagRequest;
                    ((RDOJournalItem)rdoJournalItem).FlagStatus = journalItem.FlagStatus;

                    ((RDOJournalItem)rdoJournalItem).HidePaperClip = journalItem.HidePaperClip;

                    // Right after this, MessageClass is set to the fixed "IPM.Activity", whatever
                    // class the source item had.
                    if (!string.IsNullOrEmpty(journalItem.HTMLBody))
                        ((RDOJournalItem)rdoJournalItem).HTMLBody = journalItem.HTMLBody;

                    ((RDOJournalItem)rdoJournalItem).Importance = journalItem.Importance;
                    ((RDOJournalItem)rdoJournalItem).InternetCodepage = journalItem.InternetCodepage;
                    ((RDOJournalItem)rdoJournalItem).MessageClass = "IPM.Activity";
                    ((RDOJournalItem)rdoJournalItem).Mileage = journalItem.Mileage;
                    ((RDOJournalItem)rdoJournalItem).NoAging = journalItem.NoAging;
                    ((RDOJournalItem)rdoJournalItem).OriginatorDeliveryReportRequested = journalItem.OriginatorDeliveryReportRequested;
                    ((RDOJournalItem)rdoJournalItem).ReadReceiptRequested = journalItem.ReadReceiptRequested;
                    ((RDOJournalItem)rdoJournalItem).ReceivedByEntryID = journalItem.ReceivedByEntryID;
                    ((RDOJournalItem)rdoJournalItem).ReceivedByName = journalItem.ReceivedByName;
                    ((RDOJournalItem)rdoJournalItem).ReceivedOnBehalfOfEntryID = journalItem.ReceivedOnBehalfOfEntryID;
                    ((RDOJournalItem)rdoJournalItem).ReceivedOnBehalfOfName = journalItem.ReceivedOnBehalfOfName;

                    if (journalItem.ReceivedTime != DateTime.MinValue && journalItem.ReceivedTime != DateTime.MaxValue)
                        ((RDOJournalItem)rdoJournalItem).ReceivedTime = journalItem.ReceivedTime;

                    ((RDOJournalItem)rdoJournalItem).RecipientReassignmentProhibited = journalItem.RecipientReassignmentProhibited;

                    // Reminder fields are copied only when the source has a reminder set.
                    // Otherwise ReminderSet and the other reminder properties stay at the new
                    // item's defaults.
                    if (journalItem.ReminderSet)
                    {
                        ((RDOJournalItem)rdoJournalItem).ReminderOverrideDefault = journalItem.ReminderOverrideDefault;
                        ((RDOJournalItem)rdoJournalItem).ReminderPlaySound = journalItem.ReminderPlaySound;
                        ((RDOJournalItem)rdoJournalItem).ReminderSet = journalItem.ReminderSet;
                        ((RDOJournalItem)rdoJournalItem).ReminderSoundFile = journalItem.ReminderSoundFile;
                        if (journalItem.ReminderTime != DateTime.MaxValue && journalItem.ReminderTime != DateTime.MinValue)
                            ((RDOJournalItem)rdoJournalItem).ReminderTime = journalItem.ReminderTime;
                    }

                    if (!string.IsNullOrEmpty(journalItem.RTFBody))
                        ((RDOJournalItem)rdoJournalItem).RTFBody = journalItem.RTFBody;

                    ((RDOJournalItem)rdoJournalItem).SenderEmailAddress = journalItem.SenderEmailAddress;
                    ((RDOJournalItem)rdoJournalItem).SenderEmailType = journalItem.SenderEmailType;
                    ((RDOJournalItem)rdoJournalItem).SenderEntryID = journalItem.SenderEntryID;
                    ((RDOJournalItem)rdoJournalItem).SenderName = journalItem.SenderName;
                    ((RDOJournalItem)rdoJournalItem).Sensitivity = journalItem.Sensitivity;

                    if (journalItem.SentOn != DateTime.MinValue && journalItem.SentOn != DateTime.MaxValue)
                        ((RDOJournalItem)rdoJournalItem).SentOn = journalItem.SentOn;

                    ((RDOJournalItem)rdoJournalItem).SentOnBehalfOfEmailAddress = journalItem.SentOnBehalfOfEmailAddress;
                    ((RDOJournalItem)rdoJournalItem).SentOnBehalfOfEmailType = journalItem.SentOnBehalfOfEmailType;
                    ((RDOJournalItem)rdoJournalItem).SentOnBehalfOfEntryID = journalItem.SentOnBehalfOfEntryID;
                    ((RDOJournalItem)rdoJournalItem).SentOnBehalfOfName = journalItem.SentOnBehalfOfName;

                    if (journalItem.Start != DateTime.MinValue && journalItem.Start != DateTime.MaxValue)
                        ((RDOJournalItem)rdoJournalItem).Start = journalItem.Start;

                    ((RDOJournalItem)rdoJournalItem).Subject = journalItem.Subject;
                    ((RDOJournalItem)rdoJournalItem).To = journalItem.To;

                    // Type takes the source Type, or the source EntryID when Type is null, and is
                    // left unset when both are null. A failure is logged and the copy continues
                    // with UnRead.
                    try
                    {
                        if (journalItem.Type != null)
                        {
                            ((RDOJournalItem)rdoJournalItem).Type = journalItem.Type;
                        }
                        else
                        {
                            if (journalItem.EntryID != null)
                            {
                                ((RDOJournalItem)rdoJournalItem).Type = journalItem.EntryID;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, methodName, " Exception while setting type :" + ex.ToString());
                    }

                    ((RDOJournalItem)rdoJournalItem).UnRead = journalItem.UnRead;
                    ((RDOJournalItem)rdoJournalItem).VotingOptions = journalItem.VotingOptions;
                    ((RDOJournalItem)rdoJournalItem).VotingResponse = journalItem.VotingResponse;

                    // A negative Duration is left unset; zero and positive values are copied.
                    if (journalItem.Duration >= 0)
                        ((RDOJournalItem)rdoJournalItem).Duration = journalItem.Duration;

                    // Each attachment is staged as a file in an Attach directory beside the PST,
                    // added to the item by value from that file, and the file is then deleted.
                    if (f_messageItem.Attachments != null && f_messageItem.Attachments.Count > 0)
                    {
                        for (int cnt = 0; cnt < f_messageItem.Attachments.Count; cnt++)
                        {
                            // Entries must be TORTEZA Attachment objects. Any other type makes
                            // this cast throw, which ends the inner try and leaves the later
                            // attachments unadded.
                            TORTEZA.SysMessagingItems.Attachment attach = (TORTEZA.SysMessagingItems.Attachment)(f_messageItem.Attachments[cnt]);

                            // GetDirectoryName gives the PST's directory. For example,
                            // C:\out\a.pst yields C:\out, and the staging directory becomes
                            // C:\out\Attach.
                            string x = Path.GetDirectoryName(this.m_pstFileName);
                            x = x + Path.DirectorySeparatorChar + "Attach";
                            if (!Directory.Exists(x))
                            {
                                Directory.CreateDirectory(x);
                            }
                            // Only the file on disk gets the cleaned name, or "Untitled" for a
                            // nameless one; the display name passed to Add below is the original.
                            x = x + Path.DirectorySeparatorChar + (removeInvalidChar(attach.FileName) ?? "Untitled");

                            // WriteAllBytes replaces any existing file. Two attachments with the
                            // same cleaned name therefore reuse one path in turn, because each
                            // file is deleted before the next one is written.
                            byte[] attachbuffer = attach.AsArray;
                            File.WriteAllBytes(x, attachbuffer);

                            ((RDOAttachments)((RDOJournalItem)rdoJournalItem).Attachments).Add(
                                x,
                                rdoAttachmentType.olByValue, cnt,
                                attach.FileName);

                            // The delete runs only after Add has read the file. If Add throws,
                            // control leaves the loop before this point and the file stays in the
                            // Attach directory.
                            if (File.Exists(x))
                                File.Delete(x);

                            attach = null;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, methodName, " Exception while setting property :" + ex.ToString());

                }
                ((RDOJournalItem)rdoJournalItem).Save();
            }
                catch (System.Exception ex)
                {
                m_objLogFile.LogError(CLASS_NAME, methodName, ex);
                return false;
                }
            finally
                {
                // Clearing these locals releases the references to the Redemption wrappers and
                // does not change the returned value.
                rdoJournalItem = null;
                folder = null;
                attachments = null;
                objRDOAttachments = null;
                journalItem = null;
            }
            return true;

        }
        #endregion

        #region CreateRDOFolder
        /// <summary>
        /// Walks p_strSourceFolderPath under m_RDOFolderDest one backslash segment at a time,
        /// adding every level as an inbox-type folder, and returns the last folder added or found.
        /// A null or empty path leaves names null, so names.Length throws into the outer catch and
        /// null is returned.
        /// </summary>
        private Redemption.RDOFolder CreateRDOFolder(String p_strSourceFolderPath)
        {
            String methodName = "AddFolder";
            Redemption.RDOFolder oAppsFolder = null;
            Redemption.RDOFolder newAddedfolder = null;
            Redemption.RDOFolder oTempFolder = null;
            string[] names = null;
            string OutlookFolderName = null;
            string currFolderName = null;
            try
            {
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    // A plain Split keeps empty entries, so "\A\\B" gives "", "A", "", "B"; the
                    // empty ones are skipped by the length check in the loop.
                    names = p_strSourceFolderPath.Split(new[] { '\\' });
                    oTempFolder = m_RDOFolderDest;
                    
                }
                for (int i = 0; i < names.Length; i++)
                {
                    try
                    {
                        if (names[i].Length == 0)
                        {
                            continue;
                        }
                        currFolderName = null;
                        OutlookFolderName = names[i];
                        // Any exception from Add sends the segment to the catch, which searches
                        // the current parent's children for a name equal to the decoded segment.
                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderInbox);
                    }
                    catch (System.Exception e)
                    {
                        // The decoding order matters: %25 is replaced last, so "A%252FB" becomes
                        // "A%2FB" rather than "A/B".
                        currFolderName = names[i].Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                        foreach (Redemption.RDOFolder folder in oTempFolder.Folders)
                        {
                            try
                            {
                                // Both sides are lowered with ToLower, which uses the current
                                // culture, and the first match wins.
                                if (folder.Name.ToLower() == currFolderName.ToLower())
                                {
                                    oTempFolder = folder;
                                    newAddedfolder = oTempFolder;
                                    break;
                                }
                            }
                            catch (System.Exception)
                            {
                                m_objLogFile.LogError(CLASS_NAME, methodName, " Iterating folder array :" + e.ToString());
                            }
                        }

                    }
                    // currFolderName is null only when Add succeeded, and then the walk descends
                    // into the new folder. After the catch, oTempFolder has already moved to the
                    // match, or stays at the parent when nothing matched. In that case
                    // newAddedfolder keeps its earlier value and the next segment is added under
                    // the same parent.
                    if (null == currFolderName)
                        oTempFolder = newAddedfolder;
                }
            }
            catch (System.Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, methodName, " Exception :" + e.ToString());

            }

            return newAddedfolder;
        }
        #endregion

        #region CreateRDOFolder
        /// <summary>
        /// Follows the same walk as the string overload, but the type comes from p_Folder. Only the
        /// last segment gets a default-folder type derived from m_FolderType; intermediate segments
        /// are added with a null type.
        /// </summary>
        private Redemption.RDOFolder CreateRDOFolder(Folder p_Folder)
        {
            String methodName = "AddFolder";
            Redemption.RDOFolder oAppsFolder = null;
            Redemption.RDOFolder newAddedfolder = null;
            Redemption.RDOFolder oTempFolder = null;
            string[] names = null;
            string OutlookFolderName = null;
            string currFolderName = null;
            try
            {
                if (!string.IsNullOrEmpty(p_Folder.m_folderPath))
                {
                    // RemoveEmptyEntries drops empty segments here, so the length check inside the
                    // loop never skips anything, and "\Work\Log" gives exactly two segments.
                    names = p_Folder.m_folderPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    oTempFolder = m_RDOFolderDest;
                }
                for (int i = 0; i < names.Length; i++)
                {
                    try
                    {
                        if (names[i].Length == 0)
                        {
                            continue;
                        }
                        currFolderName = null;
                        OutlookFolderName = names[i];
                        // DistributionList gets a contacts folder, and Mail, Inbox and
                        // UnknownFolderType all get an inbox folder. If m_FolderType matches none
                        // of these cases, nothing is added for the segment, and oTempFolder is
                        // then set to whatever newAddedfolder already held.
                        switch (p_Folder.m_FolderType)
                        {
                            case FolderType.Calendar:
                                {
                                    // For "\Work\Log" with Calendar, "Work" is added with a null
                                    // type, and "Log", at the last index, is added as a calendar
                                    // folder.
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderCalendar);
                                    else
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                            case FolderType.Contacts:
                                {
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderContacts);
                                    else
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                            case FolderType.DistributionList:
                                {
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderContacts);
                                    else
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                            case FolderType.Journal:
                                {
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderJournal);
                                    else

                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                            case FolderType.Inbox:
                                {
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderInbox);
                                    else
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                            case FolderType.Notes:
                                {
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderNotes);
                                    else
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                            case FolderType.Tasks:
                                {
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderTasks);
                                    else
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                            case FolderType.Mail:
                                {
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderInbox);
                                    else
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                            case FolderType.UnknownFolderType:
                                {
                                    if (i == names.Length - 1)
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderInbox);
                                    else
                                        newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, null);
                                    break;
                                }
                        }
                    }
                    catch (System.Exception e)
                    {
                        // The fallback search matches the string overload: it decodes the segment,
                        // compares culture-sensitive lowercase names, and descends into the first
                        // hit.
                        currFolderName = names[i].Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                        foreach (Redemption.RDOFolder folder in oTempFolder.Folders)
                        {
                            try
                            {
                                if (folder.Name.ToLower() == currFolderName.ToLower())
                                {
                                    oTempFolder = folder;
                                    newAddedfolder = oTempFolder;
                                    break;
                                }
                            }
                            catch (System.Exception)
                            {
                                m_objLogFile.LogError(CLASS_NAME, methodName, " Iterating folder array :" + e.ToString());
                            }
                        }
                    }
                    if (null == currFolderName)
                        oTempFolder = newAddedfolder;
                }
            }
            catch (System.Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, methodName, " Exception :" + e.ToString());
            }

            // Returns the deepest folder created or found. It is null when p_Folder or its path is
            // null or empty, because names stays null and the loop throws into the outer catch.
            return newAddedfolder;
        } 
        #endregion

        #region CheckIfFolderMatches
        /// <summary>
        /// Returns true when the folder's raw name, or that name with %2F, %5C and %25 decoded,
        /// equals FolderToCheck after ToLower on both sides. Any exception, such as a null name or
        /// a null FolderToCheck, is logged and gives false.
        /// </summary>
        private bool CheckIfFolderMatches(Redemption.RDOFolder OutlookFolderName, String FolderToCheck)
        {
            string strOutlookFolderName = null;
            bool status = false;
            try
            {
                strOutlookFolderName = OutlookFolderName.Name;
                if (strOutlookFolderName.ToLower() == FolderToCheck.ToLower())
                {
                    status = true;
                }
                else
                {
                    strOutlookFolderName = strOutlookFolderName.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                    if (strOutlookFolderName.ToLower() == FolderToCheck.ToLower())
                    {
                        status = true;
                    }
                }
            }
            catch (System.Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "CheckIfFolderMatches", e);
            }
            return status;
        }
        #endregion

        #region CreateFolderIfNotPresent
        /// <summary>
        /// Resolves a backslash path to a folder in the destination store and creates missing
        /// segments under m_RDOFolderDest. It returns null for a null or empty path, when
        /// m_RDOFolderDest is null, or when the walk fails at its first segment.
        /// </summary>
        private Redemption.RDOFolder CreateFolderIfNotPresent(String p_strSourceFolderPath)
        {
            Redemption.RDOFolder oAppsFolder = null;
            Redemption.RDOFolder newAddedfolder = null;
            Redemption.RDOFolder oTempFolder = null;
            string[] names = null;
            string OutlookFolderName = null;
            string currFolderName = null;
            try
            {
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    // The raw path is split before the decoding below, so an encoded %5C stays
                    // inside its segment instead of becoming a separator.
                    names = p_strSourceFolderPath.Split(new[] { '\\' });
                    oTempFolder = m_RDOFolderDest;
                }
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    if (null != oTempFolder)
                    {
                        // The decoded full path is passed to the session's GetFolderFromPath. If
                        // that throws or returns null, the segment walk below runs instead.
                        p_strSourceFolderPath = p_strSourceFolderPath.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                        try
                        {
                            newAddedfolder = m_RDOSessionForDest.GetFolderFromPath(p_strSourceFolderPath);
                        }
                        catch (System.Exception e)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", " GetFolderFromPath:" + e.ToString());
                        }

                        if (null == newAddedfolder)
                        {
                            // Example after a failed lookup: for "Inbox\Projects" where Inbox
                            // exists but Projects does not, Add("Inbox") throws and the search
                            // finds Inbox and descends into it. Add("Projects") then succeeds, and
                            // that new folder becomes the result.
                            for (int i = 0; i < names.Length; i++)
                            {
                                try
                                {
                                    if (names[i].Length == 0)
                                    {
                                        continue;
                                    }
                                    currFolderName = null;
                                    OutlookFolderName = names[i];
                                    newAddedfolder = (RDOFolder)oTempFolder.Folders.Add(OutlookFolderName, rdoDefaultFolders.olFolderInbox);
                                }
                                catch (System.Exception e)
                                {
                                    currFolderName = names[i].Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");

                                    foreach (Redemption.RDOFolder folder in oTempFolder.Folders)
                                    {
                                        try
                                        {
                                            // Unlike the CreateRDOFolder overloads, the match here
                                            // accepts either the stored name or its decoded form,
                                            // through CheckIfFolderMatches.
                                            bool status = CheckIfFolderMatches(folder, currFolderName);

                                            if (status)
                                            {
                                                oTempFolder = folder;
                                                newAddedfolder = oTempFolder;
                                                break;
                                            }
                                        }
                                        catch (System.Exception)
                                        {
                                            m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", " iteratung folders:" + e.ToString());
                                        }
                                    }

                                }
                                // As in CreateRDOFolder, only a successful Add moves oTempFolder
                                // at this point.
                                if (null == currFolderName)
                                    oTempFolder = newAddedfolder;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", e);
            }

            return newAddedfolder;
        }
        #endregion

        #region Remove Invalid Character
        // remove invalid character from foldername , if there is , before creating folder in PST
        private string removeInvalidChar(string fileName)
        {
            // Each character from Path.GetInvalidFileNameChars is replaced with '_'; for example,
            // "a/b:c.txt" on Windows becomes "a_b_c.txt". Null or empty input, or any exception,
            // returns null, which the attachment code replaces with "Untitled".
            try
            {
                char[] invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
                if (String.IsNullOrEmpty(fileName)) return null;
                foreach (char c in invalidFileNameChars)
                {
                    fileName = fileName.Replace(c, '_');
                }
                return fileName;
            }
            catch (System.Exception ex)
            {
                return null;
            }
        }
        #endregion
        #region getCharset
        //! getCharSet function.
        /*!
      This function gets character set from html text
      \param p_strHtmlBody : html body text
		*/
        protected string getCharSet(string p_strHtmlBody)
        {
            // Returns the charset name after the first "charset=" in the text, matched ignoring
            // case, or an empty string when none is found.
            string strCharset = "";
            string strTemp = "charset=";
            try
            {
                // A null body returns the empty string without logging anything.
                if (null != p_strHtmlBody)
                {
                    int index = p_strHtmlBody.IndexOf(strTemp, StringComparison.OrdinalIgnoreCase);
                    int indexEnd = -1;
                    int iCharsetLen = 0;
                    if (index != -1)
                    {

                        index = index + strTemp.Length;
                        // A quote right after "charset=" is skipped, and the name ends at the
                        // nearest quote, ';', space or '>'. For content="text/html;
                        // charset=utf-8" and for charset="utf-8" the result is "utf-8".
                        if (index < p_strHtmlBody.Length && p_strHtmlBody[index] == '"')
                            index++;
                        indexEnd = p_strHtmlBody.IndexOfAny(new char[] { '"', ';', ' ', '>' }, index);

                        // The name needs a terminator after it. For text ending in "charset=utf-8"
                        // with nothing after it, IndexOfAny returns -1 and the result stays empty;
                        // "charset=>" gives indexEnd equal to index and also yields an empty
                        // string.
                        if (indexEnd != -1 && indexEnd > index)
                            iCharsetLen = indexEnd - index;

                        if (iCharsetLen > 0)
                            strCharset = p_strHtmlBody.Substring(index, iCharsetLen);

                    }
                }

            }
            catch (System.Exception e)
            {
                // An exception is logged only as information, and the empty default is still
                // returned.
                m_objLogFile.LogInformation(e.Message);
                m_objLogFile.LogInformation(e.StackTrace);
            }
            return strCharset;
        }
        #endregion
    }
}
