namespace BelriVex
{
    /// <summary>
    /// The device type and the camera type of the setup being made, kept in the shared model.
    /// </summary>
    public class DeviceSelectionViewModel
    {
        private readonly WorldModel _calibratedWorldModel;

        public DeviceSelectionViewModel(WorldModelManager worldModelManager, WorldModel calibratedWorldModel)
        {
            _calibratedWorldModel = calibratedWorldModel;
        }

        public DeviceType DeviceType
        {
            get => _calibratedWorldModel.DeviceType;
            set => _calibratedWorldModel.DeviceType = value;
        }

        public CameraType CameraType
        {
            get => _calibratedWorldModel.CameraType;
            set => _calibratedWorldModel.CameraType = value;
        }
    }
}
