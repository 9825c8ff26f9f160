/*
 * Checks MyIns through the example's entry point, which calls OnCommitted, or OnAfterUninstall
 * when /u is passed. Each test points PUBLIC and ProgramData at a fresh temporary root. The
 * desktop and start-menu folders the code works in are created under that root, and Dispose
 * deletes the whole root afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace SetupDLL.Tests
{
	/// <summary>
	/// Runs both jobs through the example's entry, on temporary folders named by PUBLIC and ProgramData.
	/// </summary>
	public class MyInsTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own random root.
		/// </summary>
		private string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private string Desktop;
		private string Menu;

		public MyInsTests()
		{
			Environment.SetEnvironmentVariable("PUBLIC", this.Root);
			Environment.SetEnvironmentVariable("ProgramData", this.Root);
			this.Desktop = Directory.CreateDirectory(this.Root + "/Desktop").FullName;
			this.Menu = Directory.CreateDirectory(this.Root + "/Microsoft/Windows/Start Menu/程序/物通配货软件").FullName;
		}

		public void Dispose()
		{
			Directory.Delete(this.Root, true);
		}

		private string[] Files(string dir)
		{
			// Names are sorted so the assertions can compare whole arrays whatever order the file
			// system lists them in.
			return Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void CommitCreatesShortcutsAndRemovesOldOnes()
		{
			File.WriteAllText(this.Desktop + "/中国物通.exe.lnk", "");
			File.WriteAllText(this.Menu + "/中国物通.exe.lnk", "");
			Setup.Program.Main(new[] { "/targetdir=/opt/app" });
			Assert.Equal(new[] { "物通配货软件.lnk" }, this.Files(this.Desktop));
			Assert.Equal(new[] { "卸载物通配货软件.lnk", "物通配货软件.lnk" }, this.Files(this.Menu));
			string[] lines = File.ReadAllLines(this.Desktop + "/物通配货软件.lnk");
			// The stub writes TargetPath first, and the expected value shows the folder joined to
			// the exe name with a backslash.
			Assert.Equal("TargetPath=/opt/app\\telvoto.exe", lines[0]);
			Assert.Equal("WorkingDirectory=/opt/app", lines[1]);
		}

		[Fact]
		public void CommitWithoutTargetdirFails()
		{
			// Reflection's Invoke wraps what the method throws, so the null reference caused by
			// the missing targetdir is the inner exception.
			Assert.IsType<NullReferenceException>(Assert.Throws<TargetInvocationException>(() => Setup.Program.Main(new string[0])).InnerException);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void UninstallRemovesTheNamedShortcutsEachOnItsOwn(bool folderInTheWay)
		{
			Setup.Program.Main(new[] { "/targetdir=/opt/app" });
			foreach (string name in new[] { "中国物通.lnk", "中国物通.exe.lnk" })
			{
				File.WriteAllText(this.Desktop + "/" + name, "");
			}
			foreach (string name in new[] { "中国物通.exe.lnk", "中国物通.lnk", "卸载.lnk" })
			{
				File.WriteAllText(this.Menu + "/" + name, "");
			}
			// Puts a folder where a shortcut would be, and expects it to stay while every other
			// named shortcut is still removed.
			if (folderInTheWay)
			{
				File.Delete(this.Desktop + "/中国物通.lnk");
				Directory.CreateDirectory(this.Desktop + "/中国物通.lnk");
			}
			Setup.Program.Main(new[] { "/targetdir=/opt/app", "/u" });
			Assert.Equal(folderInTheWay ? new[] { "中国物通.lnk" } : new string[0], this.Files(this.Desktop));
			Assert.Empty(this.Files(this.Menu));
		}
	}
}
