namespace BelriVex
{
    /// <summary>
    /// The phone screen's size, entered in millimetres.
    /// </summary>
    public class PhoneSetupViewModel
    {
        private readonly WorldModel _calibratedWorldModel;

        public PhoneSetupViewModel(WorldModel calibratedWorldModel)
        {
            _calibratedWorldModel = calibratedWorldModel;
        }

        public double? ScreenWidth { get; set; }
        public double? ScreenHeight { get; set; }

        /// <summary>
        /// Writes the entered size into the shared model, in metres.
        /// </summary>
        public void SaveCalibratedWorldModel()
        {
            _calibratedWorldModel.ScreenWidth = ScreenWidth.GetValueOrDefault() / 1000;
            _calibratedWorldModel.ScreenHeight = ScreenHeight.GetValueOrDefault() / 1000;
        }

        public void Clear()
        {
            ScreenWidth = null;
            ScreenHeight = null;
        }
    }
}
