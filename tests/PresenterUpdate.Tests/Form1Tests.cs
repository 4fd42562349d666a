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
        private const int Port = 18080;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string served;
        private readonly string startFolder = Directory.GetCurrentDirectory();
        private HttpListener server;

        public Form1Tests()
        {
            served = Path.Combine(folder, "served");
            Directory.CreateDirectory(served);
            WebRequest.DefaultWebProxy = new WebProxy("http://localhost:" + Port);
        }

        public void Dispose()
        {
            if (server != null)
                server.Close();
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
                zip.CreateEntry("sub/");
                AddEntry(zip, "sub/extra.txt", "extra");
            }
            Serve("2.0.1");
            Directory.SetCurrentDirectory(folder);
            File.WriteAllText("old.dll", "old");
            File.WriteAllText("old.zip", "old");
            File.WriteAllText("rpPresenter.dll", "old dll");
            File.WriteAllText("settings.xml", "kept");

            var form = new Form1();
            var closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                    if (open != form)
                        open.Close();
            };
            form.Shown += (s, e) =>
            {
                closer.Start();
                ((Button)form.Controls["btnDownloadUpdate"]).PerformClick();
            };
            Application.Run(form);
            closer.Dispose();

            Assert.False(File.Exists("old.dll"));
            Assert.Empty(Directory.GetFiles(folder, "*.zip"));
            Assert.Equal("new dll", File.ReadAllText("rpPresenter.dll"));
            Assert.Equal("extra", File.ReadAllText("extra.txt"));
            Assert.Equal("kept", File.ReadAllText("settings.xml"));
        }

        private static void AddEntry(ZipArchive zip, string name, string content)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.UTF8))
                writer.Write(content);
        }
    }
}
