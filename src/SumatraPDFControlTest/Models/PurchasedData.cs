/*
 * The store's answer to a purchased-list request: success flag, returned check string and
 * purchased books.
 */
using System.Collections.Generic;

namespace SumatraPDFControlTest.Models
{
    public class PurchasedData
    {
        public bool IsSuccussful { get; set; }
        public string servercheck { get; set; }
        public List<PurchasedEbookData> PurchasedEbookDataList { get; set; }
    }
}
