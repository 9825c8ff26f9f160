/* Stand-in for Windows' shfolder.dll: SHGetFolderPath for the common desktop (25) and the
   common start menu (22), which Windows derives from $PUBLIC and $ProgramData. */
#include <stdio.h>
#include <stdlib.h>

int SHGetFolderPath(void *hwndOwner, int nFolder, void *hToken, int dwFlags, char *lpszPath)
{
	const char *root = getenv(nFolder == 25 ? "PUBLIC" : "ProgramData");
	*lpszPath = 0;
	if ((nFolder != 25 && nFolder != 22) || !root)
		return (int)0x80004005;
	snprintf(lpszPath, 260, nFolder == 25 ? "%s/Desktop" : "%s/Microsoft/Windows/Start Menu", root);
	return 0;
}
