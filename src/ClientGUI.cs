/*
 * Shows a window that opens a TCP connection to a server and reads one file name per line. For
 * each name it starts udp-receiver on the local address of that connection and waits for it to
 * exit before reading the next line. The constructors chain, and the one given a server connects
 * as soon as the form is shown. The Connect button stays disabled while a session runs, and every
 * result or exception is added to the log list.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace UDPcastCFE
{
    public class ClientGUI : Form
    {
        TextBox server = new TextBox(), dest = new TextBox { Width = 250 };
        /// <summary>
        /// Its value is both the TCP port and the udp-receiver port base.
        /// </summary>
        NumericUpDown port = new NumericUpDown { Minimum = 9000, Maximum = 9100 };
        Button connect = new Button { Text = "Connect" };
        ListBox log = new ListBox { Dock = DockStyle.Fill };

        public ClientGUI()
        {
            Text = "UDPcast Client";
            Width = 900;
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 35 };
            top.Controls.AddRange(new Control[] { new Label { Text = "Server" }, server, port, new Label { Text = "Destination" }, dest, connect });
            // The log is added first so the top panel docks first and the filling list takes only
            // the space left below it.
            Controls.AddRange(new Control[] { log, top });
            connect.Click += async (s, e) => await Connect();
        }

        public ClientGUI(string destination) : this()
        {
            dest.Text = destination;
        }

        public ClientGUI(string LocalServer, string destination, int port) : this(destination)
        {
            server.Text = LocalServer;
            this.port.Value = port;
            Shown += async (s, e) => await Connect();
        }

        async Task Connect()
        {
            // Returns before the button is disabled, so the user can retry at once.
            if (server.Text == string.Empty) {
                log.Items.Add("A server is needed.");
                return;
            }
            connect.Enabled = false;
            try {
                using (var client = new TcpClient()) {
                    await client.ConnectAsync(server.Text, (int)port.Value);
                    log.Items.Add("Connected to " + server.Text);
                    // The address that reached the server picks the interface udp-receiver listens
                    // on.
                    var local = ((IPEndPoint)client.Client.LocalEndPoint).Address;
                    var reader = new StreamReader(client.GetStream());
                    string name;
                    while ((name = await reader.ReadLineAsync()) != null) {
                        // Any directory part sent by the server is dropped, so "a/b/x.img" becomes
                        // dest\x.img.
                        string path = Path.Combine(dest.Text, Path.GetFileName(name));
                        var receiver = Process.Start(new ProcessStartInfo("udp-receiver",
                            $"--interface {local} --portbase {port.Value} --nokbd --file \"{path.Replace("\\", "\\\\").Replace("\"", "\\\"")}\"") { UseShellExecute = false });
                        // Waiting on a pool thread keeps the window responsive, and the await
                        // resumes on the UI thread before the log is updated.
                        await Task.Run(() => receiver.WaitForExit());
                        log.Items.Add((receiver.ExitCode == 0 ? "Received " : "Failed to receive ") + path);
                    }
                    log.Items.Add("Disconnected.");
                }
            } catch (Exception ex) {
                // A refused connection or a failed process start ends the session here.
                log.Items.Add(ex.Message);
            }
            connect.Enabled = true;
        }
    }
}
