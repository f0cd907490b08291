using System.Windows;

namespace BelriVex
{
    /// <summary>
    /// What the calibration window measured: the camera's physical width in metres, the window's
    /// width and height and the distance between the markers in DIPs, and the window's DPI scale.
    /// </summary>
    public struct CalibrationResult
    {
        public CalibrationResult(string cameraName, double physicalCameraWidth, double width, double height, double markerDistance, DpiScale dpiScale)
        {
            CameraName = cameraName;
            PhysicalCameraWidth = physicalCameraWidth;
            Width = width;
            Height = height;
            MarkerDistance = markerDistance;
            DpiScale = dpiScale;
        }

        public string CameraName { get; }
        public double PhysicalCameraWidth { get; }
        public double Width { get; }
        public double Height { get; }
        public double MarkerDistance { get; }
        public DpiScale DpiScale { get; }
    }
}
