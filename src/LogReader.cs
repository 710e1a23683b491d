using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using WOMapper.LogEvents;

namespace WOMapper
{
	public class LogEventArgs
	{
		public string RawLine { get; set; }
		public string Message { get; set; }
		public LogEventArgs()
		{
			RawLine = string.Empty;
			Message = string.Empty;
		}
	}

	public class OnDeedEnterArgs : LogEventArgs
	{
		public string DeedName { get; set; }
		public OnDeedEnterArgs() : base() { }
	}

	/// <summary>
	/// Tails the log on a worker task and raises both events on that task's thread, so UI handlers
	/// must marshal back themselves.
	/// </summary>
	public class LogReader
	{
		public event EventHandler<OnSkillRaiseArgs>? OnSkillRaiseEvent;
		public event EventHandler<OnDeedEnterArgs>? OnDeedEnterEvent;

		private CancellationTokenSource? cts;
		private Task? parseTask;
		private readonly string _path;
		private readonly string _skill;

		private const string DeedEvent = "You enter";
		// A whole raise line ends "by N to N"; any other line naming the skill, or one still being
		// written, is passed over rather than parsed.
		private static readonly Regex RaiseLine = new Regex(@"by \d+(\.\d+)? to \d+(\.\d+)?\s*$");

		public LogReader(string path, string skill)
		{
			_path = path;
			_skill = skill;
		}

		/// <summary>
		/// Only the Running state counts, so a task not yet scheduled or already finished reads as
		/// false.
		/// </summary>
		public bool IsRunning
		{
			get
			{
				if (parseTask == null)
					return false;

				return parseTask.Status == TaskStatus.Running;
			}
		}
		public void Start()
		{
			// Early out
			if (string.IsNullOrWhiteSpace(_path) || !File.Exists(_path))
				return;

			cts = new CancellationTokenSource();
			parseTask = Task.Run(() =>
			 {
				 // ReadWrite sharing lets the game keep appending while the file is open here.
				 using FileStream? fs = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				 using StreamReader? reader = new StreamReader(fs);

				 // Seek to end of file
				 fs.Seek(0, SeekOrigin.End);

				 // Cancellation is only seen between polls, so stopping can wait one 200 ms sleep
				 // plus any pending lines.
				 while (!cts.IsCancellationRequested)
				 {
					 if (fs != null && reader != null)
					 {
						 string? line;

						 while ((line = reader.ReadLine()) != null)
						 {
							 if (!string.IsNullOrWhiteSpace(_skill) && line.Contains(_skill) && RaiseLine.IsMatch(line))
							 {
								 // The text after the last "to " is the new level, so a skill name
								 // holding "to" (Stone cutting) is passed over. Sweet spot example:
								 // level 50 gives 50 × 0.77 + 23 = 61.5, and level 100 gives 100.
								 double _skillLevel = double.Parse(
									 line.Substring(line.LastIndexOf("to") + 3),
									 CultureInfo.InvariantCulture
									 );

								// 77% sweet spot
								double _skillSweetSpotTop = (_skillLevel * 0.77) + 23.0;
								// Takes the text between "by " and the last " to"; the 4 also drops the
								// space before "to".
								double _skillIncrement = double.Parse(
									line.Substring(line.IndexOf("by") + 3, line.LastIndexOf("to") - line.IndexOf("by") - 4),
									CultureInfo.InvariantCulture
									);

								var skillargs = new OnSkillRaiseArgs()
								 {
									 RawLine = line,
									 Message = $"{line} Sweetspot: {_skillSweetSpotTop:F4}",
									 SkillValue = _skillLevel,
									 SkillIncrement = _skillIncrement,
								 };

								 SkillRaiseOccurred(skillargs);
							 }

							 if (line.Contains(DeedEvent))
							 {
								 // For example, "You enter Foo." yields "Foo".
								 string deedName = line.Substring(line.IndexOf(DeedEvent) + DeedEvent.Length).TrimEnd('.');

								 var deedargs = new OnDeedEnterArgs()
								 {
									 RawLine = line,
									 Message = line,
									 DeedName = deedName.Trim()
								 };
								 DeedEnterOccurred(deedargs);
							 }
						 }
					 }
					 Thread.Sleep(200);
				 }
			 }, cts.Token);
		}

		public void Stop()
		{
			if (cts != null)
			{
				cts.Cancel();

				try
				{
					// Errors from the loop arrive here wrapped and are only written to the
					// console.
					parseTask?.Wait();
				}
				catch (AggregateException ae)
				{
					foreach (var e in ae.InnerExceptions)
					{
						Console.WriteLine(e.Message);
					}
				}
			}
		}

		protected virtual void SkillRaiseOccurred(OnSkillRaiseArgs e) => OnSkillRaiseEvent?.Invoke(this, e);
		protected virtual void DeedEnterOccurred(OnDeedEnterArgs e) => OnDeedEnterEvent?.Invoke(this, e);
	}
}
