/*
 * These tests start the built CpuJobBenchMark program as a separate dotnet process in a temporary
 * folder, and check both its printed lines and the isPrime.JobS file it writes there. Every run
 * must exit with code 0 before its output is checked.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace CpuJobBenchMark.Tests
{
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own empty folder, and
        /// Dispose deletes it with everything in it.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        // Starts the built program with dotnet in the test's own folder and returns its lines.
        private string[] Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") {WorkingDirectory = folder, RedirectStandardOutput = true};
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "CpuJobBenchMark.dll"));
            foreach (var arg in args)
                start.ArgumentList.Add(arg);
            using var process = Process.Start(start)!;
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            // Trimming each entry drops a trailing carriage return, and blank lines are removed,
            // so callers compare clean lines only.
            return output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        public void Dispose() => Directory.Delete(folder, true);

        private string[] JobFile() => File.ReadAllLines(Path.Combine(folder, "isPrime.JobS"));

        [Fact]
        public void IsPrimeAnswersForPrimeAndComposite()
        {
            Assert.Equal(new[] {"True"}, Run("isPrime", "7"));
            Assert.Equal(new[] {"False"}, Run("isPrime", "15"));
        }

        [Fact]
        public void GenIsPrimeJSPrintsJobsAndAppendsThemToTheFile()
        {
            var jobs = new[] {"isPrime 10", "isPrime 11", "isPrime 12"};
            Assert.Equal(jobs, Run("GenIsPrimeJS", "3", "10"));
            Assert.Equal(jobs, JobFile());
            // A second identical run appends to the job file rather than replacing it, so the file
            // grows from 3 to 6 lines.
            Run("GenIsPrimeJS", "3", "10");
            Assert.Equal(6, JobFile().Length);
        }

        [Fact]
        public void NoArgumentsWritesSixtyJobsFrom100000()
        {
            Run();
            var lines = JobFile();
            // Sixty consecutive candidates starting at 100000 end at 100000 + 59 = 100059.
            Assert.Equal(60, lines.Length);
            Assert.Equal("isPrime 100000", lines[0]);
            Assert.Equal("isPrime 100059", lines[59]);
        }

        [Fact]
        public void SimCpuStallDrawsProgressUntilTheSecondsHavePassed()
        {
            // Only the final progress line is parsed; [^1] takes the last output line.
            var last = Regex.Match(Run("SimCpuStall", "0.3")[^1], @"^Simulating CPU Stall For \.\.\. ([\d.]+) milliSeconds, ([\d.]+)%$");
            Assert.True(last.Success);
            // 0.3 seconds is 300 milliseconds, and the last report must be past it.
            Assert.True(double.Parse(last.Groups[1].Value) > 300);
            Assert.True(double.Parse(last.Groups[2].Value) > 100);
        }

        /// <summary>
        /// Covers the edge cases 1, 2, a negative number and prime squares such as 4 and 25.
        /// </summary>
        [Theory]
        [InlineData("1", "False")]
        [InlineData("2", "True")]
        [InlineData("4", "False")]
        [InlineData("25", "False")]
        [InlineData("-3", "False")]
        public void IsPrimeFollowsThePrimeRules(string candidate, string answer)
        {
            Assert.Equal(new[] {answer}, Run("isPrime", candidate));
        }
    }
}
