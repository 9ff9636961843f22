/*
 * Shows a fixed-width window whose single label fills the form with the program name, the running
 * product version and the command-line usage text.
 */
using System.Windows.Forms;

namespace UDPcastCFE
{
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Text = "About UDPcastCFE";
            Width = 500;
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "UDPcastCFE, the UDPcast Client Front End\nVersion " + Application.ProductVersion
                + "\n\nUDPcastCFE.exe [-s|--server SERVER] [-p|--port 9000-9100, else 9000]\n    [-d|--dest FOLDER] [-h|--help|/?]" });
        }
    }
}
