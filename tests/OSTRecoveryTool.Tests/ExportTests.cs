/*
 * Tests the export path from the dialog's checks through ViewManager.Export to the files it writes
 * as PST, EML, MSG and PDF, then the report grid that shows the export map. Each test opens a
 * window on a generated listing, puts folder ids into ViewManager's static selection or checks
 * rows, and builds an ExportInfo to pass to Export. Results are read back from disk: the PST store
 * as text, MSG files with MsgReader and PDF files with PdfPig. ViewManager keeps its selection and
 * stop flag in static fields, so each test resets the state it uses before exporting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RalneLio.Tools.OutlookComponent;
using RalneLio.Tools.OutlookComponent.View;
using TORTEZA.SysMessagingItems;
using Xunit;
using Common = TORTEZA.OSTRecoveryTool.Common;

namespace OSTRecoveryTool.Tests
{
    public class ExportTests
    {
        private static string NewDestination()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each test writes into its own
            // empty folder and file counts cover only that test's output.
            string l_strDir = Path.Combine(Path.GetTempPath(), "out" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_strDir);
            return l_strDir;
        }

        /// <summary>
        /// What the export dialog gives for these options, the destination in the program's '\' form.
        /// </summary>
        private static Common.ExportInfo Info(Common.ExportType p_Type, Common.ExportAs p_As, string p_strDest, object p_objItem = null)
        {
            string l_strDest = p_strDest.Replace('/', '\\');
            // WriterName is the enum member's name, for example "PST" for ExportAs.PST.
            return new Common.ExportInfo { ExportType = p_Type, ExpAs = p_As, WriterName = p_As.ToString(), DestFolderPath = l_strDest,
                ShortFolderPath = l_strDest, DestFileNameWithOutExt = "Export", ExportItem = p_objItem };
        }

        private static string Store(string p_strDest, string p_strSource)
        {
            // The PST is named after the source file with ".ost" swapped for ".pst", for example
            // "C:\x\mail.ost" gives "mail.pst". With no '\' in the path, LastIndexOf gives -1, so
            // the whole string is used.
            string l_strName = p_strSource.Substring(p_strSource.LastIndexOf('\\') + 1).Replace(".ost", ".pst");
            return File.ReadAllText(Path.Combine(p_strDest, l_strName));
        }

        private static int Count(string p_strText, string p_strPart)
        {
            // Counts matches by the length the text loses when they are removed: "a[Item]b[Item]"
            // has 14 characters, 2 are left after removal, and 12 / 6 gives 2.
            return (p_strText.Length - p_strText.Replace(p_strPart, "").Length) / p_strPart.Length;
        }

        private static void SelectFolders(OutlookStyleUIView p_objWindow, params string[] p_arrNames)
        {
            // The selection is static and outlives a test, so it is cleared before the named
            // folders are added.
            ViewManager.m_SelectedMailFolders = null;
            foreach (string l_strName in p_arrNames)
                ViewManager.AddFolderIdToSelectedList(MainWindowTests.FolderNode(p_objWindow, l_strName).m_objFolderID, true);
        }

        [Fact]
        public void ExportDialogRefusesAMissingDestinationOrFolder()
        {
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            ViewManager.m_SelectedMailFolders = null;
            List<string> l_lstAlerts = new List<string>();
            // A Windows Forms timer ticks from the message loop, so it can still close an alert
            // that is shown modally while ExportClicked is waiting on it.
            Timer l_objAnswer = new Timer { Interval = 50 };
            // The test answers each alert: it reads it and presses its button.
            l_objAnswer.Tick += (s, e) =>
            {
                // Every open form except the dialog under test counts as an alert, and its caption
                // is recorded. The list is copied first because closing a form changes
                // Application.OpenForms.
                foreach (Form l_objForm in Application.OpenForms.Cast<Form>().Where(f => !(f is ExportOptionView)).ToList())
                {
                    l_lstAlerts.Add(l_objForm.Text);
                    l_objForm.Close();
                }
            };
            l_objAnswer.Start();
            using (ExportOptionView l_objView = new ExportOptionView(Common.ExportType.ExpFolders, l_objWindow.folderTreeView))
            {
                ExportOptionPresenter l_objPresenter = new ExportOptionPresenter(l_objView);
                // No destination, a destination whose parent is missing, and no folder checked.
                foreach (string l_strDest in new[] { "", Path.Combine(Path.GetTempPath(), "no-such-dir", "out"), Path.GetTempPath() })
                {
                    l_objView.DestPath = l_strDest;
                    l_objPresenter.ExportClicked();
                    // Each bad input is expected to cancel the export and raise exactly one alert,
                    // which gives the three captions checked below.
                    Assert.True(l_objView.ExportCanceled);
                }
                Assert.Equal(new[] { Common.Strings.Company, Common.Strings.Company, Common.Strings.Company }, l_lstAlerts);

                // A drive root has no parent and is taken as it is.
                l_objView.treeViewFolders.Nodes[0].Nodes[0].Checked = true;
                // On Windows this is a root such as "C:\".
                l_objView.DestPath = Path.GetPathRoot(Path.GetTempPath());
                l_objPresenter.ExportClicked();
                Assert.False(l_objView.ExportCanceled);
                // Values.Single() requires exactly one store entry in the selection. Checking that
                // one node is expected to put two folder ids under it.
                Assert.Equal(2, ViewManager.m_SelectedMailFolders.Values.Single().Count);
            }
            l_objAnswer.Stop();
        }

        [Fact]
        public void FoldersGoIntoOnePstUnderTheirFoldersViewedOrNot()
        {
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            // Inbox is shown before the export and Journal is not, so the test covers both viewed
            // and unviewed folders.
            ViewManager.ShowFolder(MainWindowTests.FolderNode(l_objWindow, "Inbox"));
            SelectFolders(l_objWindow, "Inbox", "Journal");
            string l_strDest = NewDestination();

            ArrayList l_lstMap = ViewManager.Export(Info(Common.ExportType.ExpFolders, Common.ExportAs.PST, l_strDest));
            // Carriage returns are removed so the "\n" checks pass whatever line endings the
            // writer uses.
            string l_strStore = Store(l_strDest, l_strPath).Replace("\r", "");
            Assert.Contains("Folder: \\Inbox\nMessageClass: IPM.Note\n", l_strStore);
            Assert.Contains("Subject: Hello", l_strStore);
            Assert.Contains("Folder: \\Journal\nMessageClass: IPM.Activity\n", l_strStore);
            Assert.Contains("Subject: Call", l_strStore);
            Assert.Equal(2, Count(l_strStore, "[Item]"));
            // The export map holds one entry, the source and its PST, and only one file is
            // written.
            Assert.Single(l_lstMap);
            Assert.Single(Directory.GetFiles(l_strDest));
        }

        [Fact]
        public void EmlExportWritesDemoNamedMailsAndSkipsOtherFolders()
        {
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            SelectFolders(l_objWindow, "Inbox", "Sub", "Journal");
            string l_strDest = NewDestination();

            ViewManager.Export(Info(Common.ExportType.ExpFolders, Common.ExportAs.EML, l_strDest));
            // The source file's name, extension included, becomes the top folder, and the mail
            // folders are nested under it.
            string l_strBox = Path.Combine(l_strDest, l_strPath.Substring(l_strPath.LastIndexOf('\\') + 1));
            Assert.True(File.Exists(Path.Combine(l_strBox, "Inbox", "PrinoVex_Hello.eml")));
            Assert.True(File.Exists(Path.Combine(l_strBox, "Inbox", "Sub", "PrinoVex_Second.eml")));
            // Journal is selected but holds no mail, so no folder is expected for it. Only the two
            // mails are written.
            Assert.False(Directory.Exists(Path.Combine(l_strBox, "Journal")));
            Assert.Equal(2, Directory.GetFiles(l_strDest, "*", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void DemoExportsAtMost25ItemsOfAFolder()
        {
            StringBuilder l_objListing = new StringBuilder("[Folder]\nPath: \\Inbox\nType: Mail\n");
            for (int l_nMail = 1; l_nMail <= 30; l_nMail++)
                l_objListing.Append("[Item]\nMessageClass: IPM.Note\nSubject: Mail " + l_nMail + "\n");
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(l_objListing.ToString(), out string l_strPath);
            SelectFolders(l_objWindow, "Inbox");
            string l_strDest = NewDestination();

            ViewManager.Export(Info(Common.ExportType.ExpFolders, Common.ExportAs.PST, l_strDest));
            Assert.Equal(25, Count(Store(l_strDest, l_strPath), "[Item]"));
        }

        [Fact]
        public void CheckedItemsExportWritesOnlyTheCheckedRows()
        {
            // A third mail is inserted into Inbox just before the Sub folder starts, so Inbox
            // shows two rows.
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(ReaderTests.LISTING.Replace("[Folder]\nPath: \\Inbox\\Sub", "[Item]\nMessageClass: IPM.Note\nSubject: Third\n[Folder]\nPath: \\Inbox\\Sub").Replace("\r", ""), out string l_strPath);
            DataTable l_dtRows = MainWindowTests.Rows(ViewManager.ShowFolder(MainWindowTests.FolderNode(l_objWindow, "Inbox")));
            Assert.Equal(2, l_dtRows.Rows.Count);
            // Only the second row, "Third", is marked in the "Select All" column, and it should be
            // the only item exported.
            l_dtRows.Rows[1]["Select All"] = true;
            string l_strDest = NewDestination();

            ViewManager.Export(Info(Common.ExportType.ExpSelectedItems, Common.ExportAs.PST, l_strDest));
            string l_strStore = Store(l_strDest, l_strPath);
            Assert.Equal(1, Count(l_strStore, "[Item]"));
            Assert.Contains("Subject: Third", l_strStore);
        }

        [Fact]
        public void SingleItemExportWritesThatItem()
        {
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            DataTable l_dtRows = MainWindowTests.Rows(ViewManager.ShowFolder(MainWindowTests.FolderNode(l_objWindow, "Journal")));
            string l_strDest = NewDestination();

            // The row's Tag is passed as ExportItem, and this item alone is written, with its
            // folder path kept in the store.
            ArrayList l_lstMap = ViewManager.Export(Info(Common.ExportType.ExpSingleItem, Common.ExportAs.PST, l_strDest, l_dtRows.Rows[0]["Tag"]));
            string l_strStore = Store(l_strDest, l_strPath).Replace("\r", "");
            Assert.Equal(1, Count(l_strStore, "[Item]"));
            Assert.Contains("Folder: \\Journal\nMessageClass: IPM.Activity\n", l_strStore);
            Assert.Single(l_lstMap);
        }

        [Fact]
        public void StopSetBeforeTheExportWritesNothing()
        {
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(ReaderTests.LISTING, out string l_strPath);
            SelectFolders(l_objWindow, "Inbox");
            string l_strDest = NewDestination();
            // The flag is set before Export starts. The finally block clears it so that later
            // tests, which share the static field, can still export.
            ViewManager.m_ExpStopFlag = true;
            try
            {
                ViewManager.Export(Info(Common.ExportType.ExpFolders, Common.ExportAs.PST, l_strDest));
            }
            finally
            {
                // The flag is cleared even when Export throws.
                ViewManager.m_ExpStopFlag = false;
            }
            Assert.Empty(Directory.GetFiles(l_strDest));
        }

        [Fact]
        public void MsgExportWritesMessagesThatReadBack()
        {
            // A Calendar folder with one appointment is appended, so the MSG writer handles mail,
            // journal and appointment items.
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(ReaderTests.LISTING + "[Folder]\nPath: \\Calendar\nType: Calendar\n[Item]\nMessageClass: IPM.Appointment\nSubject: Dentist\nLocation: Clinic\nStart: 2024-03-12 14:00\nEnd: 2024-03-12 15:00\n", out string l_strPath);
            SelectFolders(l_objWindow, "Inbox", "Journal", "Calendar");
            string l_strDest = NewDestination();

            ViewManager.Export(Info(Common.ExportType.ExpFolders, Common.ExportAs.MSG, l_strDest));
            string l_strBox = Path.Combine(l_strDest, l_strPath.Substring(l_strPath.LastIndexOf('\\') + 1));
            // The message file is opened with MsgReader to check that subject, sender, body and
            // both attachments survive the write.
            using (MsgReader.Outlook.Storage.Message l_objMessage = new MsgReader.Outlook.Storage.Message(Path.Combine(l_strBox, "Inbox", "PrinoVex_Hello.msg")))
            {
                Assert.Equal("Hello", l_objMessage.Subject);
                Assert.Equal("ann@example.com", l_objMessage.Sender.Email);
                Assert.Contains("line one", l_objMessage.BodyText);
                Assert.Equal(2, l_objMessage.Attachments.Count);
            }
            // The journal entry and the appointment must read back as their own message types, not
            // as plain mail.
            using (MsgReader.Outlook.Storage.Message l_objEntry = new MsgReader.Outlook.Storage.Message(Path.Combine(l_strBox, "Journal", "PrinoVex_Call.msg")))
                Assert.Equal(MsgReader.Outlook.MessageType.Journal, l_objEntry.Type);
            using (MsgReader.Outlook.Storage.Message l_objAppointment = new MsgReader.Outlook.Storage.Message(Path.Combine(l_strBox, "Calendar", "PrinoVex_Dentist.msg")))
            {
                Assert.Equal(MsgReader.Outlook.MessageType.Appointment, l_objAppointment.Type);
                Assert.Equal("Clinic", l_objAppointment.Appointment.Location);
            }
        }

        [Fact]
        public void PdfExportWritesDocumentsWithTheHeaderAndBody()
        {
            // The body is padded with 80 extra lines, so the PDF is expected to run past one page.
            OutlookStyleUIView l_objWindow = MainWindowTests.NewWindowWithFile(ReaderTests.LISTING.Replace("Body: line one\\nline two", "Body: line one\\n" + string.Concat(Enumerable.Repeat("long line of text\\n", 80)) + "the end"), out string l_strPath);
            SelectFolders(l_objWindow, "Inbox");
            string l_strDest = NewDestination();

            ViewManager.Export(Info(Common.ExportType.ExpFolders, Common.ExportAs.PDF, l_strDest));
            string l_strPdf = Path.Combine(l_strDest, l_strPath.Substring(l_strPath.LastIndexOf('\\') + 1), "Inbox", "PrinoVex_Hello.pdf");
            using (UglyToad.PdfPig.PdfDocument l_objPdf = UglyToad.PdfPig.PdfDocument.Open(l_strPdf))
            {
                // Text from every page is joined, so "the end" is found only if the body's last
                // part is written after the page breaks.
                string l_strText = string.Concat(l_objPdf.GetPages().Select(p => p.Text));
                Assert.Contains("Subject: Hello", l_strText);
                Assert.Contains("line one", l_strText);
                Assert.Contains("the end", l_strText);
                Assert.True(l_objPdf.NumberOfPages > 1);
            }
        }

        [Fact]
        public void ReportShowsARowForEachMapEntry()
        {
            using (ExportReport l_objReport = new ExportReport())
            {
                // Each map entry is a "source,destination" string that the report splits into two
                // cells.
                l_objReport.ReportData = new ArrayList { "\\in\\a.ost,\\out\\a.pst", "\\in\\b.ost,\\out\\b.pst" };
                l_objReport.Show();
                DataGridView l_objGrid = (DataGridView)l_objReport.Controls.Find("dataGridViewReport", true).Single();
                Assert.Equal(2, l_objGrid.Rows.Count);
                // The second row is checked to show that rows keep the order of the map.
                Assert.Equal("\\in\\b.ost", l_objGrid.Rows[1].Cells[0].Value);
                Assert.Equal("\\out\\b.pst", l_objGrid.Rows[1].Cells[1].Value);
            }
        }
    }
}
