/*
 * Gives each test its own temporary folder holding a copy of the conf.json found beside the test
 * binaries, starts GarbeRo.dll there through dotnet, and deletes the folder on Dispose. Because
 * the working directory is that folder, relative names such as a.txt or store/ resolve inside it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace GarbeRo.Tests
{
    /// <summary>
    /// A fresh temporary folder holding conf.json, in which the built program is started as its
    /// users start it.
    /// </summary>
    public sealed class ProgramFolder : IDisposable
    {
        /// <summary>
        /// The initializer runs before the constructor body, so the folder exists when conf.json is
        /// copied into it.
        /// </summary>
        public string Folder { get; } = Directory.CreateTempSubdirectory("garbero-").FullName;

        public ProgramFolder()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "conf.json"), PathOf("conf.json"));
        }

        public string PathOf(string name)
        {
            return Path.Combine(Folder, name);
        }

        public (int ExitCode, string Output) Run(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = Folder, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GarbeRo.dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            using (Process process = Process.Start(start))
            {
                // Standard output is read to the end before waiting, so a full pipe cannot stall
                // the child; standard error is not redirected and is not captured.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        /// <summary>
        /// Writes a.txt and secures it into a.html; answers the doc id that secure printed.
        /// </summary>
        public string Secure(params string[] options)
        {
            File.WriteAllText(PathOf("a.txt"), "Hello, secured world!");
            string[] args = new string[options.Length + 3];
            args[0] = "secure";
            args[1] = "a.txt";
            args[2] = "a.html";
            options.CopyTo(args, 3);
            string output = Run(args).Output;
            Assert.StartsWith("DocId=", output);
            // For "DocId=abc, DocKey=ff\n", IndexOf(',') is 9 and the length 9 - 6 = 3 gives
            // "abc".
            return output.Substring("DocId=".Length, output.IndexOf(',') - "DocId=".Length);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
