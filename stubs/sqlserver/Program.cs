// Stand-in for Microsoft SQL Server (db.example / ExampleDatabase, which DatabaseInteraction.DataAccess connects to).
// A small TDS server on 127.0.0.1 that accepts any login and hands each SQL batch, stored-procedure call and
// transaction request to a PostgreSQL server, loading the T-SQL schema of db/ into it at start.
//   SqlServerStandIn --port 14330 --postgres "Host=/var/run/postgresql;Database=jaldezo;Username=root" --schema db
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        const int PACKET_SIZE = 4096;

        static int Main(string[] args)
        {
            int port = 14330;
            string postgres = "Host=/var/run/postgresql;Database=jaldezo";
            string schema = "db";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--postgres") postgres = args[i + 1];
                else if (args[i] == "--schema") schema = args[i + 1];
            }
            // Dates reach the server as text written day first (SystemConstants.CULTURE is en-GB)
            Backend.ConnectionString = postgres + ";Options=-c DateStyle=ISO,DMY;Include Error Detail=true";
            Backend.LoadSchema(schema);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => serve(client)) { IsBackground = true }.Start();
            }
        }

        static void serve(TcpClient pClient)
        {
            using (pClient)
            {
                NetworkStream stream = pClient.GetStream();
                PacketReader reader = new PacketReader(stream);
                TokenWriter output = new TokenWriter();
                Backend backend = null;
                byte[] descriptor = new byte[8];
                long nextTransaction = 1;
                try
                {
                    PacketType type;
                    byte[] data;
                    while (reader.ReadMessage(out type, out data))
                    {
                        switch (type)
                        {
                            case PacketType.PreLogin:
                                preLogin(output);
                                break;
                            case PacketType.Login7:
                                // A new Backend is opened for each LOGIN7 without reading the
                                // login record, so the user name, password, requested database and
                                // requested packet size the client sends have no effect.
                                backend = new Backend();
                                login(output);
                                break;
                            case PacketType.SqlBatch:
                                {
                                    TdsDataReader r = new TdsDataReader(data, 0);
                                    // The transaction descriptor found in the headers is dropped,
                                    // so no batch is checked against the transaction the client
                                    // names, where SQL Server would check it.
                                    r.SkipAllHeaders();
                                    backend.Batch(Encoding.Unicode.GetString(data, r.Position, data.Length - r.Position), output);
                                    break;
                                }
                            case PacketType.Rpc:
                                rpc(backend, data, output);
                                break;
                            case PacketType.TransactionManager:
                                {
                                    TdsDataReader r = new TdsDataReader(data, 0);
                                    r.SkipAllHeaders();
                                    ushort request = r.UShort();
                                    if (request == 5)
                                    {
                                        backend.Begin();
                                        descriptor = BitConverter.GetBytes(nextTransaction++);
                                        output.EnvChange(8, TokenWriter.BVarByte(descriptor), new byte[] { 0 });
                                    }
                                    else if (request == 7)
                                    {
                                        backend.Commit();
                                        output.EnvChange(9, new byte[] { 0 }, TokenWriter.BVarByte(descriptor));
                                    }
                                    else if (request == 8)
                                    {
                                        backend.Rollback();
                                        output.EnvChange(10, new byte[] { 0 }, TokenWriter.BVarByte(descriptor));
                                    }
                                    // A request code other than the three handled above changes
                                    // nothing and still gets a plain DONE with no error, where SQL
                                    // Server would act on it or report an error.
                                    output.Done(TokenWriter.TOKEN_DONE, TokenWriter.DONE_FINAL, 0);
                                    break;
                                }
                            // Attention only gets a DONE with the attention bit set. Each request
                            // is answered in full before the next message is read, so nothing is
                            // running to be cancelled.
                            case PacketType.Attention:
                                output.Done(TokenWriter.TOKEN_DONE, TokenWriter.DONE_ATTN, 0);
                                break;
                            default:
                                output.Error(50000, "Request type " + type + " is not served by the stand-in");
                                output.Done(TokenWriter.TOKEN_DONE, TokenWriter.DONE_ERROR, 0);
                                break;
                        }
                        output.Send(stream, PACKET_SIZE);
                    }
                }
                catch (IOException)
                {
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                finally
                {
                    if (backend != null) backend.Dispose();
                }
            }
        }

        static void preLogin(TokenWriter pOut)
        {
            byte[][] options = { new byte[] { 0x10, 0x00, 0x07, 0xD0, 0x00, 0x00 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[0], new byte[] { 0x00 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                pOut.Byte((byte)i);
                pOut.Byte((byte)(offset >> 8)); pOut.Byte((byte)offset);
                pOut.Byte((byte)(options[i].Length >> 8)); pOut.Byte((byte)options[i].Length);
                offset += options[i].Length;
            }
            pOut.Byte(0xFF);
            foreach (byte[] option in options) pOut.Bytes(option);
        }

        static void login(TokenWriter pOut)
        {
            // The current database is always reported as ExampleDatabase and the packet size as
            // 4096, whatever the login asked for; SQL Server reports the database and packet size
            // actually in use.
            pOut.EnvChange(1, TokenWriter.BVarCharBytes("ExampleDatabase"), TokenWriter.BVarCharBytes("master"));
            pOut.EnvChange(7, TokenWriter.BVarByte(TokenWriter.COLLATION), new byte[] { 0 });
            pOut.EnvChange(4, TokenWriter.BVarCharBytes(PACKET_SIZE.ToString()), TokenWriter.BVarCharBytes(PACKET_SIZE.ToString()));
            TokenWriter ack = new TokenWriter();
            ack.Byte(1);
            ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.BVarChar("Microsoft SQL Server");
            ack.Bytes(new byte[] { 0x10, 0x00, 0x07, 0xD0 });
            byte[] body = ack.ToArray();
            pOut.Byte(TokenWriter.TOKEN_LOGINACK);
            pOut.UShort(body.Length);
            pOut.Bytes(body);
            pOut.Done(TokenWriter.TOKEN_DONE, TokenWriter.DONE_FINAL, 0);
        }

        static void rpc(Backend pBackend, byte[] pData, TokenWriter pOut)
        {
            TdsDataReader r = new TdsDataReader(pData, 0);
            r.SkipAllHeaders();
            while (!r.AtEnd)
            {
                ushort nameLength = r.UShort();
                string name;
                if (nameLength == 0xFFFF)
                {
                    ushort procID = r.UShort();
                    name = procID == 10 ? "sp_executesql" : "proc" + procID;
                }
                else
                {
                    name = r.Unicode(nameLength);
                }
                r.UShort();
                List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
                while (!r.AtEnd)
                {
                    byte next = r.Byte();
                    if (next == 0xFF || next == 0x80) break;
                    r.Position--;
                    string parameter = r.BVarChar();
                    // The parameter's status flags byte is skipped, so parameters the client marks
                    // as output reach the backend as plain input values.
                    r.Byte();
                    object value = r.TypedValue();
                    parameters.Add(new KeyValuePair<string, object>(parameter, value ?? new TypedNull(r.LastType)));
                }
                pBackend.Call(name, parameters, pOut);
            }
        }
    }
}
