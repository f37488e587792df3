/*
 * Main window of the demo. Opening a file creates a Controller and shows its image. The radial
 * blur item stays disabled until a file opens, then runs a RadialBlurFilter with the dialog's
 * values and shows the result. The form owns the current Controller and disposes it when a new one
 * replaces it or when the form is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IXVONO.PhotoController;
using IXVONO.PhotoController.Filter;

namespace PhotoControllerDemo
{
	public class frmMain : Form
	{

		private MenuStrip menuMain;
		private ToolStripMenuItem mnuFile;
		private ToolStripMenuItem mnuOpen;
		private ToolStripMenuItem mnuFilter;
		/// <summary>
		/// Internal so the demo's test can read what is shown and what is enabled.
		/// </summary>
		internal ToolStripMenuItem mnuRadialBlur;
		internal PictureBox picImage;
		private OpenFileDialog dlgOpen;
		private Controller controller;
		protected override void Dispose(bool disposing)
		{
			if (disposing && controller != null)
			{
				controller.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.menuMain = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRadialBlur = new System.Windows.Forms.ToolStripMenuItem();
			this.picImage = new System.Windows.Forms.PictureBox();
			this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
			this.menuMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
			this.SuspendLayout();
			//
			//menuMain
			//
			this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuFile, this.mnuFilter });
			this.menuMain.Location = new System.Drawing.Point(0, 0);
			this.menuMain.Name = "menuMain";
			this.menuMain.Size = new System.Drawing.Size(640, 24);
			this.menuMain.TabIndex = 0;
			//
			//mnuFile
			//
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuOpen });
			this.mnuFile.Name = "mnuFile";
			this.mnuFile.Text = "&File";
			//
			//mnuOpen
			//
			this.mnuOpen.Name = "mnuOpen";
			this.mnuOpen.Text = "&Open...";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			//
			//mnuFilter
			//
			this.mnuFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuRadialBlur });
			this.mnuFilter.Name = "mnuFilter";
			this.mnuFilter.Text = "F&ilter";
			//
			//mnuRadialBlur
			//
			this.mnuRadialBlur.Enabled = false;
			this.mnuRadialBlur.Name = "mnuRadialBlur";
			this.mnuRadialBlur.Text = "&Radial Blur...";
			this.mnuRadialBlur.Click += new System.EventHandler(this.mnuRadialBlur_Click);
			//
			//picImage
			//
			this.picImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picImage.Location = new System.Drawing.Point(0, 24);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(640, 456);
			this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picImage.TabIndex = 1;
			this.picImage.TabStop = false;
			//
			//dlgOpen
			//
			this.dlgOpen.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All files|*.*";
			//
			//frmMain
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.picImage);
			this.Controls.Add(this.menuMain);
			this.MainMenuStrip = this.menuMain;
			this.Name = "frmMain";
			this.Text = "PhotoController Demo";
			this.menuMain.ResumeLayout(false);
			this.menuMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public frmMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Loads the image into a new Controller and shows it. A file that is not an image shows
		/// the error and leaves the current picture as it was.
		/// </summary>
		internal void OpenImage(string path)
		{
			Controller opened;
			try
			{
				opened = new Controller(path);
			}
			catch (PhotoControllerException ex)
			{
				MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The old controller is disposed only after the new one has loaded, so a failed open
			// keeps both the picture and the controller.
			if (controller != null)
			{
				controller.Dispose();
			}
			controller = opened;
			ShowImage(controller.Image);
			// Enabled only here because ApplyRadialBlur uses controller, which stays null until a
			// file opens.
			mnuRadialBlur.Enabled = true;
		}

		/// <summary>
		/// Runs a RadialBlurFilter with the values chosen in the dialog and shows the result.
		/// </summary>
		internal void ApplyRadialBlur(frmRadialBlur dialog)
		{
			RadialBlurFilter filter = new RadialBlurFilter();
			filter.Angle = dialog.trackAngle.Value;
			filter.Centre = new Point(dialog.trackCentreX.Value, dialog.trackCentreY.Value);
			ShowImage(controller.Filter(filter));
		}

		private void ShowImage(Image image)
		{
			if (picImage.Image != null)
			{
				// Each image shown is disposed when the next one replaces it.
				picImage.Image.Dispose();
			}
			picImage.Image = image;
		}

		private void mnuOpen_Click(System.Object sender, System.EventArgs e)
		{
			if (dlgOpen.ShowDialog(this) == DialogResult.OK)
			{
				OpenImage(dlgOpen.FileName);
			}
		}

		private void mnuRadialBlur_Click(System.Object sender, System.EventArgs e)
		{
			frmRadialBlur dialog = new frmRadialBlur();
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				ApplyRadialBlur(dialog);
			}
			// Disposed only after ApplyRadialBlur has read the track bar values.
			dialog.Dispose();
		}
	}
}
