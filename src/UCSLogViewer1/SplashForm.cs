using System;
using System.Drawing;
using System.Windows.Forms;

namespace UCSLogViewer1
{
    /// <summary>
    /// The window shown with the product name while the main window starts.
    /// </summary>
    public class SplashForm : Form
    {
        public SplashForm()
        {
            Label labelProduct = new Label();
            labelProduct.BorderStyle = BorderStyle.FixedSingle;
            labelProduct.Dock = DockStyle.Fill;
            labelProduct.Font = new Font(labelProduct.Font.FontFamily, 16F, FontStyle.Bold);
            labelProduct.Text = "Notification Message Viewer";
            labelProduct.TextAlign = ContentAlignment.MiddleCenter;

            this.ClientSize = new Size(360, 120);
            this.Controls.Add(labelProduct);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Also handles the window's pending events: under Mono a shown window is painted only
        /// then, and the main form sleeps while the splash is up.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            Application.DoEvents();
        }
    }
}
