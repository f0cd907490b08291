/*
 * Loads every XML setup file in the folder into an observable list once, at construction. Each
 * save keeps the folder and the list in step. A file is named after its setup, so the name is the
 * key both on disk and in the list.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BelriVex.Properties;

namespace BelriVex
{
    /// <summary>
    /// Holds the setups saved in the folder that Settings.WorldModelFolder names, one file each.
    /// </summary>
    public class WorldModelManager
    {
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(WorldModel));

        public WorldModelManager()
        {
            // A missing folder just means an empty list; the folder is created on the first save.
            if (Directory.Exists(Folder))
            {
                foreach (string file in Directory.GetFiles(Folder, "*.xml"))
                {
                    using (FileStream stream = File.OpenRead(file))
                        WorldModels.Add((WorldModel)_serializer.Deserialize(stream));
                }
            }
        }

        public ObservableCollection<WorldModel> WorldModels { get; } = new ObservableCollection<WorldModel>();

        /// <summary>
        /// Evaluated on each use, so a change to WorldModelFolder applies to the next load or save.
        /// </summary>
        private static string Folder => string.IsNullOrEmpty(Settings.Default.WorldModelFolder)
            ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelriVex")
            : Settings.Default.WorldModelFolder;

        /// <summary>
        /// Writes the setup into the folder and the list; a setup of the same name is replaced.
        /// </summary>
        public void SaveWorldModel(WorldModel worldModel)
        {
            Directory.CreateDirectory(Folder);
            // File.Create overwrites an existing file, so saving under a taken name replaces the
            // setup on disk.
            using (FileStream stream = File.Create(Path.Combine(Folder, worldModel.Name + ".xml")))
                _serializer.Serialize(stream, worldModel);

            // Replacing by index, rather than removing and adding, keeps the entry's place in the
            // list.
            WorldModel saved = WorldModels.FirstOrDefault(m => m.Name == worldModel.Name);
            if (saved == null)
                WorldModels.Add(worldModel);
            else
                WorldModels[WorldModels.IndexOf(saved)] = worldModel;
        }
    }
}
