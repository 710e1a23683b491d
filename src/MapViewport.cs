/*
 * Holds the pan offset in screen pixels and the zoom scale for a map view, where a screen point
 * equals Offset plus the map point times Zoom. Dragging follows BeginDrag, then UpdateDrag for
 * each move, then EndDrag. EndDrag tells the caller whether the press never moved, so it can be
 * treated as a click. ZoomAt rescales about the cursor, and the conversion methods map points
 * between screen and image pixels with rounding and clamping.
 */
using System;
using System.Drawing;

namespace WOMapper
{
    internal sealed class MapViewport
    {
        public const float DefaultZoom = 1f;
        public const float MinZoom = 0.2f;
        public const float MaxZoom = 48f;
        public const float ZoomStep = 0.2f;

        private bool _isDragging;
        private bool _dragMoved;
        private Point _dragStartPoint = Point.Empty;

        public MapViewport(Point offset, float zoom)
        {
            Offset = offset;
            // Out-of-range starting values are not clamped symmetrically. A value below the
            // minimum becomes the default of 1, for example 0.1 becomes 1, while a value above the
            // maximum becomes 48.
            Zoom = ClampZoom(zoom);
        }

        public Point Offset { get; private set; }

        public float Zoom { get; private set; }

        public void BeginDrag(Point startPoint)
        {
            _isDragging = true;
            _dragMoved = false;
            _dragStartPoint = startPoint;
        }

        public bool UpdateDrag(Point currentPoint)
        {
            if (!_isDragging)
            {
                return false;
            }

            // The delta is measured from the last processed point, because the start point is
            // moved forward after every move.
            int deltaX = currentPoint.X - _dragStartPoint.X;
            int deltaY = currentPoint.Y - _dragStartPoint.Y;
            if (deltaX == 0 && deltaY == 0)
            {
                // Returning false when nothing moved lets the caller skip a redraw.
                return false;
            }

            _dragMoved = true;
            Offset = new Point(Offset.X + deltaX, Offset.Y + deltaY);
            _dragStartPoint = currentPoint;
            return true;
        }

        public bool EndDrag()
        {
            // True means the drag never moved. This is also true when EndDrag is called without a
            // BeginDrag.
            bool canceled = !_dragMoved;
            _isDragging = false;
            _dragMoved = false;
            return canceled;
        }

        public void ZoomAt(Point mouseLocation, int delta)
        {
            float oldZoom = Zoom;
            if (delta > 0)
            {
                // Zooming is multiplicative. In steps 1 becomes 1.2 and then 1.44. Zooming out
                // multiplies by 0.8, so 1.44 becomes 1.152, not 1.2. A delta of 0 counts as
                // zooming out.
                Zoom = Math.Min(Zoom + (ZoomStep * Zoom), MaxZoom);
            }
            else
            {
                Zoom = Math.Max(Zoom - (ZoomStep * Zoom), MinZoom);
            }

            // The offset is rescaled about the cursor so that the same map point stays under it.
            // With the mouse at X 100, Offset.X 0 and zoom going from 1 to 1.2, the new Offset.X
            // is 100 − 1.2×100 = −20, and (100 − (−20)) / 1.2 = 100. The cast truncates toward
            // zero.
            float zoomFactor = Zoom / oldZoom;
            Offset = new Point(
                (int)(mouseLocation.X - (zoomFactor * (mouseLocation.X - Offset.X))),
                (int)(mouseLocation.Y - (zoomFactor * (mouseLocation.Y - Offset.Y)))
            );
        }

        public Point GetCenterMapPoint(Size viewportSize, Size imageSize)
        {
            int centerMapX = (int)Math.Round((viewportSize.Width / 2f - Offset.X) / Zoom);
            int centerMapY = (int)Math.Round((viewportSize.Height / 2f - Offset.Y) / Zoom);
            // For an empty image, Width − 1 is −1, so the clamp yields 0. ScreenToMap instead
            // skips clamping when a size is zero.
            centerMapX = Math.Max(0, Math.Min(imageSize.Width - 1, centerMapX));
            centerMapY = Math.Max(0, Math.Min(imageSize.Height - 1, centerMapY));
            return new Point(centerMapX, centerMapY);
        }

        public Point ScreenToMap(Point screenPoint, Size imageSize)
        {
            // This is the inverse of MapToScreen. Math.Round rounds halves to even: with Zoom 2,
            // Offset.X 10 and a screen X of 31, 10.5 becomes 10.
            int mapX = (int)Math.Round((screenPoint.X - Offset.X) / Zoom);
            int mapY = (int)Math.Round((screenPoint.Y - Offset.Y) / Zoom);

            if (imageSize.Width > 0)
            {
                mapX = Math.Max(0, Math.Min(imageSize.Width - 1, mapX));
            }

            if (imageSize.Height > 0)
            {
                mapY = Math.Max(0, Math.Min(imageSize.Height - 1, mapY));
            }

            return new Point(mapX, mapY);
        }

        public Point MapToScreen(Point mapPoint)
        {
            int x = (int)Math.Round(Offset.X + (mapPoint.X * Zoom));
            int y = (int)Math.Round(Offset.Y + (mapPoint.Y * Zoom));
            return new Point(x, y);
        }

        public void CenterOn(Point mapPoint, Size viewportSize, Size contentSize)
        {
            // The content's half size is added to the map point, so the centre of a box whose
            // top-left is mapPoint lands at the viewport's centre. With a viewport width of 800, X
            // 100, content width 20 and Zoom 2, Offset.X becomes 400 − 110×2 = 180.
            Offset = new Point(
                (int)(viewportSize.Width / 2f - (mapPoint.X + (contentSize.Width / 2f)) * Zoom),
                (int)(viewportSize.Height / 2f - (mapPoint.Y + (contentSize.Height / 2f)) * Zoom)
            );
        }

        private static float ClampZoom(float zoom)
        {
            if (zoom < MinZoom)
            {
                return DefaultZoom;
            }

            if (zoom > MaxZoom)
            {
                return MaxZoom;
            }

            return zoom;
        }
    }
}
