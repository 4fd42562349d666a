/*
 * Downloads a zipped package into the working directory and installs it in place. The constructor
 * fetches a version text synchronously to label the button. The click handler starts an
 * asynchronous download, and its completion handler then deletes every .dll, extracts the archive,
 * deletes every .zip and exits. Every file step uses the current directory, so the saved path, the
 * relative archive name and the deletions refer to the same folder only while it stays unchanged.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using VelneRio.Planner.Presenter;

namespace VelneRio.Planner.PresenterUpdate
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Any failure, whether from the network or elsewhere, yields the literal text "NULL", so
        /// the button then shows that word instead of a version.
        /// </summary>
        private string GetPresenterVersion()
        {
            try
            {
                using (var wc = new System.Net.WebClient())
                    return wc.DownloadString(CommonVariables.UrlPresenterVersionInfo);
            }
            catch (Exception)
            {
                return "NULL";
            }            
        }
        public Form1()
        {
            InitializeComponent();
            btnDownloadUpdate.Text = string.Format("Ladda ner version {0}", GetPresenterVersion());
        }

        /// <summary>
        /// Sets the label from any thread, marshalling to the UI thread when needed; Refresh
        /// repaints at once so each step's text is visible while the blocking work that follows
        /// runs.
        /// </summary>
        private void setlblInfoTextSafe(string txt)
        {
            if (lblInfo.InvokeRequired)
                lblInfo.Invoke(new Action(() => lblInfo.Text = txt));
            else
                lblInfo.Text = txt;
            lblInfo.Refresh();
        }

        private void wc_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        private void btnDownloadUpdate_Click(object sender, EventArgs e)
        {
            string path = Directory.GetCurrentDirectory();
            string fileurl = CommonVariables.UrlPresenterZipFile;
            string filename = CommonVariables.PresenterZipName;

            using (var wc = new System.Net.WebClient())
            {
                wc.DownloadProgressChanged += wc_DownloadProgressChanged;
                wc.DownloadFileCompleted += (s, args) =>
                {
                    progressBar1.Value = 0;
                    progressBar1.Visible = false;

                    // A cancelled or failed download leaves the existing files untouched and
                    // re-enables the button for another try.
                    if (args.Cancelled || args.Error != null)
                    {
                        MessageBox.Show("Nedladdningen misslyckades");
                        btnDownloadUpdate.Enabled = true;
                        return;
                    }

                    setlblInfoTextSafe("Tar bort filer");
                    // Deleting the old assemblies first means that no .dll missing from the new
                    // archive survives the update.
                    DeleteFilesBefore();

                    setlblInfoTextSafe("Packa upp filer");
                    UnzipFile(filename);

                    setlblInfoTextSafe("Tar bort gamla filer");
                    // Runs only after extraction has closed the archive, and it also removes the
                    // downloaded package itself.
                    DeleteFilesAfter();
 
                    progressBar1.Visible = false;
                    setlblInfoTextSafe("");
                    MessageBox.Show("Uppdatering klar");
                    Application.Exit();

                };
                wc.DownloadFileAsync(
                    // Param1 = Link of file
                    new System.Uri(fileurl),
                    // Param2 = Path to save
                    Path.Combine(path, filename)
                );
                progressBar1.Visible = true;
                btnDownloadUpdate.Enabled = false;
            }
        }

        private void DeleteFilesBefore()
        {
            string localFolder = Directory.GetCurrentDirectory();
            DirectoryInfo dir1 = new DirectoryInfo(localFolder);
            // Delete all dll files
            foreach (FileInfo fi in dir1.EnumerateFiles("*.dll"))
                fi.Delete();
        }

        private void DeleteFilesAfter()
        {
            string localFolder = Directory.GetCurrentDirectory();
            DirectoryInfo dir1 = new DirectoryInfo(localFolder);
            // Delete all zip files
            foreach (FileInfo fi in dir1.EnumerateFiles("*.zip"))
                    fi.Delete();
        }


        private void UnzipFile(string file)
        {
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    // Entries with an empty Name are directories; files are written flat into the
                    // current directory by name alone, overwriting any existing ones.
                    if (string.IsNullOrEmpty(entry.Name))
                        continue;
                    entry.ExtractToFile(entry.Name, true);
                }
            }
        }
    }
}
