/*
 * Tests load the PST writer plug-in through WriterManager by DLL path and factory type name, add
 * folders and items, call Release, then read the store file back as text to find each item's
 * section and fields. Success and failure events are counted against the items given, including
 * batches where a null or empty entry fails. Other tests check that a store never overwrites an
 * existing file and splits into numbered parts past its size limit. They also check that a missing
 * DLL yields null, and that the factory is still found when another type in the plug-in cannot
 * load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace OSTRecoveryTool.Tests
{
    public class PSTWriterTests
    {
        /// <summary>
        /// Resolved from the test run's base directory, so the plug-in must sit in a Writers folder
        /// beside the test assembly.
        /// </summary>
        private static readonly string WRITER_DLL = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Writers", "PSTWriter.dll");

        /// <summary>
        /// Builds a PST-mode writer for p_strPath through the named factory; the size limit is
        /// passed on as given, and the split test passes 0.
        /// </summary>
        internal static IWriter NewWriter(string p_strPath, long p_lSizeLimit = 19)
        {
            CreateWriterParams l_objParams = new CreateWriterParams { objMode = Mode.PST, p_strPath = p_strPath, SizeLimit = p_lSizeLimit };
            return (IWriter)new TORTEZA.WriterManager.WriterManager().GetWriter(WRITER_DLL, "RedemptionWriterFactory", new object[] { l_objParams });
        }

        internal static Folder NewFolder(string p_strPath, FolderType p_Type)
        {
            // The folder id comes from the path's hash in hex, so the same path gives the same id
            // within a run. The display name is the path without its leading '\', e.g. "\Inbox"
            // gives "Inbox".
            Folder l_objFolder = new Folder(new FolderID("reader", "box", p_strPath.GetHashCode().ToString("X")), "box", "", p_strPath.TrimStart('\\'));
            l_objFolder.m_folderPath = p_strPath;
            l_objFolder.m_FolderType = p_Type;
            return l_objFolder;
        }

        private static bool Add(IWriter p_objWriter, Folder p_objFolder, GenericMessageItem p_objItem)
        {
            // AddItem returns false when the CreateParams carries no item, as the checks below
            // show.
            return p_objWriter.AddItem(p_objFolder, new CreateParams { objGenericMsgItem = p_objItem });
        }

        private static string NewDir()
        {
            // A new directory per test keeps store names such as X.pst from meeting files of other
            // tests or runs.
            string l_strDir = Path.Combine(Path.GetTempPath(), "pst" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_strDir);
            return l_strDir;
        }

        [Fact]
        public void EveryItemTypeLandsInTheStoreUnderItsFolder()
        {
            // The writer runs under a culture whose calendar has no year 4500.
            System.Globalization.CultureInfo l_objCulture = System.Globalization.CultureInfo.CurrentCulture;
            // The culture is restored only after Release, so every writer call below runs under
            // this culture.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ar-SA");
            string l_strPst = Path.Combine(NewDir(), "X.pst");
            IWriter l_objWriter = NewWriter(l_strPst);
            // Successes record the item's folder path and failures the error message; both lists
            // are checked at the end.
            List<string> l_lstSucceeded = new List<string>(), l_lstFailed = new List<string>();
            ((PSTWriter.PSTWriter)l_objWriter).OnExportSuccess += i => l_lstSucceeded.Add(i.FolderPath);
            ((PSTWriter.PSTWriter)l_objWriter).OnExportFailure += i => l_lstFailed.Add(i.ErrorMsg);

            Mail l_objForwarded = new Mail { Subject = "Inner mail", SenderName = "Ann", To = "bob@example.com" };
            Mail l_objMail = new Mail { Subject = "Quarterly report", SenderName = "Ann", SenderEmailAddress = "ann@example.com", To = "bob@example.com", Body = "See attached.",
                HTMLBody = "<html><head><meta charset=\"utf-8\"></head><body>See attached.</body></html>" };
            // Only this mail gets its HTML body as UTF-8 bytes. The HTML-only mail below has none,
            // and both HTML bodies are expected in the store.
            l_objMail.ByteArrHtmlBody = System.Text.Encoding.UTF8.GetBytes(l_objMail.HTMLBody);
            // A plain attachment with bytes, then an embedded message attachment carrying
            // l_objForwarded, whose subject must reach the store.
            l_objMail.Attachments.Add(new Attachment { FileName = "notes.txt", DisplayName = "notes.txt", AsArray = new byte[] { 65, 66, 67 }, Type = 1, Position = 1 });
            l_objMail.Attachments.Add(new Attachment { FileName = "Inner mail", DisplayName = "Inner mail", IsEmbeded = true, EmbeddedMessage = l_objForwarded, Position = 2 });

            AppointmentItem l_objMeeting = new AppointmentItem { Subject = "Weekly sync", Location = "Room 4", Start = new DateTime(2026, 1, 5, 9, 0, 0), End = new DateTime(2026, 1, 5, 10, 0, 0), IsRecurring = true, RequiredAttendees = "Bob; Cy" };
            // Weekly recurrence with interval 1 and no end date; the store is expected to name the
            // weekly recurrence type.
            l_objMeeting.RecurrenceObject = new Recurrence { RecurrencePattern = RecType.Weekly, RecurrenceStartDate = new DateTime(2026, 1, 5), WeeklyRecurrence = new WeeklyRecurrence { Interval = 1, WeekDays = "1;3", NoEndDate = true } };

            JournalItem l_objCall = new JournalItem { Subject = "Call with Bob", Type = "Phone call" };
            // One journal attachment has an empty file name; only the named one, call.txt, is
            // looked for in the store.
            l_objCall.Attachments.Add(new Attachment { FileName = "", AsArray = new byte[] { 65 } });
            l_objCall.Attachments.Add(new Attachment { FileName = "call.txt", AsArray = new byte[] { 66 } });

            DistListItem l_objList = new DistListItem { Subject = "Team", DLName = "Team" };
            l_objList.Members.Add(new DistListEntry { Name = "Bob", EmailID = "bob@example.com", Type = "SMTP" });
            l_objList.Members.Add(new DistListEntry { Name = "Cy", EmailID = "cy@example.com", Type = "SMTP" });

            // Each case is folder path, folder type, item and expected message class. Inbox,
            // Calendar and Contacts each take two cases, so their folder is added twice.
            var l_arrCases = new (string, FolderType, GenericMessageItem, string)[]
            {
                ("\\Inbox", FolderType.Mail, l_objMail, "IPM.Note"),
                ("\\Inbox", FolderType.Mail, new Mail { Subject = "Html only", HTMLBody = "<meta charset=\"utf-8\"><p>Html only</p>" }, "IPM.Note"),
                ("\\Calendar", FolderType.Calendar, l_objMeeting, "IPM.Appointment"),
                ("\\Calendar", FolderType.Calendar, new AppointmentItem { Subject = "Monthly review", IsRecurring = true, RecurrenceObject = new Recurrence { RecurrencePattern = RecType.Monthly } }, "IPM.Appointment"),
                ("\\Contacts", FolderType.Contacts, new ContactItem { Subject = "Bob Brown", FileAs = "Brown, Bob", FirstName = "Bob", Email1Address = "bob@example.com", HomeAddressPostalCode = "12345", HomeAddressPostOfficeBox = "PO Box 7" }, "IPM.Contact"),
                ("\\Contacts", FolderType.Contacts, l_objList, "IPM.DistList"),
                ("\\Notes", FolderType.Notes, new NoteItem { Subject = "Buy milk", Body = "Buy milk", FlagRequest = "Reread" }, "IPM.StickyNote"),
                ("\\Tasks", FolderType.Tasks, new TaskItem { Subject = "File taxes", PercentComplete = 50, FlagRequest = "Reply" }, "IPM.Task"),
                ("\\Journal", FolderType.Journal, l_objCall, "IPM.Activity"),
            };
            foreach (var (l_strPath, l_Type, l_objItem, l_strClass) in l_arrCases)
            {
                Folder l_objFolder = NewFolder(l_strPath, l_Type);
                l_objWriter.AddFolder(l_objFolder);
                // The message class labels a failing case.
                Assert.True(Add(l_objWriter, l_objFolder, l_objItem), l_strClass);
            }
            // A CreateParams with no item is refused.
            Assert.False(l_objWriter.AddItem(NewFolder("\\Inbox", FolderType.Mail), new CreateParams()));
            // Each item of a batch is reported on its own, and a failed one fails the batch.
            PSTWriter.PSTWriter l_objBatches = (PSTWriter.PSTWriter)l_objWriter;
            // The result of this batch is not checked: the note counts as a success and the null
            // entry as a failure.
            l_objBatches.AddFolderItems(NewFolder("\\Notes", FolderType.Notes), new GenericMessageItem[] { new NoteItem { Subject = "Batch note" }, null });
            // A batch with one item-less entry returns false even though its first note is added.
            Assert.False(l_objBatches.AddFolderItems(NewFolder("\\Notes", FolderType.Notes), new[] { new CreateParams { objGenericMsgItem = new NoteItem { Subject = "Param note" } }, new CreateParams() }));
            // A null folder with no items returns false.
            Assert.False(l_objBatches.AddFolderItems(null, new CreateParams[0]));
            l_objWriter.Release();
            System.Globalization.CultureInfo.CurrentCulture = l_objCulture;

            // The store is read only after Release. '\r' is removed for the header checks so they
            // hold whichever line ending the writer uses.
            string l_strStore = File.ReadAllText(l_strPst);
            foreach (var (l_strPath, l_Type, l_objItem, l_strClass) in l_arrCases)
                Assert.Contains("[Item]\nFolder: " + l_strPath + "\nMessageClass: " + l_strClass + "\n", l_strStore.Replace("\r", ""));
            foreach (string l_strText in new[] { "Subject: Quarterly report", "DisplayName: notes.txt", "Inner mail", "Subject: Weekly sync",
                "RequiredAttendees: Bob; Cy", "Recurrence: RecurrenceType: rdoRecurrenceWeekly", "Member: Bob; bob@example.com; SMTP",
                "Member: Cy", "FileAs: Brown, Bob", "Subject: Buy milk", "Subject: File taxes", "Subject: Call with Bob", "Subject: Monthly review",
                "HomeAddressPostOfficeBox: PO Box 7", "FlagRequest: Reread", "FlagRequest: Reply", "DisplayName: call.txt", "HTMLBody: <html><head><meta charset=\"utf-8\">",
                "HTMLBody: <meta charset=\"utf-8\"><p>Html only</p>" })
                Assert.Contains(l_strText, l_strStore);
            // There are eleven successes: the nine cases and the two good batch notes. The three
            // failures match the item-less AddItem call and the two bad batch entries, all with
            // the same message.
            Assert.Equal(11, l_lstSucceeded.Count);
            Assert.Equal(new[] { "Fail To Export", "Fail To Export", "Fail To Export" }, l_lstFailed);
        }

        [Fact]
        public void StoreSplitsPastItsSizeAndNeverOverwritesAnExistingOne()
        {
            string l_strDir = NewDir();
            // An existing X.pst with known text is there before the writer, which gets size limit
            // 0.
            File.WriteAllText(Path.Combine(l_strDir, "X.pst"), "an earlier export");
            IWriter l_objWriter = NewWriter(Path.Combine(l_strDir, "X.pst"), 0);
            Folder l_objInbox = NewFolder("\\Inbox", FolderType.Mail);
            l_objWriter.AddFolder(l_objInbox);
            Assert.True(Add(l_objWriter, l_objInbox, new Mail { Subject = "first" }));
            Assert.True(Add(l_objWriter, l_objInbox, new Mail { Subject = "second" }));
            l_objWriter.Release();

            // The earlier file is left as it was and the new store goes to X(1).pst. With limit 0,
            // each mail ends in its own numbered part, X_0.pst and X_1.pst.
            Assert.Equal("an earlier export", File.ReadAllText(Path.Combine(l_strDir, "X.pst")));
            Assert.True(File.Exists(Path.Combine(l_strDir, "X(1).pst")));
            Assert.Contains("Subject: first", File.ReadAllText(Path.Combine(l_strDir, "X_0.pst")));
            Assert.Contains("Subject: second", File.ReadAllText(Path.Combine(l_strDir, "X_1.pst")));

            // The size is measured on the store created, not on the empty file it stepped around.
            File.WriteAllText(Path.Combine(l_strDir, "Y.pst"), "");
            // This writer is never released, yet its mail is already found in Y_0.pst.
            Assert.True(Add(NewWriter(Path.Combine(l_strDir, "Y.pst"), 0), l_objInbox, new Mail { Subject = "third" }));
            Assert.Contains("Subject: third", File.ReadAllText(Path.Combine(l_strDir, "Y_0.pst")));
        }

        [Fact]
        public void NoWriterComesFromAMissingPlugIn()
        {
            // A DLL path that does not exist gives null rather than an exception.
            Assert.Null(new TORTEZA.WriterManager.WriterManager().GetWriter(WRITER_DLL + ".missing", "RedemptionWriterFactory", new object[] { new CreateWriterParams() }));
        }

        [Fact]
        public void TheFactoryIsFoundBesideATypeThatFailsToLoad()
        {
            // The plug-in's other class derives from a class in an assembly that is gone.
            string l_strDir = NewDir();
            string l_strGone = Path.Combine(l_strDir, "Gone.dll");
            // Gone.dll holds only a base class. The plug-in is compiled against it and the
            // assembly defining IWriterFactory, and Errors is asserted empty so a compile failure
            // stops the test.
            Microsoft.CSharp.CSharpCodeProvider l_objCompiler = new Microsoft.CSharp.CSharpCodeProvider();
            l_objCompiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = l_strGone }, "public class Gone {}");
            System.CodeDom.Compiler.CompilerParameters l_objPlugIn = new System.CodeDom.Compiler.CompilerParameters(new[] { l_strGone, typeof(IWriterFactory).Assembly.Location }) { OutputAssembly = Path.Combine(l_strDir, "PlugIn.dll") };
            // CreateInstance is written with override, so IWriterFactory is a class with a virtual
            // or abstract CreateInstance; this one returns its argument.
            Assert.Empty(l_objCompiler.CompileAssemblyFromSource(l_objPlugIn, "public class Broken : Gone {} public class Factory : TORTEZA.Writer.SysWriterCommon.IWriterFactory "
                + "{ public override object CreateInstance(TORTEZA.Writer.SysWriterCommon.CreateWriterParams p) { return p; } }").Errors);
            // Deleting Gone.dll leaves Broken unloadable while Factory can still load.
            File.Delete(l_strGone);

            CreateWriterParams l_objParams = new CreateWriterParams();
            // Assert.Same shows GetWriter reached Factory by name and passed the given params
            // object to CreateInstance unchanged.
            Assert.Same(l_objParams, new TORTEZA.WriterManager.WriterManager().GetWriter(l_objPlugIn.OutputAssembly, "Factory", new object[] { l_objParams }));
        }
    }
}
