/*
 * Reads the file version attribute from the assembly that defines this object's runtime type,
 * splits it on dots and exposes the four numeric parts as read-only properties.
 */
namespace Intuit.SYBEVAN.ManagedUtilities
{
	using System;
	using System.Reflection;

	public class ProductVersion
	{
		int	m_major;
		int m_minor;
		int m_buildNumber;
		private int m_buildNumberPatch;

		public ProductVersion() {
			// GetType() gives the runtime type, so a subclass from another assembly reports that
			// assembly's version; the attribute must exist and the version must have four numeric
			// parts.
			string[] version =
				((AssemblyFileVersionAttribute[]) System.Reflection.Assembly.GetAssembly(GetType()).GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false))[0].Version.Split(".".ToCharArray());
			m_major = System.Convert.ToInt32(version[0]);
			m_minor = System.Convert.ToInt32(version[1]);
			m_buildNumber = System.Convert.ToInt32(version[2]);
			m_buildNumberPatch = System.Convert.ToInt32(version[3]);
		}

		public int Major
		{
			get { return m_major; }
		}

		public int Minor
		{
			get { return m_minor; }
		}

		public int BuildNumber
		{
			get { return m_buildNumber; }
		}

		public int BuildPatch
		{
			get { return m_buildNumberPatch; }
		}
	}
}
