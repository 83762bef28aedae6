using System;
using System.IO;
using System.Text;

namespace Intuit.SYBEVAN.Platform.Utilities
{
	/// <summary>
	/// Turns a path into the UNC form \\server\share\rest, as the network provider does for a mapped drive.
	/// Returns 0 with the UNC path for a path on a network share (a UNC path is returned as it is), and
	/// ERROR_NOT_CONNECTED (2250) for a path on a local disk. On this machine a network share is a mounted
	/// network file system (cifs, nfs, sshfs) listed in /proc/mounts.
	/// </summary>
	public static class FilepathConverter
	{
		public const int ERROR_NOT_CONNECTED = 2250;

		private static readonly string[] NetworkFileSystems = { "cifs", "smb3", "smbfs", "nfs", "nfs4", "fuse.sshfs" };

		public static int GetUncPathFromLocalPath(string localPath, StringBuilder uncPath)
		{
			if (localPath.Replace('/', '\\').StartsWith(@"\\"))
			{
				uncPath.Append(localPath.Replace('/', '\\'));
				return 0;
			}

			// The innermost mount holding the path: "<source> <mount point> <type> ..." per line.
			string path = Path.GetFullPath(localPath.Replace('\\', '/'));
			string[] mount = null;
			foreach (string line in File.ReadAllLines("/proc/mounts"))
			{
				string[] fields = line.Split(' ');
				string point = fields[1].Replace("\\040", " ");
				if ((path == point || path.StartsWith(point.TrimEnd('/') + "/")) && (mount == null || point.Length >= mount[1].Length))
				{
					mount = new[] { fields[0].Replace("\\040", " "), point, fields[2] };
				}
			}
			if (mount == null || Array.IndexOf(NetworkFileSystems, mount[2]) < 0)
			{
				return ERROR_NOT_CONNECTED;
			}

			// The source is "//server/share" (cifs) or "server:/export" (nfs, sshfs).
			string share = mount[0].StartsWith("//") ? mount[0].Substring(2) : mount[0].Replace(":/", "/").Replace(":", "/");
			uncPath.Append(@"\\" + (share.TrimEnd('/') + path.Substring(mount[1].TrimEnd('/').Length)).Replace('/', '\\'));
			return 0;
		}
	}
}
