using System;
using System.Globalization;
using System.IO;

namespace TORTEZA.OSTRecoveryTool
{
    /// <summary>
    /// Class name : Common.
    /// purpose : what the program's parts share: the export settings, the user's folders, the
    /// texts and the demo limits.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// The licence check. No registration exists, so the program runs as the demo: at most 25
        /// items a folder, and "PrinoVex_" before each item's own file name.
        /// </summary>
        public static bool IsDemoVersion
        {
            get { return true; }
        }

        public enum ExportAs
        {
            PST,
            MSG,
            EML,
            PDF
        }

        public enum ExportType
        {
            ExpFolders,
            ExpSelectedItems,
            ExpSingleItem
        }

        /// <summary>
        /// How an exported mail's file is named, from the mail's own fields.
        /// </summary>
        public enum NamingConvention
        {
            Subject,
            SubjectDate,
            DateSubject,
            SenderSubject
        }

        /// <summary>
        /// What the export dialog asks for: what to export, as what, and where.
        /// </summary>
        public class ExportInfo
        {
            public string DestFolderPath;
            public string ShortFolderPath;
            public ExportType ExportType;
            /// <summary>
            /// The item's ID, for ExpSingleItem.
            /// </summary>
            public object ExportItem;
            public ExportAs ExpAs;
            public string DestFileNameWithOutExt;
            public NamingConvention NameConv;
            /// <summary>
            /// The writer's name in the writer list (Writers\Writers.xml).
            /// </summary>
            public string WriterName;
            public bool IsSplitPSTSelected;
            /// <summary>
            /// The size, in GB, past which a PST goes on in a new file.
            /// </summary>
            public long SplitCount;
        }

        public static class UserInput
        {
            public static string TempFolderPath = Path.Combine(Path.GetTempPath(), "OSTRecoveryTool");
            public static string DynamicDllPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Writers");
        }

        public static class Strings
        {
            public static string Company = "PrinoVex";
            public static string Product = "OST Recovery Tool";
            public static CultureInfo AppLanguage = CultureInfo.GetCultureInfo("en");
            /// <summary>
            /// The extension of a saved scan; none is written, so it is empty.
            /// </summary>
            public static string ScanFileExt = string.Empty;
        }

        public static class Message
        {
            public static string SELECT_DESTINATION_EXPORT = "Please choose a destination folder for the export.";
            public static string DEST_DIR_DOES_NOT_EXITS = "The destination folder's parent folder does not exist.";
            public static string SELECT_FOLDERS_TO_EXPORT = "Please check at least one folder to export.";
            public static string REPORT_SAVED_SUCCESS = "The report was saved as";
        }

        public static class ClassObjects
        {
            public static SYSLocalLibrary.ClassResourceManager ResourceStrManager;
        }
    }
}
