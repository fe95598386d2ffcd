// Stand-in for the PDF viewer control, which drives an external PDF renderer process that no
// registry serves. It takes the values Form1 hands on and, when given a file, shows which file
// it opened and how large it is. It renders nothing.
using System.IO;
using System.Windows.Forms;

namespace SumatraPDF
{
    public class SumatraPDFControl : UserControl
    {
        private readonly Label lblOpened = new Label { Dock = DockStyle.Fill };
        private string filename;

        public SumatraPDFControl()
        {
            Controls.Add(lblOpened);
        }

        public string AppData { get; set; }
        public bool NewSumatraPDFProcess { get; set; }
        public bool UseLocalSumatraPDF { get; set; }

        public string Filename
        {
            get => filename;
            set
            {
                filename = value;
                lblOpened.Text = File.Exists(value) ? value + " (" + new FileInfo(value).Length + " bytes)" : value + " (not found)";
            }
        }
    }
}
