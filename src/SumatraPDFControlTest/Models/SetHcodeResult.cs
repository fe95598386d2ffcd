/*
 * Answer to the card check: success flag, error message, server check string and a file name.
 */
namespace SumatraPDFControlTest.Models
{
    public class SetHcodeResult
    {
        public bool IsSuccussful { get; set; }
        public string ErrorMsg { get; set; }
        public string servercheck { get; set; }
        public string offFileName { get; set; }
    }
}
