/*******************************************************************************
***	MODULE NAME : RedemptionWriter.EmbeddedAttachment.cs
***	DESCRIPTION : Get TORTEZA.SysMessagingItems class objects to and
***					to Email outlook storage.
*******************************************************************************/


using System;
using System.Linq;
using TORTEZA.SysMessagingItems;
using Redemption;
using TORTEZA;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace PSTWriter
{
    public partial class RedemptionWriter : PSTWriter
    {
                
        #region Get Embedded Attachment To RDOAttachmentEmb(System namespace) object.
        protected  void MapToRDOEmbeddedAttachmentObject(string p_strCallerType, ref object p_ParentObject, ref Redemption.RDOAttachment p_rdoAttach, TORTEZA.SysMessagingItems.Attachment attach)
        {
            string tempFilePath = null;
            // A null parent returns at once, and p_rdoAttach keeps the value the caller passed in.
            if (null == p_ParentObject) { return; }
            if (!string.IsNullOrEmpty(attach.FileName))
                tempFilePath = attach.FileName;
            else tempFilePath = "Untitled";
            tempFilePath = removeInvalidChar(tempFilePath);
            // "Attach" is a relative path, so it resolves against the process's current working
            // directory.
            if (!Directory.Exists("Attach"))
            {
                Directory.CreateDirectory("Attach");
            }
            // For example, FileName "Report" becomes "Attach\Report.msg", and an empty FileName
            // becomes "Attach\Untitled.msg". Embedded messages with the same file name share one
            // path.
            tempFilePath = "Attach\\" + tempFilePath + ".msg";
            
            //Parent objects.
            Redemption.RDOMail rdoEmailEmbedded = null, rdoEmailParent = null;
            // Only the parent variable that matches p_strCallerType is set. The later Attachments.Add
            // calls choose their target by testing which one is non-null.
            Redemption.RDOContactItem rdoContactEmbedded = null, rdoContactParent = null;
            Redemption.RDOAppointmentItem rdoApptEmbedded = null, rdoApptParent = null;
            Redemption.RDONoteItem rdoNoteItemEmbedded = null, rdoNoteItemParent = null;
            Redemption.RDOTaskItem rdoTaskItemEmbedded = null, rdoTaskItemParent = null;
            Redemption.RDOJournalItem rdoJournalItemEmbedded = null, rdoJournalItemParent = null;
            Redemption.RDODistListItem rdoDistLstEmbedded = null, rdoDistLstParent = null;
            Redemption.RDOFolder rdoParentFolder = null;
            try
            {
                // p_strCallerType must be the lowercase full type name of the parent, matching a case
                // label. Any other value leaves rdoParentFolder null, so the Items.Add below
                // throws and the error is only logged.
                switch (p_strCallerType)
                {
                    case "torteza.sysmessagingitems.mail":
                        rdoEmailParent = (Redemption.RDOMail)p_ParentObject;
                        // The parent's folder is needed only so the embedded item can be created
                        // in the same store as the parent before it is saved to a file.
                        rdoParentFolder = (Redemption.RDOFolder)rdoEmailParent.Parent;
                        break;
                    case "torteza.sysmessagingitems.contactitem":
                        rdoContactParent = (Redemption.RDOContactItem)p_ParentObject;
                        rdoParentFolder = (Redemption.RDOFolder)rdoContactParent.Parent;
				
                        break;
                    case "torteza.sysmessagingitems.appointmentitem":
                        rdoApptParent = (Redemption.RDOAppointmentItem)p_ParentObject;
                        rdoParentFolder = (Redemption.RDOFolder)rdoApptParent.Parent;
                        break;
                    case "torteza.sysmessagingitems.noteitem":
                        rdoNoteItemParent = (Redemption.RDONoteItem)p_ParentObject;
                        rdoParentFolder = (Redemption.RDOFolder)rdoNoteItemParent.Parent;
                        break;
                    case "torteza.sysmessagingitems.taskitem":
                        rdoTaskItemParent = (Redemption.RDOTaskItem)p_ParentObject;
                        rdoParentFolder = (Redemption.RDOFolder)rdoTaskItemParent.Parent;
                        break;
                    case "torteza.sysmessagingitems.journalitem":
                        rdoJournalItemParent = (Redemption.RDOJournalItem)p_ParentObject;
                        rdoParentFolder = (Redemption.RDOFolder)rdoJournalItemParent.Parent;
                        break;
                    case "torteza.sysmessagingitems.distlistitem":
                        rdoDistLstParent = (Redemption.RDODistListItem)p_ParentObject;
                        rdoParentFolder = (Redemption.RDOFolder)rdoDistLstParent.Parent;
                        break;
                }
                
                // This lowercases the runtime type name so it compares against the same labels as
                // p_strCallerType. A null EmbeddedMessage throws here and the error is only logged.
                switch (attach.EmbeddedMessage.GetType().ToString().ToLower())
                {
                    case "torteza.sysmessagingitems.mail":
                        TORTEZA.SysMessagingItems.Mail email = (TORTEZA.SysMessagingItems.Mail)attach.EmbeddedMessage;
                        #region Embedded Attachment type TORTEZA.SysMessagingItems.Mail
                        // The embedded item must be filled and saved as an MSG file before
                        // Attachments.Add reads that file. Reordering these steps would attach a
                        // missing or empty file.
                        rdoEmailEmbedded = (Redemption.RDOMail)rdoParentFolder.Items.Add(Redemption.rdoItemType.olMailItem);

                        EmailItemToRDOMail(email, ref rdoEmailEmbedded, false);
                        (rdoEmailEmbedded as IRDOMail).SaveAs(tempFilePath, Redemption.rdoSaveAsType.olMSG);

                        // Since we already have saved the Mail as an MSG file into the Temporary location on the Hard Drive,
                        // we can now use this msg file as a new attachemnt to the parent's RDOEmail object.
                        if ((null != rdoEmailParent))
                        {
                            // The arguments are the source file, no attachment type, the position,
                            // and the display name taken from the original FileName, not the
                            // cleaned one.
                            p_rdoAttach = (Redemption.RDOAttachment)rdoEmailParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                        }
                        #endregion
                        break;

                    case "torteza.sysmessagingitems.contactitem":
                        TORTEZA.SysMessagingItems.ContactItem cont = (TORTEZA.SysMessagingItems.ContactItem)attach.EmbeddedMessage;
                        #region Embedded Attachment type TORTEZA.SysMessagingItems.ContactItem
                        rdoContactEmbedded = (Redemption.RDOContactItem)rdoParentFolder.Items.Add(Redemption.rdoItemType.olContactItem);

                        // Each case below follows the same order as the mail case: create the item
                        // in the folder, fill it, save it as MSG, and attach it only when the
                        // parent is a mail.
                        ContactItemToRDOCont(cont, ref rdoContactEmbedded);
                        (rdoContactEmbedded as IRDOContactItem).SaveAs(tempFilePath, Redemption.rdoSaveAsType.olMSG);

                        // Since we already have saved the Mail as an MSG file into the Temporary location on the Hard Drive,
                        // we can now use this msg file as a new attachemnt to the parent's RDOEmail object.
                        if ((null != rdoEmailParent))
                        {
                            p_rdoAttach = (Redemption.RDOAttachment)rdoEmailParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                        }
                        #endregion
                        break;

                    case "torteza.sysmessagingitems.appointmentitem":
                        TORTEZA.SysMessagingItems.AppointmentItem appt = (TORTEZA.SysMessagingItems.AppointmentItem)attach.EmbeddedMessage;
                        #region Embedded Attachment type TORTEZA.SysMessagingItems.AppointmentItem
                        rdoApptEmbedded = (Redemption.RDOAppointmentItem)rdoParentFolder.Items.Add(Redemption.rdoItemType.olAppointmentItem);

                        AppointmentItemToRDOAppt(appt, ref rdoApptEmbedded);
                        (rdoApptEmbedded as IRDOAppointmentItem).SaveAs(tempFilePath, Redemption.rdoSaveAsType.olMSG);

                        // Since we already have saved the Mail as an MSG file into the Temporary location on the Hard Drive,
                        // we can now use this msg file as a new attachemnt to the parent's RDOEmail object.
                        if ((null != rdoEmailParent))
                        {
                            p_rdoAttach = (Redemption.RDOAttachment)rdoEmailParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                        }
                        #endregion
                        break;

                    case "torteza.sysmessagingitems.noteitem":
                        TORTEZA.SysMessagingItems.NoteItem note = (TORTEZA.SysMessagingItems.NoteItem)attach.EmbeddedMessage;
                        #region Embedded Attachment type TORTEZA.SysMessagingItems.NoteItem
                        rdoNoteItemEmbedded = (Redemption.RDONoteItem)rdoParentFolder.Items.Add(Redemption.rdoItemType.olNoteItem);

                        NoteItemToRDONote(note, ref rdoNoteItemEmbedded);
                        (rdoNoteItemEmbedded as IRDONoteItem).SaveAs(tempFilePath, Redemption.rdoSaveAsType.olMSG);

                        // Since we already have saved the Mail as an MSG file into the Temporary location on the Hard Drive,
                        // we can now use this msg file as a new attachemnt to the parent's RDOEmail object.
                        if ((null != rdoEmailParent))
                        {
                            p_rdoAttach = (Redemption.RDOAttachment)rdoEmailParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                        }
                        #endregion
                        break;

                    case "torteza.sysmessagingitems.taskitem":
                        TORTEZA.SysMessagingItems.TaskItem task = (TORTEZA.SysMessagingItems.TaskItem)attach.EmbeddedMessage;
                        #region Embedded Attachment type TORTEZA.SysMessagingItems.TaskItem
                        rdoTaskItemEmbedded = (Redemption.RDOTaskItem)rdoParentFolder.Items.Add(Redemption.rdoItemType.olTaskItem);

                        TaskItemToRDOTask(task, ref rdoTaskItemEmbedded);
                        (rdoTaskItemEmbedded as IRDOTaskItem).SaveAs(tempFilePath, Redemption.rdoSaveAsType.olMSG);

                        // Since we already have saved the Mail as an MSG file into the Temporary location on the Hard Drive,
                        // we can now use this msg file as a new attachemnt to the parent's RDOEmail object.
                        if ((null != rdoEmailParent))
                        {
                            p_rdoAttach = (Redemption.RDOAttachment)rdoEmailParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                        }
                        #endregion
                        break;

                    case "torteza.sysmessagingitems.journalitem":
                        TORTEZA.SysMessagingItems.JournalItem jrnl = (TORTEZA.SysMessagingItems.JournalItem)attach.EmbeddedMessage;
                        #region Embedded Attachment type TORTEZA.SysMessagingItems.JournalItem
                        rdoJournalItemEmbedded = (Redemption.RDOJournalItem)rdoParentFolder.Items.Add(Redemption.rdoItemType.olJournalItem);

                        JournalItemToRDOJrnl(jrnl, ref rdoJournalItemEmbedded);
                        (rdoJournalItemEmbedded as IRDOJournalItem).SaveAs(tempFilePath, Redemption.rdoSaveAsType.olMSG);

                        // Since we already have saved the Mail as an MSG file into the Temporary location on the Hard Drive,
                        // we can now use this msg file as a new attachemnt to the parent's RDOEmail object.
                        if ((null != rdoEmailParent))
                        {
                            p_rdoAttach = (Redemption.RDOAttachment)rdoEmailParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                        }
                        #endregion
                        break;

                    case "torteza.sysmessagingitems.distlistitem":
                        TORTEZA.SysMessagingItems.DistListItem strDistLstEmb = (TORTEZA.SysMessagingItems.DistListItem)attach.EmbeddedMessage;
                        #region Embedded Attachment type TORTEZA.SysMessagingItems.DistList
                        rdoDistLstEmbedded = (Redemption.RDODistListItem)rdoParentFolder.Items.Add(Redemption.rdoItemType.olDistributionListItem);

                        DistListItemToRDODistLst(strDistLstEmb, ref rdoDistLstEmbedded);
                        (rdoDistLstEmbedded as IRDODistListItem).SaveAs(tempFilePath, Redemption.rdoSaveAsType.olMSG);

                        if ((null != rdoEmailParent))
                        {
                            p_rdoAttach = (Redemption.RDOAttachment)rdoEmailParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                        }
                        #endregion
                        break;
                }
                // At most one parent variable is non-null. A mail parent was already attached
                // inside the switch, so this chain only handles the other parent kinds, and each
                // call adds exactly one attachment.
                if (null != rdoContactParent)
                {
                    p_rdoAttach = (Redemption.RDOAttachment)rdoContactParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                }
                else if (null != rdoApptParent)
                {
                    p_rdoAttach = (Redemption.RDOAttachment)rdoApptParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                }
                else if (null != rdoNoteItemParent)
                {
                    p_rdoAttach = (Redemption.RDOAttachment)rdoNoteItemParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                }
                else if (null != rdoTaskItemParent)
                {
                    p_rdoAttach = (Redemption.RDOAttachment)rdoTaskItemParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                }
                else if (null != rdoJournalItemParent)
                {
                    p_rdoAttach = (Redemption.RDOAttachment)rdoJournalItemParent.Attachments.Add(tempFilePath, null, attach.Position, attach.FileName);
                }
                else if (null != rdoDistLstParent)
                {
                    // Distribution list parents take the attachment's DisplayName as the display
                    // text, where every other parent uses FileName.
                    p_rdoAttach = (Redemption.RDOAttachment)rdoDistLstParent.Attachments.Add(tempFilePath, null, attach.Position, attach.DisplayName);
                }
                // If no parent variable was set, no Add ran above, so this saves whatever
                // attachment the caller passed in through p_rdoAttach. If that is null, it throws
                // into the catch.
                p_rdoAttach.Save();

				// When Redemption creates an Attachemnt from the Temporary file, that temporary file has no purpose after that.
				// The enclosing temporary folder only holds such files, so it is deleted as a whole.
                try
                {
                    if (Directory.Exists("Attach"))
                    {
                        // The delete is recursive, so it also removes any other file left in the
                        // folder. An error here is swallowed because the attachment is already
                        // saved at this point.
                        Directory.Delete("Attach",true);
                    }
                }
                catch{}
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the caller cannot tell a failure from a
                // success except through p_rdoAttach.
                m_objLogFile.LogInformation(e.Message);
                m_objLogFile.LogInformation(e.StackTrace);
            }
            finally
            {
                // If temp file exists, delete it
                if (File.Exists(tempFilePath))
                    File.Delete(tempFilePath);

                // Then release memory associated with all of the objects we have created.
                // Do not close existing session of Outlook as it has an adverse effect of logging out the user from outlook.
                // For e.g. if your PST Archiving tool bind itself as an AddIn to Outlook for accessing and exporting entires from the Outlook,
                // then everytime we instantiate our RDO dlls in our pst-exporter tool, we actually rely upon session of outlook.
                // When you risk then Closing Existing RDOSession, it has an adverse effect of cleaning up the Outlook AddIn resources, 
                // or closing down the outlook session somewhere.
                // Please do not close existing session of Outlook.

                if (null != rdoEmailEmbedded) { if (System.Runtime.InteropServices.Marshal.IsComObject(rdoEmailEmbedded)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoEmailEmbedded); }
                // Only the embedded items created in this method are released here. The parent
                // objects came from the caller and are left for the caller to release.
                rdoEmailEmbedded = null;
                if (null != rdoContactEmbedded) { if (System.Runtime.InteropServices.Marshal.IsComObject(rdoContactEmbedded)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoContactEmbedded); }
                rdoContactEmbedded = null;
                if (null != rdoApptEmbedded) { if (System.Runtime.InteropServices.Marshal.IsComObject(rdoApptEmbedded)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoApptEmbedded); }
                rdoApptEmbedded = null;
                if (null != rdoNoteItemEmbedded) { if (System.Runtime.InteropServices.Marshal.IsComObject(rdoNoteItemEmbedded)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoNoteItemEmbedded); }
                rdoNoteItemEmbedded = null;
                if (null != rdoTaskItemEmbedded) { if (System.Runtime.InteropServices.Marshal.IsComObject(rdoTaskItemEmbedded)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoTaskItemEmbedded); }
                rdoTaskItemEmbedded = null;
                if (null != rdoJournalItemEmbedded) { if (System.Runtime.InteropServices.Marshal.IsComObject(rdoJournalItemEmbedded)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoJournalItemEmbedded); }
                rdoJournalItemEmbedded = null;
                if (null != rdoDistLstEmbedded) { if (System.Runtime.InteropServices.Marshal.IsComObject(rdoDistLstEmbedded)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoDistLstEmbedded); }
                rdoDistLstEmbedded = null;
                
                // The folder reference is only dropped, not released.
                rdoParentFolder = null;
            }
        } //MapToRDOEmbeddedAttachmentObject
        
        #endregion
    }
}
