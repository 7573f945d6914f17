/*
 * Hosts one DualMonitorsPics in a window whose client area matches the screen's size and whose
 * title is the screen's Text. When the screen sends "close" up through its controller, the window
 * closes. Once the window has closed, it sends "Save" down to the screen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UseFulGUI;

namespace SyraTra
{
    /// <summary>
    /// The main window: it hosts one DualMonitorsPics and closes when the screen asks it to.
    /// </summary>
    public class MainWindow : Form
    {
        public DualMonitorsPics screen = new DualMonitorsPics();

        public MainWindow()
        {
            Text = screen.Text;
            ClientSize = screen.Size;
            Controls.Add(screen);

            screen.controller.ArgsSentToMaster += screen_ArgsSentToMaster;
            FormClosed += MainWindow_FormClosed;
        }

        private void screen_ArgsSentToMaster(object sender, EventArgs e)
        {
            if (((MasterArgs) e).Arguments[0] == "close")
            {
                Close();
            }
        }

        private void MainWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This runs after every close, whether the screen asked for it or the user closed the
            // window, so the screen gets "Save" each time.
            screen.SendArguments(new List<string> { "Save" });
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }
    }
}
