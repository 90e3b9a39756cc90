using System;
using System.Diagnostics;
using System.IO;

namespace KSeF.Tests
{
    /// <summary>
    /// Where the KSeF API stand-in that scripts/test.sh starts listens, the NIP and token it was
    /// started with, and a fresh folder for each test's files.
    /// </summary>
    static class KSeFStandIn
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("KSEF_URL") ?? "http://127.0.0.1:5080/";
        public static readonly string Nip = Environment.GetEnvironmentVariable("KSEF_NIP") ?? "5260250274";
        public static readonly string Token = Environment.GetEnvironmentVariable("KSEF_TOKEN") ?? "TESTTOKEN";

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ksef-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>GetCert, Initcom and GetAccesToken, as the host starts its work; returns the folder with the certificates.</summary>
        public static string Authenticate()
        {
            string folder = NewFolder();
            KSeF.GetCert(folder + "token.pem", folder + "sym.pem", Url);
            KSeF.Initcom(folder + "token.pem", Url, Token, Nip);
            KSeF.GetAccesToken(out _);
            return folder;
        }

        /// <summary>The sample FA(3) invoice under a new number, written into the folder.</summary>
        public static string Invoice(string folder, out string number)
        {
            number = "FV " + Guid.NewGuid().ToString("N").Substring(0, 8) + "/2026";
            string file = folder + "faktura-" + Guid.NewGuid().ToString("N") + ".xml";
            File.WriteAllText(file, File.ReadAllText("faktura.xml").Replace("FV 1/12/2026", number));
            return file;
        }

        /// <summary>Runs a program to its end and returns what it printed; a failure throws.</summary>
        public static string Run(string program, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(program + " " + arguments + " failed");
                return output;
            }
        }
    }
}
