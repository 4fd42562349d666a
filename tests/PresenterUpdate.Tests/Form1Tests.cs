/*
 * Tests the update form end to end against a local HTTP server, reached through a default proxy
 * that points at localhost. Each test gets its own temporary folder, created in the constructor
 * and deleted in Dispose, which also stops the server and restores the current folder. Serve
 * writes the served version file and starts the server, so it must run before the form is built.
 * RunAndClick runs the form's message loop so that a button click can finish without anyone using
 * the window.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using VelneRio.Planner.PresenterUpdate;
using Xunit;

// The tests change the current folder
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PresenterUpdate.Tests
{
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Used both for the proxy address in the constructor and for the server in Serve, so the
        /// two must stay equal.
        /// </summary>
        private const int Port = 18080;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string served;
        private readonly string startFolder = Directory.GetCurrentDirectory();
        private HttpListener server;

        public Form1Tests()
        {
            served = Path.Combine(folder, "served");
            Directory.CreateDirectory(served);
            // This proxy is process-wide, so the form's requests go to localhost on Port; with no
            // server started they fail, which ShowsNullWhenNoServerAnswers relies on.
            WebRequest.DefaultWebProxy = new WebProxy("http://localhost:" + Port);
        }

        public void Dispose()
        {
            if (server != null)
                server.Close();
            // Switching back before the delete means the next test starts from the original folder
            // and not from inside a removed one.
            Directory.SetCurrentDirectory(startFolder);
            Directory.Delete(folder, true);
        }

        private void Serve(string version)
        {
            File.WriteAllText(Path.Combine(served, "rpPresenter_version.txt"), version);
            server = DownloadServer.Server.Start(served, Port);
        }

        [Fact]
        public void ShowsTheServersVersionOnTheButton()
        {
            Serve("2.0.1");
            using (var form = new Form1())
                Assert.Equal("Ladda ner version 2.0.1", form.Controls["btnDownloadUpdate"].Text);
        }

        [Fact]
        public void ShowsNullWhenNoServerAnswers()
        {
            using (var form = new Form1())
                Assert.Equal("Ladda ner version NULL", form.Controls["btnDownloadUpdate"].Text);
        }

        [Fact]
        public void ClickInstallsTheUpdateFlatAndExits()
        {
            using (var zip = ZipFile.Open(Path.Combine(served, "rpPresenter.zip"), ZipArchiveMode.Create))
            {
                AddEntry(zip, "rpPresenter.dll", "new dll");
                // The nested entry must come out as extra.txt at the top level, as asserted below.
                zip.CreateEntry("sub/");
                AddEntry(zip, "sub/extra.txt", "extra");
            }
            Serve("2.0.1");
            Directory.SetCurrentDirectory(folder);
            File.WriteAllText("old.dll", "old");
            File.WriteAllText("old.zip", "old");
            File.WriteAllText("rpPresenter.dll", "old dll");
            File.WriteAllText("settings.xml", "kept");

            RunAndClick();

            Assert.False(File.Exists("old.dll"));
            // Neither old.zip nor the downloaded archive may remain.
            Assert.Empty(Directory.GetFiles(folder, "*.zip"));
            Assert.Equal("new dll", File.ReadAllText("rpPresenter.dll"));
            Assert.Equal("extra", File.ReadAllText("extra.txt"));
            Assert.Equal("kept", File.ReadAllText("settings.xml"));
        }

        [Fact]
        public void FailedDownloadKeepsTheDllsAndTheButton()
        {
            // No rpPresenter.zip is served, so the download gets a 404.
            Serve("2.0.1");
            Directory.SetCurrentDirectory(folder);
            File.WriteAllText("old.dll", "old");

            RunAndClick();

            Assert.Equal("old", File.ReadAllText("old.dll"));
        }

        // Clicks the button, closes each message box, and the window once its button is enabled again
        private static void RunAndClick()
        {
            var form = new Form1();
            var button = (Button)form.Controls["btnDownloadUpdate"];
            // This is the Windows Forms timer, so Tick runs on the UI thread beside the form.
            var closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                var others = Application.OpenForms.Cast<Form>().Where(open => open != form).ToList();
                foreach (Form open in others)
                    open.Close();
                // The main window closes only on a tick with no other windows open and the button
                // enabled again, which the tests take as the end of the click's work.
                if (others.Count == 0 && button.Enabled)
                    form.Close();
            };
            form.Shown += (s, e) =>
            {
                closer.Start();
                // Clicking from Shown means the message loop is already running, so the timer can
                // close any message boxes.
                button.PerformClick();
            };
            Application.Run(form);
            closer.Dispose();
        }

        private static void AddEntry(ZipArchive zip, string name, string content)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.UTF8))
                writer.Write(content);
        }
    }
}
