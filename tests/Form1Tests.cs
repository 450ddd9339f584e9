/*
 * Drives Form1 end to end through xUnit. Each test builds a Scope, which writes the signal lines
 * to a file, points PS4000_SIGNAL at it, and opens the unit and shows the form inside a fresh
 * temporary working directory. Tests then press buttons and read private fields through
 * reflection, pump the message loop with WaitFor until the block counter reaches a target, and
 * check labels, buttons, the CSV and contour files and echogram pixels. UploadServer runs a
 * python3 script on a free loopback port and routes the default web proxy to it. Parallel runs are
 * disabled because the working directory, environment variable and proxy are process-wide.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using jPicoFishfinder1._0;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace jPicoFishfinder.Tests
{
    /// <summary>
    /// Form1 as Program starts it, on the ps4000 stand-in replaying the given signal lines, in a
    /// working directory of its own, where Mono writes the files that the code names with Windows paths.
    /// </summary>
    sealed class Scope : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the working
        /// directory before it is switched to Dir; Dispose returns to it.
        /// </summary>
        readonly string _home = Directory.GetCurrentDirectory();
        readonly short _handle;
        /// <summary>
        /// A random name under the temp folder, so no two tests share files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public readonly Form1 Form;

        /// <summary>
        /// The order matters: Dir becomes the current directory and the signal file and variable
        /// are ready before the unit is opened and the form built, so everything they read and
        /// write uses this test's folder. Each argument is one line of signal.txt; with no
        /// arguments the file is empty.
        /// </summary>
        public Scope(params string[] signal)
        {
            Directory.CreateDirectory(Dir);
            Directory.SetCurrentDirectory(Dir);
            File.WriteAllLines("signal.txt", signal);
            Environment.SetEnvironmentVariable("PS4000_SIGNAL", Path.Combine(Dir, "signal.txt"));
            Imports.OpenUnit(out _handle);
            Form = new Form1(_handle);
            Form.Show();
        }

        public T Field<T>(string name)
        {
            // A misspelt name gives a null FieldInfo and a NullReferenceException, and a wrong T
            // gives an InvalidCastException.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>The blocks drawn so far; the capture waits for each drawing, so it stands still between pumps.</summary>
        public int Blocks { get { return Field<int>("m_cvImgStart"); } }

        public void Click(string button)
        {
            // PerformClick runs the Click handler on the calling thread, so an exception from the
            // handler reaches the test, as EmptySoundSpeedLeavesLoggingUnstarted relies on.
            Field<Button>(button).PerformClick();
        }

        public void StopLogging()
        {
            Click("btnStopLoggin");
            // Waits until the capture thread has ended, so files read afterwards are complete;
            // WaitFor keeps pumping messages, which the thread needs since it waits for each
            // drawing.
            WaitFor(() => !Field<Thread>("m_threadLoggin").IsAlive);
        }

        /// <summary>What timer2 does when the hour is up.</summary>
        public void HourlyTick()
        {
            // Timer.OnTick is protected, so reflection calls it to raise Tick at once, with no
            // hour's wait.
            typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Field<System.Windows.Forms.Timer>("timer2"), new object[] { EventArgs.Empty });
        }

        public int Rows(string folder)
        {
            // Adds up the lines of every CSV in the folder, so the total stays correct when
            // logging spans several files.
            return Files(folder, ".csv").Sum(f => Lines(f).Length);
        }

        public string[] Files(string folder, string extension)
        {
            // Where backslash is not a path separator, C:\FishloggerData\a.csv becomes one file of
            // that name inside Dir, which this prefix and suffix filter matches; sorting gives a
            // stable order.
            return Directory.GetFiles(Dir).Select(Path.GetFileName)
                .Where(f => f.StartsWith(folder + "\\") && f.EndsWith(extension)).OrderBy(f => f).ToArray();
        }

        public string[] Lines(string file)
        {
            return File.ReadAllLines(Path.Combine(Dir, file));
        }

        public static void WaitFor(Func<bool> done, int seconds = 60)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition is checked before the clock, so a condition already true passes even
            // at the limit; otherwise the test fails with "timed out" after the given seconds, 60
            // by default.
            while (!done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Stops a running capture before anything is torn down, so the thread neither writes into
        /// a deleted folder nor uses a closed unit.
        /// </summary>
        public void Dispose()
        {
            // Null when logging was never started, as in EmptySoundSpeedLeavesLoggingUnstarted.
            Thread thread = Field<Thread>("m_threadLoggin");
            if (thread != null && thread.IsAlive)
                StopLogging();
            Form.Dispose();
            Imports.CloseUnit(_handle);
            // Dir is the current directory until here, and it is left before deletion.
            Directory.SetCurrentDirectory(_home);
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// The upload-server stand-in on a free port of this machine, with the web proxy pointed at it as
    /// http_proxy does for the program.
    /// </summary>
    sealed class UploadServer : IDisposable
    {
        /// <summary>
        /// Given to the script as its third argument; the upload test expects the uploaded file to
        /// appear here.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Process _process;

        public UploadServer()
        {
            // Port 0 asks the system for a free port; the listener is stopped so the script can
            // bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/upload-server/upload_server.py");
            _process = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" {1} \"{2}\"", script, port, _folder)) { UseShellExecute = false });
            // Up to 10 seconds of attempts to connect, which succeed once the script is listening.
            Scope.WaitFor(() =>
            {
                try { using (new TcpClient("127.0.0.1", port)) return true; }
                catch (SocketException) { return false; }
            }, 10);
            // Sets the process-wide default proxy, so web requests that use it go to this server.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        /// <summary>
        /// The folder may not exist before the first upload, so an empty array stands for no files.
        /// </summary>
        public string[] Files { get { return Directory.Exists(_folder) ? Directory.GetFiles(_folder) : new string[0]; } }

        /// <summary>
        /// The proxy is left pointing at the closed port, which
        /// UnreachableServerLeavesTheContoursOnDiskAndLoggingRunning relies on.
        /// </summary>
        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }
    }

    public class Form1Tests
    {
        /// <summary>
        /// label3 shows this text while a capture is running.
        /// </summary>
        const string Logging = "Data is logging... ... ...";

        /// <summary>One block of the signal file: the count of each of the 1024 samples.</summary>
        static string Line(Func<int, int> count)
        {
            // Joins the counts of samples 0 to BUFFER_SIZE − 1 with commas; Line(i => 100) gives
            // "100,100,…,100".
            return string.Join(",", Enumerable.Range(0, Form1.BUFFER_SIZE).Select(count));
        }

        [Fact]
        public void StartShowsTheUnitThatTheDriverReports()
        {
            // An empty signal file is enough here, since only the unit information in textBox1 is
            // checked.
            using (Scope scope = new Scope())
            {
                string text = scope.Field<TextBox>("textBox1").Text;
                Assert.Contains("Variant Info      : 4224", text);
                Assert.Contains("Sampling Rate     : 20 ksps", text);
            }
        }

        [Fact]
        public void StartLoggingWritesARowOfSvValuesForEachBlock()
        {
            using (Scope scope = new Scope(Line(i => i == 99 ? 16382 : 0)))
            {
                scope.Click("btnDataLoggin");
                Assert.Equal(Logging, scope.Field<Label>("label3").Text);
                Assert.False(scope.Field<GroupBox>("gBox_AD2SV").Enabled);
                // The single line is replayed for every block; three blocks give three rows to
                // check.
                Scope.WaitFor(() => scope.Blocks >= 3);
                scope.StopLogging();

                string[] rows = scope.Lines(scope.Files("C:\\FishloggerData", ".csv").Single());
                // One row per drawn block holds because StopLogging has waited for the thread to
                // end.
                Assert.Equal(scope.Blocks, rows.Length);
                foreach (string row in rows)
                {
                    string[] cells = row.Split(',');
                    // ParseExact throws when the time cell is not in this format, which fails the
                    // test.
                    DateTime.ParseExact(cells[0], "yyyyMMdd_HH:mm:ss", CultureInfo.InvariantCulture);
                    Assert.Equal(Form1.BUFFER_SIZE + 2, cells.Length); // the time, the values, and "" after the last comma
                    // 16382 counts on the 5 V range is 2.5 V; sample 99 lies at R = 1500 / 2 / 20000 * 100 = 3.75 m:
                    // 20log10(2.5) + 20log10(3.75) + 2 * 0.00637 * 3.75 + 81.0193 (the defaults' m_dVar).
                    Assert.Equal(100.5065, double.Parse(cells[1 + 99], CultureInfo.InvariantCulture), 4);
                    // 0 counts is taken as 0.006 V; sample 2 lies at R = 0.1125 m.
                    Assert.Equal(17.6068, double.Parse(cells[1 + 2], CultureInfo.InvariantCulture), 4);
                }
            }
        }

        [Fact]
        public void EchogramColumnsTakeThePaletteColourOfEachCountAndMoveLeft()
        {
            // Sample i takes counts[i / 100], capped at index 6, so samples 0–99 get 200, 100–199
            // get 150, and so on, with 600 onward at 0.
            int[] counts = { 200, 150, 135, 100, 60, 30, 0 };
            Color[] colours = { Color.DarkRed, Color.Red, Color.Yellow, Color.LimeGreen, Color.Aqua, Color.Blue, Color.Navy };
            using (Scope scope = new Scope(Line(i => counts[Math.Min(i / 100, 6)]), Line(i => 0)))
            {
                scope.Click("btnDataLoggin");
                Scope.WaitFor(() => scope.Blocks >= 3);

                Bitmap echogram = (Bitmap)scope.Field<PictureBox>("pictureBox_echograph").Image;
                int newest = echogram.Width - 1;
                int banded = scope.Blocks % 2 == 1 ? newest : newest - 1; // odd blocks replay the first line
                for (int band = 0; band < counts.Length; band++)
                {
                    // The middle sample of the band, scaled to picture height; with BUFFER_SIZE
                    // 1024 and a 512 px picture, band 2 gives 250 × 0.5 = 125.
                    int y = (int)((band * 100 + 50) * (float)echogram.Height / Form1.BUFFER_SIZE);
                    Assert.Equal(colours[band].ToArgb(), echogram.GetPixel(banded, y).ToArgb());
                    // 2·newest − 1 − banded is the other of the two newest columns: banded =
                    // newest gives newest − 1, and banded = newest − 1 gives newest, so the
                    // all-zero block's column must be Navy in every band.
                    Assert.Equal(Color.Navy.ToArgb(), echogram.GetPixel(2 * newest - 1 - banded, y).ToArgb());
                }

                int drawn = scope.Blocks;
                // Waits for one more block so the Bitmap taken above has been replaced.
                Scope.WaitFor(() => scope.Blocks > drawn);
                Assert.Throws<ArgumentException>(() => echogram.Width); // the next column released the old bitmap
            }
        }

        [Fact]
        public void StopLoggingEndsTheCaptureClosesTheFileAndSwitchesBack()
        {
            using (Scope scope = new Scope(Line(i => 100)))
            {
                scope.Click("btnDataLoggin");
                Scope.WaitFor(() => scope.Blocks >= 2);
                scope.StopLogging();

                Assert.Equal("Data logging Over", scope.Field<Label>("label3").Text);
                Assert.True(scope.Field<Button>("btnDataLoggin").Enabled);
                Assert.False(scope.Field<Button>("btnStopLoggin").Enabled);
                Assert.True(scope.Field<GroupBox>("gBox_AD2SV").Enabled);
                // _saveFlag reads true once the capture has stopped.
                Assert.True(scope.Field<bool>("_saveFlag"));
                // A single CSV holding one row per drawn block shows the file was closed with
                // nothing lost.
                Assert.Equal(scope.Blocks, scope.Lines(scope.Files("C:\\FishloggerData", ".csv").Single()).Length);
            }
        }

        [Fact]
        public void CountdownStartsLoggingByItselfAfterTenSeconds()
        {
            using (Scope scope = new Scope(Line(i => 100)))
            {
                // No click: the form must start logging on its own; the 20-second limit leaves
                // room after the 10-second countdown.
                Stopwatch watch = Stopwatch.StartNew();
                Scope.WaitFor(() => scope.Blocks >= 1, 20);

                // A first block before 9 seconds would mean logging began before the countdown
                // ended.
                Assert.True(watch.Elapsed.TotalSeconds > 9);
                Assert.Equal(Logging, scope.Field<Label>("label3").Text);
                Assert.False(scope.Field<Button>("btnDataLoggin").Enabled);
                Assert.Single(scope.Files("C:\\FishloggerData", ".csv"));
            }
        }

        [Fact]
        public void HourlyTickClosesTheFileAndLogsIntoANewOne()
        {
            using (Scope scope = new Scope(Line(i => 100)))
            {
                scope.Click("btnDataLoggin");
                DateTime nextSecond = DateTime.Now.AddSeconds(1.1); // files are named to the second
                // Passing the next second ensures the file opened by the tick gets a name
                // different from the first.
                Scope.WaitFor(() => DateTime.Now > nextSecond && scope.Blocks >= 1);
                int before = scope.Blocks;

                scope.HourlyTick();
                Assert.Equal(Logging, scope.Field<Label>("label3").Text);
                // Two more blocks guarantee at least one row is written into the new file.
                Scope.WaitFor(() => scope.Blocks > before + 1);
                scope.StopLogging();

                string[] files = scope.Files("C:\\FishloggerData", ".csv");
                Assert.Equal(2, files.Length);
                Assert.All(files, f => Assert.NotEmpty(scope.Lines(f)));
                // The total row count equals the block count, so no block was lost or written
                // twice across the switch.
                Assert.Equal(scope.Blocks, scope.Rows("C:\\FishloggerData"));
            }
        }

        [Fact]
        public void StopThenStartAndTheHourlyTickKeepOneCaptureAtATime()
        {
            using (Scope scope = new Scope(Line(i => 100)))
            {
                scope.Click("btnDataLoggin");
                Scope.WaitFor(() => scope.Blocks >= 2);
                Thread first = scope.Field<Thread>("m_threadLoggin");
                // Stop and start are pressed back to back, with no pumping in between.
                scope.Click("btnStopLoggin");
                scope.Click("btnDataLoggin");
                // The old thread has ended by the time the start handler returns, so two captures
                // never overlap.
                Assert.False(first.IsAlive);

                Scope.WaitFor(() => scope.Blocks >= 4);
                Thread second = scope.Field<Thread>("m_threadLoggin");
                scope.HourlyTick();
                // Likewise the tick ends the running capture before it starts the next.
                Assert.False(second.IsAlive);
                Scope.WaitFor(() => scope.Blocks >= 6);
                scope.StopLogging();

                Assert.Equal(scope.Blocks, scope.Rows("C:\\FishloggerData")); // no file overwrote another
            }
        }

        [Fact]
        public void ClosingWhileLoggingStopsTheCaptureAndClosesTheFile()
        {
            using (Scope scope = new Scope(Line(i => 100)))
            {
                scope.Click("btnDataLoggin");
                Scope.WaitFor(() => scope.Blocks >= 2);
                Thread thread = scope.Field<Thread>("m_threadLoggin");
                // Close shows a modal confirmation; this timer keeps ticking inside that modal
                // loop every 100 ms.
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
                answer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != scope.Form).ToArray())
                        box.DialogResult = DialogResult.OK; // OK in "Sure to Stop Logging before closing"
                };
                // Returns once the box has been answered and the form has closed.
                scope.Form.Close();
                answer.Dispose();

                Assert.True(scope.Form.IsDisposed);
                // The capture thread ended and every drawn block reached the CSV before the form
                // was disposed.
                Assert.False(thread.IsAlive);
                Assert.Equal(scope.Blocks, scope.Rows("C:\\FishloggerData"));
            }
        }

        [Fact]
        public void EmptySoundSpeedLeavesLoggingUnstarted()
        {
            using (Scope scope = new Scope())
            {
                scope.Field<TextBox>("txtSpeed").Text = "";
                // The parse error comes out of the click handler before anything starts.
                Assert.Throws<FormatException>(() => scope.Click("btnDataLoggin"));

                // No thread, an enabled button, an unchanged label and no CSV show that nothing
                // was left half started.
                Assert.Null(scope.Field<Thread>("m_threadLoggin"));
                Assert.True(scope.Field<Button>("btnDataLoggin").Enabled);
                Assert.Equal("Data logging will start...", scope.Field<Label>("label3").Text);
                Assert.Empty(scope.Files("C:\\FishloggerData", ".csv"));
            }
        }

        [Fact]
        public void EveryEightHundredthBlockSendsTheContoursOfStrongEchoes()
        {
            // Every block has a strong band at samples 300 to 339; blocks 1 to 5 of every 20 also have
            // one at samples 100 to 107, which makes regions of less than 30 px².
            Func<int, string> block = n => Line(i => (i >= 300 && i < 340) || (n < 5 && i >= 100 && i < 108) ? 200 : 0);
            // Twenty lines, replayed in turn, make blocks 1 to 20 of each cycle; the upload server
            // starts after the form, and the test waits up to 120 seconds for the upload.
            using (Scope scope = new Scope(Enumerable.Range(0, 20).Select(block).ToArray()))
            using (UploadServer server = new UploadServer())
            {
                scope.Click("btnDataLoggin");
                Scope.WaitFor(() => server.Files.Length > 0, 120);

                string ctr = scope.Files("C:\\Telesounder_Data", ".ctr").Single();
                // The uploaded bytes must equal the contour file on disk.
                Assert.Equal(File.ReadAllBytes(Path.Combine(scope.Dir, ctr)), File.ReadAllBytes(server.Files.Single()));
                string[] lines = scope.Lines(ctr);
                Assert.Equal("1", lines[0]);
                Assert.Equal("4,0,0,139", lines[1]); // the band's corners; DarkRed inside
                Size echogram = scope.Field<PictureBox>("pictureBox_echograph").Size;
                float rowHeight = (float)echogram.Height / Form1.BUFFER_SIZE;
                Assert.All(lines.Skip(2), line =>
                {
                    int[] point = line.Split(',').Select(int.Parse).ToArray();
                    // x must lie between Width − 800 and 799; y lies between the scaled rows of
                    // samples 300 and 340, for example 150 to 170 with a row height of 0.5.
                    Assert.InRange(point[0], echogram.Width - 800, 799);
                    Assert.InRange(point[1], (int)(300 * rowHeight), (int)(340 * rowHeight));
                });
                // Two header lines plus four corner points: only the band's region gave points,
                // and the small regions from samples 100–107 left none.
                Assert.Equal(6, lines.Length);
            }
        }

        [Fact]
        public void UnreachableServerLeavesTheContoursOnDiskAndLoggingRunning()
        {
            using (Scope scope = new Scope(Line(i => i >= 300 && i < 340 ? 200 : 0)))
            {
                // Starting and disposing a server leaves the proxy aimed at a port with no
                // listener.
                new UploadServer().Dispose(); // the proxy now points at its closed port
                scope.Click("btnDataLoggin");
                // Waits for the contour file, whose upload fails, and for the block counter to
                // move again.
                Scope.WaitFor(() => scope.Files("C:\\Telesounder_Data", ".ctr").Length == 1 && scope.Blocks >= 1, 120);
                scope.StopLogging();

                // The CSV must hold 800 rows more than the final block counter, and logging must
                // still be running so StopLogging can end it, so the failed upload neither stopped
                // logging nor dropped rows.
                Assert.Equal(800 + scope.Blocks, scope.Rows("C:\\FishloggerData"));
            }
        }

        [Fact]
        public void UncheckedSendToServerAnalysesNothing()
        {
            using (Scope scope = new Scope(Line(i => i >= 300 && i < 340 ? 200 : 0)))
            {
                scope.Field<CheckBox>("chkBox_Send2Server").Checked = false;
                scope.Click("btnDataLoggin");
                // Past 800 blocks the contour file would have been written had the box been
                // checked.
                Scope.WaitFor(() => scope.Blocks > 800, 120);

                // With the box unchecked, no contour file is written.
                Assert.Empty(scope.Files("C:\\Telesounder_Data", ".ctr"));
            }
        }
    }
}
