/*
 * Shows the user's purchased ebooks as clickable cards, downloads each book's archive and cover on
 * demand, and opens a chosen file in a viewer form. On load a BackgroundWorker fetches the
 * purchase list from a server while the UI thread shows an encrypted cached copy from disk. When
 * the worker finishes, its list replaces the cached one only if its hash differs, and it is then
 * re-encrypted into the cache. Clicking a card either starts an async zip download and extraction,
 * or reads the extracted table of contents and lists its files. Opening a file needs a local
 * activation file or a passed online check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using SumatraPDFControlTest.Utils;
using Newtonsoft.Json;
using System.IO;
using SumatraPDFControlTest.Models;
using System.Drawing;
using System.Threading;
using System.IO.Compression;
using System.ComponentModel;
using AssemblyAttributes;



namespace SumatraPDFControlTest 
{
    public class PurchasedForm : Form
    {
        /// <summary>
        /// Outcome of the background fetch: worker_DoWork sets Ready when the server list arrived
        /// and passed its check, and None on any failure.
        /// </summary>
        private enum LoadState
        {
            None,
            Pending,
            Ready
        }
        /// <summary>
        /// Becomes the MdiParent of each viewer form opened by decrypt_And_Read_Zip.
        /// </summary>
        private MDIParent1 mdiParent;
        /// <summary>
        /// Latest server list, written on the worker thread and read in worker_RunWorkerCompleted
        /// only after the worker has finished.
        /// </summary>
        private List<PurchasedEbookData> purchasedEbookDataList = new List<PurchasedEbookData>();
        /// <summary>
        /// SHA-256 of the cached JSON text. It stays empty when there is no readable cache, so any
        /// server hash then differs and the list is rendered.
        /// </summary>
        private string lastMerge = string.Empty;
        /// <summary>
        /// SHA-256 of the server list after re-serializing it. It matches lastMerge when the same
        /// list was cached, because the cache is written with the same SerializeObject call.
        /// </summary>
        private string newMerge = string.Empty;
        private bool isLocallyLoggendIn;
        /// <summary>
        /// One card panel per book, indexed like the list passed to viewPurchasedEbooks.
        /// </summary>
        private Panel[] pnlEbooks;
        /// <summary>
        /// Per-card flag, indexed like pnlEbooks, that blocks a second click while that card's
        /// archive is downloading. It must be reallocated to the list length before each render.
        /// </summary>
        private bool[] downloading;
        /// <summary>
        /// Set after the first render so that PurchasedForm_Resize keeps the form maximized from
        /// then on.
        /// </summary>
        private bool formSized=false;
        /// <summary>
        /// Written by the worker thread. Load reads it to skip showing the cache when the server
        /// list has already been accepted.
        /// </summary>
        private bool serverDataGeted = false;
        private LoadState workerMode=LoadState.None;
        private string AppDataPath = string.Empty;
        private string Omr_Path = string.Empty;
        private string Img_Path = string.Empty;
        private string Mab_Path = string.Empty;
        /// <summary>
        /// Pooled string mixed into the cache key and into both check values sent to and compared
        /// against the server.
        /// </summary>
        private string urlGetPurchasInfo = StringPool.GetPooledString(4516);
        /// <summary>
        /// Builds three subfolders under the roaming ApplicationData folder and creates any that
        /// are missing, so later reads and writes can assume they exist.
        /// </summary>
        public PurchasedForm(MDIParent1 frm1, bool isLocallyLoggendIn)
        {
            InitializeComponent();
            this.mdiParent = frm1;
            this.isLocallyLoggendIn = isLocallyLoggendIn;
            AppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringPool.GetPooledString(10112));
            Omr_Path =Path.Combine( AppDataPath, StringPool.GetPooledString(10135));
            Img_Path = Path.Combine(AppDataPath, StringPool.GetPooledString(10144));
            Mab_Path = Path.Combine(AppDataPath, StringPool.GetPooledString(10157));

            if (!Directory.Exists(Omr_Path))
            {
                Directory.CreateDirectory(Omr_Path);
            }
            if (!Directory.Exists(Img_Path))
            {
                Directory.CreateDirectory(Img_Path);
            }
            if (!Directory.Exists(Mab_Path))
            {
                Directory.CreateDirectory(Mab_Path);
            }
            
        }

        /// <summary>
        /// Starts the server fetch before reading the cache. RunWorkerCompleted is raised on this
        /// UI thread, so it cannot run until this handler returns, and the cached cards are always
        /// drawn first and replaced later only if needed.
        /// </summary>
        private void PurchasedForm_Load(object sender, EventArgs e)
        {
            pnlPurchased1.Visible = true;

            backgroundWorker1.RunWorkerAsync();

            if(File.Exists( Path.Combine(Omr_Path,StringPool.GetPooledString(7965))))
            {
                var bytesFileContent = File.ReadAllBytes(Path.Combine(Omr_Path, StringPool.GetPooledString(7965)));
                // Key: the double SHA-256 hex of user ID, Hcode and the URL string, cut to its
                // first 32 characters by Remove(32). The IV is derived from that key the same way
                // and cut to 16 characters. savePurchaseEbookListLocaly must use the identical
                // derivation.
                var key = Tools.sha256(Tools.sha256(Globals.UserID.ToString() + Globals.Hcode + this.urlGetPurchasInfo)).Remove(32);
                var iv = Tools.sha256(Tools.sha256(key)).Remove(16);
                
                // A wrong key, a corrupt file or bad JSON is ignored, so the card area simply
                // waits for the server result.
                try
                {
                    var fileContent = Tools.DecryptToString(bytesFileContent, key, iv);
                    var purchasedEbookDataListLocal = JsonConvert.DeserializeObject<List<PurchasedEbookData>>(fileContent);
                    // If the worker has already accepted server data, the cache is stale and is
                    // not drawn.
                    if (!serverDataGeted)
                    {
                        // Hashing the exact decrypted text lets worker_RunWorkerCompleted skip a
                        // redraw when the server sends the same list.
                        lastMerge = Tools.sha256(fileContent);
                        downloading = new bool[purchasedEbookDataListLocal.Count];
                        viewPurchasedEbooks(purchasedEbookDataListLocal);
                    }
                }
                catch
                {
                }

            }

            if (this.isLocallyLoggendIn)
            {
                WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// Serializes the list, encrypts it with the per-user key and IV also used by
        /// PurchasedForm_Load, and hands the bytes to createAndSavePurchasedFile. Encryption errors
        /// are swallowed, which leaves the previous cache file unchanged.
        /// </summary>
        private void savePurchaseEbookListLocaly(List<PurchasedEbookData> purchasedEbookDataListMerged)
        {
            if (!Directory.Exists(Omr_Path))
            {
                Directory.CreateDirectory(Omr_Path);
            }
            string clearJson = JsonConvert.SerializeObject(purchasedEbookDataListMerged);
            var key = Tools.sha256(Tools.sha256(Globals.UserID.ToString() + Globals.Hcode +  this.urlGetPurchasInfo)).Remove(32);
            var iv = Tools.sha256(Tools.sha256(key)).Remove(16);
            try
            {
                var encryptedJson = Tools.EncryptToBytes(clearJson, key,iv);
                createAndSavePurchasedFile(encryptedJson);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Writes the encrypted cache, retrying after a one-second pause if the first write throws.
        /// All failures are swallowed and the method returns true in every case.
        /// </summary>
        private bool createAndSavePurchasedFile(byte[] encryptedJson)
        {
            if (!Directory.Exists(Omr_Path))
            {
                Directory.CreateDirectory(Omr_Path);
            }
            try
            {
                File.WriteAllBytes(Path.Combine(Omr_Path,StringPool.GetPooledString(7965)), encryptedJson);
            }
            catch
            {
                Thread.Sleep(1000);
                try
                {
                    File.WriteAllBytes(Path.Combine(Omr_Path, StringPool.GetPooledString(7965)), encryptedJson);
                    Thread.Sleep(3000);
                    try
                    {
                        File.WriteAllBytes(Path.Combine(Omr_Path, StringPool.GetPooledString(7965)), encryptedJson);
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }

            }

            return true;
        }
        /// <summary>
        /// Runs on the UI thread after worker_DoWork returns. A failed fetch leaves the cached or
        /// loading view as it is.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (workerMode == LoadState.None)
            {
                return;
            }
            // Same hash means the server list equals the cached one, so neither a redraw nor a
            // rewrite is needed.
            if(lastMerge == newMerge)
            {
                return;
            }
            // The flags are reset before the redraw, so any in-flight download is no longer
            // guarded by its old flag.
            downloading = new bool[purchasedEbookDataList.Count];
            viewPurchasedEbooks(purchasedEbookDataList);
            savePurchaseEbookListLocaly(purchasedEbookDataList);
        }
        /// <summary>
        /// Runs on a worker thread and must not touch controls. It only records results in fields
        /// for worker_RunWorkerCompleted to read.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The query carries the user ID and a check value built from it, and the server
                // must echo back a check derived from that value.
                string urlForDownloadDocument = StringPool.GetPooledString(7984) + Globals.UserID.ToString() + StringPool.GetPooledString(4768) + Tools.createCheck(Globals.UserID.ToString(), null, null, null, null, null);
                // HttpWebRequest.GetResponse throws a WebException for error status codes, so
                // those failures land in the catch below rather than in the status test.
                var httpResponse = (HttpWebResponse)WebRequest.Create(urlForDownloadDocument).GetResponse();
                if (httpResponse != null)
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        Stream streamResponse = httpResponse.GetResponseStream();
                        StreamReader streamRead = new System.IO.StreamReader(streamResponse);
                        string responseString = streamRead.ReadToEnd();
                        streamRead.Close();
                        streamResponse.Close();
                        httpResponse.Close();
                        var dataGotFromServer = new PurchasedData();
                        dataGotFromServer = JsonConvert.DeserializeObject<PurchasedData>(responseString);


                        if (!dataGotFromServer.IsSuccussful)
                        {
                            serverDataGeted = false;
                            workerMode = LoadState.None;
                            return;
                        }
                        // The server's check must equal createCheck applied over the user ID and
                        // the first-level check. Any other value rejects the response as though
                        // the fetch had failed.
                        if (!dataGotFromServer.servercheck.Equals(Tools.createCheck(Globals.UserID.ToString(), Tools.createCheck(Globals.UserID.ToString(), null, null, null, null, null), null, null, null, null)))
                        {
                            serverDataGeted = false;
                            workerMode = LoadState.None;
                            return;
                        }

                        serverDataGeted = true;
                        workerMode = LoadState.Ready;
                        // Hashing the re-serialized list, not the raw response, makes it
                        // comparable with the hash of the cached JSON.
                        newMerge = Tools.sha256(JsonConvert.SerializeObject(dataGotFromServer.PurchasedEbookDataList));
                        this.purchasedEbookDataList = dataGotFromServer.PurchasedEbookDataList;
                        return;
                    }
                }
                serverDataGeted = false;
                workerMode = LoadState.None;
                return;
            }
            catch (Exception)
            {
                serverDataGeted = false;
                workerMode = LoadState.None;
            }
        }
        /// <summary>
        /// Rebuilds every card. Clearing pnlPurchased also removes pbLoading, which is a child of
        /// it. An empty list shows only the no-purchases label.
        /// </summary>
        private void viewPurchasedEbooks(List<PurchasedEbookData> purchasedEbookDataList)
        {
            pnlPurchased.Controls.Clear();
            pnlEbooks = new Panel[purchasedEbookDataList.Count];
            if (purchasedEbookDataList.Count==0)
            {
                Label lblNoAnyPurchased= createLblNoAnyPurchased();
                pnlPurchased.Controls.Add(lblNoAnyPurchased);    
            }
            for (int i = 0; i < purchasedEbookDataList.Count; i++)
            {
                ProgressBar pb;
                // Each card must be stored in pnlEbooks, and must get its progress bar, before
                // createCoverImage runs, because that method finds the bar by name inside
                // pnlEbooks[index].
                pnlEbooks[i]= createEbookPanel();
                Label lblEbookTitle = createEbookTitle(purchasedEbookDataList[i].Title, pnlEbooks[i].Width);
                pb = createProgressBar(pnlEbooks[i].Width,i);
                pnlEbooks[i].Controls.Add(pb);
                PictureBox pictureBox = createCoverImage(purchasedEbookDataList[i].File_IMG, pnlEbooks[i].Width,i,purchasedEbookDataList[i].productID);
                pnlEbooks[i].Controls.Add(pictureBox);
                pnlEbooks[i].Controls.Add(lblEbookTitle);
                Button btnDownload = null;
                PictureBox loadingPB=null;
                // The download button and spinner appear only when the marker file inside the
                // book's extracted folder is missing, that is, when the book has not been
                // downloaded yet.
                if (!File.Exists(Path.Combine(Mab_Path, StringPool.GetPooledString(8124) + purchasedEbookDataList[i].productID.ToString(), StringPool.GetPooledString(8127))))
                {
                    btnDownload = createBtnDownload(pnlEbooks[i].Width);
                    pnlEbooks[i].Controls.Add(btnDownload);
                    loadingPB = createPbLoading(pnlEbooks[i].Width);
                    pnlEbooks[i].Controls.Add(loadingPB);
                    loadingPB.BringToFront();
                    btnDownload.BringToFront();
                }
                PurchasedEbookData purchasedEbookData1 = purchasedEbookDataList[i];

               // This per-iteration copy gives each lambda its own index. The lambdas also capture
               // this iteration's pb, pictureBox, btnDownload and loadingPB, which stay null for
               // an already-downloaded book.
               int j = i;
                // The handler goes on every child as well as on the panel, so a click anywhere on
                // the card reaches itemSelected.
                foreach (Control control in pnlEbooks[i].Controls)
                {
                    control.Click += (sender, e) =>itemSelected( sender, e, j, purchasedEbookData1, pb, pictureBox, btnDownload, loadingPB);
                }
                pnlEbooks[i].Click +=(sender, e) =>itemSelected(sender, e, j, purchasedEbookData1, pb, pictureBox, btnDownload, loadingPB);
                pnlPurchased.Controls.Add(pnlEbooks[i]);

            }
            pbLoading.Visible = false;
            formSized = true;
            // Resets list heights after the redraw, since setting formSized makes later resizes
            // re-maximize the form.
            resizeColection();
        }
        private Label createLblNoAnyPurchased()
        {
            var lbl = new Label();
            lbl.Text = StringPool.GetPooledString(8154);
            lbl.AutoSize = true;
            lbl.Font = new Font(FontFamily.GenericSansSerif, 10);
            return lbl;
        }
        /// <summary>
        /// i indexes downloading, which is reallocated at each render to match the list whose cards
        /// carry these handlers.
        /// </summary>
        private void itemSelected(object sender, EventArgs e, int i, PurchasedEbookData purchasedEbookData, ProgressBar pb, PictureBox pictureBox, Button btnDownload, PictureBox loadingPB)
        {
            if (downloading[i])
            {
                return;
            }
            // When the marker is missing, a download starts. btnDownload and loadingPB are
            // non-null on this path, because viewPurchasedEbooks created them under the same test.
            if (!File.Exists(Path.Combine(Mab_Path, StringPool.GetPooledString(8124) + purchasedEbookData.productID.ToString(), StringPool.GetPooledString(8127))))
            {
                downloading[i] = true;
                if (!Directory.Exists(Mab_Path))
                {
                    Directory.CreateDirectory(Mab_Path);
                }
                // The archive is saved into Mab_Path under a per-product name.
                // DownloadFileCompleted later extracts it into the per-product folder tested
                // above.
                DownloadProgress(Mab_Path, StringPool.GetPooledString(8360) + purchasedEbookData.productID.ToString(), StringPool.GetPooledString(8124) + purchasedEbookData.productID.ToString() + StringPool.GetPooledString(8465), pb, pictureBox, purchasedEbookData.productID, loadingPB, i, btnDownload);
                btnDownload.Visible = false;
                loadingPB.Visible = true;
                return;
            }
            else
            {
                // The marker file is itself the JSON table of contents. Each entry becomes a file
                // button.
                List<TocEntry> tocEntries = JsonConvert.DeserializeObject<List<TocEntry>>(File.ReadAllText(Path.Combine(Mab_Path, StringPool.GetPooledString(8124) + purchasedEbookData.productID.ToString(), StringPool.GetPooledString(8127))));
                showEbookFiles(tocEntries, purchasedEbookData);
            }
        }

        /// <summary>
        /// Swaps the card grid for a list of file buttons, docked bottom, with the book title and a
        /// return button shown. btnReturn_Click reverses these steps.
        /// </summary>
        private void showEbookFiles(List<TocEntry> tocEntries, PurchasedEbookData purchasedEbookData)
        {
            pnlMabLocal.Controls.Clear();
            pnlPurchased.Visible = false;
            pnlMabLocal.Dock = DockStyle.Bottom;
            resizeColection();
            pnlMabLocal.Visible = true;
            foreach (TocEntry tocEntry in tocEntries)
            {
                Button btnFile = createFileButton(tocEntry, purchasedEbookData);
                pnlMabLocal.Controls.Add(btnFile);
            }
            showProductNameOnBottomOfForm(purchasedEbookData.Title);
            btnReturn.Visible = true;
        }

        private Button createFileButton(TocEntry tocEntry, PurchasedEbookData purchasedEbookData)
        {
            var button = new Button();
            button.Width = 400;
            button.Height = 50;
            button.FlatStyle = FlatStyle.Flat;
            button.Text = tocEntry.Title;
            button.RightToLeft = RightToLeft.Yes;
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.Margin = new Padding(40, 10, 20, 10);
            button.Cursor = System.Windows.Forms.Cursors.Hand;
            button.Paint += new PaintEventHandler(buttonPaint);
            // The lambda captures tocEntry and the book data. fileSelected receives the entry's
            // safeFileName, which decrypt_And_Read_Zip turns into the file path.
            button.Click += (sender, e) => fileSelected(sender, e, tocEntry.Title, tocEntry.safeFileName, purchasedEbookData);
            return button;
        }

        /// <summary>
        /// Gate before opening a file. An activation file, named by a triple SHA-256 over the user,
        /// device and product values, lets the file open offline. Without one, cardServerCheck must
        /// return a non-empty value, after which the activation file is written so later opens skip
        /// the server.
        /// </summary>
        private void fileSelected(object sender, EventArgs e, string fileTitle, string safeFileName, PurchasedEbookData purchasedEbookData)
        {
            var activationFileName = Tools.sha256(Tools.sha256(Tools.sha256(Globals.UserID.ToString() + Globals.Hcode + purchasedEbookData.productID.ToString() + purchasedEbookData.SerialNumber + purchasedEbookData.scode + StringPool.GetPooledString(8474))));
            if (File.Exists(Path.Combine(Omr_Path, activationFileName + StringPool.GetPooledString(8511))))
            {
                decrypt_And_Read_Zip(fileTitle, safeFileName, purchasedEbookData);
                return;
            }
            // Only the emptiness of the returned value matters here. A server success with an
            // empty offFileName is treated the same as a failure.
            if (string.IsNullOrEmpty(cardServerCheck(purchasedEbookData)))
            {
                System.Windows.Forms.MessageBox.Show(StringPool.GetPooledString(8520), StringPool.GetPooledString(8972), MessageBoxButtons.OK,
                    MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                return;
            }
            cretateAndSavePurchasedFile(activationFileName);
            decrypt_And_Read_Zip(fileTitle, safeFileName, purchasedEbookData);
        }

        /// <summary>
        /// Derives two key strings from SerialNumber and scode: the second is SerialNumber+scode
        /// followed by the SHA-256 of SerialNumber+scode+pooled string. Only the second is passed
        /// to Form1, as AppData.
        /// </summary>
        private void decrypt_And_Read_Zip(string bookTitle, string safeFileName, PurchasedEbookData selectedPurchasedEbookData)
        {
            string KeyForDecriptingMabLocalFile = Tools.sha256(selectedPurchasedEbookData.SerialNumber + selectedPurchasedEbookData.scode + StringPool.GetPooledString(8474));
            string KeyForEncryptingMabLocalFile = selectedPurchasedEbookData.SerialNumber + selectedPurchasedEbookData.scode + KeyForDecriptingMabLocalFile;
            string mabFolder = Path.Combine(Mab_Path, StringPool.GetPooledString(8124) + selectedPurchasedEbookData.productID.ToString());
            var mabFilePath = new FileInfo(Path.Combine(mabFolder, safeFileName + StringPool.GetPooledString(9435))).FullName;
            // safeFileName comes from the table of contents, so a name containing ".." that
            // resolves outside the book folder is refused silently.
            if (!IsInsideFolder(mabFolder, mabFilePath))
            {
                return;
            }
            Form1 frm1 = new Form1
            {
                AppData = KeyForEncryptingMabLocalFile,
                Filename = mabFilePath,
                NewSumatraPDFProcess = true,
                UseLocalSumatraPDF = false,
                MdiParent = this.mdiParent
            };


            frm1.Text =  bookTitle + StringPool.GetPooledString(9444) + selectedPurchasedEbookData.Title + StringPool.GetPooledString(9449);
            // This list form is minimized so the maximized viewer, a child of the same MDI parent,
            // takes the space.
            this.WindowState = FormWindowState.Minimized;
            frm1.WindowState = FormWindowState.Maximized;
            frm1.Show();
        }
        /// <summary>
        /// Resolves both paths to absolute form and tests a prefix match, ignoring case. The
        /// trailing separator stops a sibling such as C:\a\bc\x from matching base C:\a\b. The base
        /// folder itself, C:\a\b, is not treated as inside, because it lacks that separator.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private void buttonPaint(object sender, PaintEventArgs e)
        {
            Button button = sender as Button;
            ControlPaint.DrawBorder(e.Graphics, button.ClientRectangle, ColorTranslator.FromHtml(StringPool.GetPooledString(9452)), ButtonBorderStyle.Solid);

        }

        /// <summary>
        /// Writes the pooled content to Omr_Path under the activation name plus the extension that
        /// fileSelected looks for. If the write fails, the next open goes through the server check
        /// again.
        /// </summary>
        private void cretateAndSavePurchasedFile(string z)
        {
            try
            {
                if (!Directory.Exists(Omr_Path))
                {
                    Directory.CreateDirectory(Omr_Path);
                }
                File.WriteAllText(Path.Combine(Omr_Path, z + StringPool.GetPooledString(8511)), StringPool.GetPooledString(1));
            }
            catch 
            {

            }
        }
        /// <summary>
        /// Sends user, SerialNumber, scode, Hcode, Hinfo and productID, with a check over them, to
        /// the server. It returns offFileName only when the response succeeds and its servercheck
        /// equals the client's nested check. Every failure shows a message box and returns null.
        /// </summary>
        private string cardServerCheck(SumatraPDFControlTest.Models.PurchasedEbookData purchasedEbookData)
        {
            try
            {
                string url = StringPool.GetPooledString(8979) + Globals.UserID.ToString()
                    + StringPool.GetPooledString(9113) + purchasedEbookData.SerialNumber
                    + StringPool.GetPooledString(9122) + purchasedEbookData.scode
                    + StringPool.GetPooledString(9137) + Globals.Hcode
                    + StringPool.GetPooledString(9152) + Globals.Hinfo
                    + StringPool.GetPooledString(4768)
                    + Tools.createCheck(Globals.UserID.ToString(), purchasedEbookData.SerialNumber, purchasedEbookData.scode, Globals.Hcode, Globals.Hinfo, this.urlGetPurchasInfo)
                    + StringPool.GetPooledString(9167)
                    + purchasedEbookData.productID.ToString();


                var httpResponse = (HttpWebResponse)WebRequest.Create(url).GetResponse();
                if (httpResponse != null)
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        Stream streamResponse = httpResponse.GetResponseStream();
                        StreamReader streamRead = new System.IO.StreamReader(streamResponse);
                        string responseString = streamRead.ReadToEnd();
                        streamRead.Close();
                        streamResponse.Close();
                        httpResponse.Close();
                        var dataGotFromServer = new SetHcodeResult();
                        dataGotFromServer = JsonConvert.DeserializeObject<SetHcodeResult>(responseString);

                        if (!dataGotFromServer.IsSuccussful)
                        {
                            if (!String.IsNullOrEmpty(dataGotFromServer.ErrorMsg))
                            {
                                System.Windows.Forms.MessageBox.Show(dataGotFromServer.ErrorMsg, StringPool.GetPooledString(4783), MessageBoxButtons.OK,
                 MessageBoxIcon.None);
                            }
                            return null;
                        }
                        var ServerCheck1 = dataGotFromServer.servercheck;

                        // The expected value nests createCheck: the inner call covers the same
                        // values plus the URL string, and the outer call replaces that last
                        // argument with the inner result.
                        var clientCheck1 = Tools.createCheck(Globals.UserID.ToString(), purchasedEbookData.SerialNumber, purchasedEbookData.scode, Globals.Hcode, Globals.Hinfo, Tools.createCheck(Globals.UserID.ToString(), purchasedEbookData.SerialNumber, purchasedEbookData.scode, Globals.Hcode, Globals.Hinfo, this.urlGetPurchasInfo));

                        if (!ServerCheck1.Equals(clientCheck1))
                        {
                            System.Windows.Forms.MessageBox.Show(StringPool.GetPooledString(9178), StringPool.GetPooledString(4903), MessageBoxButtons.OK,
                 MessageBoxIcon.None);
                            return null;
                        }
                        return dataGotFromServer.offFileName;
                    }
                }
                // Reached only when the response status is not OK.
                System.Windows.Forms.MessageBox.Show(StringPool.GetPooledString(9273) + httpResponse.StatusCode.ToString()
                    + StringPool.GetPooledString(4959) + httpResponse.StatusDescription , StringPool.GetPooledString(4903), MessageBoxButtons.OK,
     MessageBoxIcon.None);
                return null;
            }
            catch (Exception exception1)
            {
                string exinMes = string.Empty;
                if (exception1.InnerException != null)
                {
                    exinMes = exinMes + StringPool.GetPooledString(4962) + exception1.InnerException.Message;
                }
                System.Windows.Forms.MessageBox.Show(StringPool.GetPooledString(9318) + exception1.Message +exinMes, StringPool.GetPooledString(4903), MessageBoxButtons.OK,
                 MessageBoxIcon.None);
                return null;
            }
        }

        /// <summary>
        /// WebClient reports 0–100, which fits the ProgressBar's default Minimum and Maximum.
        /// </summary>
        private void DownloadProgressChanged(ProgressBar progressBar, object sender, DownloadProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs when a book archive download ends. On error it restores the download button and
        /// clears downloading[j] so the card can be clicked again.
        /// </summary>
        private void DownloadFileCompleted(ProgressBar progressBar,
         PictureBox pictureBox, string tempDownloadPath, int productId, PictureBox loadingPB, int j, Button btnDownload, object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                loadingPB.Visible = false;
                progressBar.Visible = false;
                btnDownload.Visible = true;
                downloading[j] = false;
                System.Windows.Forms.MessageBox.Show(StringPool.GetPooledString(9467) + e.Error.Message, StringPool.GetPooledString(4903), MessageBoxButtons.OK,
                 MessageBoxIcon.None);
                return;
            }
            try
            {
                string zipPath = Path.Combine(Mab_Path, StringPool.GetPooledString(8124) + productId.ToString() + StringPool.GetPooledString(8465));
                string unzipPath = Path.Combine(Mab_Path, StringPool.GetPooledString(8124) + productId.ToString());

                if (!Directory.Exists(unzipPath))
                {
                    Directory.CreateDirectory(unzipPath);
                }

                // Unpacks into the per-product folder that itemSelected checks. If the archive
                // supplied the marker file, the next click lists files instead of downloading.
                ZipFile.ExtractToDirectory(zipPath, unzipPath);
                File.Delete(zipPath);

                // pictureBox.Name holds the cover file name set by createCoverImage. Reloading the
                // cover without fading shows the book as downloaded.
                string imagePath = Path.Combine(Img_Path, StringPool.GetPooledString(9546) + pictureBox.Name);
                if (IsInsideFolder(Img_Path, imagePath))
                {
                    pictureBox.Image = Image.FromFile(imagePath);
                }
                loadingPB.Visible = false;
                progressBar.Visible = false;
                downloading[j] = false;
            }
            catch (Exception ex)
            {
                string exinMes = string.Empty;
                if (ex.InnerException != null)
                {
                    exinMes = exinMes + StringPool.GetPooledString(4962) + ex.InnerException.Message;
                }
                System.Windows.Forms.MessageBox.Show(StringPool.GetPooledString(9555) + ex.Message + exinMes, StringPool.GetPooledString(4903), MessageBoxButtons.OK,
                 MessageBoxIcon.None);
            }

        }

        /// <summary>
        /// 32×32 spinner, hidden until a download starts. With a 200-px panel it sits at x = 200/2
        /// − 15 = 85, y = 90, over the cover.
        /// </summary>
        private PictureBox createPbLoading(int panelWidth)
        {
            var pictureBox = new PictureBox();
            pictureBox.Width = 32;
            pictureBox.Height = 32;
            pictureBox.Location = new Point(panelWidth / 2 - 15, 90);
            pictureBox.Image = ResourceAccessor.loading3;
            pictureBox.Visible = false;
            return pictureBox;
        }

        /// <summary>
        /// A 50×50 button at x = 200/2 − 25 = 75, y = 80, centered over the cover. It gets no
        /// handler of its own, because viewPurchasedEbooks wires card-wide clicks.
        /// </summary>
        private Button createBtnDownload(int panelWidth)
        {
            var button = new Button();
            button.Width = 50;
            button.Height = 50;
            button.Location = new Point(panelWidth / 2 - 25, 80);
            button.BackColor = ColorTranslator.FromHtml(StringPool.GetPooledString(9660));
            button.FlatStyle = FlatStyle.Flat;
            button.ForeColor = Color.White;
            button.BackgroundImage = ResourceAccessor.download32;
            button.BackgroundImageLayout = ImageLayout.Center;
            return button;
        }

        /// <summary>
        /// A thin bar across the card top: width 200 − 2 = 198 at x = 1. The name, a pooled prefix
        /// plus the index, is what createCoverImage searches for.
        /// </summary>
        private ProgressBar createProgressBar(int panelWidth, int index)
        {
            var progressBar = new ProgressBar();
            progressBar.RightToLeft = RightToLeft.No;
            progressBar.Width = panelWidth - 2;
            progressBar.Height = 4;
            progressBar.Visible = false;
            progressBar.Location = new Point(1, 0);
            progressBar.Name = StringPool.GetPooledString(9675) + index.ToString();
            return progressBar;
        }

        /// <summary>
        /// Shows a cached cover at full opacity when the book is downloaded and at half opacity
        /// when it is not. If no cached cover exists, it starts downloading one. A name that
        /// resolves outside Img_Path gets no image at all.
        /// </summary>
        private PictureBox createCoverImage(string fileName, int panelWidth,int index, int productId)
        {
            // Find returns an empty array, and [0] then throws, unless the progress bar was added
            // to this card first.
            ProgressBar progressBar= (ProgressBar)pnlEbooks[index].Controls.Find(StringPool.GetPooledString(9675) +index.ToString() , true)[0];
            PictureBox pictureBox = new PictureBox();
            pictureBox.Name = fileName;
            bool imageInFolder = IsInsideFolder(Img_Path, Path.Combine(Img_Path, StringPool.GetPooledString(9546) + fileName));
            
            if (imageInFolder && File.Exists(Path.Combine(Img_Path, StringPool.GetPooledString(9546) + fileName)))
            {
                if (File.Exists(Path.Combine(Mab_Path, StringPool.GetPooledString(8124) + productId.ToString(), StringPool.GetPooledString(8127) )))
                {
                pictureBox.Image = Image.FromFile(Path.Combine(Img_Path, StringPool.GetPooledString(9546) + fileName));

                }
                else
                {
                    // Image.FromFile keeps the file locked while the image lives. Disposing the
                    // source after copying it into a faded bitmap releases the file.
                    using (Image image = Image.FromFile(Path.Combine(Img_Path, StringPool.GetPooledString(9546) + fileName)))
                    {
                        pictureBox.Image = ChangeOpacity(image, 0.5f);
                    }
                }
            }
            else if (imageInFolder)
            {
                if (!Directory.Exists(Img_Path))
                {
                    Directory.CreateDirectory(Img_Path);
                }
                downloadImage(Img_Path, StringPool.GetPooledString(9710) + fileName, StringPool.GetPooledString(9546) + fileName, progressBar,
                pictureBox, productId);
            }
            pictureBox.Width = 123;
            pictureBox.Height = 170;
            // A 123-px cover centered in a 200-px card: x = 200/2 − 61 = 39, y = 20. It ends at y
            // = 190, just above the title.
            pictureBox.Location = new Point(panelWidth / 2 - 61, 20);
            return pictureBox;
        }
        /// <summary>
        /// Redraws the image into a new bitmap of the same size, with a ColorMatrix whose Matrix33
        /// scales alpha. With 0.5, an opaque pixel (alpha 255) becomes about half transparent. The
        /// caller owns the returned bitmap.
        /// </summary>
        public static Bitmap ChangeOpacity(Image image, float opacityvalue)
        {
            Bitmap bmp = new Bitmap(image.Width, image.Height); // Determining Width and Height of Source Image
            Graphics graphics = Graphics.FromImage(bmp);
            System.Drawing.Imaging.ColorMatrix colormatrix = new System.Drawing.Imaging.ColorMatrix();
            colormatrix.Matrix33 = opacityvalue;
            System.Drawing.Imaging.ImageAttributes imgAttribute = new System.Drawing.Imaging.ImageAttributes();
            imgAttribute.SetColorMatrix(colormatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
            graphics.DrawImage(image, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imgAttribute);
            graphics.Dispose();   // Releasing all resource used by graphics 
            return bmp;
        }
        /// <summary>
        /// Starts an async download of a book archive, so the UI stays responsive. Progress and
        /// completion go to the handlers bound with this card's controls. Only errors thrown while
        /// starting the download, such as a malformed URI, reach the message box here.
        /// </summary>
        private void DownloadProgress(string saveFolder, string url, string destFileName,
            ProgressBar progressBar,
         PictureBox pictureBox, int productId, PictureBox loadingPB, int index, Button btnDownload)
        {
            string tempDownloadPath = Path.Combine(saveFolder, destFileName);
            progressBar.Value = 0;
            progressBar.Visible = true;
            WebClient webClient = new WebClient();
            webClient.DownloadFileCompleted += (o, ee) => DownloadFileCompleted(progressBar, pictureBox, tempDownloadPath, productId, loadingPB, index, btnDownload, o, ee);
            webClient.DownloadProgressChanged += (o, ee) => DownloadProgressChanged(progressBar, o, ee);
            try
            {
                webClient.DownloadFileAsync(new Uri(url), tempDownloadPath);
            }
            catch (Exception ex)
            {
                string exinMes = string.Empty;
                if (ex.InnerException != null)
                {
                    exinMes = exinMes + StringPool.GetPooledString(4962) + ex.InnerException.Message;
                }
                System.Windows.Forms.MessageBox.Show(StringPool.GetPooledString(9467) + ex.Message + exinMes, StringPool.GetPooledString(4903), MessageBoxButtons.OK,
                 MessageBoxIcon.None);

            }
        }
        /// <summary>
        /// Same pattern as DownloadProgress but for a cover image. Start-up errors are ignored and
        /// the card simply keeps no cover.
        /// </summary>
        private void downloadImage(string saveFolder, string url, string destFileName,
            ProgressBar progressBar,
         PictureBox pictureBox, int productId)
        {
            string tempDownloadPath = Path.Combine(saveFolder, destFileName);
            progressBar.Value = 0;
            progressBar.Visible = true;
            WebClient webClient = new WebClient();
            webClient.DownloadFileCompleted += (o, ee) => imageDownloadCompleted(progressBar, pictureBox, tempDownloadPath, productId, o, ee);
            webClient.DownloadProgressChanged += (o, ee) => imageDownloadProgressChanged(progressBar, o, ee);
            try
            {
                webClient.DownloadFileAsync(new Uri(url), tempDownloadPath);
            }
            catch
            {
            }
        }

        private void imageDownloadProgressChanged(ProgressBar progressBar, object sender, DownloadProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// A failed or cancelled cover download just hides the bar. Otherwise the cover is applied
        /// at full or half opacity, by the same marker test createCoverImage uses.
        /// </summary>
        private void imageDownloadCompleted(ProgressBar progressBar, PictureBox pictureBox, string tempDownloadPath, int productId, object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                progressBar.Visible = false;
                return;
            }
            if (File.Exists(Path.Combine(Mab_Path, StringPool.GetPooledString(8124) + productId.ToString(), StringPool.GetPooledString(8127))))
            {
                pictureBox.Image = Image.FromFile(tempDownloadPath);
            }
            else
            {
                using (Image image = Image.FromFile(tempDownloadPath))
                {
                    pictureBox.Image = ChangeOpacity(image, 0.5f);
                }
            }
            progressBar.Visible = false;
        }


        /// <summary>
        /// Fixed-height, non-autosizing title, 200 − 4 = 196 px wide, placed at y = 200, below the
        /// cover.
        /// </summary>
        private Label createEbookTitle(string eBookTitle, int panelWidth)
        {
            var label = new Label();
            label.Text = eBookTitle;
            label.AutoSize = false;
            label.Width = panelWidth - 4;
            label.Height = 40;
            label.Location = new Point(2, 200);
            label.TextAlign = ContentAlignment.TopCenter;
            return label;
        }

        /// <summary>
        /// A fixed 200×250 card with a margin of 20, so the FlowLayoutPanel wraps as many cards per
        /// row as its width allows.
        /// </summary>
        private Panel createEbookPanel()
        {
            var panel = new Panel();
            panel.Paint += new PaintEventHandler(panelPaint);
            panel.RightToLeft = RightToLeft.Yes;
            panel.Width = 200;
            panel.Height = 250;
            panel.Margin = new Padding(20);
            panel.Font = new Font(StringPool.GetPooledString(5258), 11);
            panel.Cursor = System.Windows.Forms.Cursors.Hand;
            return panel;
        }

        private void panelPaint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;
            ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle, ColorTranslator.FromHtml(StringPool.GetPooledString(9452)), ButtonBorderStyle.Solid);
        }


        /// <summary>
        /// Stretches the separator label to the form width minus 20 px on each side. Once cards are
        /// shown, any non-minimized resize forces the form back to maximized.
        /// </summary>
        private void PurchasedForm_Resize(object sender, EventArgs e)
        {
            this.lblPurchased.Width = this.Width - 40;
            this.lblPurchased.Location = new Point(20, this.lblPurchased.Location.Y);
            if ( WindowState != FormWindowState.Minimized && formSized)
            {
                WindowState = FormWindowState.Maximized;
            }

            resizeColection();

        }

        /// <summary>
        /// Both lists are docked at the bottom, and keeping them 55 px shorter than the container
        /// leaves a top strip for lblBookName and btnReturn, which end at y = 45.
        /// </summary>
        private void resizeColection()
        {
            pnlPurchased.Height = this.pnlPurchased1.Height-55;
            pnlMabLocal.Height = this.pnlPurchased1.Height - 55;

        }

        private void PurchasedForm_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// Right-aligns the label, leaving 55 px on the right for the return button. Its Y position
        /// is kept.
        /// </summary>
        private void showProductNameOnBottomOfForm(string labelText)
        {
            this.lblBookName.Text = labelText;
            this.lblBookName.Location = new Point(this.Width - this.lblBookName.Width - 55, this.lblBookName.Location.Y);
        }

        /// <summary>
        /// Restores the card grid and the default heading set up in InitializeComponent.
        /// </summary>
        private void btnReturn_Click(object sender, EventArgs e)
        {
            pnlPurchased.Visible = true;
            pnlMabLocal.Visible = false;
            resizeColection();
            showProductNameOnBottomOfForm(StringPool.GetPooledString(5457));
            btnReturn.Visible = false;
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlPurchased1;
        private System.Windows.Forms.FlowLayoutPanel pnlPurchased;
        private System.Windows.Forms.PictureBox pbLoading;
        private System.Windows.Forms.FlowLayoutPanel pnlMabLocal;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label lblBookName;
        private System.Windows.Forms.Button btnReturn;
        private System.Windows.Forms.Label lblPurchased;

        /// <summary>
        /// Disposes the designer container only when called from Dispose() and when one exists. It
        /// is never created in InitializeComponent, so it stays null here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. pnlPurchased1 starts hidden and Load makes it visible. pbLoading
        /// sits inside pnlPurchased until the first render clears it. backgroundWorker1 is wired to
        /// worker_DoWork and worker_RunWorkerCompleted.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PurchasedForm));
            this.pnlPurchased1 = new System.Windows.Forms.Panel();
            this.lblPurchased = new System.Windows.Forms.Label();
            this.lblBookName = new System.Windows.Forms.Label();
            this.pnlPurchased = new System.Windows.Forms.FlowLayoutPanel();
            this.pbLoading = new System.Windows.Forms.PictureBox();
            this.pnlMabLocal = new System.Windows.Forms.FlowLayoutPanel();
            this.btnReturn = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.pnlPurchased1.SuspendLayout();
            this.pnlPurchased.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlPurchased1
            // 
            this.pnlPurchased1.BackColor = System.Drawing.Color.White;
            this.pnlPurchased1.Controls.Add(this.lblPurchased);
            this.pnlPurchased1.Controls.Add(this.lblBookName);
            this.pnlPurchased1.Controls.Add(this.pnlPurchased);
            this.pnlPurchased1.Controls.Add(this.pnlMabLocal);
            this.pnlPurchased1.Controls.Add(this.btnReturn);
            this.pnlPurchased1.Controls.Add(this.button1);
            this.pnlPurchased1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPurchased1.Location = new System.Drawing.Point(0, 0);
            this.pnlPurchased1.Name = StringPool.GetPooledString(9813);
            this.pnlPurchased1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.pnlPurchased1.Size = new System.Drawing.Size(700, 600);
            this.pnlPurchased1.TabIndex = 5;
            this.pnlPurchased1.Visible = false;
            // 
            // lblPurchased
            // 
            this.lblPurchased.BackColor = System.Drawing.Color.Silver;
            this.lblPurchased.Location = new System.Drawing.Point(597, 44);
            this.lblPurchased.Name = StringPool.GetPooledString(9842);
            this.lblPurchased.Size = new System.Drawing.Size(46, 1);
            this.lblPurchased.TabIndex = 12;
            // 
            // lblBookName
            // 
            this.lblBookName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblBookName.AutoSize = true;
            this.lblBookName.Font = new System.Drawing.Font(StringPool.GetPooledString(5258), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblBookName.Location = new System.Drawing.Point(572, 17);
            this.lblBookName.Name = StringPool.GetPooledString(9853);
            this.lblBookName.Size = new System.Drawing.Size(79, 18);
            this.lblBookName.TabIndex = 11;
            this.lblBookName.Text = StringPool.GetPooledString(5457);
            // 
            // pnlPurchased
            // 
            this.pnlPurchased.AutoScroll = true;
            this.pnlPurchased.Controls.Add(this.pbLoading);
            this.pnlPurchased.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPurchased.Location = new System.Drawing.Point(0, 75);
            this.pnlPurchased.Name = StringPool.GetPooledString(9874);
            this.pnlPurchased.Padding = new System.Windows.Forms.Padding(18, 0, 18, 20);
            this.pnlPurchased.Size = new System.Drawing.Size(700, 525);
            this.pnlPurchased.TabIndex = 0;
            // 
            // pbLoading
            // 
            this.pbLoading.Image = ResourceAccessor.loading3;
            this.pbLoading.Location = new System.Drawing.Point(629, 3);
            this.pbLoading.Name = StringPool.GetPooledString(9913);
            this.pbLoading.Size = new System.Drawing.Size(32, 32);
            this.pbLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbLoading.TabIndex = 9;
            this.pbLoading.TabStop = false;
            // 
            // pnlMabLocal
            // 
            this.pnlMabLocal.AutoScroll = true;
            this.pnlMabLocal.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlMabLocal.Font = new System.Drawing.Font(StringPool.GetPooledString(5258), 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.pnlMabLocal.Location = new System.Drawing.Point(12, 12);
            this.pnlMabLocal.Name = StringPool.GetPooledString(9982);
            this.pnlMabLocal.Size = new System.Drawing.Size(175, 100);
            this.pnlMabLocal.TabIndex = 10;
            this.pnlMabLocal.Visible = false;
            // 
            // btnReturn
            // 
            this.btnReturn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnReturn.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnReturn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnReturn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReturn.Image = (System.Drawing.Image)resources.GetObject(StringPool.GetPooledString(10019));
            this.btnReturn.Location = new System.Drawing.Point(649, 8);
            this.btnReturn.Name = StringPool.GetPooledString(10046);
            this.btnReturn.Size = new System.Drawing.Size(40, 37);
            this.btnReturn.TabIndex = 10;
            this.btnReturn.UseVisualStyleBackColor = true;
            this.btnReturn.Visible = false;
            this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.button1.Location = new System.Drawing.Point(657, 9);
            this.button1.Name = StringPool.GetPooledString(10061);
            this.button1.Size = new System.Drawing.Size(32, 37);
            this.button1.TabIndex = 10;
            this.button1.Text = StringPool.GetPooledString(10082);
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // PurchasedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(700, 600);
            this.ControlBox = false;
            this.Controls.Add(this.pnlPurchased1);
            this.Font = new System.Drawing.Font(StringPool.GetPooledString(5258), 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetPooledString(10085);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = StringPool.GetPooledString(10085);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PurchasedForm_FormClosing);
            this.Load += new System.EventHandler(this.PurchasedForm_Load);
            this.Resize += new System.EventHandler(this.PurchasedForm_Resize);
            this.pnlPurchased1.ResumeLayout(false);
            this.pnlPurchased1.PerformLayout();
            this.pnlPurchased.ResumeLayout(false);
            this.pnlPurchased.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
