/*
 * Drives the scheduled batch programs and the serial-port programs end to end. Each test opens a
 * Workspace, which runs a local web site and points http_proxy at it, then starts a built program
 * under Mono. It then checks what the site logged, the files written, or the bytes that reached
 * the far end of a pseudo-terminal cable. Programs that keep running are killed in finally blocks
 * or by disposing the workspace; the others are run to their exit code. Timing rests on polling
 * with Programs.WaitFor plus short fixed sleeps before checking that nothing more happened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>In the database collection: the notices of the database tests use the same mail port 25.</summary>
    [Collection("database")]
    public class BatchProgramTests
    {
        /// <summary>
        /// faketime makes the program see a clock inside hour ten, so it should make its
        /// registration call at once; the test waits up to a minute for the first logged request.
        /// </summary>
        [Fact]
        public void AphisRegCallsTheBatchRegistrationDuringHourTen()
        {
            using (Workspace w = new Workspace())
            {
                StringBuilder output = new StringBuilder();
                var process = Programs.Start("faketime", "'2026-12-11 10:15:00' mono \"" + Programs.Exe("AphisReg") + "\"", w.Dir, w.Environment(), output);
                try
                {
                    // The failure message is the program's output so far, so a timeout shows what
                    // it printed.
                    Assert.True(Programs.WaitFor(() => w.Requests.Count >= 1, 60000), Programs.Text(output));
                    // then it sleeps out the hour: one call in the run
                    System.Threading.Thread.Sleep(2000);
                    Assert.Single(w.Requests);
                }
                finally
                {
                    // AphisReg keeps running after its call, so it is killed here even when an
                    // assertion fails; the workspace's Dispose does not track it, because it was
                    // started through Programs.Start rather than Workspace.Start.
                    process.Kill();
                }
                // The key is the request line with its query as the site logged it; it is read
                // after the kill, when no further request can arrive.
                Assert.Equal("GET /public/BatchAphisReg.aspx?Password=YOUR_BATCH_PASSWORD&UserID=1", w.Requests[0].Key);
            }
        }

        [Fact]
        public void AphisRegWaitsOutsideHourTen()
        {
            using (Workspace w = new Workspace())
            {
                StringBuilder output = new StringBuilder();
                // Same run with the clock in hour nine: the program should only wait.
                var process = Programs.Start("faketime", "'2026-12-11 09:15:00' mono \"" + Programs.Exe("AphisReg") + "\"", w.Dir, w.Environment(), output);
                try
                {
                    // The wake-up message shows the program has reached its hour check; the
                    // two-second pause then gives any call time to reach the site log before the
                    // empty check.
                    Assert.True(Programs.WaitFor(() => Programs.Text(output).Contains("Waking up to check"), 60000), Programs.Text(output));
                    System.Threading.Thread.Sleep(2000);
                    Assert.Empty(w.Requests);
                }
                finally
                {
                    process.Kill();
                }
            }
        }

        [Fact]
        public void BatchCallsMailsANoticeBeforeEachOfItsFiveCalls()
        {
            using (Workspace w = new Workspace())
            {
                StringBuilder mail = new StringBuilder();
                // The mail server must be listening on port 25 before BatchCalls starts, since the
                // next test shows the program stops without any call when it cannot mail.
                var smtp = Programs.StartSmtp(w.Dir, mail);
                try
                {
                    string output;
                    int code = w.Run("BatchCalls", "", out output);
                    Assert.True(code == 0, output);
                    // Each key ends with the type, taken after "&Type=" (six characters), so a key
                    // ending "&Type=BCMS" yields "BCMS"; the sequence must match in order, and
                    // Requests reads the log in ordinal file-name order.
                    Assert.Equal(new[] { "BCMS", "Notification", "AphisBirth", "AphisDeath", "AphisStillBorn" },
                        w.Requests.Select(r => r.Key.Substring(r.Key.IndexOf("&Type=", StringComparison.Ordinal) + 6)));
                    Assert.All(w.Requests, r => Assert.StartsWith("GET /public/BatchAphisReg.aspx?Password=YOUR_BATCH_PASSWORD&UserID=1&Type=", r.Key));
                    // Mail reaches the server's output on reader threads, so the test waits for
                    // the subject of the last call before checking all five.
                    Assert.True(Programs.WaitFor(() => mail.ToString().Contains("Batch call to APHIS Stillborn"), 10000), mail.ToString());
                    string mails = mail.ToString();
                    foreach (string subject in new[] { "BCMS", "Notifications", "APHIS Births", "APHIS Death", "APHIS Stillborn" })
                        Assert.Contains("Subject: Batch call to " + subject, mails);
                    Assert.Contains("To: <info@herdservice.example>", mails);
                }
                finally
                {
                    smtp.Kill();
                }
            }
        }

        /// <summary>
        /// Relies on nothing listening on port 25; the database collection keeps the tests that
        /// start the mail server from running at the same time.
        /// </summary>
        [Fact]
        public void BatchCallsStopsBeforeAnyCallWhenItCannotMail()
        {
            using (Workspace w = new Workspace())
            {
                string output;
                int code = w.Run("BatchCalls", "", out output);
                Assert.NotEqual(0, code);
                Assert.Empty(w.Requests);
            }
        }

        [Fact]
        public void ReaderSoftwareIsDownloadedToTheFileNamed()
        {
            using (Workspace w = new Workspace())
            {
                w.Reply("DownloadReaderSoftware.aspx", "READER APPLICATION 2.1");
                Directory.CreateDirectory(w.At("reader"));
                string output;
                // The quoted "p&w" is one argument, and the expected query shows it URL-encoded as
                // %26. The arguments are user, password, folder, file name and type.
                // MONO_IOMAP=all is Mono's option for Windows-style path handling.
                int code = w.Run("DownloadReaderSoftware", "bob \"p&w\" reader app.bin CF", out output, w.Environment("MONO_IOMAP", "all"));
                Assert.True(code == 0, output);
                Assert.Equal("READER APPLICATION 2.1", File.ReadAllText(w.At("reader/app.bin")));
                // Folder and file name do not appear in the query; they only decide where the
                // reply body is saved.
                Assert.Equal("POST /public/DownloadReaderSoftware.aspx?Username=bob&Password=p%26w&Type=CF", w.Requests.Single().Key);
            }
        }

        [Fact]
        public void ReaderSoftwareNeedsAllItsArguments()
        {
            using (Workspace w = new Workspace())
            {
                string output;
                // With only user and password the program must fail before contacting the site.
                Assert.NotEqual(0, w.Run("DownloadReaderSoftware", "bob pw", out output));
                Assert.Empty(w.Requests);
            }
        }
    }

    /// <summary>
    /// Not in the database collection, so xUnit may run these alongside other classes; each cable
    /// lives in its own workspace folder.
    /// </summary>
    public class SerialProgramTests
    {
        [Fact]
        public void ListenAndTransferPostsTheIDsFramedBySTXAndETX()
        {
            using (Workspace w = new Workspace())
            {
                // COM5 in the workspace folder is the program's end of a socat pair and reader is
                // the device end; the program runs from that folder and is given the name COM5.
                w.Cable("COM5", "reader");
                StringBuilder output = new StringBuilder();
                // The library built by Programs.Shim is preloaded into the program; the workspace
                // kills the process at dispose if it is still running.
                var program = w.Start("ListenAndTransfer", "COM5 bob \"p&w\"", output, w.Environment("LD_PRELOAD", Programs.Shim));
                Assert.True(Programs.WaitFor(() => Programs.Text(output).Contains("Starting"), 60000), Programs.Text(output));
                // A short pause after the start message, before the device side writes.
                System.Threading.Thread.Sleep(1500);
                File.WriteAllText(w.At("reader"), "noise\n\u0002UK9123456700031\nUK9123456700032\n\u0003\n");
                Assert.True(program.WaitForExit(30000), Programs.Text(output));
                var request = w.Requests.Single();
                Assert.Equal("POST /public/ListenAndTransfer.aspx?Username=bob&Password=p%26w", request.Key);
                Assert.Equal("UK9123456700031UK9123456700032", request.Value);
            }
        }

        [Fact]
        public void TemperaturesTypedAtTheConsoleGoToTheReceiver()
        {
            using (Workspace w = new Workspace())
            {
                w.Cable("COM7", "receiver");
                // The device end is opened before the run and read once after the program exits.
                using (FileStream receiver = new FileStream(w.At("receiver"), FileMode.Open, FileAccess.Read))
                {
                    string output;
                    // Console input is two lines, START and quit; the program must end with code 0
                    // within 30 seconds.
                    int code = w.Run("ReadAndStoreTempPM", "COM7", out output, w.Environment("LD_PRELOAD", Programs.Shim), "START\nquit\n", 30000);
                    Assert.True(code == 0, output);
                    byte[] buffer = new byte[64];
                    int n = receiver.Read(buffer, 0, buffer.Length);
                    // One read of up to 64 bytes: the typed words arrive without their line
                    // breaks, and quit is sent to the device as well before the program ends.
                    Assert.Equal("STARTquit", Encoding.ASCII.GetString(buffer, 0, n));
                }
            }
        }

        [Fact]
        public void ReceiverBytesBecomeIdTemperatureAndTimeLines()
        {
            // Mono never raises SerialPort.DataReceived: the program's own handler is called here as the event would call it
            using (Workspace w = new Workspace())
            {
                w.Cable("COM7", "receiver");
                Directory.CreateDirectory(w.At("C:/JaldeZo/PrecisionMeasurements"));
                // The script opens COM7 itself and loads the built program by reflection. It
                // builds SerialDataReceivedEventArgs through its non-public constructor with
                // SerialData.Chars, then invokes the private static p_DataReceived with the port
                // as sender.
                File.WriteAllText(w.At("handler.cs"), @"
using System; using System.IO.Ports; using System.Reflection;
var port = new SerialPort(""COM7"", 9600); port.Open();
var handler = Assembly.LoadFrom(@""" + Programs.Exe("ReadAndStoreTempPM") + @""").GetType(""ReadAndStoreTempPM"").GetMethod(""p_DataReceived"", BindingFlags.NonPublic | BindingFlags.Static);
var args = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null);
handler.Invoke(null, new object[] { port, args });
port.Close();
");
                StringBuilder output = new StringBuilder();
                // Run by Mono's csharp script runner from the workspace folder, so COM7 resolves
                // to the cable link; only LD_PRELOAD is set, without http_proxy.
                var script = Programs.Start("csharp", "handler.cs", w.Dir, new Dictionary<string, string> { { "LD_PRELOAD", Programs.Shim } }, output);
                // Three seconds let the script start and open its port before the receiver sends.
                System.Threading.Thread.Sleep(3000);
                // Two records, each starting with '-' and ending in a carriage return: an id, then
                // a temperature field kept with its spaces.
                File.WriteAllText(w.At("receiver"), "-ABC123  38.50 C \r-XYZ789  39.10 C \r");
                Assert.True(script.WaitForExit(30000), Programs.Text(output));
                string file = Directory.GetFiles(w.At("C:/JaldeZo/PrecisionMeasurements"), "COM7*.csv").Single();
                string[] lines = File.ReadAllText(file).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, lines.Length);
                Assert.StartsWith("ABC123,  38.50 C ,", lines[0]);
                Assert.StartsWith("XYZ789,  39.10 C ,", lines[1]);
                // In "XYZ789,  39.10 C ," the id and comma take 7 characters and the temperature
                // 10, so the last comma sits at index 17 and the time starts at 18; ParseExact
                // throws, failing the test, if the time has another format.
                DateTime.ParseExact(lines[1].Substring(18), "dd/MM/yyyy HH:mm:ss.fff", null);
            }
        }
    }
}
