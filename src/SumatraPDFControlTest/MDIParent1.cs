/*
 * Main MDI window: on Load it creates a PurchasedForm, passing itself and Globals.IsLoggedIn, and
 * shows it as its child, so the child exists once Show returns.
 */
using System;
using System.Windows.Forms;
using SumatraPDFControlTest.Utils;

namespace SumatraPDFControlTest
{
    public class MDIParent1 : Form
    {
        public MDIParent1()
        {
            InitializeComponent();
        }

        private void MDIParent1_Load(object sender, EventArgs e)
        {
            PurchasedForm purchasedForm = new PurchasedForm(this, Globals.IsLoggedIn);
            purchasedForm.MdiParent = this;
            purchasedForm.Show();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MDIParent1
            // 
            this.ClientSize = new System.Drawing.Size(900, 700);
            this.IsMdiContainer = true;
            this.Load += new System.EventHandler(this.MDIParent1_Load);
            this.ResumeLayout(false);
        }
    }
}
