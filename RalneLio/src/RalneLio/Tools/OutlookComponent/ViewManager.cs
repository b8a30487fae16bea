/*
 * Exports one selected mailbox item, either by copying mail as a .eml file or by handing the item
 * to a shared writer. ExportSingleItem finds the item's folder in the UI tree and either registers
 * that folder with the writer or creates matching directories. It then sets the destination folder
 * on the export info and dispatches on the folder type to one of the per-type export methods. Each
 * of those fetches the full item from the reader mapped to the item's reader ID, picks a file name
 * and fills writer parameters, or for EML mail shortens the path and adds duplicate-name suffixes.
 * All methods share the partial class's static state (reader map, writer, export type, naming
 * convention, progress counter), and each logs and swallows its own exceptions, so a failing item
 * does not stop the caller.
 */
using System;
using System.IO;
using System.Collections.Generic;

using TORTEZA.SysMessagingItems;
using TORTEZA.MessagingHelper;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Writer;
using Logger;

namespace RalneLio.Tools.OutlookComponent
{
    internal static partial class ViewManager
    {
        #region Export
        /// <summary>
        /// Fetches the mail through the reader registered for its reader ID and makes sure an EML
        /// file exists for it. It then either copies that file into the destination (EML export) or
        /// passes the mail to the shared writer. ExpItmCnt and the progress display advance only
        /// when one of these steps completes; any exception is logged and the item is skipped.
        /// </summary>
        private static void ExportMail(MailID p_MailIDObj, TORTEZA.SysMessagingItems.Folder p_FoldObj, Common.ExportInfo p_ExpInfo)
        {
            try
            {
                GenericMessageItem GenericItemObj = null;
                CreateParams Parameters = new TORTEZA.Writer.CreateParams();
                GetParams EnumParameters = new TORTEZA.MailExaminerCommon.GetParams();
                // NO_ACCEPT mode with an attachment filter whose ExcludeAll is false; the same get
                // parameters are built in every per-type export method below.
                EnumParameters.EnumMode = TORTEZA.MailExaminerCommon.Mode.NO_ACCEPT;
                EnumParameters.AttachFilter = new TORTEZA.MailExaminerCommon.AttachFilterOptions();
                EnumParameters.AttachFilter.ExcludeAll = false;
                string strDestPath = null;

                // The reader ID is reached through the item's folder ID and mailbox ID, and it
                // keys m_ReaderId_ReaderObj, the reader map shared by all export methods.
                string strReaderId = p_MailIDObj.m_objFolderID.m_objMailboxId.m_strReaderID;
                // The dictionary indexer throws KeyNotFoundException when no reader is registered
                // for this ID; the outer catch logs it and nothing is exported.
                IReader2 ReaderObj = m_ReaderId_ReaderObj[strReaderId];

                Mail MailObj = ReaderObj.GetMail(EnumParameters, p_MailIDObj);
                // A null mail is logged and skipped before any file work, and the progress counter
                // is not advanced.
                if (null == MailObj)
                {
                    LogObj.LogError(CLASS_NAME, "ExportMail", "f_MailObj is null");
                    return;
                }
                // The EML copy below needs a file at m_strEMLFilePath, so a mail without one is
                // converted first using the temp folder; the mail goes by ref, so the converter
                // may replace the object.
                if (File.Exists(MailObj.m_strEMLFilePath) == false)
                {
                    MailManipulator MailMan = new MailManipulator();
                    bool RetVal = MailMan.convertEmailItemToEml(ref MailObj, MailObj.m_strEMLFilePath, UserInput.TempFolderPath);
                }
                // EML export bypasses the writer: the item is written by copying its EML file, and
                // the method returns at the end of this block whether or not the copy succeeded.
                if (m_ExportType == Common.ExportAs.EML)
                {
                    try
                    {
                        string strFileNameWithoutExt = GetFileNameFromNamingConvention(m_NamingConv, MailObj);

                        #region Invalid File Name Check

                        strFileNameWithoutExt = RemoveInvalidCharsFromFileName(strFileNameWithoutExt);

                        #endregion //Invalid File Name Check

                        #region For Demo Version

                        // When IsDemoVersion is set, the fixed prefix goes in front of the name
                        // before any length check, so it counts toward the path limits below.
                        if (Common.IsDemoVersion == true)
                        {
                            strFileNameWithoutExt = "PrinoVex_" + strFileNameWithoutExt;
                        }

                        #endregion //For Demo Version
                        // Folder export recreates the source hierarchy under the destination, e.g.
                        // dest "D:\Out\", folder "\Inbox\Sub\" and name "Hello" give
                        // "D:\Out\Inbox\Sub\Hello"; otherwise items go straight into the
                        // destination folder.
                        if (p_ExpInfo.ExportType == Common.ExportType.ExpFolders)
                        {
                            strDestPath = p_ExpInfo.DestFolderPath.TrimEnd('\\') + "\\" + p_FoldObj.m_folderPath.Trim('\\') + "\\" + strFileNameWithoutExt;
                        }
                        else
                        {
                            strDestPath = p_ExpInfo.DestFolderPath.TrimEnd('\\') + "\\" + strFileNameWithoutExt;
                        }
                        string destpath = strDestPath + ".eml";//To get original length without Changing the original destination path,we are Storing it in new variable
                        // Paths whose full .eml form is longer than 250 characters are redirected
                        // into a fixed "CDTPL" subfolder of ShortFolderPath, which drops the
                        // source folder hierarchy for that item.
                        if (destpath.Length > 250)
                        {
                            // ShortFolderPath on the shared export info is rewritten in place, so
                            // later items see the subfolder already appended and this check keeps
                            // it from being added twice.
                            if (!p_ExpInfo.ShortFolderPath.EndsWith("CDTPL"))
                            {
                                p_ExpInfo.ShortFolderPath = p_ExpInfo.ShortFolderPath.TrimEnd('\\') + "\\" + "CDTPL";
                                destpath = p_ExpInfo.ShortFolderPath;
                            }
                            else
                            {
                                destpath = p_ExpInfo.ShortFolderPath;
                            }
                            if (!System.IO.Directory.Exists(destpath))
                                System.IO.Directory.CreateDirectory(destpath);
                            destpath = destpath.TrimEnd('\\') + "\\" + strFileNameWithoutExt + ".eml";
                            string evenshort = destpath;
                            evenshort = evenshort.Remove(evenshort.LastIndexOf(".eml"));
                            int checknum = 0;
                            checknum = strFileNameWithoutExt.Length;
                            // Only a file name longer than 230 characters is trimmed; a shorter
                            // name is kept whole even if the short folder makes the path itself
                            // longer than 230.
                            if (checknum > 230)
                            {
                                // Drops one trailing character from the name per pass until the
                                // path without extension is at most 230 characters. Example: a
                                // 10-character short folder and a 240-character name start at 251,
                                // and the loop stops when the name has 219 characters: 10 + 1 +
                                // 219 = 230.
                                while (evenshort.Length > 230)
                                {

                                    // Stops once the name is down to one character, so an overlong
                                    // short folder path cannot keep the loop running.
                                    if (checknum == 1)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Rebuilt from ShortFolderPath each pass, which at this
                                        // point is the folder destpath was built from.
                                        evenshort = p_ExpInfo.ShortFolderPath.TrimEnd('\\') + "\\" + strFileNameWithoutExt.Substring(0, checknum - 1);
                                        checknum--;

                                    }
                                }
                                evenshort = evenshort + ".eml";
                            }
                            else
                            {
                                evenshort = evenshort + ".eml";
                            }
                            // From here on destpath holds the shortened path, so the duplicate
                            // check below works in the short folder.
                            destpath = evenshort;
                        }
                        // Name clashes are resolved by adding "(1)", "(2)" and so on until no file
                        // exists, giving names like "name(1).eml". The suffix is built from the
                        // name as destpath holds it, truncated or not, and it goes into whatever
                        // folder destpath currently points to.
                        int nDupliCount = 1;
                        // The base name is the last path segment without .eml; each candidate
                        // appends the counter to this same base, so suffixes never pile up into
                        // names like "a(1)(2)".
                        string strDestName = destpath.Substring(destpath.LastIndexOf("\\") + 1);
                        strDestName = strDestName.Remove(strDestName.LastIndexOf(".eml"));
                        while (File.Exists(destpath))
                        {
                            string strTempFile = strDestName + "(" + Convert.ToString(nDupliCount++) + ").eml";
                            string strTemp = destpath.Remove(destpath.LastIndexOf("\\"));
                            destpath = strTemp + "\\" + strTempFile;
                        }//end while
                        // File.Copy without overwrite throws if the target exists; the loop leaves
                        // a free name, and any throw lands in the inner catch without advancing
                        // the counter.
                        File.Copy(MailObj.m_strEMLFilePath, destpath);
                        ExpItmCnt++;
                        OutlookStyleUIObj.UpdateItmCntInExpPrg(Convert.ToString(ExpItmCnt));
                    }
                    catch (Exception ExptnObj)
                    {
                        LogObj.LogError(CLASS_NAME, "ExportMail", ExptnObj);
                    }
                    return;
                }

                // For PST every item goes into the single file named by m_DestFileName; other
                // writer formats get a per-item name from the naming convention, cleaned and
                // optionally prefixed like the EML name.
                if (m_ExportType == Common.ExportAs.PST)
                    Parameters.DestinationFileNameWithoutExtension = m_DestFileName;
                else
                {
                    Parameters.DestinationFileNameWithoutExtension = RemoveInvalidCharsFromFileName(
                        GetFileNameFromNamingConvention(m_NamingConv, MailObj));

                    #region For Demo Version

                    if (Common.IsDemoVersion == true)
                    {
                        Parameters.DestinationFileNameWithoutExtension = "PrinoVex_" +
                            Parameters.DestinationFileNameWithoutExtension;
                    }

                    #endregion //For Demo Version
                }

                GenericItemObj = MailObj;
                Parameters.objGenericMsgItem = GenericItemObj;
                // PST output and folder export append the item's folder path to DestFolderPath by
                // plain concatenation, with no separator added or trimmed; other exports use
                // DestFolderPath unchanged.
                if (m_ExportType == Common.ExportAs.PST || p_ExpInfo.ExportType == Common.ExportType.ExpFolders)
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath + p_FoldObj.m_folderPath;
                else
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath;

                Parameters.ShortFolderPath = p_ExpInfo.ShortFolderPath;
                Parameters.TempStorageFolderPath = UserInput.TempFolderPath;
                // The writer gets the folder and the filled parameters; if AddItem throws, the
                // catch below logs it and the counter is not advanced.
                m_IWriterObj.AddItem(p_FoldObj, Parameters);
                ExpItmCnt++;
                OutlookStyleUIObj.UpdateItmCntInExpPrg(Convert.ToString(ExpItmCnt));
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "ExportMail", ExptnObj);
            }
        }

        /// <summary>
        /// Fetches the appointment and hands it to the writer. For non-PST exports the file name is
        /// the cleaned subject, or "no_Subject_Calendar" when the subject is null or empty. The
        /// remaining per-type methods mostly follow this shape, differing in the reader getter and
        /// the field used for the name.
        /// </summary>
        private static void ExportCalender(AppointmentID p_AppointmentID, TORTEZA.SysMessagingItems.Folder p_FoldObj, Common.ExportInfo p_ExpInfo)
        {
            try
            {
                AppointmentItem AppointmentItemObj = null;
                CreateParams Parameters = new TORTEZA.Writer.CreateParams();
                string strReaderId = p_AppointmentID.m_objFolderID.m_objMailboxId.m_strReaderID;
                IReader2 ReaderObj = m_ReaderId_ReaderObj[strReaderId];

                GetParams EnumParameters = new TORTEZA.MailExaminerCommon.GetParams();
                EnumParameters.EnumMode = TORTEZA.MailExaminerCommon.Mode.NO_ACCEPT;
                EnumParameters.AttachFilter = new TORTEZA.MailExaminerCommon.AttachFilterOptions();
                EnumParameters.AttachFilter.ExcludeAll = false;

                if (null != p_AppointmentID)
                {
                    AppointmentItemObj = ReaderObj.GetCalendar(EnumParameters, p_AppointmentID);
                    // When the reader returns null, no file name is set, yet the parameters still
                    // reach AddItem with a null item, and the counter advances unless AddItem
                    // throws.
                    if (null != AppointmentItemObj)
                    {
                        if (m_ExportType == Common.ExportAs.PST)
                            Parameters.DestinationFileNameWithoutExtension = m_DestFileName;
                        else
                        {
                            if (string.IsNullOrEmpty(AppointmentItemObj.Subject) == true)
                                Parameters.DestinationFileNameWithoutExtension = "no_Subject_Calendar";
                            else
                                Parameters.DestinationFileNameWithoutExtension = RemoveInvalidCharsFromFileName(AppointmentItemObj.Subject);

                            #region For Demo Version

                            if (Common.IsDemoVersion == true)
                            {
                                Parameters.DestinationFileNameWithoutExtension = "PrinoVex_" +
                                    Parameters.DestinationFileNameWithoutExtension;
                            }

                            #endregion //For Demo Version
                        }
                    }
                }
                Parameters.objGenericMsgItem = AppointmentItemObj;
                if (m_ExportType == Common.ExportAs.PST || p_ExpInfo.ExportType == Common.ExportType.ExpFolders)
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath + p_FoldObj.m_folderPath;
                else
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath;

                Parameters.ShortFolderPath = p_ExpInfo.ShortFolderPath;
                Parameters.TempStorageFolderPath = UserInput.TempFolderPath;

                m_IWriterObj.AddItem(p_FoldObj, Parameters);
                ExpItmCnt++;
                OutlookStyleUIObj.UpdateItmCntInExpPrg(Convert.ToString(ExpItmCnt));
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "ExportCalender", ExptnObj);
            }
        }

        /// <summary>
        /// Same flow as ExportCalender for a contact; the name comes from FileAs, falling back to
        /// "no_FileAS_Contact" when it is null or empty.
        /// </summary>
        private static void ExportContact(ContactID p_ContactID, TORTEZA.SysMessagingItems.Folder p_FoldObj, Common.ExportInfo p_ExpInfo)
        {
            try
            {
                ContactItem ContactItemObj = null;
                CreateParams Parameters = new TORTEZA.Writer.CreateParams();
                string strReaderId = p_ContactID.m_objFolderID.m_objMailboxId.m_strReaderID;
                IReader2 ReaderObj = m_ReaderId_ReaderObj[strReaderId];
                GetParams EnumParameters = new TORTEZA.MailExaminerCommon.GetParams();
                EnumParameters.EnumMode = TORTEZA.MailExaminerCommon.Mode.NO_ACCEPT;
                EnumParameters.AttachFilter = new TORTEZA.MailExaminerCommon.AttachFilterOptions();
                EnumParameters.AttachFilter.ExcludeAll = false;

                if (null != p_ContactID)
                {
                    ContactItemObj = ReaderObj.GetContact(EnumParameters, p_ContactID);
                    if (null != ContactItemObj)
                    {
                        if (m_ExportType == Common.ExportAs.PST)
                            Parameters.DestinationFileNameWithoutExtension = m_DestFileName;
                        else
                        {
                            if (string.IsNullOrEmpty(ContactItemObj.FileAs) == true)
                                Parameters.DestinationFileNameWithoutExtension = "no_FileAS_Contact";
                            else
                                Parameters.DestinationFileNameWithoutExtension = RemoveInvalidCharsFromFileName(ContactItemObj.FileAs);

                            #region For Demo Version

                            if (Common.IsDemoVersion == true)
                            {
                                Parameters.DestinationFileNameWithoutExtension = "PrinoVex_" +
                                    Parameters.DestinationFileNameWithoutExtension;
                            }

                            #endregion //For Demo Version
                        }
                    }
                }
                Parameters.objGenericMsgItem = ContactItemObj;
                if (m_ExportType == Common.ExportAs.PST || p_ExpInfo.ExportType == Common.ExportType.ExpFolders)
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath + p_FoldObj.m_folderPath;
                else
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath;

                Parameters.ShortFolderPath = p_ExpInfo.ShortFolderPath;
                Parameters.TempStorageFolderPath = UserInput.TempFolderPath;

                m_IWriterObj.AddItem(p_FoldObj, Parameters);
                ExpItmCnt++;
                OutlookStyleUIObj.UpdateItmCntInExpPrg(Convert.ToString(ExpItmCnt));
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "ExportContact", ExptnObj);
            }
        }

        /// <summary>
        /// Same flow for a distribution list, named from DLName or "no_Name_DistributionList".
        /// </summary>
        private static void ExportDistList(DistributionListID p_DistListID, TORTEZA.SysMessagingItems.Folder p_FoldObj, Common.ExportInfo p_ExpInfo)
        {
            try
            {
                DistListItem DistListItemObj = null;
                CreateParams Parameters = new TORTEZA.Writer.CreateParams();
                string strReaderId = p_DistListID.m_objFolderID.m_objMailboxId.m_strReaderID;
                IReader2 ReaderObj = m_ReaderId_ReaderObj[strReaderId];
                GetParams EnumParameters = new TORTEZA.MailExaminerCommon.GetParams();
                EnumParameters.EnumMode = TORTEZA.MailExaminerCommon.Mode.NO_ACCEPT;
                EnumParameters.AttachFilter = new TORTEZA.MailExaminerCommon.AttachFilterOptions();
                EnumParameters.AttachFilter.ExcludeAll = false;

                if (null != p_DistListID)
                {
                    DistListItemObj = ReaderObj.GetDistributionList(EnumParameters, p_DistListID);
                    if (null != DistListItemObj)
                    {
                        if (m_ExportType == Common.ExportAs.PST)
                            Parameters.DestinationFileNameWithoutExtension = m_DestFileName;
                        else
                        {
                            if (string.IsNullOrEmpty(DistListItemObj.DLName) == true)
                                Parameters.DestinationFileNameWithoutExtension = "no_Name_DistributionList";
                            else
                                Parameters.DestinationFileNameWithoutExtension = RemoveInvalidCharsFromFileName(DistListItemObj.DLName);
                        }

                        #region For Demo Version

                        // This block sits outside the PST/non-PST branch, so under IsDemoVersion
                        // the prefix is also put in front of m_DestFileName for PST output.
                        if (Common.IsDemoVersion == true)
                        {
                            Parameters.DestinationFileNameWithoutExtension = "PrinoVex_" +
                                Parameters.DestinationFileNameWithoutExtension;
                        }

                        #endregion //For Demo Version
                    }
                }
                Parameters.objGenericMsgItem = DistListItemObj;
                if (m_ExportType == Common.ExportAs.PST || p_ExpInfo.ExportType == Common.ExportType.ExpFolders)
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath + p_FoldObj.m_folderPath;
                else
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath;

                Parameters.ShortFolderPath = p_ExpInfo.ShortFolderPath;
                Parameters.TempStorageFolderPath = UserInput.TempFolderPath;

                m_IWriterObj.AddItem(p_FoldObj, Parameters);
                ExpItmCnt++;
                OutlookStyleUIObj.UpdateItmCntInExpPrg(Convert.ToString(ExpItmCnt));
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "ExportContact", ExptnObj);
            }
        }

        /// <summary>
        /// Same flow for a note, named from Subject or "no_Subject_Note".
        /// </summary>
        private static void ExportNote(NoteID p_NoteID, TORTEZA.SysMessagingItems.Folder p_FoldObj, Common.ExportInfo p_ExpInfo)
        {
            try
            {
                NoteItem NoteItemObj = null;
                CreateParams Parameters = new TORTEZA.Writer.CreateParams();
                string strReaderId = p_NoteID.m_objFolderID.m_objMailboxId.m_strReaderID;
                IReader2 ReaderObj = m_ReaderId_ReaderObj[strReaderId];
                GetParams EnumParameters = new TORTEZA.MailExaminerCommon.GetParams();
                EnumParameters.EnumMode = TORTEZA.MailExaminerCommon.Mode.NO_ACCEPT;
                EnumParameters.AttachFilter = new TORTEZA.MailExaminerCommon.AttachFilterOptions();
                EnumParameters.AttachFilter.ExcludeAll = false;

                if (null != p_NoteID)
                {
                    NoteItemObj = ReaderObj.GetNote(EnumParameters, p_NoteID);
                    if (null != NoteItemObj)
                    {
                        if (m_ExportType == Common.ExportAs.PST)
                            Parameters.DestinationFileNameWithoutExtension = m_DestFileName;
                        else
                        {
                            if (string.IsNullOrEmpty(NoteItemObj.Subject) == true)
                                Parameters.DestinationFileNameWithoutExtension = "no_Subject_Note";
                            else
                                Parameters.DestinationFileNameWithoutExtension = RemoveInvalidCharsFromFileName(NoteItemObj.Subject);

                            #region For Demo Version

                            if (Common.IsDemoVersion == true)
                            {
                                Parameters.DestinationFileNameWithoutExtension = "PrinoVex_" +
                                    Parameters.DestinationFileNameWithoutExtension;
                            }

                            #endregion //For Demo Version
                        }
                    }
                }
                Parameters.objGenericMsgItem = NoteItemObj;
                if (m_ExportType == Common.ExportAs.PST || p_ExpInfo.ExportType == Common.ExportType.ExpFolders)
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath + p_FoldObj.m_folderPath;
                else
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath;

                Parameters.ShortFolderPath = p_ExpInfo.ShortFolderPath;
                Parameters.TempStorageFolderPath = UserInput.TempFolderPath;

                m_IWriterObj.AddItem(p_FoldObj, Parameters);
                ExpItmCnt++;
                OutlookStyleUIObj.UpdateItmCntInExpPrg(Convert.ToString(ExpItmCnt));
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "ExportNote", ExptnObj);
            }
        }

        /// <summary>
        /// Same flow for a task, named from Subject or "no_Subject_Task".
        /// </summary>
        private static void ExportTask(TaskID p_TaskID, TORTEZA.SysMessagingItems.Folder p_FoldObj, Common.ExportInfo p_ExpInfo)
        {
            try
            {
                TaskItem TaskItemObj = null;
                CreateParams Parameters = new TORTEZA.Writer.CreateParams();
                string strReaderId = p_TaskID.m_objFolderID.m_objMailboxId.m_strReaderID;
                IReader2 ReaderObj = m_ReaderId_ReaderObj[strReaderId];
                GetParams EnumParameters = new TORTEZA.MailExaminerCommon.GetParams();
                EnumParameters.EnumMode = TORTEZA.MailExaminerCommon.Mode.NO_ACCEPT;
                EnumParameters.AttachFilter = new TORTEZA.MailExaminerCommon.AttachFilterOptions();
                EnumParameters.AttachFilter.ExcludeAll = false;

                if (null != p_TaskID)
                {
                    TaskItemObj = ReaderObj.GetTask(EnumParameters, p_TaskID);
                    if (null != TaskItemObj)
                    {
                        if (m_ExportType == Common.ExportAs.PST)
                            Parameters.DestinationFileNameWithoutExtension = m_DestFileName;
                        else
                        {
                            if (string.IsNullOrEmpty(TaskItemObj.Subject) == true)
                                Parameters.DestinationFileNameWithoutExtension = "no_Subject_Task";
                            else
                                Parameters.DestinationFileNameWithoutExtension = RemoveInvalidCharsFromFileName(TaskItemObj.Subject);

                            #region For Demo Version

                            if (Common.IsDemoVersion == true)
                            {
                                Parameters.DestinationFileNameWithoutExtension = "PrinoVex_" +
                                    Parameters.DestinationFileNameWithoutExtension;
                            }

                            #endregion //For Demo Version
                        }
                    }
                }
                Parameters.objGenericMsgItem = TaskItemObj;
                if (m_ExportType == Common.ExportAs.PST || p_ExpInfo.ExportType == Common.ExportType.ExpFolders)
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath + p_FoldObj.m_folderPath;
                else
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath;

                Parameters.ShortFolderPath = p_ExpInfo.ShortFolderPath;
                Parameters.TempStorageFolderPath = UserInput.TempFolderPath;

                m_IWriterObj.AddItem(p_FoldObj, Parameters);
                ExpItmCnt++;
                OutlookStyleUIObj.UpdateItmCntInExpPrg(Convert.ToString(ExpItmCnt));
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "ExportNote", ExptnObj);
            }
        }

        /// <summary>
        /// Same flow for a journal entry, named from Subject or "no_Subject_Journal".
        /// </summary>
        private static void ExportJournal(JournalID p_JournalID, TORTEZA.SysMessagingItems.Folder p_FoldObj, Common.ExportInfo p_ExpInfo)
        {
            try
            {
                JournalItem JournalItemObj = null;
                CreateParams Parameters = new TORTEZA.Writer.CreateParams();
                string strReaderId = p_JournalID.m_objFolderID.m_objMailboxId.m_strReaderID;
                IReader2 ReaderObj = m_ReaderId_ReaderObj[strReaderId];
                GetParams EnumParameters = new TORTEZA.MailExaminerCommon.GetParams();
                EnumParameters.EnumMode = TORTEZA.MailExaminerCommon.Mode.NO_ACCEPT;
                EnumParameters.AttachFilter = new TORTEZA.MailExaminerCommon.AttachFilterOptions();
                EnumParameters.AttachFilter.ExcludeAll = false;

                if (null != p_JournalID)
                {
                    JournalItemObj = ReaderObj.GetJournal(EnumParameters, p_JournalID);
                    if (null != JournalItemObj)
                    {
                        if (m_ExportType == Common.ExportAs.PST)
                            Parameters.DestinationFileNameWithoutExtension = m_DestFileName;
                        else
                        {
                            if (string.IsNullOrEmpty(JournalItemObj.Subject) == true)
                                Parameters.DestinationFileNameWithoutExtension = "no_Subject_Journal";
                            else
                                Parameters.DestinationFileNameWithoutExtension = RemoveInvalidCharsFromFileName(JournalItemObj.Subject);

                            #region For Demo Version

                            if (Common.IsDemoVersion == true)
                            {
                                Parameters.DestinationFileNameWithoutExtension = "PrinoVex_" +
                                    Parameters.DestinationFileNameWithoutExtension;
                            }

                            #endregion //For Demo Version
                        }
                    }
                }
                Parameters.objGenericMsgItem = JournalItemObj;
                if (m_ExportType == Common.ExportAs.PST || p_ExpInfo.ExportType == Common.ExportType.ExpFolders)
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath + p_FoldObj.m_folderPath;
                else
                    Parameters.DestinationFolderPath = p_ExpInfo.DestFolderPath;

                Parameters.ShortFolderPath = p_ExpInfo.ShortFolderPath;
                Parameters.TempStorageFolderPath = UserInput.TempFolderPath;

                m_IWriterObj.AddItem(p_FoldObj, Parameters);
                ExpItmCnt++;
                OutlookStyleUIObj.UpdateItmCntInExpPrg(Convert.ToString(ExpItmCnt));
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "ExportNote", ExptnObj);
            }
        }

        /// <summary>
        /// Exports the one item held in p_ExpInfoObj.ExportItem. It locates the item's folder,
        /// prepares that folder at the destination, fills in DestFolderPath and then calls the
        /// export method for the folder's type.
        /// </summary>
        private static void ExportSingleItem(Common.ExportInfo p_ExpInfoObj)
        {
            try
            {
                string strFolderID = string.Empty;
                TORTEZA.SysMessagingItems.Folder FolderObj = null;
                string strReaderId = string.Empty;
                IReader2 ReaderObj = null;

                // The cast throws InvalidCastException when ExportItem is not a GenericItemID; the
                // catch logs it and the item is skipped.
                GenericItemID ItemIdObj = (GenericItemID)p_ExpInfoObj.ExportItem;
                strFolderID = ItemIdObj.m_objFolderID.GetUniqueFolderID();
                // Cuts the unique folder ID at its last '_', e.g. "abc_12_3" becomes "abc_12"; an
                // ID with no '_' makes Remove(-1) throw, which is logged.
                strFolderID = strFolderID.Remove(strFolderID.LastIndexOf('_'));

                strReaderId = ItemIdObj.m_objFolderID.m_objMailboxId.m_strReaderID;
                ReaderObj = m_ReaderId_ReaderObj[strReaderId];
                string FolderPath = string.Empty;

                // Looks up the folder node by this ID and the reader's source file path;
                // FolderPath comes back as an out value and feeds both the folder object and the
                // destination path.
                FolderObj = (TORTEZA.SysMessagingItems.Folder)OutlookStyleUIObj.GetFolderFromFolderListTreeView(strFolderID, ReaderObj.m_strSrcFilePath, out FolderPath);

                // For PST the folder path stored on the folder object goes through
                // getValidFolderPath with the source file's extension and the writer's runtime
                // type; GetType throws if the writer is null.
                if (p_ExpInfoObj.ExpAs == Common.ExportAs.PST)
                    FolderObj.m_folderPath = getValidFolderPath(FolderPath, Path.GetExtension(ReaderObj.m_strSrcFilePath), m_IWriterObj.GetType());
                else
                    FolderObj.m_folderPath = FolderPath;

                // With a writer the folder is registered before any item is added to it; without
                // one its levels are created on disk instead.
                if (null != m_IWriterObj)
                    m_IWriterObj.AddFolder(FolderObj);
                else
                {
                    //Create the destination directories
                    CreateDestinationFolders(m_DestFolderPath, FolderPath);
                }

                // Built from the unmodified FolderPath, not the PST-adjusted m_folderPath, with
                // exactly one separator: "D:\Out\" and "\Inbox" give "D:\Out\Inbox".
                p_ExpInfoObj.DestFolderPath = m_DestFolderPath.TrimEnd('\\') + "\\" + FolderPath.TrimStart('\\');

                // Dispatch follows the folder's type, not the ID's runtime type, so an ID that
                // does not match its folder throws on the cast and is logged; folder types without
                // a case export nothing.
                switch (FolderObj.m_FolderType)
                {
                    case FolderType.Mail:
                        MailID MailIdObj = (MailID)ItemIdObj;
                        ExportMail(MailIdObj, FolderObj, p_ExpInfoObj);
                        break;
                    case FolderType.Calendar:
                        AppointmentID AppointmentIDObj = (AppointmentID)ItemIdObj;
                        ExportCalender(AppointmentIDObj, FolderObj, p_ExpInfoObj);
                        break;
                    case FolderType.Contacts:
                        // Items in a contacts folder are routed by the ID's runtime type, so
                        // contacts and distribution lists each reach their own method; any other
                        // ID type here is skipped without a log entry.
                        if (ItemIdObj is ContactID)
                        {
                            ContactID ContIdObj = (ContactID)ItemIdObj;
                            ExportContact(ContIdObj, FolderObj, p_ExpInfoObj);
                        }
                        else if (ItemIdObj is DistributionListID)
                        {
                            DistributionListID ContIdObj = (DistributionListID)ItemIdObj;
                            ExportDistList(ContIdObj, FolderObj, p_ExpInfoObj);
                        }
                        break;
                    case FolderType.Notes:
                        NoteID NoteIdObj = (NoteID)ItemIdObj;
                        ExportNote(NoteIdObj, FolderObj, p_ExpInfoObj);
                        break;
                    case FolderType.Tasks:
                        TaskID TaskIdObj = (TaskID)ItemIdObj;
                        ExportTask(TaskIdObj, FolderObj, p_ExpInfoObj);
                        break;
                    case FolderType.Journal:
                        JournalID JournalIdObj = (JournalID)ItemIdObj;
                        ExportJournal(JournalIdObj, FolderObj, p_ExpInfoObj);
                        break;
                }
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "ExportSingleItem", ExptnObj);
            }
        }

        /// <summary>
        /// Creates each level of p_FolderPath under the root one at a time. Example: root "D:\Out\"
        /// and "\Inbox\Sub\" check and create "D:\Out\Inbox", then "D:\Out\Inbox\Sub". An empty
        /// folder path splits into one empty segment, so only the root with a trailing backslash is
        /// checked. Failures are logged, not rethrown, so ExportSingleItem goes on to export the
        /// item.
        /// </summary>
        private static void CreateDestinationFolders(string p_strRootPath, string p_FolderPath)
        {
            try
            {
                // Trimming both inputs keeps the separators single when the segments are joined
                // with "\" below.
                p_strRootPath = p_strRootPath.TrimEnd('\\');
                p_FolderPath = p_FolderPath.Trim('\\');

                string[] strFolders = p_FolderPath.Split('\\');

                foreach (string strFoldName in strFolders)
                {
                    p_strRootPath += "\\" + strFoldName;
                    if (!Directory.Exists(p_strRootPath))
                        Directory.CreateDirectory(p_strRootPath);
                }
            }
            catch (Exception ExptnObj)
            {
                LogObj.LogError(CLASS_NAME, "CreateDestinationFolders", ExptnObj);
            }
        }
        #endregion //Export
    }
}
