// Stand-in for the Pop3Reader.POP3 client class that ExternalInterfaceManager/AbattoirEventsLoader.cs reads
// kill-sheet e-mails with. The original component is not in this repository and no package serves it; this one
// speaks POP3 (RFC 1939) over a TcpClient, with only the members the library calls.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Pop3Reader
{
    public class POP3
    {
        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;

        /// <summary>Connects and logs in with USER and PASS; answers "-ERR" when either fails.</summary>
        public string DoConnect(string pHost, int pPort, string pUser, string pPassword)
        {
            try
            {
                client = new TcpClient(pHost, pPort);
                NetworkStream stream = client.GetStream();
                reader = new StreamReader(stream, Encoding.GetEncoding(1252));
                writer = new StreamWriter(stream, Encoding.GetEncoding(1252)) { NewLine = "\r\n", AutoFlush = true };
                string reply = reader.ReadLine();
                if (!isOk(reply)) return "-ERR";
                if (!isOk(send("USER " + pUser))) return "-ERR";
                reply = send("PASS " + pPassword);
                return isOk(reply) ? reply : "-ERR";
            }
            catch (Exception)
            {
                return "-ERR";
            }
        }

        /// <summary>The STAT reply: "+OK count size".</summary>
        public string GetStat()
        {
            return send("STAT");
        }

        /// <summary>The whole message, its lines joined with CRLF, dot-stuffing undone.</summary>
        public string Retr(int pMessage)
        {
            if (!isOk(send("RETR " + pMessage))) return "";
            StringBuilder message = new StringBuilder();
            string line;
            while ((line = reader.ReadLine()) != null && line != ".")
            {
                message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
            }
            return message.ToString();
        }

        public void Dele(int pMessage)
        {
            send("DELE " + pMessage);
        }

        public void Quit()
        {
            if (client == null) return;
            try
            {
                if (client.Connected) send("QUIT");
            }
            catch (IOException)
            {
            }
            client.Close();
            client = null;
        }

        private string send(string pCommand)
        {
            writer.WriteLine(pCommand);
            return reader.ReadLine() ?? "-ERR";
        }

        private static bool isOk(string pReply)
        {
            return pReply != null && pReply.StartsWith("+OK");
        }
    }
}
