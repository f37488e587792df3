/*
 * A fixed dialog collects radial-blur settings from three trackbars: angle 0 to 360, and centre X
 * and Y 0 to 100, both starting at 50. Each Scroll handler writes its trackbar's value into the
 * matching label. OK and Cancel close the dialog with that DialogResult. The trackbars are
 * internal, so assembly code can read them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PhotoControllerDemo
{
	public class frmRadialBlur : Form
	{

		private IContainer components;
		private Label labCentreX;
		private Label labAngle;
		internal TrackBar trackAngle;
		private Button btOK;
		private Button btCancel;
		private Label labCentreY;
		internal TrackBar trackCentreX;
		internal TrackBar trackCentreY;
		protected override void Dispose(bool disposing)
		{
			if ((disposing & ((components != null))))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.labCentreX = new System.Windows.Forms.Label();
			this.labAngle = new System.Windows.Forms.Label();
			this.trackAngle = new System.Windows.Forms.TrackBar();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.trackCentreX = new System.Windows.Forms.TrackBar();
			this.trackCentreY = new System.Windows.Forms.TrackBar();
			this.labCentreY = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.trackAngle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackCentreX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackCentreY)).BeginInit();
			this.SuspendLayout();
			//
			//labCentreX
			//
			this.labCentreX.AutoSize = true;
			this.labCentreX.Location = new System.Drawing.Point(19, 64);
			this.labCentreX.Name = "labCentreX";
			this.labCentreX.Size = new System.Drawing.Size(66, 13);
			this.labCentreX.TabIndex = 25;
			this.labCentreX.Text = "CentreX - 50";
			//
			//labAngle
			//
			this.labAngle.AutoSize = true;
			this.labAngle.Location = new System.Drawing.Point(19, 28);
			this.labAngle.Name = "labAngle";
			this.labAngle.Size = new System.Drawing.Size(34, 13);
			this.labAngle.TabIndex = 24;
			this.labAngle.Text = "Angle";
			//
			//trackAngle
			//
			this.trackAngle.Location = new System.Drawing.Point(86, 16);
			this.trackAngle.Maximum = 360;
			this.trackAngle.Name = "trackAngle";
			this.trackAngle.Size = new System.Drawing.Size(304, 42);
			this.trackAngle.TabIndex = 23;
			this.trackAngle.TickFrequency = 10;
			this.trackAngle.Scroll += new System.EventHandler(this.trackAngle_Scroll);
			//
			//btOK
			//
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(234, 164);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 21;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			//
			//btCancel
			//
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(315, 164);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 20;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			//
			//trackCentreX
			//
			this.trackCentreX.Location = new System.Drawing.Point(86, 64);
			this.trackCentreX.Maximum = 100;
			this.trackCentreX.Name = "trackCentreX";
			this.trackCentreX.Size = new System.Drawing.Size(304, 42);
			this.trackCentreX.TabIndex = 26;
			this.trackCentreX.TickFrequency = 10;
			this.trackCentreX.Value = 50;
			this.trackCentreX.Scroll += new System.EventHandler(this.trackCentreX_Scroll);
			//
			//trackCentreY
			//
			this.trackCentreY.Location = new System.Drawing.Point(86, 113);
			this.trackCentreY.Maximum = 100;
			this.trackCentreY.Name = "trackCentreY";
			this.trackCentreY.Size = new System.Drawing.Size(304, 42);
			this.trackCentreY.TabIndex = 27;
			this.trackCentreY.TickFrequency = 10;
			this.trackCentreY.Value = 50;
			this.trackCentreY.Scroll += new System.EventHandler(this.trackCentreY_Scroll);
			//
			//labCentreY
			//
			this.labCentreY.AutoSize = true;
			this.labCentreY.Location = new System.Drawing.Point(22, 113);
			this.labCentreY.Name = "labCentreY";
			this.labCentreY.Size = new System.Drawing.Size(66, 13);
			this.labCentreY.TabIndex = 28;
			this.labCentreY.Text = "CentreY - 50";
			//
			//frmRadialBlur
			//
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(409, 199);
			this.Controls.Add(this.labCentreY);
			this.Controls.Add(this.trackCentreY);
			this.Controls.Add(this.trackCentreX);
			this.Controls.Add(this.labCentreX);
			this.Controls.Add(this.labAngle);
			this.Controls.Add(this.trackAngle);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmRadialBlur";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "RadialBlur Parameters";
			((System.ComponentModel.ISupportInitialize)(this.trackAngle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackCentreX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackCentreY)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public frmRadialBlur()
		{
			InitializeComponent();
		}

		private void trackAngle_Scroll(System.Object sender, System.EventArgs e)
		{
			// The angle label starts as plain "Angle" and gains a value only after the first
			// scroll; for example, moving to 90 shows "Angle - 90".
			labAngle.Text = "Angle - " + trackAngle.Value;

		}

		private void trackCentreX_Scroll(System.Object sender, System.EventArgs e)
		{
			labCentreX.Text = "CentreX - " + trackCentreX.Value;
		}

		private void trackCentreY_Scroll(System.Object sender, System.EventArgs e)
		{
			labCentreY.Text = "CentreY - " + trackCentreY.Value;
		}
	}
}
