/*
 * Supplies the harness that the program tests share. Programs finds the solution folder, builds
 * paths to the built executables, and starts processes with output and error gathered into one
 * locked StringBuilder. It also runs processes to an exit code with a timeout and starts local
 * mail servers. Workspace gives each test a fresh temporary folder, starts the local site script
 * on a free port, points http_proxy at it through Environment, and reads back what the site
 * logged. Dispose kills the processes started through Workspace.Start or Cable, and the site,
 * before deleting the folder; callers of Programs.Start stop their own processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace JaldeZo.Tests
{
    /// <summary>
    /// Runs the built console programs under Mono, the way their users start them, against the stand-ins of stubs/.
    /// </summary>
    static class Programs
    {
        /// <summary>
        /// Resolved once, when Programs is first used; every path below is built from it.
        /// </summary>
        public static readonly string Root = findRoot();

        /// <summary>
        /// Walks up from the test assembly's folder one parent at a time until one holds
        /// JaldeZo.sln; if none does, the loop passes the file-system root and null is returned.
        /// </summary>
        private static string findRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "JaldeZo.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        public static string Exe(string pName)
        {
            // For AphisReg this gives Root/programs/AphisReg/bin/Debug/net48/AphisReg.exe, which
            // must already be built.
            return Path.Combine(Root, "programs", pName, "bin", "Debug", "net48", pName + ".exe");
        }

        public static string Shim
        {
            get
            {
                string shim = Path.Combine(Root, "stubs", "serial", "ptyshim.so");
                // Compiled with gcc from ptyshim.c on first use and reused for as long as the .so
                // file exists.
                if (!File.Exists(shim))
                {
                    Run("gcc", "-shared -fPIC -o \"" + shim + "\" \"" + Path.Combine(Root, "stubs", "serial", "ptyshim.c") + "\" -ldl", Root, null, null, 60000);
                }
                return shim;
            }
        }

        public static int FreePort()
        {
            // Binding to port 0 lets the system choose an unused loopback port; the listener is
            // stopped so the site can bind that number itself.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Starts a process with its output gathered in pOutput.</summary>
        public static Process Start(string pFile, string pArguments, string pWorkDir, IDictionary<string, string> pEnvironment, StringBuilder pOutput)
        {
            // Standard input is redirected as well, so Run can feed it and close it.
            ProcessStartInfo info = new ProcessStartInfo(pFile, pArguments)
            {
                WorkingDirectory = pWorkDir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            if (pEnvironment != null)
            {
                // Only the given variables are set; the rest of the test process's environment is
                // inherited, because ProcessStartInfo.EnvironmentVariables starts from it.
                foreach (KeyValuePair<string, string> e in pEnvironment) info.EnvironmentVariables[e.Key] = e.Value;
            }
            Process p = new Process { StartInfo = info };
            // Output and error lines land in the same builder, in arrival order, from reader
            // threads, hence the lock that Text also takes; a null line marks the end of a stream
            // and is skipped.
            DataReceivedEventHandler gather = (s, e) => { if (e.Data != null) lock (pOutput) pOutput.AppendLine(e.Data); };
            p.OutputDataReceived += gather;
            p.ErrorDataReceived += gather;
            p.Start();
            // Asynchronous reading can only begin after Start; from then on the handlers fill
            // pOutput until the streams close.
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        /// <summary>Runs a process to its end (killing it past pTimeout) and gives its exit code and output.</summary>
        public static int Run(string pFile, string pArguments, string pWorkDir, IDictionary<string, string> pEnvironment, string pInput, int pTimeout, out string pOutput)
        {
            StringBuilder output = new StringBuilder();
            using (Process p = Start(pFile, pArguments, pWorkDir, pEnvironment, output))
            {
                if (pInput != null) p.StandardInput.Write(pInput);
                // Closing input tells a program that reads the console that no more lines follow,
                // even when pInput is null.
                p.StandardInput.Close();
                // On timeout the process is killed and waited for, so a hung program still yields
                // its output and a result.
                if (!p.WaitForExit(pTimeout))
                {
                    p.Kill();
                    p.WaitForExit();
                }
                // The parameterless WaitForExit also waits for the asynchronous output handlers to
                // finish, so the snapshot below holds every line.
                p.WaitForExit();
                lock (output) pOutput = output.ToString();
                // Gives -1 only when the process is not marked as exited.
                return p.HasExited ? p.ExitCode : -1;
            }
        }

        /// <summary>
        /// Same run with the output dropped, used for helper commands such as gcc, chmod, chown and
        /// the port checks.
        /// </summary>
        public static int Run(string pFile, string pArguments, string pWorkDir, IDictionary<string, string> pEnvironment, string pInput, int pTimeout)
        {
            string output;
            return Run(pFile, pArguments, pWorkDir, pEnvironment, pInput, pTimeout, out output);
        }

        /// <summary>Starts the mail server of localhost (Debian's aiosmtpd on port 25), gathering what it gets in pMail.</summary>
        public static Process StartSmtp(string pWorkDir, StringBuilder pMail)
        {
            // Python's -u makes its output unbuffered, so received mail reaches pMail as it
            // arrives; readers must lock pMail, as Text does.
            Process smtp = Start("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:25", pWorkDir, null, pMail);
            // Polls every 200 ms, for up to 10 seconds, until a bash /dev/tcp connection to port
            // 25 succeeds; after that it returns the server process either way.
            WaitFor(() => Run("bash", "-c \"exec 3<>/dev/tcp/127.0.0.1/25\"", pWorkDir, null, null, 5000) == 0, 10000);
            return smtp;
        }

        /// <summary>
        /// Starts Debian's Dovecot as the POP3 server of localhost (port 110, the port the library calls) with one mailbox,
        /// pUser with pPassword, holding pMails; the returned action stops it.
        /// </summary>
        public static Action StartPop3(string pWorkDir, string pUser, string pPassword, params string[] pMails)
        {
            string maildir = Path.Combine(pWorkDir, "home", pUser, "Maildir");
            foreach (string sub in new[] { "new", "cur", "tmp" }) Directory.CreateDirectory(Path.Combine(maildir, sub));
            // Each mail becomes new/1.mail, new/2.mail and so on, with line ends turned into CRLF.
            for (int i = 0; i < pMails.Length; i++) File.WriteAllText(Path.Combine(maildir, "new", (i + 1) + ".mail"), pMails[i].Replace("\n", "\r\n"));
            // A passwd-file entry with the password in plain form, matching scheme=PLAIN in the
            // passdb below.
            File.WriteAllText(Path.Combine(pWorkDir, "users"), pUser + ":{PLAIN}" + pPassword + "\n");
            string conf = Path.Combine(pWorkDir, "dovecot.conf");
            // Doubled braces are literal braces for string.Format, and {0} is the work folder, so
            // runtime state, the log, the user file and the mail homes all stay inside it.
            File.WriteAllText(conf, string.Format("protocols = pop3\nlisten = 127.0.0.1\nbase_dir = {0}/run\nstate_dir = {0}/run\nlog_path = {0}/dovecot.log\n" +
                "ssl = no\ndisable_plaintext_auth = no\nfirst_valid_uid = 1\npop3_uidl_format = %08Xu%08Xv\nmail_location = maildir:~/Maildir\n" +
                "passdb {{\n  driver = passwd-file\n  args = scheme=PLAIN {0}/users\n}}\nuserdb {{\n  driver = static\n  args = uid=mail gid=mail home={0}/home/%u\n}}\n" +
                "service pop3-login {{\n  inet_listener pop3 {{\n    port = 110\n  }}\n}}\n", pWorkDir));
            // The userdb runs mailboxes as uid and gid mail, so the mail homes are handed to that
            // user.
            Run("chown", "-R mail:mail \"" + Path.Combine(pWorkDir, "home") + "\"", pWorkDir, null, null, 10000);
            // -F keeps Dovecot in the foreground, so the process lives until it is stopped.
            Process dovecot = Start("dovecot", "-F -c \"" + conf + "\"", pWorkDir, null, new StringBuilder());
            WaitFor(() => Run("bash", "-c \"exec 3<>/dev/tcp/127.0.0.1/110\"", pWorkDir, null, null, 5000) == 0, 10000);
            // The returned action asks doveadm to stop the server through the same config file,
            // then waits up to 10 seconds for the process to end.
            return () => { Run("doveadm", "-c \"" + conf + "\" stop", pWorkDir, null, null, 30000); dovecot.WaitForExit(10000); };
        }

        /// <summary>Starts a service stand-in of stubs/ (a Python listener) and waits for it to listen.</summary>
        public static Process StartStandIn(string pScript, string pArguments)
        {
            StringBuilder output = new StringBuilder();
            // Runs from Root with the script under stubs/; the wait for "listening" gives up after
            // 10 seconds.
            Process p = Start("python3", "\"" + Path.Combine(Root, "stubs", pScript) + "\" " + pArguments, Root, null, output);
            WaitFor(() => { lock (output) return output.ToString().Contains("listening"); }, 10000);
            return p;
        }

        /// <summary>What a started program has written so far (its output is gathered on other threads).</summary>
        public static string Text(StringBuilder pOutput)
        {
            lock (pOutput) return pOutput.ToString();
        }

        /// <summary>
        /// Checks pCondition every 200 ms until pTimeout milliseconds pass, then once more, so a
        /// condition that turns true right at the deadline still counts; with pTimeout 0 only that
        /// last check runs.
        /// </summary>
        public static bool WaitFor(Func<bool> pCondition, int pTimeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < pTimeout)
            {
                if (pCondition()) return true;
                Thread.Sleep(200);
            }
            return pCondition();
        }

        public static string Cp1252(byte[] pData)
        {
            return Encoding.GetEncoding(1252).GetString(pData);
        }
    }

    /// <summary>A working folder for one run of a program, with the web-site stand-in the program reaches.</summary>
    sealed class Workspace : IDisposable
    {
        /// <summary>
        /// A temporary folder named jaldezo- plus the 32 hex digits of a new GUID; it is every
        /// program's working directory.
        /// </summary>
        public readonly string Dir;
        public readonly string Replies;
        public readonly int Port;
        /// <summary>
        /// Folder the site writes its *.request files into; Requests reads them back.
        /// </summary>
        private readonly string log;
        /// <summary>
        /// Processes from Start and Cable, which Dispose kills.
        /// </summary>
        private readonly List<Process> processes = new List<Process>();
        private readonly Process site;

        public Workspace()
        {
            Dir = Path.Combine(Path.GetTempPath(), "jaldezo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Replies = Path.Combine(Dir, "site-replies");
            log = Path.Combine(Dir, "site-log");
            Directory.CreateDirectory(Replies);
            Port = Programs.FreePort();
            StringBuilder output = new StringBuilder();
            // The site is told its port, where to log requests and where to find reply files; the
            // constructor then waits up to 10 seconds for it to print listening.
            site = Programs.Start("python3", string.Format("\"{0}\" --port {1} --log \"{2}\" --replies \"{3}\"",
                Path.Combine(Programs.Root, "stubs", "jaldezo-site", "site.py"), Port, log, Replies), Dir, null, output);
            Programs.WaitFor(() => { lock (output) return output.ToString().Contains("listening"); }, 10000);
        }

        public string At(string pRelative)
        {
            return Path.Combine(Dir, pRelative);
        }

        public void Write(string pRelative, string pText)
        {
            string file = At(pRelative);
            // Creates missing folders; for "C:/JaldeZo/weights/scale1.csv" they land inside Dir,
            // since that path is not rooted on Linux.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, pText);
        }

        public void Reply(string pPage, string pText)
        {
            // Writes the text under the page's name in the folder the site was given as --replies.
            File.WriteAllText(Path.Combine(Replies, pPage), pText);
        }

        /// <summary>The requests the site got: the method and path with its query, and the body.</summary>
        public List<KeyValuePair<string, string>> Requests
        {
            get
            {
                List<KeyValuePair<string, string>> requests = new List<KeyValuePair<string, string>>();
                // An empty list until the site has logged anything.
                if (!Directory.Exists(log)) return requests;
                // Files are taken in ordinal name order, the order the tests compare against.
                foreach (string file in Directory.GetFiles(log, "*.request").OrderBy(f => f, StringComparer.Ordinal))
                {
                    string text = Programs.Cp1252(File.ReadAllBytes(file));
                    // Everything before the first blank line is the key (the request line with its
                    // query), and everything after it is the body.
                    int split = text.IndexOf("\n\n", StringComparison.Ordinal);
                    requests.Add(new KeyValuePair<string, string>(text.Substring(0, split), text.Substring(split + 2)));
                }
                return requests;
            }
        }

        public Dictionary<string, string> Environment(params string[] pMore)
        {
            // http_proxy always points at this workspace's site, so a program's web requests are
            // logged here.
            Dictionary<string, string> env = new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + Port } };
            // pMore holds name-value pairs, and a trailing unpaired name is ignored;
            // Environment("LD_PRELOAD", shim) gives two entries, and a pair named http_proxy would
            // replace the default.
            for (int i = 0; i + 1 < pMore.Length; i += 2) env[pMore[i]] = pMore[i + 1];
            return env;
        }

        /// <summary>Runs a program to its end from the working folder.</summary>
        public int Run(string pProgram, string pArguments, out string pOutput, Dictionary<string, string> pEnvironment = null, string pInput = null, int pTimeout = 120000)
        {
            // Without pEnvironment the default Environment() is used, so the site proxy is set
            // either way.
            return Programs.Run("mono", "\"" + Programs.Exe(pProgram) + "\" " + pArguments, Dir, pEnvironment ?? Environment(), pInput, pTimeout, out pOutput);
        }

        /// <summary>Starts a program that runs until it is stopped; the workspace stops it.</summary>
        public Process Start(string pProgram, string pArguments, StringBuilder pOutput, Dictionary<string, string> pEnvironment = null)
        {
            Process p = Programs.Start("mono", "\"" + Programs.Exe(pProgram) + "\" " + pArguments, Dir, pEnvironment ?? Environment(), pOutput);
            // Tracked so that Dispose kills it if it is still running.
            processes.Add(p);
            return p;
        }

        /// <summary>A socat pseudo-terminal pair standing for a serial cable: pPort for the program, pDevice for the device.</summary>
        public void Cable(string pPort, string pDevice)
        {
            StringBuilder output = new StringBuilder();
            // socat links two raw pseudo-terminals without echo; the links are made relative to
            // Dir, where the programs run.
            processes.Add(Programs.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", pPort, pDevice), Dir, null, output));
            // Waits up to 10 seconds for both links to exist.
            Programs.WaitFor(() => File.Exists(At(pPort)) && File.Exists(At(pDevice)), 10000);
        }

        /// <summary>Copies a stand-in program of stubs/ into the folder under the name the program calls.</summary>
        public void Install(string pStub, string pFolder, string pName)
        {
            string target = Path.Combine(At(pFolder), pName);
            Directory.CreateDirectory(At(pFolder));
            // Overwrites any file already there; chmod then makes the copy executable.
            File.Copy(Path.Combine(Programs.Root, "stubs", pStub), target, true);
            Programs.Run("chmod", "+x \"" + target + "\"", Dir, null, null, 10000);
        }

        public void Dispose()
        {
            // The site is stopped last; a process that cannot be queried throws
            // InvalidOperationException, which is ignored so the rest are still stopped.
            foreach (Process p in processes.Concat(new[] { site }))
            {
                try
                {
                    if (!p.HasExited) p.Kill();
                    p.WaitForExit(5000);
                }
                catch (InvalidOperationException)
                {
                }
            }
            try
            {
                // Removes the folder and all it holds; an IOException, such as one from a file
                // still in use, is ignored and leaves the folder behind.
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
