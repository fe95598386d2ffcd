/*
 * One table-of-contents entry: the title shown on its button and the file it names.
 */
namespace SumatraPDFControlTest.Models
{
    public class TocEntry
    {
        public string Title { get; set; }
        public string safeFileName { get; set; }
    }
}
