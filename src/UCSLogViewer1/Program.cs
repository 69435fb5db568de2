using System;
using System.Windows.Forms;
using lorrevia.com.UCS.Resource;

namespace UCSLogViewer1
{
    /// <summary>
    /// Starts the viewer: the main window with the application code and its message resource.
    /// </summary>
    static class Program
    {
        private const string c_ApplicationCD = "UCSLogViewer1";

        [STAThread]
        static void Main()
        {
            Application.Run(new LogViewerMainForm(c_ApplicationCD, new UCSResource(c_ApplicationCD)));
        }
    }
}
