/*
 * Exports mailbox content, either item by item from the checked rows of each folder's grid or
 * folder by folder from a selection list, and keeps the selection and reader bookkeeping that
 * these exports read. Both export paths walk one reader (one opened source file) at a time. For
 * each reader they work out a unique output PST name or EML folder and get a writer from a writer
 * manager. Each folder is then added to that writer or created on disk, and every item ID goes to
 * ExportItem, which dispatches on the ID's runtime type. Export settings and the current writer
 * sit in static fields, any writer is released in a finally block after each reader, and
 * m_ExpStopFlag is polled at reader, folder and item level to end an export early.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using GalneVan.Widgets.SysMessagingPreviewList;
using GalneVan.Widgets.SysMessagingPreviewList.ViewUserControls;

using TORTEZA.MailExaminerCommon;
using TORTEZA.WriterManager;
using TORTEZA.Reader.Reader2;


namespace RalneLio.Tools.OutlookComponent
{
    #region ViewManager_Class 
    internal static partial class ViewManager
    {
        #region Export Functions

        /// <summary>
        /// Exports only the rows ticked in the per-folder grids. m_ReaderId_Dict maps a reader ID
        /// to a dictionary of folder key to DataTable. For each reader the method picks an output
        /// target; then, for each folder table with at least one checked row, it registers the
        /// folder with the writer (or creates it on disk) and passes each checked row's Tag to
        /// ExportItem. An exception inside one reader is logged and the loop moves on to the next
        /// reader.
        /// </summary>
        private static void ExportAllSelectedItems(TORTEZA.OSTRecoveryTool.Common.ExportInfo p_ExpInfoObj)
        {
            string strReaderId = string.Empty;
            TORTEZA.Reader.Reader2.IReader2 objReader = null;
            string strFolder = string.Empty;
            System.Data.DataTable dataTable = null;
            System.Data.DataRow[] dataRowArr = null;
            string strFolderPath = string.Empty;
            TORTEZA.SysMessagingItems.Folder objFolder = null;
            TORTEZA.MailExaminerCommon.GetParams featchObj = null;
            TORTEZA.SysMessagingItems.GenericMessageItem objGenericMessageItem = null;
            TORTEZA.Writer.CreateParams objWriterPrarams = null;

            string strWriterClasNm;
            string strWriterAssembly;
            string strDllPath;
            TORTEZA.WriterManager.WriterManager objWriterMgr;
            string strScanFilePath = string.Empty;

            TORTEZA.Writer.SysWriterCommon.CreateWriterParams createParams = null;
            object[] arrPrams = null;

            string strOutPST = string.Empty;
            string strSrcPath = null; string strDestPath = null;
            string strDestFolderPath = string.Empty;
            string strRenameDestFolderPath = string.Empty;
            string strSrcFolderPath = null; string strSrcFolderName = null; 

            try
            {
                // The caller's destination is kept here because DestFolderPath on the shared
                // ExportInfo object is rewritten for every folder further down and must be put
                // back before each reader starts.
                strDestFolderPath = p_ExpInfoObj.DestFolderPath;

                // The settings are copied into static fields of the class rather than passed
                // along, so they stay set after this method returns and always reflect the most
                // recent export started.
                ExpItmCnt = 0;
                m_ExportType = p_ExpInfoObj.ExpAs;
                m_DestFileName = p_ExpInfoObj.DestFileNameWithOutExt;
                m_DestFolderPath = p_ExpInfoObj.DestFolderPath;
                m_NamingConv = p_ExpInfoObj.NameConv;
                m_ExpInfoObj = p_ExpInfoObj;
                // Resolves the writer class name and assembly file for the chosen writer; the DLL
                // path is then the dynamic DLL folder joined to that assembly name with a
                // backslash.
                ViewManager.GetClassNameFromWriterXMLFile(p_ExpInfoObj.WriterName, out strWriterClasNm, out strWriterAssembly);

                strDllPath = TORTEZA.OSTRecoveryTool.Common.UserInput.DynamicDllPath + "\\" + strWriterAssembly;
                foreach (KeyValuePair<string, Dictionary<string, System.Data.DataTable>> readerIdDict in m_ReaderId_Dict)
                {
                    try
                    {
                        // The stop flag is checked per reader, per folder and per row. Returning
                        // from inside this try still runs the finally below, so a writer that is
                        // already open is released even when the export is stopped.
                        if (m_ExpStopFlag)
                        {
                            return;
                        }
                        // Undoes the per-folder rewrite of DestFolderPath made by the previous
                        // reader, so every reader starts from the folder the user picked.
                        p_ExpInfoObj.DestFolderPath = strDestFolderPath;
                        strSrcPath = ""; strDestPath = "";
                        // Per-reader state starts clean: no writer yet, and PathChanged stays
                        // false unless an existing EML output folder forces a renamed one.
                        m_IWriterObj = null;
                        PathChanged = false;
                        strReaderId = readerIdDict.Key;
                        objReader = m_ReaderId_ReaderObj[strReaderId];

                        // A new parameter object is built for each reader, so one source's output
                        // path or size limit never leaks into the next.
                        createParams = new TORTEZA.Writer.SysWriterCommon.CreateWriterParams();
                        createParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.PST;

                        if (p_ExpInfoObj.ExpAs == TORTEZA.OSTRecoveryTool.Common.ExportAs.PST)
                        {
                            // The output PST name comes from the source file name, keeping its
                            // leading backslash. For a source C:\data\box.ost and destination
                            // D:\out, the name goes from \box.ost to \box, then \box.pst, then
                            // D:\out\box.pst. Both the configured scan extension and .ost are cut
                            // at their first occurrence in the name.
                            strOutPST = objReader.m_strSrcFilePath;
                            strOutPST = strOutPST.Substring(strOutPST.LastIndexOf("\\"));
                            if (!string.IsNullOrEmpty(TORTEZA.OSTRecoveryTool.Common.Strings.ScanFileExt) && strOutPST.EndsWith(TORTEZA.OSTRecoveryTool.Common.Strings.ScanFileExt)) //for OST 
                                strOutPST = strOutPST.Remove(strOutPST.IndexOf(TORTEZA.OSTRecoveryTool.Common.Strings.ScanFileExt));
                            else if (strOutPST.EndsWith(".ost"))
                                strOutPST = strOutPST.Remove(strOutPST.IndexOf(".ost"));//for readfile functionality
                            strOutPST += ".pst";
                            strOutPST = strDestFolderPath + strOutPST;
                            // strRenameDestFolderPath ends up as the bare base name, box in the
                            // example, and is used to build numbered alternatives.
                            strRenameDestFolderPath = (strOutPST.Substring(strOutPST.LastIndexOf("\\"))).Trim('\\');
                            if (strRenameDestFolderPath.Contains(".pst"))
                                strRenameDestFolderPath = strRenameDestFolderPath.Remove(strRenameDestFolderPath.IndexOf(".pst"));
                            // When D:\out\box.pst already exists, the counter starts at 1 and
                            // climbs until a free name is found, giving D:\out\box(1).pst, then
                            // D:\out\box(2).pst and so on, so an earlier export is never
                            // overwritten.
                            if (System.IO.File.Exists(strOutPST))
                            {
                                strOutPST = strOutPST.Remove(strOutPST.LastIndexOf("\\"));
                                int readerCounter = 1;
                                while (System.IO.File.Exists(strOutPST + "\\" + strRenameDestFolderPath + "(" + System.Convert.ToString(readerCounter) + ").pst")) { readerCounter++; }
                                string strTempNameDestFolderPath = strRenameDestFolderPath + "(" + System.Convert.ToString(readerCounter) + ").pst";
                                strOutPST = strOutPST + "\\" + strTempNameDestFolderPath;
                            }
                            // This source/destination pair is recorded through AddFiles only once
                            // a writer is actually created for this reader.
                            strSrcPath = objReader.m_strSrcFilePath; strDestPath = strOutPST;
                            
                            createParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.PST;
                            createParams.p_strPath = strOutPST;
                            // When splitting is not selected, the writer's own largest PST size is
                            // passed instead of the user's split count.
                            if (p_ExpInfoObj != null && p_ExpInfoObj.IsSplitPSTSelected)
                                createParams.SizeLimit = p_ExpInfoObj.SplitCount;
                            else
                                createParams.SizeLimit = (long)TORTEZA.Writer.CommonMessageLiterals.PSTMaxFileSizeLimit;
                        }
                        else //for EMLs
                        {
                            // For folder-based output, a folder named after the source file is
                            // planned under the destination. For C:\data\box.ost and D:\out this
                            // gives D:\out\box.ost, with strSrcFolderName set to box.ost.
                            strSrcFolderPath = m_DestFolderPath + objReader.m_strSrcFilePath.Substring(objReader.m_strSrcFilePath.LastIndexOf("\\"));
                            strSrcFolderName = objReader.m_strSrcFilePath.Substring(objReader.m_strSrcFilePath.LastIndexOf("\\")+1);


                            // If that folder exists, the first free numeric suffix is used, for
                            // example D:\out\box.ost_1, and strSrcFolderPath is cut back to just
                            // box.ost_1. DestFolderPath is updated to match, and PathChanged tells
                            // the folder loop to rename the root segment of each folder path the
                            // same way.
                            if (System.IO.Directory.Exists(strSrcFolderPath))
                            {
                                int counter = 1;
                                while (System.IO.Directory.Exists(strSrcFolderPath + "_" + counter.ToString())) { counter++; }
                                strSrcFolderPath = strSrcFolderPath + "_" + counter.ToString();
                                strSrcFolderPath = strSrcFolderPath.Substring(strSrcFolderPath.LastIndexOf("\\") + 1);
                                strScanFilePath = objReader.m_strSrcFilePath.Replace(strSrcFolderName, strSrcFolderPath);
                                if (p_ExpInfoObj.DestFolderPath.Contains(strSrcFolderName))
                                    p_ExpInfoObj.DestFolderPath = p_ExpInfoObj.DestFolderPath.Replace(strSrcFolderName, strSrcFolderPath);
                                strSrcPath = objReader.m_strSrcFilePath; strDestPath = m_DestFolderPath + "\\" + strSrcFolderPath; PathChanged = true;
                            }
                            else
                            {
                                strSrcPath = objReader.m_strSrcFilePath; strDestPath = m_DestFolderPath + "\\" + strSrcFolderName;
                            }
                            // For these exports the writer's path is the destination folder rather
                            // than a single output file.
                            createParams.p_strPath = p_ExpInfoObj.DestFolderPath;
                        }
                        // The writer manager receives the creation parameters wrapped in an object
                        // array.
                        arrPrams = new object[] { createParams };
                        objWriterMgr = new TORTEZA.WriterManager.WriterManager();

                        // Each entry pairs a folder key with the DataTable that holds that
                        // folder's grid rows. Null tables and tables without a checked row are
                        // skipped.
                        Dictionary<string, System.Data.DataTable> dictFolIdDt = readerIdDict.Value;
                        foreach (KeyValuePair<string, System.Data.DataTable> fIdDtPair in dictFolIdDt)
                        {
                            if (m_ExpStopFlag)
                            {
                                return;
                            }
                            // The item counter is reset for every folder, so the 25-item limit
                            // below applies per folder and not per export.
                            ExpItmCnt = 0;
                            strFolder = fIdDtPair.Key;
                            dataTable = fIdDtPair.Value;
                            if (null == dataTable)
                            {
                                continue;
                            }

                            // Brackets are needed because the column name contains a space; only
                            // rows whose Select All column is true are returned.
                            dataRowArr = dataTable.Select("[Select All] = true");

                            if (dataRowArr.Length == 0)
                            {
                                continue;
                            }

                            // The writer is created lazily on the first folder that has checked
                            // rows, so a reader with nothing selected produces no output file. No
                            // writer is made for EML, and folders are then created on disk
                            // instead.
                            if (p_ExpInfoObj.ExpAs != Common.ExportAs.EML && null == m_IWriterObj) //instantiate for PST, MSG, MHTML expotion
                            {
                                m_IWriterObj = (TORTEZA.Writer.IWriter)objWriterMgr.GetWriter(strDllPath, strWriterClasNm, arrPrams);
                                AddFiles(strSrcPath, strDestPath); 
                            }

                            // Returns the folder object and, through the out parameter, its path
                            // in the folder tree, which begins with a segment for the source file.
                            objFolder = (TORTEZA.SysMessagingItems.Folder)OutlookStyleUIObj.GetFolderFromFolderListTreeView(strFolder, objReader.m_strSrcFilePath, out strFolderPath);

                            if (PathChanged)
                            {
                                try
                                {
                                    // When the output folder was renamed, the path's first segment
                                    // is replaced with the new folder name. For example
                                    // \box.ost\Inbox\Sub becomes \box.ost_1\Inbox\Sub. If the path
                                    // has no second backslash, Substring throws, the error is
                                    // logged and the path is left unchanged.
                                    string rootDrive = strFolderPath;
                                    rootDrive = rootDrive.TrimStart('\\');
                                    rootDrive = rootDrive.Substring(0, rootDrive.IndexOf('\\'));
                                    if (strFolderPath.Contains(rootDrive))
                                    {
                                        strFolderPath = strFolderPath.Replace(rootDrive, strSrcFolderPath); //to handle multiple files with same name from different drive.
                                    }
                                    rootDrive = null;
                                }
                                catch(Exception ex)
                                {
                                    LogObj.LogInformation(ex.Message);
                                    LogObj.LogInformation(ex.StackTrace);
                                }
                            }
                            if (p_ExpInfoObj.ExpAs == Common.ExportAs.PST)
                            {
                                // PST output drops the leading source segment, so
                                // \box.ost\Inbox\Sub becomes \Inbox\Sub inside the PST. This
                                // expects at least two segments; otherwise Substring throws and
                                // the per-reader catch ends this reader.
                                strFolderPath = strFolderPath.TrimStart('\\');
                                strFolderPath = strFolderPath.Substring(strFolderPath.IndexOf("\\"));
                                objFolder.m_folderPath = strFolderPath;
                            }
                            else
                            {
                                // EML export only handles mail and unknown-type folders; other
                                // folder types such as calendars or contacts are skipped entirely.
                                if (p_ExpInfoObj.ExpAs == Common.ExportAs.EML)
                                    if (objFolder.m_FolderType != TORTEZA.SysMessagingItems.FolderType.Mail && objFolder.m_FolderType != TORTEZA.SysMessagingItems.FolderType.UnknownFolderType)
                                        continue;
                                objFolder.m_folderPath = strFolderPath;
                            }

                            // With a writer, the folder is added to it. Without one, as in EML,
                            // the matching directory tree is created under the destination.
                            if(null != m_IWriterObj)
                                m_IWriterObj.AddFolder(objFolder);
                            else
                                CreateDestinationFolders(m_DestFolderPath, strFolderPath);

                            // For EML this is called once per folder, but AddFiles ignores a pair
                            // it already holds, so the map gets one entry per reader.
                            if (p_ExpInfoObj.ExpAs == Common.ExportAs.EML)
                                AddFiles(strSrcPath, strDestPath);
                            
                            // DestFolderPath is pointed at this folder's own output directory, for
                            // example D:\out plus box.ost\Inbox gives D:\out\box.ost\Inbox. The
                            // trims ensure exactly one separator between the two parts.
                            p_ExpInfoObj.DestFolderPath = m_DestFolderPath.TrimEnd('\\') + "\\" + strFolderPath.TrimStart('\\');
                            OutlookStyleUIObj.UpdateFolderNmInExpPrg(objFolder.m_strFolderName);

                            foreach (System.Data.DataRow dataRow in dataRowArr)
                            {
                                if (m_ExpStopFlag)
                                {
                                    return;
                                }
                                // When IsDemoVersion is set, the rest of this folder's rows are
                                // skipped once the counter reaches 25, and the counter is reset.
                                if (Common.IsDemoVersion && ExpItmCnt >= 25)
                                {
                                    ExpItmCnt = 0;
                                    break;
                                }
                                featchObj = new TORTEZA.MailExaminerCommon.GetParams();
                                featchObj.EnumMode = TORTEZA.MailExaminerCommon.Mode.IdMode;
                                featchObj.AttachFilter = new TORTEZA.MailExaminerCommon.AttachFilterOptions();
                                featchObj.AttachFilter.ExcludeAll = false;
                                // Rows in folders of a type not listed here fall through the
                                // switch and are not exported.
                                switch (objFolder.m_FolderType)
                                {
                                    case TORTEZA.SysMessagingItems.FolderType.Mail:
                                    case TORTEZA.SysMessagingItems.FolderType.Inbox:
                                        Object f_MailIdObj = dataRow["Tag"];
                                        if (null == f_MailIdObj)
                                        {
                                            LogObj.LogError(CLASS_NAME, "ExportAllSelectedItems", "f_MailIdObj is null");
                                            return;
                                        }
                                        ExportItem(f_MailIdObj, objFolder, p_ExpInfoObj);
                                        break;
                                    case TORTEZA.SysMessagingItems.FolderType.Contacts:
                                        Object f_ContactIDObj = null; 
                                        f_ContactIDObj = dataRow["Tag"];
                                        // A contacts folder can hold both single contacts and
                                        // distribution lists; only those two ID types are
                                        // exported.
                                        if (f_ContactIDObj is TORTEZA.SysMessagingItems.ContactID)
                                        {
                                            if (null != f_ContactIDObj)
                                                ExportItem(f_ContactIDObj, objFolder, p_ExpInfoObj);
                                        }
                                        else if (f_ContactIDObj is TORTEZA.SysMessagingItems.DistributionListID)
                                        {

                                            if (null != f_ContactIDObj)
                                            ExportItem(f_ContactIDObj, objFolder, p_ExpInfoObj);
                                        }
                                        break;
                                    case TORTEZA.SysMessagingItems.FolderType.Calendar:
                                        TORTEZA.SysMessagingItems.AppointmentID f_AppointmentIdObj = null;
                                        f_AppointmentIdObj = (TORTEZA.SysMessagingItems.AppointmentID)dataRow["Tag"];
                                        if (null != f_AppointmentIdObj)
                                            ExportItem(f_AppointmentIdObj, objFolder, p_ExpInfoObj);
                                        break;
                                    case TORTEZA.SysMessagingItems.FolderType.Notes:
                                        TORTEZA.SysMessagingItems.NoteID f_NoteIdObj = null;
                                        f_NoteIdObj = (TORTEZA.SysMessagingItems.NoteID)dataRow["Tag"];
                                        if (null != f_NoteIdObj)
                                            ExportItem(f_NoteIdObj, objFolder, p_ExpInfoObj);
                                        break;
                                    case TORTEZA.SysMessagingItems.FolderType.Tasks:
                                        TORTEZA.SysMessagingItems.TaskID f_TaskIdObj = null;
                                        f_TaskIdObj = (TORTEZA.SysMessagingItems.TaskID)dataRow["Tag"];
                                        ExportItem(f_TaskIdObj, objFolder, p_ExpInfoObj);
                                        break;
                                    case TORTEZA.SysMessagingItems.FolderType.Journal:
                                        TORTEZA.SysMessagingItems.JournalID f_JournalIdObj = null;
                                        f_JournalIdObj = (TORTEZA.SysMessagingItems.JournalID)dataRow["Tag"];
                                        if (null != f_JournalIdObj)
                                            ExportItem(f_JournalIdObj, objFolder, p_ExpInfoObj);
                                        break;
                                }
                            } //end for each(DataRow.)

                            dataRowArr = null;
                            dataTable = null;
                            objFolder = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogObj.LogInformation("In export file loop..!!");
                        LogObj.LogError(CLASS_NAME, "ExportAllSelectedItems", ex);
                    }
                    finally
                    {
                        // Runs on success, error or stop. Each reader's writer is released here,
                        // so every source gets its own output, and the field is cleared so the
                        // next reader creates a fresh one.
                        if (null != m_IWriterObj)
                        {
                            m_IWriterObj.Release();
                            m_IWriterObj = null;
                        }
                        createParams = null;
                        objWriterMgr = null;
                        strOutPST = null;
                    }
                }

            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "ExportAllSelectedItems", ex);
            }
        }

        /// <summary>
        /// Exports whole folders picked in the folder selection, kept in m_SelectedMailFolders as a
        /// reader ID mapped to a list of FolderIDs. Unlike ExportAllSelectedItems, a writer is
        /// requested for every reader before the folder loop. Every row of a folder's cached table
        /// is exported, not only checked ones; a folder with no cached table is handed to the
        /// reader for enumeration instead.
        /// </summary>
        private static void ExportFolders(TORTEZA.OSTRecoveryTool.Common.ExportInfo p_ExpInfoObj)
        {
            string strReaderId = string.Empty, strSetKey = String.Empty;

            ArrayList selectedFolderIdArr = null;
            TORTEZA.SysMessagingItems.Folder objFolder = null;
            TORTEZA.Reader.Reader2.IReader2 objReader = null;
            string strFolderPath = string.Empty;
            System.Data.DataTable dt = null;
            string strWriterClasNm;
            string strWriterAssembly;
            string strDllPath;
            TORTEZA.WriterManager.WriterManager objWriterMgr;
            TORTEZA.Writer.SysWriterCommon.CreateWriterParams createParams = null;
            TORTEZA.MailExaminerCommon.GetParams featchObj = null;
            string strOutPST = string.Empty;
            string strSrcPath = null; string strDestPath = null;
            string strDestFolderPath = string.Empty;
            string strSrcFolderPath = null; string strSrcFolderName = null; string strScanFilePath = string.Empty; 
            object[] arrPrams = null;

            try
            {
                // The original destination is kept for building the PST name, while DestFolderPath
                // on the ExportInfo may be renamed below.
                strDestFolderPath = p_ExpInfoObj.DestFolderPath;
                PathChanged = false;
                ExpItmCnt = 0;
                m_ExportType = p_ExpInfoObj.ExpAs;
                m_DestFileName = p_ExpInfoObj.DestFileNameWithOutExt;
                m_DestFolderPath = p_ExpInfoObj.DestFolderPath;
                m_NamingConv = p_ExpInfoObj.NameConv;
                m_ExpInfoObj = p_ExpInfoObj;
                ViewManager.GetClassNameFromWriterXMLFile(p_ExpInfoObj.WriterName, out strWriterClasNm , out strWriterAssembly);
                strDllPath = TORTEZA.OSTRecoveryTool.Common.UserInput.DynamicDllPath + "\\" + strWriterAssembly;
                // The source/destination map is started empty for each folder export, so it lists
                // only the pairs from this run.
                m_lstExportMap = new ArrayList();
                foreach (KeyValuePair<string, ArrayList> pair in m_SelectedMailFolders)
                {
                    try
                    {
                        PathChanged = false;
                        if (m_ExpStopFlag)
                        {
                            return;
                        }
                        strReaderId = pair.Key;
                        objReader = m_ReaderId_ReaderObj[strReaderId];

                        createParams = new TORTEZA.Writer.SysWriterCommon.CreateWriterParams();
                        if (p_ExpInfoObj.ExpAs == Common.ExportAs.PST)
                        {
                            strOutPST = objReader.m_strSrcFilePath;
                            strOutPST = strOutPST.Substring(strOutPST.LastIndexOf("\\"));
                            if (!string.IsNullOrEmpty(TORTEZA.OSTRecoveryTool.Common.Strings.ScanFileExt) && strOutPST.EndsWith(TORTEZA.OSTRecoveryTool.Common.Strings.ScanFileExt)) //OST 
                                strOutPST = strOutPST.Remove(strOutPST.IndexOf(TORTEZA.OSTRecoveryTool.Common.Strings.ScanFileExt));
                            else if (strOutPST.EndsWith(".ost"))
                                strOutPST = strOutPST.Remove(strOutPST.IndexOf(".ost"));//for readfile functionality
                            strOutPST += ".pst";
                            strOutPST = strDestFolderPath + strOutPST;
                            string strSubMatchPST = (strOutPST.Substring(strOutPST.LastIndexOf("\\"))).Trim('\\');
                            if (strSubMatchPST.Contains(".pst"))
                                strSubMatchPST = strSubMatchPST.Remove(strSubMatchPST.IndexOf(".pst"));
                            // Same collision handling as the item export: box.pst is tried first,
                            // then box(1).pst, box(2).pst and so on until a name is free.
                            if (System.IO.File.Exists(strOutPST))
                            {
                                strOutPST = strOutPST.Remove(strOutPST.LastIndexOf("\\"));
                                int readerCounter = 1;
                                while (System.IO.File.Exists(strOutPST + "\\" + strSubMatchPST + "(" + System.Convert.ToString(readerCounter) + ").pst")) { readerCounter++; }
                                string strTempOutPST = strSubMatchPST + "(" + System.Convert.ToString(readerCounter) + ").pst";
                                strOutPST = strOutPST + "\\" + strTempOutPST;
                            }
                            strSrcPath = objReader.m_strSrcFilePath; strDestPath = strOutPST;
                            // Unlike the item export, the pair is recorded right away, before any
                            // folder is known to be exported.
                            AddFiles(strSrcPath, strDestPath);
                            createParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.PST;
                            createParams.p_strPath = strOutPST;
                            if (p_ExpInfoObj != null && p_ExpInfoObj.IsSplitPSTSelected)
                                createParams.SizeLimit = p_ExpInfoObj.SplitCount;
                            else
                                createParams.SizeLimit = (long)TORTEZA.Writer.CommonMessageLiterals.PSTMaxFileSizeLimit;
                        }
                        else
                        {
                            strSrcFolderPath = m_DestFolderPath + objReader.m_strSrcFilePath.Substring(objReader.m_strSrcFilePath.LastIndexOf("\\"));
                            strSrcFolderName = objReader.m_strSrcFilePath.Substring(objReader.m_strSrcFilePath.LastIndexOf("\\") + 1);

                            // If the folder named after the source file exists, the first free
                            // suffix such as _1 is taken and PathChanged set, so the folder paths
                            // below are rewritten to the renamed folder.
                            if (System.IO.Directory.Exists(strSrcFolderPath))
                            {
                                int counter = 1; while (System.IO.Directory.Exists(strSrcFolderPath + "_" + counter.ToString())) { counter++; }
                                strSrcFolderPath = strSrcFolderPath + "_" + counter.ToString();
                                strSrcFolderPath = strSrcFolderPath.Substring(strSrcFolderPath.LastIndexOf("\\") + 1);
                                strScanFilePath = objReader.m_strSrcFilePath.Replace(strSrcFolderName, strSrcFolderPath);
                                if (p_ExpInfoObj.DestFolderPath.Contains(strSrcFolderName))
                                    p_ExpInfoObj.DestFolderPath = p_ExpInfoObj.DestFolderPath.Replace(strSrcFolderName, strSrcFolderPath);
                                AddFiles(objReader.m_strSrcFilePath, m_DestFolderPath + "\\" + strSrcFolderPath);
                                PathChanged = true;
                            }
                            else
                                AddFiles(objReader.m_strSrcFilePath, m_DestFolderPath + "\\" + strSrcFolderName);

                            createParams.p_strPath = p_ExpInfoObj.DestFolderPath;
                        }
                        arrPrams = new object[] { createParams };
                        objWriterMgr = new TORTEZA.WriterManager.WriterManager();

                        // A writer is requested for every reader and every export type; the null
                        // check in the folder loop falls back to creating directories on disk when
                        // none is returned.
                        m_IWriterObj = (TORTEZA.Writer.IWriter)objWriterMgr.GetWriter(strDllPath, strWriterClasNm, arrPrams);

                        ArrayList folderIdArr = pair.Value;

                        foreach (TORTEZA.SysMessagingItems.FolderID folderId in folderIdArr)
                        {
                            if (m_ExpStopFlag)
                            {
                                return;
                            }
                            ExpItmCnt = 0;
                            // The lookup key is the unique folder ID with its last
                            // underscore-separated part removed, so abc_12_3 becomes abc_12. An ID
                            // without an underscore makes Remove throw, and the per-reader catch
                            // ends this reader.
                            strSetKey = folderId.GetUniqueFolderID();
                            strSetKey = strSetKey.Remove(strSetKey.LastIndexOf('_') );
                            objFolder = (TORTEZA.SysMessagingItems.Folder)OutlookStyleUIObj.GetFolderFromFolderListTreeView(strSetKey, objReader.m_strSrcFilePath, out strFolderPath);

                            if (p_ExpInfoObj.ExpAs == Common.ExportAs.PST)
                            {
                                strFolderPath = strFolderPath.TrimStart('\\');
                                strFolderPath = strFolderPath.Substring(strFolderPath.IndexOf("\\"));
                                objFolder.m_folderPath = strFolderPath;
                            }
                            else
                            {
                                if (p_ExpInfoObj.ExpAs == Common.ExportAs.EML)
                                    if (objFolder.m_FolderType != TORTEZA.SysMessagingItems.FolderType.Mail && objFolder.m_FolderType != TORTEZA.SysMessagingItems.FolderType.UnknownFolderType)
                                        continue;
                                // For renamed output, every occurrence of the source folder name
                                // in the path is replaced by the suffixed name, for example
                                // box.ost to box.ost_1.
                                if (PathChanged)
                                {
                                    if (strFolderPath.Contains(strSrcFolderName))
                                        strFolderPath = strFolderPath.Replace(strSrcFolderName, strSrcFolderPath);
                                    objFolder.m_folderPath = strFolderPath;
                                }
                                else
                                    objFolder.m_folderPath = strFolderPath;
                            }

                            if (null != m_IWriterObj)
                                m_IWriterObj.AddFolder(objFolder);
                            else
                                CreateDestinationFolders(m_DestFolderPath, strFolderPath);


                            OutlookStyleUIObj.UpdateFolderNmInExpPrg(objFolder.m_strFolderName);

                            // A folder that already has a cached table is exported row by row from
                            // it. Otherwise, the reader is asked to enumerate the folder itself.
                            if (m_FoldId_Dt_Dict != null && m_FoldId_Dt_Dict.ContainsKey(strSetKey))
                            {
                                if (m_FoldId_Dt_Dict != null && null != m_FoldId_Dt_Dict[strSetKey])
                                {
                                    dt = m_FoldId_Dt_Dict[strSetKey];

                                    // All rows are exported here; the Select All column is not
                                    // consulted.
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (m_ExpStopFlag)
                                        {
                                            return;
                                        }
                                        // When IsDemoVersion is set, rows stop once the counter
                                        // reaches 25, and the counter is reset for the next
                                        // folder.
                                        if (Common.IsDemoVersion && ExpItmCnt >= 25)
                                        {
                                            ExpItmCnt = 0;
                                            break;
                                        }
                                        switch (objFolder.m_FolderType)
                                        {
                                            case TORTEZA.SysMessagingItems.FolderType.Mail://mails
                                            case TORTEZA.SysMessagingItems.FolderType.Inbox:
                                                ExportItem(dt.Rows[i]["Tag"], objFolder, p_ExpInfoObj);
                                                break;
                                            case TORTEZA.SysMessagingItems.FolderType.Calendar://appointment
                                                // Inside a switch nested in the for loop, continue
                                                // moves on to the next row, so non-mail items are
                                                // skipped for EML.
                                                if (p_ExpInfoObj.ExpAs == Common.ExportAs.EML)
                                                    continue;
                                                ExportItem(dt.Rows[i]["Tag"], objFolder, p_ExpInfoObj);
                                                break;
                                            case TORTEZA.SysMessagingItems.FolderType.Contacts:
                                                if (p_ExpInfoObj.ExpAs == Common.ExportAs.EML)
                                                    continue;
                                                if (dt.Rows[i]["Tag"] is TORTEZA.SysMessagingItems.ContactID)
                                                    ExportItem(dt.Rows[i]["Tag"], objFolder, p_ExpInfoObj);
                                                else if (dt.Rows[i]["Tag"] is TORTEZA.SysMessagingItems.DistributionListID)
                                                    ExportItem(dt.Rows[i]["Tag"], objFolder, p_ExpInfoObj);
                                                break;
                                            case TORTEZA.SysMessagingItems.FolderType.Notes:
                                                if (p_ExpInfoObj.ExpAs == Common.ExportAs.EML)
                                                    continue;
                                                ExportItem(dt.Rows[i]["Tag"], objFolder, p_ExpInfoObj);
                                                break;
                                            case TORTEZA.SysMessagingItems.FolderType.Tasks:
                                                if (p_ExpInfoObj.ExpAs == Common.ExportAs.EML)
                                                    continue;
                                                ExportItem(dt.Rows[i]["Tag"], objFolder, p_ExpInfoObj);
                                                break;
                                            case TORTEZA.SysMessagingItems.FolderType.Journal:
                                                if (p_ExpInfoObj.ExpAs == Common.ExportAs.EML)
                                                    continue;
                                                ExportItem(dt.Rows[i]["Tag"], objFolder, p_ExpInfoObj);
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without cached rows, the temporary files are cleared and the
                                // reader is asked for this folder's items in folder mode.
                                featchObj = new TORTEZA.MailExaminerCommon.GetParams();
                                featchObj.EnumMode = TORTEZA.MailExaminerCommon.Mode.FolderMode;
                                ClearTempFiles();
                                objReader.GetFolderItems( featchObj , objFolder.m_objFolderID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogObj.LogInformation("In export file loop..!!");
                        LogObj.LogError(CLASS_NAME, "ExportFolders", ex);
                    }
                    finally
                    {
                        if (null != m_IWriterObj)
                        {
                            m_IWriterObj.Release();
                            m_IWriterObj = null;
                        }
                        createParams = null;
                        objWriterMgr = null;
                        strOutPST = null;
                    }
                }
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "ExportFolders", ex);
            }
        }

        /// <summary>
        /// Records a source/destination pair as one comma-joined string, for example
        /// C:\data\box.ost,D:\out\box.pst, creating the list on first use. An identical string is
        /// added only once, so repeated calls for the same reader leave one entry.
        /// </summary>
        private static void AddFiles(string p_strKey, string p_strVal)
        {
            string strKey = p_strKey; string strVal = p_strVal;

            try
            {
                if (null == m_lstExportMap)
                    m_lstExportMap = new ArrayList();
                if (!m_lstExportMap.Contains(strKey + "," + strVal))
                    m_lstExportMap.Add(strKey + "," + strVal);
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "AddFiles", ex);
            }
        }

        /// <summary>
        /// Routes an item ID to the export method for its runtime type. A null or unrecognised ID
        /// matches no branch and is ignored. Exceptions are logged here, so one failing item does
        /// not stop the caller's loop over the remaining rows.
        /// </summary>
        private static void ExportItem(object p_ObjId, TORTEZA.SysMessagingItems.Folder p_FoldObj , Common.ExportInfo p_ExpInfo)
        {
            try
            {
                if (p_ObjId is TORTEZA.SysMessagingItems.MailID)
                {
                    ExportMail((TORTEZA.SysMessagingItems.MailID)p_ObjId, p_FoldObj , p_ExpInfo);
                }
                else if (p_ObjId is TORTEZA.SysMessagingItems.AppointmentID)
                {
                    ExportCalender((TORTEZA.SysMessagingItems.AppointmentID)p_ObjId, p_FoldObj, p_ExpInfo);
                }
                else if (p_ObjId is TORTEZA.SysMessagingItems.ContactID)
                {
                    ExportContact((TORTEZA.SysMessagingItems.ContactID)p_ObjId, p_FoldObj, p_ExpInfo);
                }
                else if (p_ObjId is TORTEZA.SysMessagingItems.DistributionListID)
                {
                    ExportDistList((TORTEZA.SysMessagingItems.DistributionListID)p_ObjId, p_FoldObj, p_ExpInfo);
                }
                else if (p_ObjId is TORTEZA.SysMessagingItems.NoteID)
                {
                    ExportNote((TORTEZA.SysMessagingItems.NoteID)p_ObjId, p_FoldObj, p_ExpInfo);
                }
                else if (p_ObjId is TORTEZA.SysMessagingItems.TaskID)
                {
                    ExportTask((TORTEZA.SysMessagingItems.TaskID)p_ObjId, p_FoldObj, p_ExpInfo);
                }
                else if (p_ObjId is TORTEZA.SysMessagingItems.JournalID)
                {
                    ExportJournal((TORTEZA.SysMessagingItems.JournalID)p_ObjId, p_FoldObj, p_ExpInfo);
                }
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "ExportItem", ex);
            }
        }

        #endregion

        #region Common Functions
        /// <summary>
        /// Maintains m_SelectedMailFolders, the reader ID to FolderID list that ExportFolders
        /// walks. Selecting adds the folder under its mailbox's reader ID, creating the dictionary
        /// and list as needed and skipping an ID already in the list. Deselecting removes it, and
        /// drops the reader entry once its list is empty, so readers with nothing selected are not
        /// visited.
        /// </summary>
        internal static void AddFolderIdToSelectedList(TORTEZA.SysMessagingItems.FolderID p_FolderIDObj, bool p_SelectValue)
        {
            try
            {
                string strReaderId = p_FolderIDObj.m_objMailboxId.m_strReaderID;
                if (p_SelectValue)
                {
                    if (null == m_SelectedMailFolders)
                        m_SelectedMailFolders = new Dictionary<string, ArrayList>();
                    if (!m_SelectedMailFolders.ContainsKey(strReaderId)) //new reader id
                    {
                        ArrayList folderIdArr = new ArrayList();
                        folderIdArr.Add(p_FolderIDObj);
                        m_SelectedMailFolders.Add(strReaderId, folderIdArr);
                    }
                    else //reader id already exists
                    {
                        // ArrayList.Contains compares with Equals, so whether two FolderID objects
                        // count as the same folder depends on how FolderID defines equality.
                        if (!m_SelectedMailFolders[strReaderId].Contains(p_FolderIDObj)) 
                            m_SelectedMailFolders[strReaderId].Add(p_FolderIDObj);
                    }
                }
                else
                {
                    if (null != m_SelectedMailFolders)
                    {
                        if (m_SelectedMailFolders.ContainsKey(strReaderId))
                        {
                            if (m_SelectedMailFolders[strReaderId].Contains(p_FolderIDObj))
                                m_SelectedMailFolders[strReaderId].Remove(p_FolderIDObj);
                            if (m_SelectedMailFolders[strReaderId].Count == 0)
                            {
                                m_SelectedMailFolders.Remove(strReaderId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "AddFilePresenterFolderIdToSelectedList", ex);
            }
        }

        /// <summary>
        /// Forgets an opened source file. The reader ID is read from the path entry before that
        /// entry is removed, then the ID is dropped from every reader-keyed map and selection. If
        /// the path was never registered, the indexer throws KeyNotFoundException, which is logged,
        /// and nothing is removed.
        /// </summary>
        internal static void RemoveFileInfoFrmDtStruct(string p_FilePath)
        {
            try
            {
                string strReaderId = m_FilePath_ReaderObj[p_FilePath].m_ReaderGuid.ToString();
                m_FilePath_ReaderObj.Remove(p_FilePath);
                if (m_ReaderId_ReaderObj != null && m_ReaderId_ReaderObj.ContainsKey(strReaderId))
                {
                    m_ReaderId_ReaderObj.Remove(strReaderId);
                }
                if (m_ReaderId_FilePath != null && m_ReaderId_FilePath.ContainsKey(strReaderId))
                {
                    m_ReaderId_FilePath.Remove(strReaderId);
                }
                if (m_Readerid_ScanType != null && m_Readerid_ScanType.ContainsKey(strReaderId))
                    m_Readerid_ScanType.Remove(strReaderId);

                if (m_ReaderId_Dict != null && m_ReaderId_Dict.ContainsKey(strReaderId))
                {
                    // The inner folder-to-table dictionary is cleared before the entry is removed.
                    if (m_ReaderId_Dict[strReaderId] != null)
                        m_ReaderId_Dict[strReaderId].Clear();
                    m_ReaderId_Dict.Remove(strReaderId);
                }
                if (m_SelectedMailFolders != null && m_SelectedMailFolders.ContainsKey(strReaderId))
                    m_SelectedMailFolders.Remove(strReaderId);
                // If the file being removed is the one on screen, the views are cleared so they no
                // longer show its data.
                if (!string.IsNullOrEmpty(m_CurrentlyViewedReadrId) && m_CurrentlyViewedReadrId == strReaderId)
                    ClearUserControls();
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "RemoveFileInfoFrmDtStruct", ex);
            }
        }
        #endregion

        #region Stop Export Operation.

        /// <summary>
        /// Passes a checkbox state to the view control whose type name is given. The control is
        /// taken from ViewDict and cast to its concrete type. An unlisted name does nothing, and a
        /// name missing from ViewDict throws KeyNotFoundException, which is logged.
        /// </summary>
        internal static void StoreCkBoxValue(string p_strView, bool p_checked)
        {
            try
            {
                switch (p_strView)
                {
                    case "MailsViewUserControl":
                        MailsViewUserControl objMailVu = (MailsViewUserControl)ViewDict[p_strView];
                        objMailVu.StoreCkBoxValue(p_checked);
                        break;
                    case "CalendarsViewUserControl":
                        CalendarsViewUserControl objCalVu = (CalendarsViewUserControl)ViewDict[p_strView];
                        objCalVu.StoreCkBoxValue(p_checked);
                        break;
                    case "ContactsViewUserControl":
                        ContactsViewUserControl objContactVu = (ContactsViewUserControl)ViewDict[p_strView];
                        objContactVu.StoreCkBoxValue(p_checked);
                        break;
                    case "TasksViewUserControl":
                        TasksViewUserControl objTaskVu = (TasksViewUserControl)ViewDict[p_strView];
                        objTaskVu.StoreCkBoxValue(p_checked);
                        break;
                    case "NotesViewUserControl":
                        NotesViewUserControl objNotesVu = (NotesViewUserControl)ViewDict[p_strView];
                        objNotesVu.StoreCkBoxValue(p_checked);
                        break;
                    case "JournalsViewUserControl":
                        JournalsViewUserControl objJnlVu = (JournalsViewUserControl)ViewDict[p_strView];
                        objJnlVu.StoreCkBoxValue(p_checked);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogObj.LogError(CLASS_NAME, "CheckCKBox", ex);
            }
        }
        #endregion
    }
    #endregion
}
