using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>The host's part as a user meets it: a start in a data folder not yet made whose chapter, saved by one run,
    /// loads in the next.</summary>
    public class HostJobsTests
    {
        [Fact] // J-A-15, J-A-56
        public void ARunMakesItsDataFolderAndTheChapterItOpenedLoadsItsDataInTheNextRun()
        {
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"))).FullName;
            Run(root, "type username 01700000000\ntype password password\nclick loginButton\nwait 0.2\nscene PhysicsScene\nclick PhysHscPart1Ch8\nwait 4\n");
            Assert.True(File.Exists(Path.Combine(root, "data", "standin-game", "PlayerPrefs.json")));
            Assert.Contains("Video Url: https://youtu.be/part1-ch8", Run(root, "wait 1\n", "PhysHscPart1Ch8"));
        }

        /// <summary>Runs the host's own executable in the folder, with its data in the folder's "data" (not yet made), and
        /// the typed commands; returns what it printed.</summary>
        static string Run(string folder, string commands, params string[] args)
        {
            var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "Host"))
                { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder };
            foreach (var arg in args) start.ArgumentList.Add(arg);
            start.Environment["XDG_DATA_HOME"] = Path.Combine(folder, "data");
            using var host = Process.Start(start);
            host.StandardInput.Write(commands);
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            Assert.True(host.WaitForExit(20000));
            return output;
        }
    }
}
