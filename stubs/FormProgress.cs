// Stand-in for the maker's progress window (DVDVideoSoft.DialogForms.FormProgress): bars, a list of lines and a stop button.
using System;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;

namespace DVDVideoSoft.DialogForms
{
	public enum ProgressColorKind { Current, Error, Success }

	public enum ProgressDisplayMode { ProgressSimple, ProgressDetailed, Completed }

	public class ProcessingString
	{
		public enum StringKind { Text, InProgress, Success }

		public ProcessingString(string text, Color color) { Text = text; Color = color; Kind = StringKind.Text; }

		public ProcessingString(StringKind kind)
		{
			Kind = kind;
			Text = kind == StringKind.InProgress ? "..." : "Done.";
			Color = kind == StringKind.Success ? Color.DarkGreen : SystemColors.ControlText;
		}

		public StringKind Kind { get; private set; }
		public string Text { get; private set; }
		public Color Color { get; private set; }
	}

	public class FormProgress : LocalizableForm
	{
		public delegate void StopProgressHandler();

		public enum CommonIcons { Info, Error }

		private readonly StopProgressHandler stopHandler;
		private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top, Height = 20 };
		private readonly ProgressBar totalProgressBar = new ProgressBar { Dock = DockStyle.Top, Height = 20 };
		private readonly ListBox lines = new ListBox { Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed, Name = "lines" };
		private readonly Button stopButton = new Button { Dock = DockStyle.Bottom, Height = 30, Text = "Stop", Name = "stop" };
		private ProgressDisplayMode displayMode;
		private string captionBase;

		public FormProgress(StopProgressHandler stopHandler, Form owner)
		{
			this.stopHandler = stopHandler;
			Owner = owner;
			Text = captionBase = Application.ProductName;
			ClientSize = new Size(480, 300);
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			Controls.Add(lines);
			Controls.Add(totalProgressBar);
			Controls.Add(progressBar);
			Controls.Add(stopButton);
			lines.DrawItem += OnDrawLine;
			stopButton.Click += OnStopClick;
		}

		public bool ShowProgressInCaption { get; set; }

		public ProgressDisplayMode DisplayMode
		{
			get { return displayMode; }
			set
			{
				displayMode = value;
				totalProgressBar.Visible = value == ProgressDisplayMode.ProgressDetailed;
				stopButton.Text = value == ProgressDisplayMode.Completed ? "Close" : "Stop";
			}
		}

		public void SetCaptionBase(string caption, bool showProgress)
		{
			captionBase = caption;
			ShowProgressInCaption = showProgress;
			Text = caption;
		}

		public void SetProgress(int value)
		{
			progressBar.Value = Math.Max(0, Math.Min(100, value));
			if (ShowProgressInCaption)
				Text = string.Format("{0}% - {1}", value, captionBase);
		}

		public void SetTotalProgress(int value)
		{
			totalProgressBar.Value = Math.Max(0, Math.Min(100, value));
		}

		public Color GetColor(ProgressColorKind kind)
		{
			return kind == ProgressColorKind.Error ? Color.Firebrick : kind == ProgressColorKind.Success ? Color.DarkGreen : SystemColors.ControlText;
		}

		public void AddProcessString(ProcessingString line)
		{
			lines.Items.Add(line);
			lines.TopIndex = lines.Items.Count - 1;
		}

		public void AddProcessString(string text, CommonIcons icon, Color color)
		{
			AddProcessString(new ProcessingString((icon == CommonIcons.Error ? "[!] " : "[i] ") + text, color));
		}

		public void RemoveLastProcessString()
		{
			if (lines.Items.Count > 0)
				lines.Items.RemoveAt(lines.Items.Count - 1);
		}

		/// <summary>Shows the window modally until the batch ends and the user closes it.</summary>
		public void ShowProgressForm(string outputFolder)
		{
			if (!Visible)
				ShowDialog(Owner);
		}

		public void HideAndClear()
		{
			lines.Items.Clear();
			progressBar.Value = totalProgressBar.Value = 0;
			DialogResult = DialogResult.Cancel;
			Hide();
		}

		private void OnStopClick(object sender, EventArgs e)
		{
			if (DisplayMode == ProgressDisplayMode.Completed)
				HideAndClear();
			else if (stopHandler != null)
				stopHandler();
		}

		private void OnDrawLine(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				ProcessingString line = (ProcessingString)lines.Items[e.Index];
				TextRenderer.DrawText(e.Graphics, line.Text, e.Font, e.Bounds.Location, line.Color);
			}
		}
	}
}
