// Stand-in for Windows Installer: runs MyIns as its custom action does. Setup.exe /targetdir=DIR
// commits the install; with /u it uninstalls.
using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;

namespace Setup
{
	public class Program
	{
		public static void Main(string[] args)
		{
			SetupDLL.MyIns ins = new SetupDLL.MyIns();
			ins.Context = new InstallContext();
			foreach (string arg in args)
			{
				if (arg.StartsWith("/targetdir="))
				{
					ins.Context.Parameters["targetdir"] = arg.Substring(11);
				}
			}
			string step = Array.IndexOf(args, "/u") < 0 ? "OnCommitted" : "OnAfterUninstall";
			typeof(SetupDLL.MyIns).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ins, new object[] { new Hashtable() });
		}
	}
}
