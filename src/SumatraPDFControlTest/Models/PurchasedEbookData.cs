/*
 * One purchased book as the store lists it; tests serve its package under productID and its cover
 * under File_IMG.
 */
namespace SumatraPDFControlTest.Models
{
    public class PurchasedEbookData
    {
        public int productID { get; set; }
        public string Title { get; set; }
        public string File_IMG { get; set; }
        public string SerialNumber { get; set; }
        public string scode { get; set; }
    }
}
