using System.Runtime.InteropServices;
using System.Text;

namespace Glide.Engine
{
    internal static class DiskInfoNative
    {
        /// <summary>
        /// Unicode entry point: the two buffer sizes are in characters, and SetLastError keeps the
        /// Win32 error readable afterwards.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, int volumeNameSize,
            out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags,
            StringBuilder fileSystemNameBuffer, int fileSystemNameSize);
    }
}
