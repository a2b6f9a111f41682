/*
 * Wraps single Windows Forms, file system, text, process and threading operations as static
 * methods that take and return plain object and cast to the real type inside, so a call site needs
 * no typed reference. Each method performs one member access, call or assignment on its cast
 * arguments and keeps no state of its own, so the wrappers can be called in any order; the
 * ordering rules that matter come from the wrapped API, such as pairing BeginListUpdate with
 * EndListUpdate. NoInlining stops the JIT from folding a wrapper into its caller, so each one
 * stays a separate call frame. An argument of the wrong type throws InvalidCastException before
 * the wrapped member is reached.
 */
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Resources;
using DVDVideoSoft.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowCommonDialog(object dialog)
		{
			// Blocks until the user closes the dialog and returns its result, typically OK or
			// Cancel; with no owner the dialog is parented to the active window.
			return ((CommonDialog)dialog).ShowDialog();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFolderBrowserSelectedPath(object dialog)
		{
			// Returns the path the user picked, boxed as object; read it only after
			// ShowCommonDialog returned OK, since after Cancel it still holds the initial path.
			return ((FolderBrowserDialog)dialog).SelectedPath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FocusControl(object control)
		{
			// Focus returns false when the control cannot take focus, for example while hidden or
			// disabled, so the boolean result is meaningful to callers.
			return ((Control)control).Focus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDirectoryAt(object path)
		{
			// CreateDirectory also creates any missing parent folders and succeeds without error
			// when the folder already exists; the returned DirectoryInfo is boxed.
			return Directory.CreateDirectory((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetBuilderLength(object builder)
		{
			return ((StringBuilder)builder).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object RemoveFromBuilder(object builder, int startIndex, int length)
		{
			// StringBuilder.Remove returns the same builder, not a copy; for example with a length
			// of 10 from GetBuilderLength, RemoveFromBuilder(b, 9, 1) drops only the last
			// character, and a range past the end throws ArgumentOutOfRangeException.
			return ((StringBuilder)builder).Remove(startIndex, length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetConversionItemCount(object items)
		{
			// Counts through ICollection<ConversionItem>, so any list or collection of
			// ConversionItem works, while a sequence that only implements IEnumerable fails the
			// cast.
			return ((ICollection<ConversionItem>)items).Count;
		}

		/// <summary>
		/// With true, the dialog puts the process current directory back after it closes, so
		/// relative paths used later keep resolving against the same folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRestoreDirectory(object dialog, bool value)
		{
			((FileDialog)dialog).RestoreDirectory = value;
		}

		/// <summary>
		/// Only with Multiselect true does FileNames hold more than one path; with false it holds
		/// at most the single chosen file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMultiselect(object dialog, bool value)
		{
			((OpenFileDialog)dialog).Multiselect = value;
		}

		/// <summary>
		/// UseWaitCursor persists until set back to false, unlike SetCurrentCursor, whose cursor
		/// lasts only until the next mouse message resets it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseWaitCursor(object control, bool value)
		{
			((Control)control).UseWaitCursor = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWaitCursor()
		{
			return Cursors.WaitCursor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCurrentCursor(object cursor)
		{
			// Cursor.Current is a short-lived override; restore it with GetDefaultCursor once the
			// long step is done.
			Cursor.Current = (Cursor)cursor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDialogFileNames(object dialog)
		{
			// Returns a string array of full paths boxed as object; it is empty when the user
			// cancelled.
			return ((FileDialog)dialog).FileNames;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileNameOfPath(object path)
		{
			// Returns only the name after the last directory separator, so "C:\a\b.mp4" gives
			// "b.mp4" and a path ending in a separator gives an empty string.
			return Path.GetFileName((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatFour(object first, object second, object third, object fourth)
		{
			// string.Concat treats null parts as empty strings, so a null argument shortens the
			// result instead of throwing.
			return string.Concat((string)first, (string)second, (string)third, (string)fourth);
		}

		/// <summary>
		/// Clearing the selected collection only deselects items; they stay in the list view.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearSelectedItems(object items)
		{
			((ListView.SelectedListViewItemCollection)items).Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SelectControl(object control)
		{
			((Control)control).Select();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemFocused(object item, bool value)
		{
			((ListViewItem)item).Focused = value;
		}

		/// <summary>
		/// Scrolls the list view so the item at index shows; an index outside the item range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureListItemVisible(object listView, int index)
		{
			((ListView)listView).EnsureVisible(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDefaultCursor()
		{
			return Cursors.Default;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFilesNotOpenedText()
		{
			return CommonData.FilesNotOpened;
		}

		/// <summary>
		/// Passing the owner makes the box modal to that window; the returned DialogResult tells
		/// which of the given buttons was pressed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessageBox(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption, buttons, icon);
		}

		/// <summary>
		/// Suspends repainting until EndListUpdate, so many inserts or removals draw once; each
		/// BeginListUpdate needs a matching EndListUpdate or the list stops repainting.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BeginListUpdate(object listView)
		{
			((ListView)listView).BeginUpdate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveListItem(object item)
		{
			((ListViewItem)item).Remove();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsControlFocused(object control)
		{
			// Focused is true only when this control itself has focus, not when one of its child
			// controls does.
			return ((Control)control).Focused;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFocusedItem(object listView)
		{
			// Returns null when no item in the list view has focus, so callers must check before
			// using the item.
			return ((ListView)listView).FocusedItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureItemVisible(object item)
		{
			((ListViewItem)item).EnsureVisible();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndListUpdate(object listView)
		{
			((ListView)listView).EndUpdate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StopTimer(object timer)
		{
			((System.Windows.Forms.Timer)timer).Stop();
		}

		/// <summary>
		/// Start after Stop begins a fresh interval count, so a stop and start pair delays the next
		/// Tick by one full Interval in milliseconds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StartTimer(object timer)
		{
			((System.Windows.Forms.Timer)timer).Start();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPlayText()
		{
			return CommonData.Play;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemText(object item, object text)
		{
			((ToolStripItem)item).Text = (string)text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMenuItemChecked(object item, bool value)
		{
			((ToolStripMenuItem)item).Checked = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearListItems(object items)
		{
			((ListView.ListViewItemCollection)items).Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowCommonDialogWithOwner(object dialog, object owner)
		{
			// The owner window is disabled while the dialog is open, making the dialog modal to
			// it.
			return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDialogFileName(object dialog)
		{
			// FileName returns the first selected path, or an empty string when nothing was
			// chosen.
			return ((FileDialog)dialog).FileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteText(object writer, object text)
		{
			((TextWriter)writer).Write((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseWriter(object writer)
		{
			((TextWriter)writer).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadTextLine(object reader)
		{
			// ReadLine returns null at the end of the stream, which is the condition a read loop
			// must stop on; the line terminator is not included.
			return ((TextReader)reader).ReadLine();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseReader(object reader)
		{
			((TextReader)reader).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWarningText()
		{
			return CommonData.Warning;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowSimpleMessageBox(object text, object caption)
		{
			// Without an owner or button argument the box shows only an OK button and returns OK
			// when dismissed.
			return MessageBox.Show((string)text, (string)caption);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsPathRooted(object path)
		{
			return Path.IsPathRooted((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlTag(object control)
		{
			return ((Control)control).Tag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DirectoryExists(object path)
		{
			return Directory.Exists((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Keys GetKeyCode(object args)
		{
			// KeyCode strips the Shift, Control and Alt bits, so Ctrl+A and A both give Keys.A.
			return ((KeyEventArgs)args).KeyCode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDragData(object args)
		{
			return ((DragEventArgs)args).Data;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDataByFormat(object data, object format)
		{
			// GetData returns null when the dragged data holds nothing in the requested format, so
			// the result must be checked before casting.
			return ((IDataObject)data).GetData((string)format);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToLowerText(object text)
		{
			// ToLower uses the current thread culture, so the same input can lower differently
			// under different cultures.
			return ((string)text).ToLower();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ContainsText(object text, object value)
		{
			// Contains compares ordinally and is case-sensitive; lowering both strings with
			// ToLowerText first gives a case-insensitive match.
			return ((string)text).Contains((string)value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDragEffect(object args, DragDropEffects effect)
		{
			((DragEventArgs)args).Effect = effect;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSelectedIndex(object indices, int index)
		{
			// Maps a position within the selection to a list index; for example with items 2 and 5
			// selected, position 1 returns 5.
			return ((ListView.SelectedIndexCollection)indices)[index];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CloneListItem(object item)
		{
			// Clone produces a separate ListViewItem with copies of the subitems, so changing the
			// copy leaves the original unchanged.
			return ((ListViewItem)item).Clone();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListItem(object items, int index, object item)
		{
			((ListView.ListViewItemCollection)items)[index] = (ListViewItem)item;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTimerInterval(object timer)
		{
			return ((System.Windows.Forms.Timer)timer).Interval;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringsDiffer(object first, object second)
		{
			// The string != operator compares character by character and handles null, so two
			// nulls count as equal and null versus "" counts as different.
			return (string)first != (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProcessStartInfo(object process)
		{
			return ((Process)process).StartInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartInfoFileName(object startInfo, object fileName)
		{
			((ProcessStartInfo)startInfo).FileName = (string)fileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStartInfoFileName(object startInfo)
		{
			return ((ProcessStartInfo)startInfo).FileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentThread()
		{
			// The culture read from this thread applies only to the calling thread, typically the
			// UI thread when called from form code.
			return Thread.CurrentThread;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetThreadCulture(object thread)
		{
			return ((Thread)thread).CurrentCulture;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCultureName(object culture)
		{
			// Name has the form "en-US"; the invariant culture gives an empty string.
			return ((System.Globalization.CultureInfo)culture).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartInfoArguments(object startInfo, object arguments)
		{
			((ProcessStartInfo)startInfo).Arguments = (string)arguments;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StartProcess(object process)
		{
			// Start uses the StartInfo set through the setters above and returns false when no new
			// process was started, such as when the shell reuses an existing one.
			return ((Process)process).Start();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object StartProcessByName(object fileName)
		{
			// Returns the started Process, or null when the shell handled the file without
			// creating a new process, so the result must be null-checked.
			return Process.Start((string)fileName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int AddSelectedIndex(object indices, int index)
		{
			return ((ListView.SelectedIndexCollection)indices).Add(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStopText()
		{
			return CommonData.Stop;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SuspendControlLayout(object control)
		{
			((Control)control).SuspendLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetToolStripItems(object toolStrip)
		{
			return ((ToolStrip)toolStrip).Items;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddToolStripItems(object items, object newItems)
		{
			((ToolStripItemCollection)items).AddRange((ToolStripItem[])newItems);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlName(object control, object name)
		{
			((Control)control).Name = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyResourcesTo(object resources, object target, object objectName)
		{
			((System.ComponentModel.ComponentResourceManager)resources).ApplyResources(target, (string)objectName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddOpeningHandler(object dropDown, object handler)
		{
			((ToolStripDropDown)dropDown).Opening += (System.ComponentModel.CancelEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemName(object item, object name)
		{
			((ToolStripItem)item).Name = (string)name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddToolStripItemClickHandler(object item, object handler)
		{
			((ToolStripItem)item).Click += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDefaultExt(object dialog, object extension)
		{
			((FileDialog)dialog).DefaultExt = (string)extension;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddTimerTickHandler(object timer, object handler)
		{
			((System.Windows.Forms.Timer)timer).Tick += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolTipText(object toolTip, object control, object text)
		{
			((ToolTip)toolTip).SetToolTip((Control)control, (string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseVisualStyleBackColor(object button, bool value)
		{
			((ButtonBase)button).UseVisualStyleBackColor = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddControlClickHandler(object control, object handler)
		{
			((Control)control).Click += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetControlDarkDarkColor()
		{
			// SystemColors values follow the current Windows color scheme, so the returned color
			// can differ between machines.
			return System.Drawing.SystemColors.ControlDarkDark;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBackColor(object control, System.Drawing.Color color)
		{
			((Control)control).BackColor = color;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDropDownStyle(object comboBox, ComboBoxStyle style)
		{
			((ComboBox)comboBox).DropDownStyle = style;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormattingEnabled(object listControl, bool value)
		{
			((ListControl)listControl).FormattingEnabled = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddSelectionChangeCommittedHandler(object comboBox, object handler)
		{
			((ComboBox)comboBox).SelectionChangeCommitted += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetTransparentColor()
		{
			return System.Drawing.Color.Transparent;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetControlColor()
		{
			return System.Drawing.SystemColors.Control;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetWindowColor()
		{
			return System.Drawing.SystemColors.Window;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddKeyUpHandler(object control, object handler)
		{
			((Control)control).KeyUp += (KeyEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddLeaveHandler(object control, object handler)
		{
			((Control)control).Leave += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDrawMode(object comboBox, DrawMode mode)
		{
			((ComboBox)comboBox).DrawMode = mode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMinimumSize(object control, System.Drawing.Size size)
		{
			((Control)control).MinimumSize = size;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAllowDrop(object control, bool value)
		{
			((Control)control).AllowDrop = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddColumnHeaders(object columns, object headers)
		{
			((ListView.ColumnHeaderCollection)columns).AddRange((ColumnHeader[])headers);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetContextMenuStrip(object control, object menu)
		{
			((Control)control).ContextMenuStrip = (ContextMenuStrip)menu;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFullRowSelect(object listView, bool value)
		{
			((ListView)listView).FullRowSelect = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetHeaderStyle(object listView, ColumnHeaderStyle style)
		{
			((ListView)listView).HeaderStyle = style;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetHideSelection(object listView, bool value)
		{
			((ListView)listView).HideSelection = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseCompatibleStateImageBehavior(object listView, bool value)
		{
			((ListView)listView).UseCompatibleStateImageBehavior = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetListViewMode(object listView, View view)
		{
			((ListView)listView).View = view;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddSelectedIndexChangedHandler(object listView, object handler)
		{
			((ListView)listView).SelectedIndexChanged += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddDragDropHandler(object control, object handler)
		{
			((Control)control).DragDrop += (DragEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddDragEnterHandler(object control, object handler)
		{
			((Control)control).DragEnter += (DragEventHandler)handler;
		}
	}
}
