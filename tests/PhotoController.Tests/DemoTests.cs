/*
 * Drives the demo's main form end to end: a quadrant picture is saved as a temporary JPEG, opened
 * through the form and blurred with the radial blur dialog's settings, and the file is removed in
 * the finally block whether or not the checks pass.
 */
using System;
using System.Drawing;
using System.IO;
using PhotoControllerDemo;
using Xunit;

namespace PhotoController.Tests
{
    public class DemoTests
    {
        [Fact]
        public void OpenThenRadialBlurShowsAChangedPictureOfTheSameSize()
        {
            // A JPEG that the library wrote: libgdiplus reads it back as 0 dpi.
            string path = Path.Combine(Path.GetTempPath(), "pc-demo-" + Guid.NewGuid().ToString("N") + ".jpg");
            using (var c = Pictures.Load(Pictures.Quadrants()))
                c.Save(path, 80);
            try
            {
                using (var form = new frmMain())
                using (var dialog = new frmRadialBlur())
                {
                    // The radial blur menu stays disabled until an image has been opened.
                    Assert.False(form.mnuRadialBlur.Enabled);
                    form.OpenImage(path);
                    Assert.True(form.mnuRadialBlur.Enabled);
                    var opened = Pictures.Pixels(form.picImage.Image);

                    // Angle 90 with the centre at 30 and 70 on the dialog's track bars; the test
                    // only requires that some pixel changes and the size does not.
                    dialog.trackAngle.Value = 90;
                    dialog.trackCentreX.Value = 30;
                    dialog.trackCentreY.Value = 70;
                    form.ApplyRadialBlur(dialog);

                    Assert.Equal(new Size(Pictures.Size, Pictures.Size), form.picImage.Image.Size);
                    Assert.False(Pictures.Same(opened, Pictures.Pixels(form.picImage.Image)));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
