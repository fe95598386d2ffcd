using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AssemblyAttributes;
using SumatraPDF;
using SumatraPDFControlTest.Utils;
using Xunit;

namespace SumatraPDFControlTest.Tests
{
    public class PurchasedFormTests : StoreTest
    {
        [Fact]
        public void StartOpensTheMainWindowWithThePurchasedScreen()
        {
            Ui.Run(() =>
            {
                // Cleared first, so the assertions below prove that the entry point itself sets
                // both codes.
                Globals.Hcode = Globals.Hinfo = null;
                bool purchasedShown = false;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // Invoke below blocks inside Application.Run, so this timer, started beforehand,
                // inspects the main window and closes it, which lets Run and the entry point
                // return.
                timer.Tick += (sender, e) =>
                {
                    var main = Application.OpenForms.OfType<MDIParent1>().FirstOrDefault();
                    if (main != null)
                    {
                        timer.Stop();
                        purchasedShown = main.MdiChildren.OfType<PurchasedForm>().Any();
                        main.Close();
                    }
                };
                timer.Start();
                typeof(MDIParent1).Assembly.EntryPoint.Invoke(null, null);

                Assert.True(purchasedShown);
                Assert.False(string.IsNullOrEmpty(Globals.Hcode));
                Assert.False(string.IsNullOrEmpty(Globals.Hinfo));
            });
        }

        [Fact]
        public void ListIsShownAsTilesAndSavedEncrypted()
        {
            SellBook();
            Ui.Run(() =>
            {
                using (Open(out var form))
                {
                    // The tiles array stays null until the server's list has been laid out; one
                    // sold book must give exactly one tile, with its title label and one button.
                    Ui.Until(() => Tiles(form) != null);
                    var tile = Tiles(form).Single();
                    Assert.Contains(tile.Controls.OfType<Label>(), label => label.Text == Book.Title);
                    Assert.Single(tile.Controls.OfType<Button>());
                }
            });
            // The saved list must not hold the title as UTF-8 text, which shows that it was
            // written encrypted.
            Assert.DoesNotContain(Book.Title, Encoding.UTF8.GetString(File.ReadAllBytes(AppPath(10135, 7965))));
        }

        [Fact]
        public void EmptyListShowsTheNoPurchasesLabel()
        {
            Ui.Run(() =>
            {
                using (Open(out var form))
                {
                    var tiles = Ui.Field<FlowLayoutPanel>(form, "pnlPurchased");
                    Ui.Until(() => tiles.Controls.OfType<Label>().Any(label => label.Text == StringPool.GetPooledString(8154)));
                }
            });
        }

        [Fact]
        public void SavedListIsShownWhenTheServerGivesNothingNewOnlyWithThisMachinesKey()
        {
            SellBook();
            Ui.Run(() =>
            {
                using (Open(out var form))
                {
                    Ui.Until(() => File.Exists(AppPath(10135, 7965)));
                }
                // The same list again: the server's answer comes before or after the saved list is read.
                for (int i = 0; i < 5; i++)
                {
                    using (Open(out var form))
                    {
                        Ui.Until(() => Tiles(form) != null);
                    }
                }
                // With the server stopped, the tile can only come from the saved list, and it must
                // already be there when Open returns, since nothing is awaited.
                Store.Dispose();
                using (Open(out var form))
                {
                    Assert.Single(Tiles(form));
                }
                string hcode = Globals.Hcode;
                // A different hardware code must leave the saved list unreadable, so no tiles
                // appear; the real code is put back because Globals is shared by the tests on this
                // thread.
                Globals.Hcode = "another machine";
                using (Open(out var form))
                {
                    Assert.Null(Tiles(form));
                }
                Globals.Hcode = hcode;
            });
        }

        [Fact]
        public void CoverIsDownloadedOnceAtHalfOpacityThenReadFromDisk()
        {
            SellBook();
            AddCover();
            Ui.Run(() =>
            {
                using (Open(out var form))
                {
                    Ui.Until(() => Tiles(form) != null && Cover(form).Image != null);
                    // AddCover made pixel (0,0) opaque red, so an alpha near 128 of 255 shows the
                    // cover is drawn at about half opacity before the book is downloaded.
                    Assert.InRange(((Bitmap)Cover(form).Image).GetPixel(0, 0).A, 120, 135);
                }
                // With the server's copy deleted, the second opening can get the cover only from
                // the program's copy on disk.
                File.Delete(Content("covers", Book.File_IMG));
                using (Open(out var form))
                {
                    Ui.Until(() => Tiles(form) != null && Cover(form).Image != null);
                }
            });
            Assert.True(File.Exists(Path.Combine(AppPath(10144), StringPool.GetPooledString(9546) + Book.File_IMG)));
        }

        [Fact]
        public void TileClickDownloadsAndExtractsTheBookOnce()
        {
            SellBook();
            AddCover();
            Ui.Run(() =>
            {
                // Catching starts before any click, so every box shown is collected.
                var boxes = Ui.CloseMessageBoxes();
                using (Open(out var form))
                {
                    Ui.Until(() => Tiles(form) != null && Cover(form).Image != null);
                    // The server has no package yet: the failure is shown and the tile can be downloaded again.
                    Ui.Click(Tiles(form)[0]);
                    Ui.Until(() => !Ui.Field<bool[]>(form, "downloading")[0]);
                    Assert.Equal(new[] { StringPool.GetPooledString(4903) }, boxes);
                    Assert.True(Tiles(form)[0].Controls.OfType<Button>().Single().Visible);
                    boxes.Clear();

                    string packed = Content("packed");
                    WriteBook(packed);
                    // The package is served under the bare product id (books/7), as a zip of the
                    // table of contents and the chapter file.
                    ZipFile.CreateFromDirectory(packed, Content("books", Book.productID.ToString()));
                    Ui.Click(Tiles(form)[0]);
                    // The second click comes while the first download runs; it must not start
                    // another download or raise a box.
                    Ui.Click(Tiles(form)[0]);
                    Ui.Until(() => !Ui.Field<bool[]>(form, "downloading")[0]);
                    // Waits one more second, so a late extra download or error box would still
                    // show up before the checks.
                    var settled = DateTime.Now.AddSeconds(1);
                    Ui.Until(() => DateTime.Now > settled);

                    // Once downloaded, the cover is drawn fully opaque.
                    Assert.Equal(255, ((Bitmap)Cover(form).Image).GetPixel(0, 0).A);
                }
                Assert.Empty(boxes);
            });
            Assert.True(File.Exists(BookFile));
            // The path formed by BookFolder plus pooled suffix 8465 must not exist after
            // extraction.
            Assert.False(File.Exists(BookFolder + StringPool.GetPooledString(8465)));
        }

        [Fact]
        public void DownloadedTileListsItsContentsAndReturnGoesBack()
        {
            SellBook();
            // With the book already in BookFolder, clicking the tile opens the contents view at
            // once, without waiting for a download.
            WriteBook(BookFolder);
            Ui.Run(() =>
            {
                using (Open(out var form))
                {
                    Ui.Until(() => Tiles(form) != null);
                    Ui.Click(Tiles(form)[0]);
                    var files = Ui.Field<FlowLayoutPanel>(form, "pnlMabLocal");
                    Assert.True(files.Visible);
                    // One button for each table-of-contents entry, labelled with the entry's
                    // title.
                    Assert.Equal(new[] { "Chapter 1" }, files.Controls.OfType<Button>().Select(button => button.Text));
                    Assert.Equal(Book.Title, Ui.Field<Label>(form, "lblBookName").Text);

                    Ui.Click(Ui.Field<Button>(form, "btnReturn"));
                    Assert.False(files.Visible);
                    Assert.True(Ui.Field<FlowLayoutPanel>(form, "pnlPurchased").Visible);
                }
            });
        }

        [Fact]
        public void FileButtonIsRefusedByTheCardCheckAndWritesNothing()
        {
            SellBook();
            WriteBook(BookFolder);
            Ui.Run(() =>
            {
                var boxes = Ui.CloseMessageBoxes();
                using (Open(out var form))
                {
                    Ui.Until(() => Tiles(form) != null);
                    Ui.Click(Tiles(form)[0]);
                    Ui.Click(Ui.Field<FlowLayoutPanel>(form, "pnlMabLocal").Controls.OfType<Button>().Single());

                    Assert.Equal(new[] { StringPool.GetPooledString(4783), StringPool.GetPooledString(8972) }, boxes);
                    Assert.Empty(form.MdiParent.MdiChildren.OfType<Form1>());
                }
            });
            // Only the saved list is in the folder of pool id 10135, so the refused check wrote
            // nothing there.
            Assert.Equal(new[] { AppPath(10135, 7965) }, Directory.GetFiles(AppPath(10135)));
        }

        [Fact]
        public void BehindTheCheckForm1OpensOnlyAFileInsideTheBook()
        {
            SellBook();
            WriteBook(BookFolder);
            Ui.Run(() =>
            {
                using (var main = Open(out var form))
                {
                    Ui.Until(() => Tiles(form) != null);
                    // Calls the private method directly, skipping the card check, first with the
                    // chapter's own file name and then with a name that climbs two folders up out
                    // of the book.
                    Ui.Call(form, "decrypt_And_Read_Zip", "Chapter 1", "ch1", Book);
                    Ui.Call(form, "decrypt_And_Read_Zip", "Outside", "../../ch1", Book);

                    // Single proves that the outside name opened no second viewer. AppData is the
                    // serial and code followed by their sha256 with pooled string 8474, e.g.
                    // "S1C1" plus sha256 of "S1C1" and that string.
                    var viewer = main.MdiChildren.OfType<Form1>().Single();
                    Assert.Equal(BookFile, viewer.Filename);
                    Assert.Equal(Book.SerialNumber + Book.scode + Tools.sha256(Book.SerialNumber + Book.scode + StringPool.GetPooledString(8474)), viewer.AppData);
                    Assert.Equal(BookFile, viewer.Controls.OfType<SumatraPDFControl>().Single().Filename);
                }
            });
        }
    }
}
