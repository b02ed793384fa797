/*
 * Tests the upload programs that watch local folders and post files to the site. Each test writes
 * an input file under a Windows-style path inside the workspace, then starts the program with a
 * user name and password, plus more arguments for some. It then waits for a backup file, a logged
 * request or the program's output. Accepted files must be backed up and removed, while a site
 * reply of ERROR must leave the file in place. The abattoir test also checks the label text
 * forwarded to a printer over a pseudo-terminal cable.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace JaldeZo.Tests
{
    public class UploadDaemonTests
    {
        [Fact]
        public void WeighScalePostsEachWeightsFileAndKeepsItAsBup()
        {
            using (Workspace w = new Workspace())
            {
                // Relative to the workspace, so the program, running from there, finds it under
                // the same path.
                w.Write("C:/JaldeZo/weights/scale1.csv", "UK123456700031,512\n");
                w.Start("SyncWithWeighScale", "farmer secret", new StringBuilder());
                // The .bup file appearing is taken as the sign that the post has finished.
                Assert.True(Programs.WaitFor(() => File.Exists(w.At("C:/JaldeZo/weights/scale1.csv.bup")), 30000));
                var request = w.Requests.Single();
                Assert.Equal("POST /public/UploadFromAbattoir.aspx?Type=Weight&Username=farmer&Password=secret", request.Key);
                Assert.Equal("UK123456700031,512\n", request.Value);
                // The original is gone once the backup exists.
                Assert.False(File.Exists(w.At("C:/JaldeZo/weights/scale1.csv")));
            }
        }

        [Fact]
        public void WeighScaleKeepsAFileTheSiteRefused()
        {
            using (Workspace w = new Workspace())
            {
                // The site answers ERROR for this page, so the file must not be treated as
                // uploaded.
                w.Reply("UploadFromAbattoir.aspx", "ERROR");
                w.Write("C:/JaldeZo/weights/scale1.csv", "UK123456700031,512\n");
                w.Start("SyncWithWeighScale", "farmer secret", new StringBuilder());
                // Waits for the refused post, then one more second, so that a rename which should
                // not happen would have time to show.
                Assert.True(Programs.WaitFor(() => w.Requests.Count >= 1, 30000));
                System.Threading.Thread.Sleep(1000);
                Assert.True(File.Exists(w.At("C:/JaldeZo/weights/scale1.csv")));
                Assert.False(File.Exists(w.At("C:/JaldeZo/weights/scale1.csv.bup")));
            }
        }

        [Fact]
        public void SybeTixPostsSheepCarcassFilesAndKeepsThemAsBup()
        {
            using (Workspace w = new Workspace())
            {
                // Same flow as the weigh scale, with the sheep carcass type in the query.
                w.Write("C:/inetpub/ftproot/sybetix/kill.csv", "372 1234 5678,21.4,R3\n");
                w.Start("SyncWithSybeTix", "abattoir pw", new StringBuilder());
                Assert.True(Programs.WaitFor(() => File.Exists(w.At("C:/inetpub/ftproot/sybetix/kill.csv.bup")), 30000));
                var request = w.Requests.Single();
                Assert.Equal("POST /public/UploadFromAbattoir.aspx?Type=SybeTixSheepCarcass&Username=abattoir&Password=pw", request.Key);
                Assert.Equal("372 1234 5678,21.4,R3\n", request.Value);
            }
        }

        [Fact]
        public void SybeTixKeepsAFileTheSiteRefused()
        {
            using (Workspace w = new Workspace())
            {
                w.Reply("UploadFromAbattoir.aspx", "ERROR");
                w.Write("C:/inetpub/ftproot/sybetix/kill.csv", "372 1234 5678,21.4,R3\n");
                w.Start("SyncWithSybeTix", "abattoir pw", new StringBuilder());
                Assert.True(Programs.WaitFor(() => w.Requests.Count >= 1, 30000));
                System.Threading.Thread.Sleep(1000);
                Assert.True(File.Exists(w.At("C:/inetpub/ftproot/sybetix/kill.csv")));
            }
        }

        [Fact]
        public void PrecisionMeasurementsArePostedWithTheirTypeAndSupplier()
        {
            using (Workspace w = new Workspace())
            {
                w.Write("C:/JaldeZo/PrecisionMeasurements/COM7131.csv", "ABC123,  38.50 C ,11/12/2026 10:00:00.000\n");
                // The third and fourth arguments become MeasurementType and SupplierID in the
                // query.
                w.Start("TransferPrecisionMeasurements", "farmer secret Temperature 4", new StringBuilder());
                Assert.True(Programs.WaitFor(() => File.Exists(w.At("C:/JaldeZo/PrecisionMeasurements/COM7131.csv.bup")), 30000));
                var request = w.Requests.Single();
                Assert.Equal("POST /public/UploadPrecisionMeasurement.aspx?Username=farmer&Password=secret&MeasurementType=Temperature&SupplierID=4", request.Key);
                Assert.Equal("ABC123,  38.50 C ,11/12/2026 10:00:00.000\n", request.Value);
            }
        }

        [Fact]
        public void AbattoirUploadsAnimalFilesAndPrintsTheBarcodesTheSiteSends()
        {
            using (Workspace w = new Workspace())
            {
                // The site's reply is label text that the program must send to the printer
                // unchanged.
                w.Reply("UploadFromAbattoir.aspx", "^XA^FDUK9123456700031^FS^XZ");
                w.Write("C:/Aphisdata/day1.anl", "UK9123456700031,Bull,CHX\n");
                w.Cable("COM9", "printer");
                StringBuilder output = new StringBuilder();
                // COM9 is the printer's end of the cable; the shim is preloaded as for the other
                // serial programs.
                w.Start("SyncWithAbattoir", "abattoir pw COM9", output, w.Environment("LD_PRELOAD", Programs.Shim));
                // The printer end is opened before the post is awaited and read once after it.
                using (FileStream printer = new FileStream(w.At("printer"), FileMode.Open, FileAccess.Read))
                {
                    Assert.True(Programs.WaitFor(() => w.Requests.Count == 1, 30000), Programs.Text(output));
                    byte[] buffer = new byte[64];
                    int n = printer.Read(buffer, 0, buffer.Length);
                    Assert.Equal("^XA^FDUK9123456700031^FS^XZ", Encoding.ASCII.GetString(buffer, 0, n));
                }
                var request = w.Requests.Single();
                Assert.Equal("POST /public/UploadFromAbattoir.aspx?Username=abattoir&Password=pw", request.Key);
                Assert.Equal("UK9123456700031,Bull,CHX\n", request.Value);
                Assert.False(File.Exists(w.At("C:/Aphisdata/day1.anl")));
                // The input file is gone and exactly one file starting with backup. is left in the
                // folder.
                Assert.Single(Directory.GetFiles(w.At("C:/Aphisdata"), "backup.*"));
            }
        }

        [Fact]
        public void AbattoirStopsWhenItsPrinterCannotBeOpened()
        {
            using (Workspace w = new Workspace())
            {
                string output;
                // no-such-port has no cable, so opening it fails; the run is limited to 30
                // seconds, and only its output and the absence of requests are checked.
                w.Run("SyncWithAbattoir", "abattoir pw no-such-port", out output, pTimeout: 30000);
                Assert.Contains("Cannot open connection with printer", output);
                Assert.Empty(w.Requests);
            }
        }
    }
}
