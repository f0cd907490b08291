using System;
using System.IO;
using System.Threading.Tasks;

namespace BelriVex
{
    /// <summary>
    /// Saves a copy of the shared model under a name.
    /// </summary>
    public class SaveSetupViewModel
    {
        private readonly WorldModelManager _worldModelManager;
        private readonly WorldModel _calibratedWorldModel;

        public SaveSetupViewModel(WorldModelManager worldModelManager, WorldModel calibratedWorldModel)
        {
            _worldModelManager = worldModelManager;
            _calibratedWorldModel = calibratedWorldModel;
        }

        public string SetupName { get; set; }

        public DeviceType DeviceType => _calibratedWorldModel.DeviceType;

        /// <summary>
        /// False for an empty or blank name, or when the setup can't be written. The shared model
        /// is reset in place later, so a copy of it is saved.
        /// </summary>
        public Task<bool> SaveWorldModel(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return Task.FromResult(false);

            WorldModel worldModel = _calibratedWorldModel.Copy();
            worldModel.Name = name;
            try
            {
                _worldModelManager.SaveWorldModel(worldModel);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        public void Clear()
        {
            SetupName = null;
        }
    }
}
