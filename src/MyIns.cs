/*
 * Installer hook that creates shortcuts to the installed program once installation commits, and
 * deletes them after uninstall. Both overrides first copy the targetdir parameter into AppPath,
 * because CreateWtShortcut builds every target, working directory and icon path from that field.
 * They then ask the shell for two folder paths and build a fixed program subfolder under the
 * second one. Errors while creating shortcuts are shown in a message box, while errors while
 * deleting are swallowed. Each override calls its base method last, even after such an error.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Configuration.Install;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace SetupDLL
{
	/// <summary>
	/// Installer that creates and removes the program's shortcuts.
	/// </summary>
	[RunInstaller (true)]
	public class MyIns : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Shell call that writes a folder path into the caller's StringBuilder, which must already
		/// have room for it; both callers ignore the returned status.
		/// </summary>
		[DllImport("shfolder.dll", EntryPoint = "SHGetFolderPath", CharSet = CharSet.Auto)]
		public static extern int SHGetFolderPath(  IntPtr hwndOwner,   
			int nFolder,   
			IntPtr hToken,   
			int dwFlags,   
			StringBuilder lpszPath );

		/// <summary>
		/// Install directory. It stays empty until an override assigns it, so CreateWtShortcut must
		/// only run after that assignment.
		/// </summary>
		private string AppPath="";
		private System.ComponentModel.IContainer components = null;
		public MyIns()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		protected override void OnCommitted(IDictionary savedState)
		{			
			// This read sits outside the try, so a missing targetdir parameter throws before any
			// shortcut is made and before base.OnCommitted runs.
			this.AppPath=Context.Parameters["targetdir"].ToString();
			string UserDesktopPath = "";//用户桌面路径
			string UserStartProgramPath = "";//开始菜单程序路径
			StringBuilder sbPath = null;
			try
			{
				// A fresh 260-character buffer is needed for each call, since the shell writes the
				// path into it.
				sbPath=new StringBuilder(260);
				SHGetFolderPath(IntPtr.Zero,25, IntPtr.Zero, 0, sbPath);

				UserDesktopPath = sbPath.ToString();

				sbPath=new StringBuilder(260);
				SHGetFolderPath(IntPtr.Zero,22, IntPtr.Zero, 0, sbPath);

				UserStartProgramPath = sbPath.ToString() + @"\程序\物通配货软件\";

				CreateWtShortcut(UserDesktopPath,"物通配货软件.lnk","telvoto.exe");

                // File.Delete is silent when the file is absent, so this only removes an older
                // shortcut name where one exists.
                System.IO.File.Delete(UserDesktopPath + "\\中国物通.exe.lnk"); 


                CreateWtShortcut(UserStartProgramPath,"物通配货软件.lnk","telvoto.exe");
                System.IO.File.Delete(UserStartProgramPath + "\\中国物通.exe.lnk"); 
				CreateWtShortcut(UserStartProgramPath,"卸载物通配货软件.lnk","Uninstall.exe");
			}
			catch(Exception ex)
			{
				// The exception is not rethrown, so any steps after the failing one are skipped,
				// but base.OnCommitted still runs.
				MessageBox.Show("创建快捷方式："+ex.Message);
			}
			base.OnCommitted (savedState);
		}

		protected override void OnAfterUninstall(IDictionary savedState)
		{
			this.AppPath=Context.Parameters["targetdir"].ToString();
			string UserDesktopPath = "";//用户桌面路径
			string UserStartProgramPath = "";//开始菜单程序路径
			StringBuilder sbPath = null;
			try
			{
				sbPath=new StringBuilder(260);
				SHGetFolderPath(IntPtr.Zero,25, IntPtr.Zero, 0, sbPath);

				UserDesktopPath = sbPath.ToString();

				sbPath=new StringBuilder(260);
				SHGetFolderPath(IntPtr.Zero,22, IntPtr.Zero, 0, sbPath);

				UserStartProgramPath = sbPath.ToString() + @"\程序\物通配货软件\";

				// Each delete has its own try so that one failure cannot skip the rest. The names
				// include the ones OnCommitted creates and several others.
				try
				{
					System.IO.File.Delete(UserDesktopPath + "\\中国物通.lnk"); 
				}
				catch
				{
				}
				try
				{
					System.IO.File.Delete(UserDesktopPath + "\\中国物通.exe.lnk"); 
				}
				catch
				{
				}
				try
				{
					System.IO.File.Delete(UserDesktopPath + "\\物通配货软件.lnk"); 
				}
				catch
				{
				}
				try
				{
					System.IO.File.Delete(UserStartProgramPath + "\\中国物通.exe.lnk"); 
				}
				catch
				{
				}
				try
				{
				   System.IO.File.Delete(UserStartProgramPath + "\\中国物通.lnk"); 
				}
				catch
				{}
				try
				{
					System.IO.File.Delete(UserStartProgramPath + "\\卸载.lnk"); 
				}
				catch
				{}
				try
				{
					System.IO.File.Delete(UserStartProgramPath + "\\物通配货软件.lnk"); 
				}
				catch
				{}
				try
				{
					System.IO.File.Delete(UserStartProgramPath + "\\卸载物通配货软件.lnk"); 
				}
				catch
				{}
			}
			catch
			{
			}
			base.OnAfterUninstall (savedState);

		}

		#region 创建物通快捷方式
		/// <summary>
		/// Writes path\lnkName pointing at AppPath\appName and uses the same file for the icon. For
		/// example, appName "Uninstall.exe" gives the target AppPath\Uninstall.exe, with AppPath as
		/// the working directory.
		/// </summary>
		public void CreateWtShortcut(string path,string lnkName,string appName)
		{					
			IWshRuntimeLibrary.WshShell wshs=new IWshRuntimeLibrary.WshShellClass();
			IWshRuntimeLibrary.IWshShortcut shortcut=(IWshRuntimeLibrary.IWshShortcut)wshs.CreateShortcut(path +"\\"+lnkName);			
			shortcut.TargetPath =AppPath+"\\"+appName;	
			shortcut.WorkingDirectory=AppPath;					
			shortcut.IconLocation=AppPath+"\\"+appName;
			shortcut.WindowStyle=1;
			shortcut.Description="http://www.freight-app.example";			
			shortcut.Save();			
		}

		#endregion
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is only non-null after InitializeComponent, so this guard covers a partly
			// built object.
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
