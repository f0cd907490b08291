using System.Collections.Generic;
using System.Linq;
using BelriVex.Properties;

namespace BelriVex.Helpers
{
    public static class WorldModelHelper
    {
        /// <summary>
        /// The model whose Name is the active setup's, or null.
        /// </summary>
        public static WorldModel GetActiveWorldModel(IEnumerable<WorldModel> worldModels)
        {
            return worldModels.FirstOrDefault(m => m.Name == Settings.Default.ActiveWorldModel);
        }

        /// <summary>
        /// Sets every member of the given instance back to its default, in place.
        /// </summary>
        public static void ResetWorldModel(WorldModel worldModel)
        {
            WorldModel defaults = new WorldModel();
            foreach (var property in typeof(WorldModel).GetProperties())
                property.SetValue(worldModel, property.GetValue(defaults));
        }
    }
}
