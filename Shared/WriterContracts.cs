using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    /// <summary>
    /// What the app asks of a writer plug-in.
    /// </summary>
    public interface IWriter
    {
        bool AddFolder(Folder p_objFolder);
        bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        void Release();
    }

    /// <summary>
    /// One item to write, and where: PST writers use the folder path inside the store, file
    /// writers write DestinationFileNameWithoutExtension into DestinationFolderPath.
    /// </summary>
    public class CreateParams
    {
        public string DestinationFileNameWithoutExtension;
        public string DestinationFolderPath;
        public string ShortFolderPath;
        public string TempStorageFolderPath;
        public GenericMessageItem objGenericMsgItem;
    }

    public enum ItemType
    {
        MAIL,
        CONTACT,
        DISTLIST,
        CALENDER,
        TASK,
        NOTES,
        JOURNEL
    }

    /// <summary>
    /// What a writer reports of each item it wrote or failed to write.
    /// </summary>
    public class ItemInfo
    {
        public string FolderPath;
        public string ReaderID;
        public string Subject;
        public string EmlPath;
        public string ErrorMsg;
        public ItemType Type;
    }

    public delegate void ExportEventHandler(ItemInfo p_objItemInfo);

    public enum PSTErrorCode
    {
        PathNull,
        SessionNull,
        ObjectNull
    }

    public class PSTWriterException : Exception
    {
        public PSTErrorCode ErrorCode;

        public PSTWriterException(PSTErrorCode p_ErrorCode)
            : base(p_ErrorCode.ToString())
        {
            ErrorCode = p_ErrorCode;
        }
    }

    public static class CommonMessageLiterals
    {
        /// <summary>
        /// The largest PST, in GB, before the writer goes on in a new one.
        /// </summary>
        public const double PSTMaxFileSizeLimit = 19;
        public const long BytesToGBConversionUnit = 1024L * 1024L * 1024L;
    }
}

namespace TORTEZA.Writer.SysWriterCommon
{
    public enum Mode
    {
        PST,
        APPEND
    }

    /// <summary>
    /// What a writer factory is given: the mode, the output path and the size limit in GB.
    /// </summary>
    public class CreateWriterParams
    {
        public Mode objMode;
        public string p_strPath;
        public long SizeLimit;
    }

    /// <summary>
    /// The base of every writer plug-in's factory: WriterManager looks for a class deriving from
    /// it and calls its CreateInstance.
    /// </summary>
    public abstract class IWriterFactory
    {
        public abstract object CreateInstance(CreateWriterParams p_objParams);
    }
}

namespace PSTWriter
{
    using TORTEZA.Writer;

    /// <summary>
    /// The base of the writers: the four ways to add folders and items, Release, and the events
    /// that report each item.
    /// </summary>
    public abstract class PSTWriter : IWriter
    {
        public event ExportEventHandler OnExportSuccess;
        public event ExportEventHandler OnExportFailure;

        public abstract bool AddFolder(Folder p_objFolder);
        public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        public abstract void Release();

        protected void RaiseOnExportSuccess(ItemInfo p_objItemInfo)
        {
            OnExportSuccess?.Invoke(p_objItemInfo);
        }

        protected void RaiseOnExportFailure(ItemInfo p_objItemInfo)
        {
            OnExportFailure?.Invoke(p_objItemInfo);
        }
    }
}
