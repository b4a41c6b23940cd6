using System;
using System.Diagnostics;
using System.IO;
using Host;
using Unity.Cinemachine;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The host's part as a user meets it: the typed commands that drive the jobs, and a start in a data folder not
    /// yet made whose chapter, saved by one run, loads in the next.</summary>
    public class HostJobsTests
    {
        [Fact] // J-E-9, J-E-10, J-E-11, J-E-3
        public void TheTypedDragWithAButtonSwipeWheelAndPinchDriveTheCameraControls()
        {
            Start("PanController");
            Commands.Run("drag PanController 100 50 middle");
            Assert.Equal("(-1.00, -0.50, -10.00)", Camera.main.transform.position.ToString());
            Start("PaningController");
            Commands.Run("swipe PaningController 40 20 2");
            Commands.Run("wait 0.1");
            Assert.Equal("(-0.40, -0.20, 0.00)", Find<CinemachinePositionComposer>().TargetOffset.ToString());
            Start("RotationController");
            Commands.Run("drag CinemachineCamera 100 50 right");
            Commands.Run("swipe CinemachineCamera 20 10");
            Assert.Equal("(14.00, -7.00, 0.00)", Find<CinemachineRotationComposer>().TargetOffset.ToString());
            Start("CameraOrbitController");
            Commands.Run("wheel target 5");
            Commands.Run("pinch target 100");
            Commands.Run("wait 3");
            Assert.Equal(25f, Camera.main.fieldOfView, 0.01f);
        }

        [Fact] // J-C-17
        public void ClickTakesTheRestOfTheLineAsTheName()
        {
            Start("VectorUIManagers");
            Commands.Run("click Basic Vector");
            Assert.Equal("Learn about single vector representation", Find<VectorUIManagers>().descriptionText.text);
        }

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
