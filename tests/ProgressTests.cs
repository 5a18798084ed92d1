using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TelmeFen;
using Xunit;

namespace NotesToOffice365.Tests
{
    /// <summary>The licensed features of the PST export, the demo limits and the progress dialog's buttons.</summary>
    public class ProgressTests
    {
        /// <summary>A database with one inbox of the given number of mails.</summary>
        private static string Inbox(int count)
        {
            string db = Path.Combine(Ui.TempDir(), "big.nsf");
            string mails = string.Concat(Enumerable.Range(1, count).Select(i => "<document><item name='Subject'><text>Mail " + i + "</text></item><item name='From'><text>ann@acme.com</text></item><item name='Body'><text>" + new string('x', 300) + "</text></item></document>"));
            File.WriteAllText(db, "<database><view name='($Inbox)'>" + mails + "</view></database>");
            return db;
        }

        /// <summary>The PST export of all folders, given demo and split options, as the main window makes it.</summary>
        private static ExportProgress PstExport(MainForm form, string dest, bool demo, bool split = false, decimal size = 1, bool single = true)
        {
            return new ExportProgress(Ui.Get<List<string>>(form, "NSFFilePaths"), Ui.Tree(form), dest, "all", "Notes Archive", "pst", split, size, "MB", single, demo, false, DateTime.Today, DateTime.Today, false, false);
        }

        [Fact]
        public void Split_WritesChunksWithinTheSizeLimit()
        {
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            string dest = Ui.TempDir();
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(PstExport(form, dest, false, true, 0.002m)));

            string[] chunks = Directory.GetFiles(dest + "/DrabeVo", "*.pst").OrderBy(f => f).ToArray();
            Assert.True(chunks.Length > 2, chunks.Length + " chunks");
            Assert.All(chunks, c => Assert.True(new FileInfo(c).Length <= 0.002m * 1024 * 1024, c + " is " + new FileInfo(c).Length + " bytes"));
            Assert.EndsWith("_1.pst", chunks[0]);
            Assert.Equal(10, chunks.Sum(c => Ui.Entries(c).Count(e => e.EndsWith(".eml"))));

            // One PST a database splits every database, with nothing checked.
            string perDatabase = Ui.TempDir();
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(PstExport(form, perDatabase, false, true, 0.002m, false)));
            Assert.NotEmpty(Directory.GetFiles(perDatabase + "/DrabeVo", "mail (*_1.pst"));
        }

        [Fact]
        public void Split_IsRefusedInDemo()
        {
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            string dest = Ui.TempDir();
            var messages = new List<string>();
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(PstExport(form, dest, true, true), messages));

            Assert.Equal(new[] { "Message: To Use This Feature Please Puchase A Valid License!" }, messages);
            Assert.Empty(Directory.GetFiles(dest + "/DrabeVo"));
        }

        [Fact]
        public void Demo_ExportsTwentyItemsAFolder()
        {
            MainForm form = Ui.MainWindow(Inbox(25));
            string demo = Ui.TempDir();
            Assert.Empty(Ui.Export(form, demo));
            string full = Ui.TempDir();
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(PstExport(form, full, false)));

            Assert.Equal(20, Ui.Entries(Ui.Single(demo + "/DrabeVo", "*.pst")).Count(e => e.EndsWith(".eml")));
            Assert.Equal(25, Ui.Entries(Ui.Single(full + "/DrabeVo", "*.pst")).Count(e => e.EndsWith(".eml")));
        }

        /// <summary>Lets the dialog handle its messages for a while.</summary>
        private static void Idle(int milliseconds)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(10))
            {
                Application.DoEvents();
            }
        }

        [Fact]
        public void PauseResumeAndAbort_ControlTheExport()
        {
            MainForm form = Ui.MainWindow(Inbox(400));
            ExportProgress export = PstExport(form, Ui.TempDir(), false);
            Button pause = Ui.Get<Button>(export, "btnPause");
            Label label = Ui.Get<Label>(export, "labelProgress");
            var states = new List<string>();
            export.Shown += (s, e) =>
            {
                // Pause once the export is well under way.
                while (Ui.Get<ProgressBar>(export, "ProgressExport").Value < 20)
                {
                    Idle(10);
                }
                Ui.Click(export, "btnPause_Click");
                Idle(500);
                string paused = label.Text;
                Idle(500);
                states.Add(pause.Text + " " + (label.Text == paused));
                Ui.Click(export, "btnPause_Click");
                Idle(500);
                states.Add(pause.Text + " " + (label.Text == paused));
            };
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(export));
            Assert.Equal(new[] { "Resume True", "Pause False" }, states);

            ExportProgress aborted = PstExport(form, Ui.TempDir(), false);
            Thread abortedWorker = null;
            aborted.Shown += (s, e) =>
            {
                abortedWorker = Ui.Get<Thread>(aborted, "ExportingThread");
                Ui.Click(aborted, "btnAbort_Click");
            };
            Assert.Equal(DialogResult.Cancel, Ui.ShowDialog(aborted));
            Assert.True(abortedWorker.Join(5000));

            ExportProgress pausedAborted = PstExport(form, Ui.TempDir(), false);
            Thread pausedWorker = null;
            pausedAborted.Shown += (s, e) =>
            {
                while (Ui.Get<ProgressBar>(pausedAborted, "ProgressExport").Value < 20)
                {
                    Idle(10);
                }
                pausedWorker = Ui.Get<Thread>(pausedAborted, "ExportingThread");
                Ui.Click(pausedAborted, "btnPause_Click");
                Idle(200);
                Ui.Click(pausedAborted, "btnAbort_Click");
            };
            Assert.Equal(DialogResult.Cancel, Ui.ShowDialog(pausedAborted));
            Assert.True(pausedWorker.Join(5000));
        }

        [Fact]
        public void BulkAndImpersonationExports_AbortWhilePaused()
        {
            Ui.Mailboxes();
            string db = Inbox(400);
            Office365Login admin = Ui.SignIn("admin@acme.com");
            Form[] exports =
            {
                new StartBulkExport(new List<Account> { new Account { File = db, Username = "ann@acme.com", Password = "a" } }, false, true, false, "Notes Archive", false, DateTime.Today, DateTime.Today, false, false, false),
                new StartIMPExport(admin.Client, new List<IMPAccount> { new IMPAccount { File = db, Username = "cy@acme.com" } }, false, true, false, "Notes Archive", false, DateTime.Today, DateTime.Today, false, false, false)
            };
            foreach (Form export in exports)
            {
                Thread worker = null;
                export.Shown += (s, e) =>
                {
                    while (Ui.Get<ProgressBar>(export, "ProgressExport").Value < 20)
                    {
                        Idle(10);
                    }
                    worker = Ui.Get<Thread>(export, "ExportingThread");
                    Ui.Click(export, "btnPause_Click");
                    Idle(200);
                    Ui.Click(export, "btnAbort_Click");
                };
                // The click closes the dialog, before the time given runs out.
                var messages = new List<string>();
                Ui.ShowDialog(export, messages, 20);
                Assert.Empty(messages);
                Assert.True(worker.Join(5000));
            }
        }

        [Fact]
        public void ClosingThePickedMessagesExport_StopsIt()
        {
            MainForm form = Ui.MainWindow(Inbox(400));
            ExportSelectedMails export = new ExportSelectedMails(SelectedMessagesTests.Pick(form, Ui.Tree(form).Nodes[0].Nodes[0]), "Subject", Ui.TempDir(), "pst");
            Thread worker = null;
            // A timer closes the window as soon as 20 messages are in: a loop of DoEvents could
            // stay inside one call while the export's stream of Invokes runs to its end.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 10 };
            timer.Tick += (s, e) =>
            {
                if (Ui.Get<ProgressBar>(export, "progressBarExport").Value >= 20)
                {
                    timer.Stop();
                    worker = Ui.Get<Thread>(export, "ExportingThread");
                    export.Close();
                }
            };
            export.Shown += (s, e) => timer.Start();
            Assert.Equal(DialogResult.Cancel, Ui.ShowDialog(export));
            Assert.True(worker.Join(5000));
        }
    }
}
