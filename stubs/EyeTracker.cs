// Stand-in for the eye tracker, a device these machines lack. It reports itself connected and
// "flashes" a firmware image by reading the file in steps on a background thread.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace BelriVex
{
    public class EyeTracker
    {
        public bool Connect() => true;

        public void Disconnect()
        {
        }

        /// <summary>
        /// Takes about a second and a half; false for a missing or empty file.
        /// </summary>
        public Task<bool> UpgradeFirmware(string path) => Task.Run(() =>
        {
            if (!File.Exists(path) || new FileInfo(path).Length == 0)
                return false;
            using (FileStream image = File.OpenRead(path))
            {
                byte[] block = new byte[(image.Length + 9) / 10];
                while (image.Read(block, 0, block.Length) > 0)
                    Thread.Sleep(150);
            }
            return true;
        });
    }
}
