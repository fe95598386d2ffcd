/*
 * Hosts a SumatraPDFControl that fills an 800×600 window. Callers set AppData, Filename,
 * NewSumatraPDFProcess and UseLocalSumatraPDF, and the Load handler hands them to the control.
 */
using System;
using System.Windows.Forms;
using SumatraPDF;

namespace SumatraPDFControlTest
{
    public class Form1 : Form
    {
        public string AppData { get; set; }
        public string Filename { get; set; }
        public bool NewSumatraPDFProcess { get; set; }
        public bool UseLocalSumatraPDF { get; set; }

        private SumatraPDFControl sumatraPDFControl1;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once on Load, so the properties must be set before the form is shown; later changes
        /// never reach the control.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            sumatraPDFControl1.AppData = AppData;
            sumatraPDFControl1.NewSumatraPDFProcess = NewSumatraPDFProcess;
            sumatraPDFControl1.UseLocalSumatraPDF = UseLocalSumatraPDF;
            sumatraPDFControl1.Filename = Filename;
        }

        private void InitializeComponent()
        {
            this.sumatraPDFControl1 = new SumatraPDFControl();
            this.SuspendLayout();
            // 
            // sumatraPDFControl1
            // 
            this.sumatraPDFControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.sumatraPDFControl1);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }
    }
}
