/*
 * Tests for LogReader, which follows a growing log file on a background task and raises events for
 * skill gains and deed entries. The helpers poll until a condition holds, then wait long enough
 * for the reader to reach the end of the file before the tests append new lines. Only lines
 * appended after that point are expected to raise events.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using WOMapper.LogEvents;
using Xunit;

namespace WOMapper.Tests
{
    [Collection("App")]
    public class LogReaderTests
    {
        private readonly AppFixture _app;

        public LogReaderTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Polls the condition every 20 ms and fails the test once 10 seconds have passed, so a
        /// reader that never delivers an event cannot hang the run.
        /// </summary>
        private static void WaitFor(System.Func<bool> condition)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(stopwatch.ElapsedMilliseconds < 10000, "Timed out waiting for the log reader.");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The reader seeks to the end of the log only once its task runs, so lines are appended
        /// after that has had time to happen.
        /// </summary>
        internal static void WaitUntilReading(LogReader reader)
        {
            WaitFor(() => reader.IsRunning);
            Thread.Sleep(500);
        }

        [Fact]
        public void EachTrackedSkillsReaderReportsItsRaisesWithTheSweetSpot()
        {
            string log = Path.Combine(_app.DataHome, "_skills.test.txt");
            // This line is written before the readers start and must not be reported, because the
            // readers begin at the end of the file.
            File.WriteAllText(log, "[09:00:00] Mining increased by 0.1000 to 1.0000\n");
            var raises = new ConcurrentQueue<OnSkillRaiseArgs>();
            // Two readers follow the same file, each with a different skill name, so each should
            // report only its own skill.
            var mining = new LogReader(log, "Mining");
            var stoneCutting = new LogReader(log, "Stone cutting");
            foreach (LogReader reader in new[] { mining, stoneCutting })
            {
                reader.OnSkillRaiseEvent += (sender, e) => raises.Enqueue(e);
                reader.Start();
                WaitUntilReading(reader);
            }

            // The first appended line names Mining but is not an increase, so exactly two raises
            // are expected: one per reader.
            File.AppendAllText(log, "[09:59:59] You need a pick to practise Mining.\n[10:00:00] Mining increased by 0.0123 to 50.0000\n[10:00:01] Stone cutting increased by 0.0500 to 25.1234\n");
            WaitFor(() => raises.Count == 2);
            Assert.True(mining.IsRunning && stoneCutting.IsRunning);
            mining.Stop();
            stoneCutting.Stop();

            OnSkillRaiseArgs[] received = raises.ToArray();
            // Events from the two reader tasks can arrive in either order, so each raise is picked
            // out by its raw line.
            OnSkillRaiseArgs miningRaise = received[0].RawLine.Contains("Mining") ? received[0] : received[1];
            OnSkillRaiseArgs stoneRaise = received[0].RawLine.Contains("Mining") ? received[1] : received[0];
            // The value is parsed from after "to" and the increment from after "by". For example,
            // "Mining increased by 0.0123 to 50.0000" gives 50.0 and 0.0123, with the sweet spot
            // shown as 61.5000.
            Assert.Equal((50.0, 0.0123), (miningRaise.SkillValue, miningRaise.SkillIncrement));
            Assert.EndsWith("Sweetspot: 61.5000", miningRaise.Message);
            Assert.Equal((25.1234, 0.05), (stoneRaise.SkillValue, stoneRaise.SkillIncrement));
            Assert.EndsWith("Sweetspot: 42.3450", stoneRaise.Message);
        }

        [Fact]
        public void DeedLinesReportTheEnteredDeedAndAMissingLogStartsNothing()
        {
            string log = Path.Combine(_app.DataHome, "_event.test.txt");
            File.WriteAllText(log, "[09:00:00] You enter Old Deed.\n");
            var deeds = new ConcurrentQueue<string>();
            // The skill name is null because this test only watches deed lines.
            var reader = new LogReader(log, null);
            reader.OnDeedEnterEvent += (sender, e) => deeds.Enqueue(e.DeedName);
            reader.Start();
            WaitUntilReading(reader);

            // Only the "You enter" line should raise an event. The earlier "Old Deed" line was
            // there before the reader started, and "You see a tree" is not a deed line.
            File.AppendAllText(log, "[10:00:00] You enter Rivermouth.\n[10:00:01] You see a tree.\n");
            WaitFor(() => deeds.Count == 1);
            reader.Stop();
            Assert.Equal(new[] { "Rivermouth" }, deeds);

            // Starting on a log file that does not exist must leave the reader not running, and
            // Stop must still be safe to call afterwards.
            var missing = new LogReader(Path.Combine(_app.DataHome, "no_such_log.txt"), "Mining");
            missing.Start();
            Assert.False(missing.IsRunning);
            missing.Stop();
        }
    }
}
