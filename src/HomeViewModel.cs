/*
 * Start page model: it shows the manager's own list of setups. Through Settings it keeps the
 * active setup's name in step with the selection.
 */
using System.Collections.ObjectModel;
using BelriVex.Helpers;
using BelriVex.Properties;

namespace BelriVex
{
    /// <summary>
    /// Lists the saved setups, the active one selected; selecting one makes it the active setup.
    /// </summary>
    public class HomeViewModel
    {
        private readonly WorldModelManager _worldModelManager;
        private WorldModel _selectedWorldModel;

        public HomeViewModel(WorldModelManager worldModelManager, WorldModel calibratedWorldModel)
        {
            _worldModelManager = worldModelManager;
            // Null when no saved setup carries the stored active name.
            _selectedWorldModel = WorldModelHelper.GetActiveWorldModel(WorldModels);
        }

        public ObservableCollection<WorldModel> WorldModels => _worldModelManager.WorldModels;

        public WorldModel SelectedWorldModel
        {
            get => _selectedWorldModel;
            set
            {
                _selectedWorldModel = value;
                // A null selection leaves the stored name as it was, so clearing the list
                // selection doesn't forget the active setup.
                if (value != null)
                    Settings.Default.ActiveWorldModel = value.Name;
            }
        }
    }
}
