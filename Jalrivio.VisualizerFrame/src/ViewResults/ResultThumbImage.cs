/*
 * A Windows Forms control that shows an image as a thumbnail and can build a text line from chosen
 * fields of a name-value record. The constructor scales the given image to fit the control's size
 * at that moment, keeps that copy and disposes the original. OnPaint scales the copy again to fit
 * the current size, centres it, outlines it in gray and adds a blue frame while IsActive is true.
 * Changing IsActive or resizing the control triggers a repaint, and the display text is built once
 * and then cached.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;
using System.Windows.Forms;
using Jalrivio.BackBone.Utils;

namespace Jalrivio.VisualizerFrame.ViewResults
{
    public class ResultThumbImage : UserControl
    {
        Image Image = null;
        bool isActive = false;
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                // Repaint so the blue frame appears or disappears right away.
                this.Invalidate();
            }
        }

        string displayedText = null;
        List<string> displayedColumns = null;
        public void SetDisplayedColumns(List<string> displayedColumns)
        {
            this.displayedColumns = displayedColumns;
        }

        public string GetDisplayedText()
        {
            // The text is built only once, so columns or data changed afterwards are ignored;
            // SetDisplayedColumns and objData must be set before the first call.
            if (displayedText != null)
                return displayedText;
            else
            {
                StringBuilder sb = new StringBuilder();

                foreach (string col in displayedColumns)
                {
                    // Each value is followed by a space, so the result ends with a trailing space.
                    sb.Append(objData[col] + " ");
                }

                displayedText = sb.ToString();
                return sb.ToString();
            }
        }
        public NameValueCollection objData = null;

        public ResultThumbImage(Image tempImage)
        {
            int width = tempImage.Width;
            int height = tempImage.Height;
            // This is the control's size during construction, before any caller resizes it.
            int w = this.Width;
            int h = this.Height;

            double wratio = (double)w / (double)width;
            double hratio = (double)h / (double)height;
            // The smaller ratio keeps the aspect ratio: a 600x300 image in a 150x150 control gives
            // 0.25, producing 150x75.
            double ratio = wratio <= hratio ? wratio : hratio;

            width = (int)(width * ratio);
            height = (int)(height * ratio);

            // Rounding down can give zero, and a Bitmap needs positive dimensions.
            if (width == 0)
                width = 1;
            if (height == 0)
                height = 1;
            Image = new Bitmap(width, height);
            System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(Image);
            graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            graph.DrawImage(tempImage, 0, 0, width, height);
            graph.Dispose();
            // The caller's image is disposed here, so it must not be used after this constructor.
            tempImage.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Profiler.StartProc("thumb image onpaint");

            Graphics graph = e.Graphics;

            if (graph == null)
                return;

            if (Image == null)
                return;

            int imgWidth = Image.Width;
            // The fit is computed as if the image were 20 pixels shorter than it is.
            int imgHeight = Image.Height - 20;

            int myWidth = this.Width - 8;
            int myHeight = this.Height - 28;

            double wratio = (double)myWidth / (double)imgWidth;
            double hratio = (double)myHeight / (double)imgHeight;
            double ratio = wratio <= hratio ? wratio : hratio;

            imgWidth = (int)(imgWidth * ratio);
            imgHeight = (int)(imgHeight * ratio);

            // This centres the image inside a 4-pixel margin on each side.
            int left = 4 + (myWidth - imgWidth) / 2;
            int top = 4 + (myHeight - imgHeight) / 2;

            using (Pen outline = new Pen(Color.Gray))
                graph.DrawRectangle(outline, left, top, imgWidth, imgHeight);
            graph.DrawImage(Image, left, top, imgWidth, imgHeight);

            if (IsActive)
            {
                using (Pen frame = new Pen(Color.Blue, 4))
                    graph.DrawRectangle(frame, left - 2, top - 2, imgWidth + 4, imgHeight + 4);
            }
            Profiler.FinishProc();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the scaled copy owned by this control is released.
            if (disposing && Image != null)
                Image.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            this.Invalidate();
            base.OnResize(e);
        }
    }
}
