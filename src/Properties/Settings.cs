using System.Configuration;

namespace BelriVex.Properties
{
    /// <summary>
    /// User settings. WorldModelFolder holds the saved setups (empty means a BelriVex folder under
    /// the user's local application data); ActiveWorldModel is the active setup's name.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string WorldModelFolder
        {
            get => (string)this[nameof(WorldModelFolder)];
            set => this[nameof(WorldModelFolder)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ActiveWorldModel
        {
            get => (string)this[nameof(ActiveWorldModel)];
            set => this[nameof(ActiveWorldModel)] = value;
        }
    }
}
