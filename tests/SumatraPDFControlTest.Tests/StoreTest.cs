using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AssemblyAttributes;
using Newtonsoft.Json;
using SumatraPDFControlTest.Models;

namespace SumatraPDFControlTest.Tests
{
    /// <summary>
    /// A temporary application-data folder for the program, and the store stand-in serving one
    /// purchased book from a content folder of its own.
    /// </summary>
    public abstract class StoreTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        protected readonly StoreServer.StoreServer Store;
        protected readonly PurchasedEbookData Book = new PurchasedEbookData { productID = 7, Title = "Book", File_IMG = "c7.png", SerialNumber = "S1", scode = "C1" };
        protected readonly List<TocEntry> Toc = new List<TocEntry> { new TocEntry { Title = "Chapter 1", safeFileName = "ch1" } };

        protected StoreTest()
        {
            // Points the program's configuration home at Folder, so the files it saves appear
            // under the paths AppPath builds.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            Directory.CreateDirectory(Content("covers"));
            Directory.CreateDirectory(Content("books"));
            Store = new StoreServer.StoreServer(Content());
        }

        protected string Content(params string[] parts) => Path.Combine(new[] { Folder, "content" }.Concat(parts).ToArray());

        /// <summary>A path under the program's folder, its parts given by string pool ids.</summary>
        protected string AppPath(params int[] ids) => Path.Combine(new[] { Folder }.Concat(new[] { 10112 }.Concat(ids).Select(StringPool.GetPooledString)).ToArray());

        /// <summary>
        /// Pooled prefix 8124 followed by product id 7, inside the folder of pool id 10157.
        /// </summary>
        protected string BookFolder => Path.Combine(AppPath(10157), StringPool.GetPooledString(8124) + Book.productID);

        protected string BookFile => Path.Combine(BookFolder, "ch1" + StringPool.GetPooledString(9435));

        /// <summary>
        /// Stocks user id 0, the id the tested requests ask for, with the one book.
        /// </summary>
        protected void SellBook()
        {
            Store.SetPurchases(0, new List<PurchasedEbookData> { Book });
        }

        protected void AddCover()
        {
            // Pixel (0,0) is opaque red, so tests can read back the alpha of the drawn cover.
            using (var cover = new Bitmap(2, 2))
            {
                cover.SetPixel(0, 0, Color.Red);
                cover.Save(Content("covers", Book.File_IMG));
            }
        }

        /// <summary>Writes the book's table of contents and file into the folder given.</summary>
        protected void WriteBook(string folder)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, StringPool.GetPooledString(8127)), JsonConvert.SerializeObject(Toc));
            File.WriteAllText(Path.Combine(folder, Path.GetFileName(BookFile)), "%PDF-1.4");
        }

        /// <summary>
        /// MDIParent1's Load adds the PurchasedForm during Show, so it is found right after; the
        /// caller disposes the returned window.
        /// </summary>
        protected static MDIParent1 Open(out PurchasedForm form)
        {
            var main = new MDIParent1();
            main.Show();
            form = main.MdiChildren.OfType<PurchasedForm>().Single();
            return main;
        }

        /// <summary>
        /// Null until the form has laid out the purchased list.
        /// </summary>
        protected static Panel[] Tiles(PurchasedForm form) => Ui.Field<Panel[]>(form, "pnlEbooks");

        protected PictureBox Cover(PurchasedForm form) => Tiles(form)[0].Controls.OfType<PictureBox>().Single(p => p.Name == Book.File_IMG);

        public void Dispose()
        {
            Store.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
