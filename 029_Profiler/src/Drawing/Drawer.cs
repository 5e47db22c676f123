/*
 * Draws a profile station onto layered bitmaps: a selection layer on top, a construction layer in
 * the middle, a grid background layer, and an enlarged image that feeds a zoom window. Callers get
 * the single instance through Instance and pass bitmaps in through ImageResized. They then call
 * RedrawAll, which opens Graphics on each layer, fits scales and offsets to the selected station's
 * extents, and lets the station draw itself through the DrawPoint, DrawLine and DrawString
 * callbacks. RedrawAll then redraws the selection layer and, outside polyline mode, the grid
 * layer, and flushes. The private DrawTo field is state shared by every draw call: it routes
 * output either to the construction layer in the caller's style or to the selection layer in the
 * selected style. Mouse handlers update the cursor readout and move the zoom square, whose size
 * SetZoomLevel sets.
 */
using Format066Holder;
using Profiler.Construction;
using Profiler.Enums;
using Profiler.Select;
using Profiler.Settings;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System;

namespace Profiler.Drawing
{
    public class Drawer : IDrawer

    {
        #region IDrawer - CSharpCodeGenerator - skeleton - 2020-09-08 11:19:19
        // D R A W I N G

        public virtual void DrawPoint(double x, double y, IStyle style, DisplaySide side)
        {
            // LEFT mirrors x around zero, so a point at x = 3 is drawn at -3; other sides pass
            // through unchanged.
            if (side == DisplaySide.LEFT)
            {
                x *= -1;
            }
            DrawPoint(x, y, style);
        }


        /// <summary>
        /// Draws one marker in the shape chosen by AppSettings.PointDraw: X, PLUS, or a circle for
        /// any other value. Its pixel size comes from AppSettings.PointDrawLenght and does not
        /// depend on the drawing scale.
        /// </summary>
        public virtual void DrawPoint(double x, double y, IStyle style)
        {
            Graphics g = null;
            IStyle pointStyle;

            // Any DrawTo other than CONSTRUCTION sends the marker to the selection layer. There
            // the caller's style is replaced by AppSettings.Selected, so highlighting reuses the
            // same drawing code as the station itself.
            if (DrawTo == DrawDestination.CONSTRUCTION)
                g = gCanvasConstruction;
            else
                g = gCanvasSelection;

            if (DrawTo == DrawDestination.CONSTRUCTION)
                pointStyle = style;
            else
                pointStyle = AppSettings.Selected;

            // half is half the marker length in pixels; a length of 10 gives half = 5, so each X
            // arm spans 10 pixels horizontally and vertically.
            double half = AppSettings.PointDrawLenght / 2.0;
            Pen p = new Pen(pointStyle.Color, pointStyle.Size);
            if (AppSettings.PointDraw == PointDrawStyle.X)
            {
                double X = x, Y = y;
                // The conversion runs on copies, so x and y stay in station units for the rest of
                // the method.
                ConvertFromStationCoordinatesToImageCoordinates(ref X, ref Y);
                // flip image coordinates as the window starts counting from left top, but we need to start at bottom left.
                Y = mainImageHeight - Y;
                // first point aLeft, then bRight
                System.Drawing.Point aLeft = new System.Drawing.Point((int)(X - half), (int)(Y + half));
                System.Drawing.Point bRight = new System.Drawing.Point((int)(X + half), (int)(Y - half));
                g.DrawLine(p, aLeft, bRight);
                // first point aRight, then bLeft
                aLeft = new System.Drawing.Point((int)(X + half), (int)(Y + half));
                bRight = new System.Drawing.Point((int)(X - half), (int)(Y - half));
                g.DrawLine(p, aLeft, bRight);

                // if display on screen is done we need to draw also to the zoom window
                if (Zooming && DrawTo == DrawDestination.CONSTRUCTION)
                {
                    // Zoom positions are main-image pixels multiplied by the zoom scale and are
                    // drawn onto the enlarged image that RedrawZoom later crops. half is not
                    // scaled, so the marker keeps its pixel size in the zoom window.
                    X = GetZoomCoordinateX(X);
                    Y = GetZoomCoordinateY(Y);
                    // first point aLeft, then bRight
                    aLeft = new System.Drawing.Point((int)(X - half), (int)(Y - half));
                    bRight = new System.Drawing.Point((int)(X + half), (int)(Y + half));
                    gCanvasZoom.DrawLine(p, aLeft, bRight);
                    // first point aRight, then bLeft
                    aLeft = new System.Drawing.Point((int)(X + half), (int)(Y - half));
                    bRight = new System.Drawing.Point((int)(X - half), (int)(Y + half));
                    gCanvasZoom.DrawLine(p, aLeft, bRight);
                }

            }
            else if (AppSettings.PointDraw == PointDrawStyle.PLUS)
            {
                // The plus is a horizontal bar and then a vertical bar, each 2 * half long and
                // centred on the point.
                double X = x, Y = y;
                ConvertFromStationCoordinatesToImageCoordinates(ref X, ref Y);
                // flip image coordinates as the window starts counting from left top, but we need to start at bottom left.
                Y = mainImageHeight - Y;
                // first point aLeft, then bRight
                System.Drawing.Point aLeft = new System.Drawing.Point((int)(X - half), (int)(Y));
                System.Drawing.Point bRight = new System.Drawing.Point((int)(X + half), (int)(Y));
                g.DrawLine(p, aLeft, bRight);
                // first point aRight, then bLeft
                aLeft = new System.Drawing.Point((int)(X), (int)(Y + half));
                bRight = new System.Drawing.Point((int)(X), (int)(Y - half));
                g.DrawLine(p, aLeft, bRight);

                // if display on screen is done we need to draw also to the zoom window
                if (Zooming && DrawTo == DrawDestination.CONSTRUCTION)
                {
                    X = GetZoomCoordinateX(X);
                    Y = GetZoomCoordinateY(Y);
                    // first point aLeft, then bRight
                    aLeft = new System.Drawing.Point((int)(X - half), (int)(Y) + 0);
                    bRight = new System.Drawing.Point((int)(X + half), (int)(Y) - 0);
                    gCanvasZoom.DrawLine(p, aLeft, bRight);
                    // first point aRight, then bLeft
                    aLeft = new System.Drawing.Point((int)(X) + 0, (int)(Y + half));
                    bRight = new System.Drawing.Point((int)(X) - 0, (int)(Y - half));
                    gCanvasZoom.DrawLine(p, aLeft, bRight);
                }
            }
            else
            {
                double X = x, Y = y;
                ConvertFromStationCoordinatesToImageCoordinates(ref X, ref Y);
                // flip image coordinates as the window starts counting from left top, but we need to start at bottom left.
                Y = mainImageHeight - Y;
                // half is cast before doubling, so a half of 2.5 gives a 4-pixel box rather than
                // 5, with the box corner at the truncated X - half.
                g.DrawEllipse(p, (int)(X - half), (int)(Y - half), (int)half * 2, (int)half * 2);

                // if display on screen is done we need to draw also to the zoom window
                if (Zooming && DrawTo == DrawDestination.CONSTRUCTION)
                {
                    X = GetZoomCoordinateX(X);
                    Y = GetZoomCoordinateY(Y);
                    gCanvasZoom.DrawEllipse(p, (int)(X - half), (int)(Y - half), (int)half * 2, (int)half * 2);
                }
            }
        }


        /// <summary>
        /// Mirrors both endpoints for the LEFT side, in the same way as the point overload.
        /// </summary>
        public virtual void DrawLine(double x1, double y1, double x2, double y2, IStyle style, DisplaySide side)
        {
            if (side == DisplaySide.LEFT)
            {
                x1 *= -1;
                x2 *= -1;
            }
            DrawLine(x1, y1, x2, y2, style);
        }


        /// <summary>
        /// Routes and styles the line by DrawTo in the same way as DrawPoint. It converts both
        /// endpoints to pixels, flips them so rows count down from the top, and truncates them to
        /// int before drawing.
        /// </summary>
        public virtual void DrawLine(double x1, double y1, double x2, double y2, IStyle style)
        {
            Graphics g = null;
            IStyle lineStyle;

            if (DrawTo == DrawDestination.CONSTRUCTION)
                g = gCanvasConstruction;
            else
                g = gCanvasSelection;

            if (DrawTo == DrawDestination.CONSTRUCTION)
                lineStyle = style;
            else
                lineStyle = AppSettings.Selected;
            
            Pen p = new Pen(lineStyle.Color, lineStyle.Size);
            ConvertFromStationCoordinatesToImageCoordinates(ref x1, ref y1);
            ConvertFromStationCoordinatesToImageCoordinates(ref x2, ref y2);

            // flip image coordinates as the window starts counting from left top, but we need to start at bottom left.
            y1 = mainImageHeight - y1;
            y2 = mainImageHeight - y2;

            g.DrawLine(p, (int)x1, (int)y1, (int)x2, (int)y2);

            // if display on screen is done we need to draw also to the zoom window
            if (Zooming && DrawTo == DrawDestination.CONSTRUCTION)
            {
                x1 = GetZoomCoordinateX(x1);
                x2 = GetZoomCoordinateX(x2);
                y1 = GetZoomCoordinateY(y1);
                y2 = GetZoomCoordinateY(y2);
                // Both endpoints are scaled by the same zoom factors, so the segment lands in the
                // enlarged image at the matching place.
                gCanvasZoom.DrawLine(p, (int)(x1), (int)(y1), (int)(x2), (int)(y2));
            }
        }



        /// <summary>
        /// Mirrors x for the LEFT side before delegating.
        /// </summary>
        public virtual void DrawString(double x, double y, string text, IStyle style, DisplaySide side)
        {
            if (side == DisplaySide.LEFT)
            {
                x *= -1;
            }
            DrawString(x, y, text, style);
        }
        
        /// <summary>
        /// Set once in the constructor from SetTextFont and used for all text measuring and
        /// drawing; only this class can replace it.
        /// </summary>
        public Font textFont { get; private set; }

        /// <summary>
        /// Centres the text horizontally on the point, shifted down by half its height. Target and
        /// colour follow DrawTo as in the other draw methods.
        /// </summary>
        public virtual void DrawString(double x, double y, string text, IStyle style)
        {
            Graphics g = (DrawTo == DrawDestination.CONSTRUCTION) ? gCanvasConstruction : gCanvasSelection;
            IStyle textStyle;
            Brush b;
            SizeF stringSize;

            if (DrawTo == DrawDestination.CONSTRUCTION)
                g = gCanvasConstruction;
            else
                g = gCanvasSelection;

            if (DrawTo == DrawDestination.CONSTRUCTION)
                textStyle = style;
            else
                textStyle = AppSettings.Selected;

            b = new SolidBrush(textStyle.Color);

            // The size is measured once on the main target and reused for the zoom copy, so the
            // zoom text gets the same pixel offset from its scaled anchor.
            stringSize = g.MeasureString(text, textFont);

            double X = x, Y = y;
            ConvertFromStationCoordinatesToImageCoordinates(ref X, ref Y);
            // flip image coordinates as the window starts counting from left top, but we need to start at bottom left.
            Y = mainImageHeight - Y;

            // For a 40 x 12 pixel text at image point (100, 200), the top-left corner lands at
            // (80, 206).
            g.DrawString(text, textFont, b, (float)(X - stringSize.Width / 2), (float)(Y + stringSize.Height / 2));

            // if display on screen is done we need to draw also to the zoom window
            if (Zooming && DrawTo == DrawDestination.CONSTRUCTION)
            {
                X = GetZoomCoordinateX(X);
                Y = GetZoomCoordinateY(Y);
                X -= stringSize.Width / 2;
                Y += stringSize.Height / 2;
                gCanvasZoom.DrawString(text, textFont, new SolidBrush(style.Color), (float)X, (float)Y);
            }
        }

        /// <summary>
        /// Tries a fixed list of families in order and returns the first whose Name matches the one
        /// requested. When a family is missing, the Font constructor substitutes another family,
        /// and the Name check detects that. Static, so callers without an instance can use it; the
        /// grid code calls it again for every label.
        /// </summary>
        public static Font SetTextFont()
        {
            System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection();

            int textSize = AppSettings.Point.TextSize;
            // GraphicsUnit.Pixel makes AppSettings.Point.TextSize a pixel height that does not
            // depend on screen DPI.
            Font f = new Font("Batang", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Batang")
            {
                return f;
            }
            f = new Font("Dotum", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Dotum")
            {
                return f;
            }
            f = new Font("Gulim", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Gulim")
            {
                return f;
            }
            f = new Font("Gungsuh", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Gungsuh")
            {
                return f;
            }
            f = new Font("MS Gothic", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "MS Gothic")
            {
                return f;
            }
            f = new Font("MS Mincho", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "MS Mincho")
            {
                return f;
            }
            f = new Font("Simplex", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Simplex")
            {
                return f;
            }
            f = new Font("Calibri", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Calibri")
            {
                return f;
            }
            f = new Font("Complex", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Complex")
            {
                return f;
            }
            f = new Font("RomanC", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "RomanC")
            {
                return f;
            }
            f = new Font("Century", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Century")
            {
                return f;
            }
            f = new Font("Monotxt", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Monotxt")
            {
                return f;
            }
            f = new Font("Verdana", textSize, FontStyle.Regular, GraphicsUnit.Pixel);
            if (f.Name == "Verdana")
            {
                return f;
            }

            // None of the listed families is installed (e.g. under Mono on Linux): the generic sans serif.
            return new Font(FontFamily.GenericSansSerif, textSize, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        // A U X I L I A R Y   C O D E

        private Drawer()
        {
            // Starts with zoom off at level 1, no zoom square until the first ToggleZoom, and the
            // mouse readout hidden.
            isZoomed = false;
            zoomLevel = 1;
            
            drawMouse = false;
            
            DrawTo = DrawDestination.CONSTRUCTION;
            
            zoomSquare = null;

            mouseAbsolute = new Point2D(0.0, 0.0);
            mouseRelative = new Point2D(0.0, 0.0);

            // With scales and offsets at zero, any conversion made before RedrawAll collapses
            // every point to image pixel (0, 0).
            offsetX = offsetY = scaleX = scaleY = 0.0;
            
            textFont = SetTextFont();
        }

        /// <summary>
        /// The instance is created on first access and reused until Dispose clears it.
        /// </summary>
        public static Drawer Instance { get { if (singleton == null) singleton = new Drawer(); return singleton; } }

        /// <summary>
        /// Only drops the static reference; the next Instance access builds a fresh Drawer with
        /// default state.
        /// </summary>
        public static void Dispose() // singleton unloaded at application exit.
        {
            singleton = null;
        }

        // Method used to 'pass' a drawing reference from external classes which call the Drawer class Draw methods.
        private DrawDestination DrawTo;

        /// <summary>
        /// While this is set, Zooming reports false, RedrawAll skips the grid, ImageResized keeps
        /// the old background and zoom sizes, and the mouse readout is not drawn.
        /// </summary>
        bool isPolyline = false;
        internal void PolylineDrawingStarted()
        {
            isPolyline = true;
        }
        internal void PolylineDrawingFinished()
        {
            isPolyline = false;
        }

        // Grid paper colors
        int dark = 230;
        /// <summary>
        /// Grey levels for the grid: light for unlabelled in-between lines, dark for tick lines and
        /// darker for the zero line.
        /// </summary>
        int light = 245;
        int darker = 190;

        /// <summary>
        /// Main image height in pixels, used to flip y because bitmap rows count downward from the
        /// top.
        /// </summary>
        private double mainImageHeight;
        private double zoomImageWidth;
        /// <summary>
        /// Size in main-image pixels of the area shown in the zoom window. SetZoomLevel sets it.
        /// </summary>
        private double zoomSquareWidth;
        private double zoomSquareHeight;

        private static Drawer singleton;

        // bool to indicate that a bottom layer is needed/drawn. This is used when drawing a profile section.
        bool drawBottomLayer = true;

        // Image layers
        // The top layer used for selection drawing
        private Bitmap canvasSelection;
        /// <summary>
        /// Recreated on every SetCanvasDrawing(true).
        /// </summary>
        private Graphics gCanvasSelection;
        // The middle layer used to draw main profile
        private Bitmap canvasConstruction;
        private Graphics gCanvasConstruction;

        /// <summary>
        /// Bitmap shown in the zoom window, filled by cropping upscaledImage in RedrawZoom.
        /// </summary>
        private Bitmap canvasZoom;

        private bool drawMouse;
        /// <summary>
        /// Set when a press lands inside the zoom square. While it is set, MouseMoved moves the
        /// square.
        /// </summary>
        private bool isDragging;
        // Delta caused by the initial grasp of the zoom square
        private double deltaX;
        /// <summary>
        /// The grab offset keeps the square from jumping. Pressing at (120, 80) on a square at
        /// (100, 50) stores (20, 30), and a later move to (200, 100) places the square at (180,
        /// 70).
        /// </summary>
        private double deltaY;

        bool isZoomed = false;
        /// <summary>
        /// Valid range is 1 to 8, enforced by SetZoomLevel.
        /// </summary>
        int zoomLevel;

        /// <summary>
        /// offsetX is half the main width, so station x = 0 falls in the horizontal centre. offsetY
        /// is the station y that maps to the bottom pixel row.
        /// </summary>
        private double offsetX { get; set; }
        private double offsetY { get; set; }
        /// <summary>
        /// Pixel offsets between the top and bottom images, passed to ImageResized. The grid
        /// drawing uses them to shift its lines.
        /// </summary>
        private double zeroXDelta { get; set; }
        private double zeroYDelta { get; set; }

        /// <summary>
        /// Pixels per station unit. FindExtremeValues sets both to the same value.
        /// </summary>
        private double scaleX { get; set; }
        private double scaleY { get; set; }

        private double backgroundImageWidth { get; set; }
        private double backgroundImageHeight { get; set; }

        private double mainImageWidth { get; set; }
        private double zoomImageHeight { get; set; }

        Bitmap canvasBackground { get; set; }
        Graphics gCanvasBackground { get; set; }

        Graphics gCanvasZoom { get; set; }

        /// <summary>
        /// Holds the whole construction drawing at zoom scale; RedrawZoom copies the zoom square's
        /// part of it into canvasZoom.
        /// </summary>
        Bitmap upscaledImage { get; set; }

        /// <summary>
        /// Maps a main-image pixel coordinate into the enlarged image by multiplying by the zoom
        /// scale.
        /// </summary>
        double GetZoomCoordinateX(double x)
        {
            return (x * GetZoomScaleX());
        }

        double GetZoomCoordinateY(double y)
        {
            return (y * GetZoomScaleY());
        }

        /// <summary>
        /// A zoom window 300 pixels wide viewing a square 100 pixels wide gives a scale of 3.
        /// </summary>
        double GetZoomScaleX()
        {
            return (zoomImageWidth / zoomSquareWidth);
        }

        double GetZoomScaleY()
        {
            return (zoomImageHeight / zoomSquareHeight);
        }

        /// <summary>
        /// Stores references only. Graphics objects are attached at the next
        /// SetCanvasDrawing(true).
        /// </summary>
        void SetCanvas(Bitmap top, Bitmap middle, Bitmap bottom, Bitmap zoom)
        {
            canvasSelection = top;
            canvasConstruction = middle;
            canvasBackground = bottom;
            canvasZoom = zoom;
        }

        /// <summary>
        /// true creates a new Graphics on each layer, on the zoom image only while Zooming and on
        /// the background only if one exists; false flushes the same set. Nested calls, as in
        /// RedrawAll, replace the Graphics fields with new objects on the same bitmaps.
        /// </summary>
        void SetCanvasDrawing(bool start)
        {
            if (start)
            {
                gCanvasConstruction = Graphics.FromImage(canvasConstruction);
                gCanvasSelection = Graphics.FromImage(canvasSelection);
                if (Zooming)
                    gCanvasZoom = Graphics.FromImage(upscaledImage);
                if (canvasBackground != null)
                    gCanvasBackground = Graphics.FromImage(canvasBackground);
            }
            else
            {
                if (canvasBackground != null)                    
                    gCanvasBackground.Flush();
                if (Zooming)
                    gCanvasZoom.Flush();
                gCanvasConstruction.Flush();
                gCanvasSelection.Flush();
            }
        }

        // NOTE This method is public in the Drawer class as the clearing of drawing canvas is handled.
        // from start of the program (formLoad) and when a new file is opened. In both instances the clearing is done 
        // as a whole and deleting of all created station objects is done. There is no delete-functionality atm.
        public virtual void RedrawAll()
        {
            // Open the Graphics, clear the construction layer and zoom image, fit the scales, let
            // the station draw, redraw the top layer, then the grid, and flush at the end.
            SetCanvasDrawing(true);

            // Reset here because RedrawSelectedObject leaves DrawTo at SELECTION.
            DrawTo = DrawDestination.CONSTRUCTION;

            gCanvasConstruction.Clear(Color.Transparent);

            if(Zooming)
                gCanvasZoom.Clear(Color.Transparent);
            
            Station s = Selection.SelectedStation;
            
            // Must run before s.Draw, because every draw callback converts coordinates with the
            // scales and offsets set here.
            FindExtremeValues(s);
            
            // The station calls back into the Draw methods of this instance, so
            // Selection.SelectedStation must be set by now.
            s.Draw(this);
            
            RedrawTopLayer();

            // Do not draw anything if this is a polyline definition mode. Vs. program shutting down -> no valid drawing canvas
            if (!isPolyline)
            {
                RedrawBottomLayer();
            }

            SetCanvasDrawing(false);
        }

        // scale the image to fit the window size
        public void ImageResized(double mainWidth, double mainHeight
            , double zoomWidth, double zoomHeight
            , Bitmap top, Bitmap middle, Bitmap bottom, Bitmap zoom
            , double deltaTopToBottomX, double deltaTopToBottomY)
        {
            // Takes new sizes and canvases for both windows, then reapplies the zoom level if
            // zooming.
            mainImageWidth = mainWidth;
            mainImageHeight = mainHeight;

            // Only offsetX is fixed here; offsetY and the scales are recomputed at the next
            // RedrawAll.
            offsetX = mainImageWidth / 2.0;

            // In polyline mode only the main size and canvases change; the background and zoom
            // sizes keep their earlier values.
            if (!isPolyline)
            {
                backgroundImageHeight = bottom.Height;
                backgroundImageWidth = bottom.Width;

                zeroXDelta = deltaTopToBottomX;
                zeroYDelta = deltaTopToBottomY;

                zoomImageWidth = zoomWidth;
                zoomImageHeight = zoomHeight;
            }

            SetCanvas(top, middle, bottom, zoom);

            // Reapplies the current level so the zoom square and enlarged image follow the new
            // main size.
            if (isZoomed && !isPolyline)
                SetZoomLevel(zoomLevel);
        }

        public void SetZoomLevel(int level)
        {
            // Levels outside 1 to 8 throw.
            if (level < 1 || level > 8)
                throw new Exception();

            double originalZoomSquareWidth = zoomSquareWidth;
            double originalZoomSquareHeight = zoomSquareHeight;

            zoomLevel = level;
            // By increasing/decreasing zoom level by one, the area coverage will be slightly more than halved/doubled.
            // The area covered in the largest zoom level will show 6.5% of the root drawing, when zooming level increases by one
            // the coverage will decrease by a factor of 0.66 etc.
            // The largest (mainImage x-axis would seem unnatural -> use the y-axis size as a base
            zoomSquareHeight = Math.Pow(0.66, zoomLevel) * mainImageHeight;
            // Height is 0.66^level of the main height, and width follows the zoom window's aspect
            // ratio. At level 2 with a 600-pixel main height, the height is 261.36; a 300 x 200
            // zoom window then gives a width of 392.04.
            zoomSquareWidth = ((zoomSquareHeight * zoomImageWidth) / zoomImageHeight);
            
            // The width/height comparison needs to be scaled with both the original drawing size (choose the largest)
            // as well as the dimensions of the zoom display window
            int width = (int)(zoomImageWidth * mainImageWidth / zoomSquareWidth);
            int height = (int)(zoomImageHeight * mainImageHeight / zoomSquareHeight);
            try
            {
                // The old image is released first, and gCanvasZoom is reattached to the new image
                // at the next SetCanvasDrawing(true).
                if (upscaledImage != null)
                    upscaledImage.Dispose();
                upscaledImage = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            }
            catch(Exception)
            {
                // If creating the bitmap throws, a message is shown and a bitmap a quarter of the
                // size in each dimension is used instead.
                System.Windows.Forms.MessageBox.Show("Zoom too big!");
                upscaledImage = new Bitmap(width/4, height/4, PixelFormat.Format32bppArgb);
            }
            // The size is written to trace output only when a debugger is attached.
            if (System.Diagnostics.Debugger.IsAttached) // Used only for debugging purposes
            {
                // Output the values and usage for review later in Output-window
                System.Diagnostics.Trace.WriteLine("upscaled zoom image, width =" + width.ToString() + " height = " + height.ToString());
            }

            double X, Y;

            // Shifts the square by half its size change so it stays centred. A width drop from 392
            // to 259 moves X right by 66.5.
            X = (originalZoomSquareWidth - zoomSquareWidth) / 2.0;
            Y = (originalZoomSquareHeight - zoomSquareHeight) / 2.0;
            
            if (zoomSquare != null)
            {
                zoomSquare.X += X;
                zoomSquare.Y += Y;
            }
        }

        /// <summary>
        /// Derives the common scale and the vertical offset from the station's extents. The x range
        /// is symmetric around zero, twice the largest |x|, and the y range is max minus min. A
        /// zero range becomes 0.2 so the divisions below stay finite.
        /// </summary>
        private void FindExtremeValues(Station s)
        {
            Point2D minValues = s.MinValues();
            Point2D maxValues = s.MaxValues();
            
            double maxAbsVal, yDif;
            
            // For a SINGLE selection the extents of the whole axis replace the station's own.
            if (Selection.SelectedType == SelectionOptions.SINGLE)
            {
                Axis a = Provider.Instance.GetAxis(s.MyID.AxisID);
                minValues = a.MinValues();
                maxValues = a.MaxValues();
            }
            
            maxAbsVal = Math.Abs(maxValues.X) > Math.Abs(minValues.X) ? Math.Abs(maxValues.X) : Math.Abs(minValues.X);
            maxAbsVal = 2 * Math.Abs(maxAbsVal);
            yDif = maxValues.Y - minValues.Y;
            yDif = Math.Abs(yDif);
            
            if (maxAbsVal.IsZero())
                maxAbsVal = 0.2;
            if (yDif.IsZero())
                yDif = 0.2;

            scaleX = mainImageWidth / maxAbsVal;
            scaleY = mainImageHeight / yDif;

            // The constant values are based on the description overlay -> to extend the drawing also on top of the displayed overlay.
            double X = 25 / scaleX;
            double Y = 55 / scaleY;

            // Recalculate the max/mins/difs etc..
            minValues.X -= X / 2;
            minValues.Y -= Y / 2;
            maxValues.X += X / 2;
            maxValues.Y += Y / 2;
            maxAbsVal = Math.Abs(maxValues.X) > Math.Abs(minValues.X) ? Math.Abs(maxValues.X) : Math.Abs(minValues.X);
            maxAbsVal = 2 * Math.Abs(maxAbsVal);
            yDif = maxValues.Y - minValues.Y;
            yDif = Math.Abs(yDif);

            // as the x and y scales are not proportional (div by zero or very small number) it is necessary
            // to again fit the y-axis within the appropriate x-scaled size:
            scaleX = mainImageWidth / maxAbsVal;
            scaleY = mainImageHeight / yDif;
                 
            // Both axes take the smaller scale, so the drawing keeps its proportions and fits both
            // dimensions. Width 800 over a range of 10 gives 80, height 600 over 4 gives 150, and
            // both become 80.
            if (scaleX > scaleY)
                scaleX = scaleY;
            else
                scaleY = scaleX;

            // yHeight is the station height the image covers at the common scale, and yExtra
            // centres the range in it. At scale 80, 600 pixels cover 7.5 units against a yDif of
            // 4, so yExtra is -1.75 and offsetY becomes minY - 1.75.
            double yHeight = mainImageHeight / scaleY;
            double yExtra = (yDif - yHeight) / 2;
            
            offsetY = minValues.Y + yExtra; 
        }

        // Systematical conversion of coordinates is possible in theory, but scaling would need to be done on a point-by-point basis,
        // so implementing this feature does not bring any significant advantage.
        private void ConvertFromStationCoordinatesToImageCoordinates(ref double x, ref double y)
        {
            // Gives x in pixels from the left and y in pixels up from the bottom; callers subtract
            // y from mainImageHeight to get a row. With scale 80 and offsetX 400, x = 2 maps to
            // pixel 560.
            x = x * scaleX;
            x = x + offsetX;
            y = y - offsetY;
            y = y * scaleY;
        }

        private void ConvertFromImageCoordinatesToStationCoordinates(ref double x, ref double y)
        {
            // Exact inverse of the forward conversion, applied in reverse order.
            x = x - offsetX;
            x = x / scaleX;
            y = y / scaleY;
            y = y + offsetY;
        }

        /// <summary>
        /// Rebuilds the selection layer: it clears it, then draws the mouse readout if the cursor
        /// is inside and polyline mode is off, then the selection, then the zoom rectangle and zoom
        /// crop while zooming. The construction layer is left untouched.
        /// </summary>
        public void RedrawTopLayer()
        {
            SetCanvasDrawing(true);

            gCanvasSelection.Clear(Color.Transparent);

            if (drawMouse && !isPolyline)
            {
                RedrawMouseCoordinates();
            }

            RedrawSelectedObject();

            if (Zooming)
            {
                RedrawZoomRectangle();
                RedrawZoom();
            }

            SetCanvasDrawing(false);
        }

        /// <summary>
        /// Switches DrawTo to SELECTION so every callback goes to the selection layer in the
        /// selected style. If an ID is selected, the station redraws only that object; otherwise
        /// the selected points are joined in order.
        /// </summary>
        private void RedrawSelectedObject()
        {
            SetCanvasDrawing(true);

            DrawTo = DrawDestination.SELECTION;

            ID id = SelectedObjects.GetId();
            if(id != null)
            { // this is a station and shall be drawn as such
                Selection.SelectedStation.Draw(this, new List<ID>() { id });
            }
            else
            { // no station -> how to draw the selection polyline(s)
                Point2D previous = null;
                // Joins consecutive pairs, so n points give n - 1 segments, and an empty list or a
                // single point draws nothing.
                foreach (Point2D current in SelectedObjects.GetObjects())
                {
                    if (previous == null)
                    {
                        previous = current;
                    }
                    else
                    {
                        double previousX, previousY, currentX, currentY;
                        previousX = previous.X;
                        previousY = previous.Y;
                        currentX = current.X;
                        currentY = current.Y;
                        DrawLine(previousX, previousY, currentX, currentY, AppSettings.Selected);
                        previous = current;
                    }
                }
            }
            SetCanvasDrawing(false);
        }

        /// <summary>
        /// mouseRelative holds image pixels with y measured upward when set by MouseMoved, and the
        /// raw press point when set by MousePressed. mouseAbsolute holds station coordinates.
        /// </summary>
        Point2D mouseRelative { get; set; }
        Point2D mouseAbsolute { get; set; }
        /// <summary>
        /// Top-left of the zoom square in main-window pixels with y downward; null until the first
        /// ToggleZoom.
        /// </summary>
        Point2D zoomSquare { get; set; }

        /// <summary>
        /// Writes the station coordinates of the cursor in the bottom-right corner with a 5-pixel
        /// margin, then draws a grey crosshair through the cursor. The text is measured through
        /// gCanvasBackground, so a background canvas must be attached.
        /// </summary>
        private void RedrawMouseCoordinates()
        {
            string text;
            SizeF size;
            double textX, textY;

            text = "X = " + AppSettings.FormatDoubleForDisplay(mouseAbsolute.X) + "  Y = " + AppSettings.FormatDoubleForDisplay(mouseAbsolute.Y);
            size = gCanvasBackground.MeasureString(text, textFont);
            textX = mainImageWidth - 5.0 - size.Width;
            textY = mainImageHeight - 5.0 - size.Height;

            // Draw mouse coordinates
            gCanvasSelection.DrawString(text, textFont, new SolidBrush(Color.Black), (float)textX, (float)textY);

            int x = (int)mouseRelative.X;
            // Flips the upward-measured y back into a bitmap row.
            int y = (int)(mainImageHeight - mouseRelative.Y);

            Pen pGray = new Pen(Color.Gray, 1.0f);

            gCanvasSelection.DrawLine(pGray, x, 0, x, (int)mainImageHeight);
            gCanvasSelection.DrawLine(pGray, 0, y, (int)mainImageWidth, y);


        }

        /// <summary>
        /// Levels 6 to 8 use a 3-pixel outline instead of 1.
        /// </summary>
        private void RedrawZoomRectangle()
        {
            int lineWidth = 1;
            if (zoomLevel > 5)
                lineWidth = 3;
            gCanvasSelection.DrawRectangle(new Pen(Color.Black,lineWidth), (int)zoomSquare.X, (int)zoomSquare.Y, (int)zoomSquareWidth, (int)zoomSquareHeight);
        }

        // Update zoom and display it
        private void RedrawZoom()
        {
            // The source rectangle starts at the square's position scaled into the enlarged image.
            // Its size is the zoom window size, which equals the scaled square size because the
            // zoom scale is window size over square size.
            double x = zoomSquare.X;
            double y = zoomSquare.Y;

            x = GetZoomCoordinateX(x);
            y = GetZoomCoordinateY(y);
            double width = GetZoomCoordinateX(zoomSquareWidth);
            double height = GetZoomCoordinateY(zoomSquareHeight);

            width = zoomImageWidth;
            height = zoomImageHeight;

            // A new Graphics is created on the zoom bitmap for each call, cleared to white, and
            // then the cropped region is stretched over the whole canvasZoom.
            Graphics g = Graphics.FromImage(canvasZoom);
            // Flushes pending drawing to the enlarged image before it is read as the source.
            gCanvasZoom.Flush();
            g.Clear(Color.White);

            g.DrawImage(
                upscaledImage,
                new Rectangle(0, 0, canvasZoom.Width, canvasZoom.Height),
                new Rectangle((int)x, (int)y, (int)width, (int)height),
                GraphicsUnit.Pixel
                );
            g.Flush();
        }

        /// <summary>
        /// Does nothing when no background bitmap has been supplied.
        /// </summary>
        private void RedrawBottomLayer()
        {
            if (canvasBackground == null)
                return;
            
            gCanvasBackground.Clear(Color.Transparent);
            
            RedrawMMPaperAndScale();
        }

        /// <summary>
        /// Draws the grid and its scale labels at 15-pixel steps outward from the zero lines. Every
        /// second line is a tick, full-height when the grid is on and a short 15-pixel mark
        /// otherwise. In-between lines appear only with the grid on. Labels are collected and drawn
        /// last so no line covers them.
        /// </summary>
        private void RedrawMMPaperAndScale()
        {
            int lineSize = 15; // 15 mm
            int lineHeight = 15; // 15 mm
            bool drawPaperLines = AppSettings.DrawBackGroundMMGrid;

            int zeroX = (int)zeroXDelta;
            int zeroY = 0;

            Pen p = new Pen(Color.FromArgb(darker, darker, darker), 1.0f);
            Pen p2 = new Pen(Color.FromArgb(dark, dark, dark), 1.0f);
            Pen p3 = new Pen(Color.FromArgb(light, light, light), 1.0f);

            // horizontal lines
            int height;



            List<string> plabels = new List<string>();
            List<double> pplocations = new List<double>();
            List<double> pplocationsy = new List<double>();

            // Draw vertical lines - 
            for (int ii = (int)offsetX; ii < backgroundImageWidth; ii += lineSize)
            {
                int width;
                // The step index k is (ii - offsetX) / 15. With offsetX 400, ii = 400 gives k = 0,
                // a labelled tick; 415 is light; 430 is an unlabelled tick; 460 (k = 4) is
                // labelled again.
                if ( ((ii - (int)offsetX)/ lineSize) % 2 == 0)
                {
                    double X = (ii);
                    double Y = 0.0;
                    double XX = X;
                    double YY = Y;
                    // Converts the pixel column back to station x for the label text; Y plays no
                    // part in it.
                    ConvertFromImageCoordinatesToStationCoordinates(ref XX, ref YY);
                    string text = AppSettings.FormatDoubleForDisplay(XX);

                    Pen pcolor = p2;

                    // On this side x is never negative, so only the zero column gets the "0" text
                    // and the darker pen.
                    if (XX < 0.01) // small value or to zero. 
                    {
                        text = "0";
                        pcolor = p;
                    }

                    width = (int)gCanvasBackground.MeasureString(text, textFont).Width;

                    if (!drawPaperLines)
                        gCanvasBackground.DrawLine(pcolor, zeroX + ii, zeroY, zeroX + ii, zeroY + lineHeight);
                    else
                        gCanvasBackground.DrawLine(pcolor, zeroX + ii, zeroY, zeroX + ii, zeroY + (int)backgroundImageHeight);

                    if ((((ii - (int)offsetX) / lineSize)) % 4 == 0)
                    {
                        plabels.Add(text);
                        // Centres the label horizontally on its line, 2 pixels from the top.
                        pplocations.Add(zeroX + ii - width / 2);
                        pplocationsy.Add(2);
                    }
                }
                else
                {
                    if (drawPaperLines)
                        gCanvasBackground.DrawLine(p3, zeroX + ii, zeroY, zeroX + ii, zeroY + (int)backgroundImageHeight);
                }

                if ((ii - (int)offsetX) == 0 && Zooming)
                {
                    gCanvasBackground.DrawLine(p3, (int)GetZoomCoordinateX(zeroX + ii), (int)GetZoomCoordinateY(zeroY), (int)GetZoomCoordinateX(zeroX + ii), (int)GetZoomCoordinateX(zeroY + (int)backgroundImageHeight));
                }
            }
            // Draw vertical lines - 
            for (int ii = (int)offsetX - lineSize; ii > 0; ii -= lineSize)
            {
                int width;
                // Starts one step left of zero, so the first line on this side has k = 1 and is
                // light. There is no zero case because values here are negative.
                if ((((int)offsetX - ii) / lineSize) % 2 == 0)
                {

                    double X = (ii);
                    double Y = 0.0;
                    double XX = X;
                    double YY = Y;
                    ConvertFromImageCoordinatesToStationCoordinates(ref XX, ref YY);
                    string text = AppSettings.FormatDoubleForDisplay(XX);

                    width = (int)gCanvasBackground.MeasureString(text, textFont).Width;

                    if (!drawPaperLines)
                        gCanvasBackground.DrawLine(p2, zeroX + ii, zeroY, zeroX + ii, zeroY + lineHeight);
                    else
                        gCanvasBackground.DrawLine(p2, zeroX + ii, zeroY, zeroX + ii, zeroY + (int)backgroundImageHeight);

                    if ((((int)offsetX - ii) / lineSize) % 4 == 0)
                    {
                        plabels.Add(text);
                        pplocations.Add(zeroX + ii - width / 2);
                        pplocationsy.Add(2);
                    }
                }
                else
                {
                    if (drawPaperLines)
                        gCanvasBackground.DrawLine(p3, zeroX + ii, zeroY, zeroX + ii, zeroY + (int)backgroundImageHeight);
                }
            }

            // Horizontal lines are shifted up by zeroYDelta pixels.
            zeroY += (int)zeroYDelta;
            zeroY *= -1;

            // Horizontal lines
            zeroX = 0;
            int yy = 0;

            height = 0;
            double Y2 = 0.0;
            double X2 = 0.0;
            // Finds the pixel row of station y = 0. If it lies inside the image, the upward loop
            // starts there and a second loop covers the rows below; otherwise the lines start at
            // the bottom row.
            ConvertFromStationCoordinatesToImageCoordinates(ref X2, ref Y2);
            bool pass = false;
            if (Y2 > 0 && Y2 < mainImageHeight)
            {
                pass = true;
                height = (int)Y2;
            }
            else
                height = 0;
            for (; height < (int)(backgroundImageHeight); height += lineHeight)
            {

                // height is measured up from the bottom and drawn at row zeroY +
                // backgroundImageHeight - height. Even yy gives a labelled tick and odd yy a light
                // line, so every second horizontal line is labelled.
                if ((yy % 2) == 0)
                {
                    double X = 0;
                    double Y = height;
                    double XX = X;
                    double YY = Y;
                    ConvertFromImageCoordinatesToStationCoordinates(ref XX, ref YY);
                    string text = AppSettings.FormatDoubleForDisplay(YY);

                    Pen pcolor = p2;

                    // A near-zero value is shown as "0" with the darker pen.
                    if (Math.Abs(YY) < 0.01) // small value or to zero. 
                    {
                        text = "0";
                        pcolor = p;
                    }

                    int pheight = (int)gCanvasBackground.MeasureString(text, textFont).Height;

                    if (!drawPaperLines)
                        gCanvasBackground.DrawLine(pcolor, zeroX, zeroY + (int)backgroundImageHeight - height, zeroX + 15, zeroY + (int)backgroundImageHeight - height);
                    else
                        gCanvasBackground.DrawLine(pcolor, zeroX, zeroY + (int)backgroundImageHeight - height, zeroX + (int)backgroundImageWidth, zeroY + (int)backgroundImageHeight - height);

                    // Places the label vertically centred on its line. Labels whose top would be
                    // 25 pixels or less from the top edge are dropped.
                    double hh = zeroY + (int)backgroundImageHeight - height - pheight / 2;
                    if (hh > 25)
                    {
                        plabels.Add(text);
                        pplocations.Add(2);
                        pplocationsy.Add(hh);
                    }
                }
                else
                {
                    if (drawPaperLines)
                        gCanvasBackground.DrawLine(p3, zeroX, zeroY + (int)backgroundImageHeight - height, zeroX + (int)backgroundImageWidth, zeroY + (int)backgroundImageHeight - height);
                }

                yy++;
            }
            if (pass)
            {
                // Starts one step below zero with yy = 1, so the alternation continues across the
                // zero line; labels here are not filtered by position.
                height = (int)Y2 - lineHeight;
                yy = 1;
                for (; height > 0; height -= lineHeight)
                {
                    if ((yy % 2) == 0)
                    {
                        double X = 0;
                        double Y = height;
                        double XX = X;
                        double YY = Y;
                        ConvertFromImageCoordinatesToStationCoordinates(ref XX, ref YY);
                        string text = AppSettings.FormatDoubleForDisplay(YY);
                        int pheight = (int)gCanvasBackground.MeasureString(text, textFont).Height;

                        if (!drawPaperLines)
                            gCanvasBackground.DrawLine(p2, zeroX, zeroY + (int)backgroundImageHeight - height, zeroX + 15, zeroY + (int)backgroundImageHeight - height);
                        else
                            gCanvasBackground.DrawLine(p2, zeroX, zeroY + (int)backgroundImageHeight - height, zeroX + (int)backgroundImageWidth, zeroY + (int)backgroundImageHeight - height);

                        plabels.Add(text);
                        pplocations.Add(2);
                        pplocationsy.Add(zeroY + (int)backgroundImageHeight - height - pheight / 2);
                    }
                    else
                    {
                        if (drawPaperLines)
                            gCanvasBackground.DrawLine(p3, zeroX, zeroY + (int)backgroundImageHeight - height, zeroX + (int)backgroundImageWidth, zeroY + (int)backgroundImageHeight - height);
                    }
                    yy++;
                }
            }


            // Draw the labels after grid lining is done
            int ij = 0;
            // The three lists are filled in step, so index ij gives each label's text and its x
            // and y. Every label is drawn in grey with a font newly created by SetTextFont.
            foreach (string label in plabels)
            {
                gCanvasBackground.DrawString(label, SetTextFont(), new SolidBrush(Color.FromArgb(140, 140, 140)),
                    (float)pplocations[ij],
                    (float)pplocationsy[ij]);
                ij++;
            }
        }

        /// <summary>
        /// True only when zoom is switched on, a zoom bitmap exists and polyline mode is off. All
        /// zoom drawing checks this rather than isZoomed.
        /// </summary>
        bool Zooming
        {
            get
            {
                return isZoomed && (canvasZoom != null) && !isPolyline;
            }
        }

        /// <summary>
        /// Switching off clears the zoom window to white. Switching on for the first time sizes the
        /// square for the current level and centres it in the main image. Later switch-ons reuse
        /// the last square position.
        /// </summary>
        internal void ToggleZoom()
        {
            if (isZoomed)
            {
                isZoomed = false;

                if(canvasZoom != null)
                {
                    Graphics g = Graphics.FromImage(canvasZoom);
                    g.Clear(Color.White);
                    g.Flush();
                }
            }
            else
            {
                isZoomed = true;

                if (zoomSquare == null)
                { // initialize zoom scale and position
                    SetZoomLevel(zoomLevel);
                    double x = mainImageWidth / 2.0;
                    double y = mainImageHeight / 2.0;
                    zoomSquare = new Point2D(x - zoomSquareWidth / 2.0, y - zoomSquareHeight / 2.0);
                }
            }
        }

        /// <summary>
        /// A press strictly inside the zoom square while zoom is on starts a drag and records the
        /// grab offset. Any other press flips AppSettings.DrawBackGroundMMGrid and redraws the
        /// grid. foo records whether a drag started.
        /// </summary>
        public void MousePressed(int x, int y)
        {
            bool foo = false;
            
            if (isZoomed)
            {
                if (x > zoomSquare.X && x < (zoomSquare.X + zoomSquareWidth) && y > zoomSquare.Y && y < zoomSquare.Y + zoomSquareHeight)
                {
                    isDragging = true;

                    deltaX = x - zoomSquare.X;
                    deltaY = y - zoomSquare.Y;
                    mouseRelative = new Point2D(x, y);

                    foo = true;
                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Trace.WriteLine("dragging");
                }
            }

            if (!foo)
            {
                AppSettings.DrawBackGroundMMGrid = !AppSettings.DrawBackGroundMMGrid;
                // Draws through the gCanvasBackground left from the last SetCanvasDrawing(true).
                RedrawBottomLayer();
            }

            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Trace.WriteLine("mouse pressed");
        }

        /// <summary>
        /// Ends any drag; the square stays where it was last moved.
        /// </summary>
        public void MouseReleased()
        {
            isDragging = false;
            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Trace.WriteLine("mouse released");
        }

        /// <summary>
        /// The readout and crosshair appear from the next RedrawTopLayer on.
        /// </summary>
        public void MouseEnteredDrawingArea()
        {
            drawMouse = true;
        }

        public void MouseExitedDrawingArea()
        {
            drawMouse = false;
        }

        /// <summary>
        /// Takes window pixels with y downward. While the cursor is inside, it stores the flipped
        /// pixel position and its station coordinates. While zoom is on, it moves the square during
        /// a drag and then keeps the square inside the main image.
        /// </summary>
        public void MouseMoved(double x, double y)
        {
            if (drawMouse)
            {
                double tempy = mainImageHeight - y;
                mouseRelative = new Point2D(x, tempy);
                double stationX = x;
                double stationY = tempy;
                ConvertFromImageCoordinatesToStationCoordinates(ref stationX, ref stationY);
                mouseAbsolute = new Point2D(stationX, stationY);
            }

            if (isZoomed)
            {
                if (isDragging)
                    zoomSquare = new Point2D(x - deltaX, y - deltaY);
                // Clamping runs on every move, even without a drag. With a main width of 800 and a
                // square 392 wide, X is limited to 0 through 407.
                if (zoomSquare.X < 0)
                    zoomSquare.X = 0;
                else if (zoomSquare.X + zoomSquareWidth >= mainImageWidth)
                    zoomSquare.X = mainImageWidth - zoomSquareWidth - 1;
                if (zoomSquare.Y < 0)
                    zoomSquare.Y = 0;
                else if (zoomSquare.Y + zoomSquareHeight >= mainImageHeight)
                    zoomSquare.Y = mainImageHeight - zoomSquareHeight - 1;
            }
        }

        #endregion IDrawer - CSharpCodeGenerator - skeleton - 2020-09-08 11:19:19
    }
}
