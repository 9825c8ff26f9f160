// Stand-in for the interop assembly of Windows' Script Host object model (a COM object):
// only the members that MyIns calls. A shortcut is saved as text, one Name=value line each.
using System.IO;

namespace IWshRuntimeLibrary
{
	public interface WshShell
	{
		object CreateShortcut(string PathLink);
	}

	public class WshShellClass : WshShell
	{
		public object CreateShortcut(string PathLink)
		{
			return new IWshShortcut { FullName = PathLink };
		}
	}

	public class IWshShortcut
	{
		public string FullName, TargetPath, WorkingDirectory, IconLocation, Description;
		public int WindowStyle;

		public void Save()
		{
			File.WriteAllText(this.FullName, string.Format("TargetPath={0}\nWorkingDirectory={1}\nIconLocation={2}\nWindowStyle={3}\nDescription={4}\n",
				this.TargetPath, this.WorkingDirectory, this.IconLocation, this.WindowStyle, this.Description));
		}
	}
}
