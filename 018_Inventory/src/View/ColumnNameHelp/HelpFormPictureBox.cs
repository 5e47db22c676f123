/*
 * Borderless form that shows a DataGridView's column tooltip texts as slanted header labels.
 * UpdateData renders all labels once into an off-screen bitmap as wide as every column together.
 * SetScrollOffset then shows only the slice that matches the grid's horizontal scroll, so it must
 * be called again whenever the grid scrolls. Areas filled with TransparentColor become
 * see-through, because the constructor makes that colour the form's TransparencyKey.
 * BottomLeftLocation places the form so that it rests on a given point. IsMyHandle lets callers
 * recognise messages aimed at the form or its picture box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Message = System.Windows.Forms.Message;

namespace Inventory.View.ColumnNameHelp {

    public class HelpFormPictureBox : Form, IHelpForm {

        private Bitmap picture;
        private const int WM_LEFTMOUSEDOWN = 0x0201;
        private const int WM_LEFTMOUSEUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private PictureBox pictureBox1;
        /// <summary>
        /// Pixels painted in this colour are see-through only because the constructor copies it
        /// into TransparencyKey. Changing the field after construction does not update the key.
        /// </summary>
        public Color TransparentColor = Color.FromArgb(0, 192, 0);
        private Brush solidBrushBlack = new SolidBrush(Color.Black);
        private Pen linePen = new Pen(new SolidBrush(Color.Black));
        private Point zeroPoint = new Point(0, 0);



        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public HelpFormPictureBox() {
            InitializeComponent();

            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;

            // Overrides the designer height of 84. It has to run before the form size and the
            // initial bitmap are taken from the picture box.
            pictureBox1.Height = 120;

            this.Size = pictureBox1.Size;
            picture = new Bitmap(this.Size.Width, this.Size.Height);

            this.TransparencyKey = TransparentColor;
            this.BackColor = TransparentColor;
            this.pictureBox1.BackColor = TransparentColor;


        }

        /// <summary>
        /// Sets the bottom-left corner rather than the top-left one. With a height of 120, the
        /// value (100, 500) puts the form at (100, 380).
        /// </summary>
        public Point BottomLeftLocation {  set { this.Location = new Point(value.X, value.Y - this.Size.Height); } }

        /// <summary>
        /// Copies a picture-box-sized window starting at x = offset out of the full header bitmap.
        /// For example, offset 50 and width 600 show source columns 50 to 649.
        /// </summary>
        public void SetScrollOffset(int offset) {
            var bitmap = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            var src = new Rectangle(offset, 0, pictureBox1.Width, pictureBox1.Height);
            var dst = new Rectangle(0, 0, pictureBox1.Width, pictureBox1.Height);
            var g = Graphics.FromImage(bitmap);
            g.DrawImage(picture, dst, src, GraphicsUnit.Pixel);
            g.Flush();
            g.Dispose();
            this.pictureBox1.Image = bitmap;
        }
        /// <summary>
        /// The labels rise at 45 degrees, so a line starting at the bottom edge reaches the top
        /// edge headerheight pixels further right. For that reason the margin equals the header
        /// height.
        /// </summary>
        public void UpdateData(DataGridView source) {
            int headerheight = pictureBox1.Height;
            int leftmargin = headerheight;
            pictureBox1.Width = source.Width + leftmargin;
            this.Width = pictureBox1.Width;
            int sizeX = 0;
            for (int i = 0; i < source.Columns.Count; i++)
                sizeX += source.Columns[i].Width + source.Columns[i].DividerWidth;

            // Two columns of widths 100 and 80, each with divider 1, and a header of 120 give
            // sizeX = 101 + 81 + 120 = 302.
            sizeX += leftmargin; //for first line
            picture = new Bitmap(sizeX, headerheight);

            var g = Graphics.FromImage(picture);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.Clear(Color.White);
            Point curPoint = new Point(0, 0);
            // The top border is shifted right and the bottom border ends early by the same margin,
            // so together they outline the slanted strip.
            g.DrawLine(linePen, new Point(leftmargin, 0), new Point(sizeX, 0));
            g.DrawLine(linePen, new Point(0, headerheight - 1), new Point(sizeX - leftmargin, headerheight - 1));


            //Draw Column Headinders
            var font = new Font(source.Font.FontFamily, source.Font.Size + 2);
            for (int i = 0; i < source.Columns.Count; i++) {
                var col = source.Columns[i];
                // curPoint.X is the column's left edge, so drawpoint is the bottom of its right
                // boundary. The slanted line drawn from there separates this column's label from
                // the next one.
                var drawpoint = new Point(curPoint.X + col.Width, curPoint.Y + headerheight);
                g.TranslateTransform(drawpoint.X, drawpoint.Y);
                g.RotateTransform(-45);

                // Before the first column, the area above and left of an extra slanted line at x =
                // 0 is cleared to the transparent colour. The column's rotated transform is saved
                // and restored around this work so the label below still uses it.
                if (i == 0) {
                    var matrix = g.Transform;
                    g.ResetTransform();
                    g.TranslateTransform(0, headerheight);
                    g.RotateTransform(-45);
                    g.FillRectangle(new SolidBrush(TransparentColor), new Rectangle(0, -100, 200, 100));
                    g.DrawLine(linePen, zeroPoint, new Point(200, 0));
                    g.Transform = matrix;
                } else if (i == source.Columns.Count - 1) {
                    var matrix = g.Transform;
                    g.ResetTransform();
                    g.TranslateTransform(drawpoint.X, headerheight);
                    g.RotateTransform(-45);
                    g.FillRectangle(new SolidBrush(TransparentColor), new Rectangle(0, 0, 200, 100));
                    g.Transform = matrix;
                }
                // A negative y in the rotated frame places the text just above this column's
                // boundary line. That is inside the strip between this column's two lines. The
                // font is two points larger than the grid's.
                g.DrawString(col.ToolTipText, font, solidBrushBlack, new Point(0, -(int)font.Size - 8));
                g.DrawLine(linePen, zeroPoint, new Point(200, 0));
                // Resets the transform so the next column's TranslateTransform starts from the
                // bitmap origin rather than from this rotated frame.
                g.ResetTransform();
                // Advances by width plus divider, the same sum used to size the bitmap, so the
                // labels stay aligned with the grid columns.
                curPoint.X += col.Width + col.DividerWidth;
            }

            g.Flush();
            g.Dispose();


            // Shows at once the slice that matches the grid's current scroll position.
            SetScrollOffset(source.HorizontalScrollingOffset);

        }

        /// <summary>
        /// True for the form's own handle and for the picture box's handle, since either can be the
        /// target of a mouse message.
        /// </summary>
        public bool IsMyHandle(IntPtr handle) {
            return handle == this.Handle || this.pictureBox1.Handle == handle;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Black;
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Margin = new Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(512, 84);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // HelpForm1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Red;
            this.ClientSize = new Size(511, 84);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "HelpForm1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "HelpForm";
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
