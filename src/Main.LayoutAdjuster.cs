/*
 * Static helpers cast their object arguments to Windows Forms types and forward to one property,
 * event or layout call each. The nested MainLayoutAdjuster lays out the main form: Init records
 * starting widths and locations keyed by control name, and the other methods read them back, so
 * Init must run first. Adjust redraws the list background and updates the preset combo only when
 * the theme changed, then shifts the output folder box for the current visual-style flag and
 * applies DPI fixes. UpdateListBackground and ArrangeFormatCombo resize the list's first column
 * and the preset combo relative to those recorded values.
 */
using System.Drawing;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;

namespace FreeVideoToApp
{
public sealed partial class Main : DvsMain
{
    /// <summary>
    /// Each helper does a direct cast, so an argument of the wrong type throws InvalidCastException
    /// rather than being ignored.
    /// </summary>
    internal static void AddMouseUpHandler(object control, object handler)
    {
        ((System.Windows.Forms.Control)control).MouseUp += (System.Windows.Forms.MouseEventHandler)handler;
    }
    internal static void SetAutoScaleMode(object control, System.Windows.Forms.AutoScaleMode mode)
    {
        ((System.Windows.Forms.ContainerControl)control).AutoScaleMode = mode;
    }
    internal static object GetControls(object control)
    {
        return ((System.Windows.Forms.Control)control).Controls;
    }
    internal static void AddControl(object controls, object control)
    {
        ((System.Windows.Forms.Control.ControlCollection)controls).Add((System.Windows.Forms.Control)control);
    }
    internal static void SetFormBorderStyle(object form, System.Windows.Forms.FormBorderStyle style)
    {
        ((System.Windows.Forms.Form)form).FormBorderStyle = style;
    }
    internal static void SetMaximizeBox(object form, bool value)
    {
        ((System.Windows.Forms.Form)form).MaximizeBox = value;
    }
    internal static void AddActivatedHandler(object form, object handler)
    {
        ((System.Windows.Forms.Form)form).Activated += (System.EventHandler)handler;
    }
    internal static void ResumeControlLayout(object control, bool performLayout)
    {
        ((System.Windows.Forms.Control)control).ResumeLayout(performLayout);
    }
    /// <summary>
    /// Same body as ResumeControlLayout; the cast is to Control, so any control is accepted, not
    /// only forms.
    /// </summary>
    internal static void ResumeFormLayout(object control, bool performLayout)
    {
        ((System.Windows.Forms.Control)control).ResumeLayout(performLayout);
    }
    internal static void PerformControlLayout(object control)
    {
        ((System.Windows.Forms.Control)control).PerformLayout();
    }
    private class MainLayoutAdjuster : LayoutAdjusterBase
    {
        private Main mainForm;
        /// <summary>
        /// Zero means the combo's left edge has not been captured yet; the first ArrangeFormatCombo
        /// call fills it in.
        /// </summary>
        private int comboOriginalLeft;
        /// <summary>
        /// Only written by AdjustOnThemeChange and not read anywhere else in this class.
        /// </summary>
        private bool lastStylesEnabled;
        public override void Init(System.Windows.Forms.Form form)
        {
            base.Init(form);
            mainForm = form as Main;
            // Text box and combo entries are keyed by control Name, while the column entry is
            // keyed by the ColumnHeader's ToString() text.
            initialDimensions[mainForm.outputFolderTextBox.Name] = mainForm.outputFolderTextBox.Width;
            ColumnHeader firstColumn = mainForm.fileList.Columns[0];
            initialDimensions[firstColumn.ToString()] = firstColumn.Width;
            initialLocations[mainForm.outputFolderTextBox.Name] = mainForm.outputFolderTextBox.Location;
            initialDimensions[mainForm.presetComboBox.Name] = mainForm.presetComboBox.Width;
        }
        public void AdjustControlPositions(bool stylesEnabled)
        {
            System.Windows.Forms.Control panel = mainForm.outputFolderTextBox;
            System.Drawing.Point initialLocation = initialLocations[panel.Name];
            int initialWidth = initialDimensions[panel.Name];
            // Both branches start from the recorded values, so repeated calls never accumulate
            // shifts. Example: initial (100, 50) width 200 gives (105, 50) width 195 when styled,
            // and (100, 46) width 204 when not.
            if (stylesEnabled)
            {
                panel.Location = new System.Drawing.Point(initialLocation.X + 5, initialLocation.Y);
                panel.Width = initialWidth - 5;
            }
            else
            {
                panel.Location = new System.Drawing.Point(initialLocation.X, initialLocation.Y - 4);
                panel.Width = initialWidth + 4;
            }
            AdjustOnDpiChange();
        }
        protected override void AdjustOnThemeChange(bool stylesEnabled)
        {
            // A call whose flag differs from the last one records the new flag; the background is
            // redrawn on every call.
            if (stylesEnabled != lastStylesEnabled)
            {
                lastStylesEnabled = stylesEnabled;
            }
            SkinListView listView = mainForm.fileList;
            Bitmap background = (Bitmap)mainForm.BackgroundImage;
            if (stylesEnabled)
            {
                // Cutting the form's background at the list's rectangle lets the list show the
                // part of the form image that lies behind it.
                listView.SetBackground(GraphicsUtils.GetBitmapClip(background, listView.Location.X, listView.Location.Y, listView.Width, listView.Height));
            }
            else
            {
                // Without visual styles the clip starts 2 pixels further left.
                listView.SetBackground(GraphicsUtils.GetBitmapClip(background, listView.Location.X - 2, listView.Location.Y, listView.Width, listView.Height));
                // Refresh is forced only when the form has no background image.
                if (mainForm.BackgroundImage == null)
                {
                    listView.Refresh();
                }
            }
            lastStylesEnabled = stylesEnabled;
        }
        protected override void AdjustOnDpiChange()
        {
            // Nothing changes at 96 DPI or below. Above it, the button is stretched so its bottom
            // sits one pixel below the category combo's bottom: combo Top 40, Height 30 and button
            // Top 38 give height 33.
            if (mainForm.dpiX > 96f)
            {
                mainForm.editPresetsButton.Height = mainForm.categoryComboBox.Top + mainForm.categoryComboBox.Height - mainForm.editPresetsButton.Top + 1;
                mainForm.presetComboBox.PreciseHeight = 34;
            }
        }
        public override void Adjust(bool stylesEnabled, bool themeChanged)
        {
            // Theme work runs only on a theme change, but positions and DPI fixes run on every
            // call.
            if (themeChanged)
            {
                mainForm.presetComboBox.OnSystemThemeChanged(mainForm.visualStylesEnabled);
                AdjustOnThemeChange(stylesEnabled);
            }
            AdjustControlPositions(stylesEnabled);
        }
        public void UpdateListBackground()
        {
            SkinListView listView = mainForm.fileList;
            ColumnHeader firstColumn = listView.Columns[0];
            int itemCount = listView.Items.Count;
            // Row height times count above the list height means the rows overflow the list.
            // Example: 10 rows of 20 pixels make 200 against a height of 180, so the background is
            // turned off and the first column is made 22 pixels narrower than recorded.
            if (itemCount > 0 && listView.Items[0].Bounds.Height * itemCount > listView.Height)
            {
                listView.DrawBackgroundImage = false;
                firstColumn.Width = initialDimensions[firstColumn.ToString()] - 22;
            }
            else
            {
                listView.DrawBackgroundImage = true;
                firstColumn.Width = initialDimensions[firstColumn.ToString()];
            }
        }
        public void ArrangeFormatCombo(bool hideCategory)
        {
            DoubleCombo combo = mainForm.presetComboBox;
            if (comboOriginalLeft == 0)
            {
                comboOriginalLeft = combo.Location.X;
            }
            // If the combo has moved from 120 to 130, offset is -10; moving it back to 120 and
            // widening it by 10 keeps its right edge where it was.
            int offset = comboOriginalLeft - combo.Location.X;
            combo.Location = new System.Drawing.Point(comboOriginalLeft, combo.Location.Y);
            combo.Size = new Size(combo.Size.Width - offset, combo.Size.Height);
            // Refills the recorded width only if it is still zero.
            if (initialDimensions[combo.Name] == 0)
            {
                initialDimensions[combo.Name] = combo.Width;
            }
            // When the category controls stay visible, the method stops here.
            if (!hideCategory)
            {
                return;
            }
            System.Windows.Forms.ComboBox categoryCombo = mainForm.categoryComboBox;
            mainForm.categoryLabel.Visible = false;
            categoryCombo.Visible = false;
            // The combo grows leftward to the category combo's X: width 200 at X 120 with the
            // category at X 20 becomes width 300 at X 20, and the right edge stays at 320.
            combo.Width = initialDimensions[combo.Name] + (combo.Location.X - categoryCombo.Location.X);
            combo.Location = new System.Drawing.Point(categoryCombo.Location.X, combo.Location.Y);
        }
    }
}
}
