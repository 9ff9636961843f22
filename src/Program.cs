/*
 * Reads command-line options for a destination folder, server, port and help, then chooses which
 * window to run. Each option's value comes from the argument after it; the port is forced into
 * 9000–9100, and a missing destination folder is created. The ClientGUI constructor used depends
 * on whether a server and a destination were given, and with no arguments the default one runs.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace UDPcastCFE
{
    internal static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string LocalServer = string.Empty;
            bool ShowVersion = false;
            int port = 0;
            string destination = string.Empty;

            if (args.Length > 0) {
                // i tracks the position of arg so that an option's value can be read from args[i +
                // 1]; an option given last has no value and is ignored.
                int i = 0;
                foreach (string arg in args) {
                    switch (arg) {
                        case "--dest":
                        case "-d":
                            if (i + 1 < args.Length) {
                                // A trailing quote is stripped, e.g. D:\images" becomes D:\images.
                                destination = args[i + 1].TrimEnd(new char[] { '"'});
                            }
                            break;
                        case "--server":
                        case "-s":
                            if (i + 1 < args.Length) {
                                LocalServer = args[i + 1];
                            }
                            break;  
                        case "--port":
                        case "-p":
                            if (i + 1 < args.Length) {
                                // Convert.ToInt16 throws on non-numeric text or on values above
                                // 32767.
                                port = Convert.ToInt16(args[i + 1]);
                            }
                            break;  
                        case "/?":
                        case "--help":
                        case "-h":
                            ShowVersion = true;
                            break;
                    }

                    i++;
                }

                // Application.Run blocks until the about box closes, and startup then continues
                // with the other options.
                if (ShowVersion == true) {
                    Application.Run(new AboutBox());
                }

                // An unset port (0) or an out-of-range port falls back to 9000; e.g. 9050 is kept
                // and 9200 becomes 9000.
                if ((port < 9000) || (port > 9100)) {
                    port = 9000;
                } 

                if ((destination != string.Empty) && (!Directory.Exists(destination))) {
					try  {
						Directory.CreateDirectory(destination);
					}	
					catch  {
						Application.Exit();
					}
                }

                if ((destination != string.Empty) && (LocalServer==string.Empty)) {
                    Application.Run(new ClientGUI(destination));
                }

                // An empty destination fails Directory.Exists, so a server without a destination
                // opens no window.
                if ((LocalServer != string.Empty) && (Directory.Exists(destination))) {
                    Application.Run(new ClientGUI(LocalServer, destination, port));
                }
            } else {
                Application.Run(new ClientGUI());
            }
        }
    }

}
