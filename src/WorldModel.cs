namespace BelriVex
{
    public enum DeviceType
    {
        Display,
        Phone
    }

    public enum CameraType
    {
        AURORA,
        AIX
    }

    /// <summary>
    /// One setup. The screen's physical size is in metres; the resolution, for a display, in pixels.
    /// </summary>
    public class WorldModel
    {
        public string Name { get; set; }
        public DeviceType DeviceType { get; set; }
        public CameraType CameraType { get; set; }
        public double ScreenWidth { get; set; }
        public double ScreenHeight { get; set; }
        public int ResolutionWidth { get; set; }
        public int ResolutionHeight { get; set; }

        public WorldModel Copy()
        {
            return (WorldModel)MemberwiseClone();
        }
    }
}
