/*
 * Reads localized strings from the assembly's embedded resource set named by BaseName, creating
 * the ResourceManager on first access; the params overload treats the fetched text as a composite
 * format string.
 */
using System.Resources;
using System.Reflection;

namespace BelraRio.AddIns.PowerPoint.Controls
{
	internal static class SR
	{
		private const string BaseName = "BelraRio.AddIns.PowerPoint.Controls.Resources";
	
		private static ResourceManager reader;
		
		public static ResourceManager Reader {
			get {
				if (reader == null) {
					reader = new ResourceManager(BaseName, Assembly.GetExecutingAssembly());
				}
				return reader;
			}
		}
		
		public static string Get(string name) {
			return Reader.GetString(name);
		}
		
		public static string Get(string name, params object[] args)
		{
			string formatStr = Get(name);
			return string.Format(formatStr, args);
		}
	}
}
