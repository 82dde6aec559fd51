/*
 * Tests sharing on iPhone by capturing what native code writes to standard output. NativeOutput
 * points file descriptor 1 at a temporary file while act runs, then restores it and returns the
 * file's text.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class ShareTests : GameTest
{
	[DllImport ("libc")]
	static extern int dup (int fd);

	[DllImport ("libc")]
	static extern int dup2 (int fd, int to);

	[DllImport ("libc")]
	static extern int close (int fd);

	[DllImport ("libc")]
	static extern int fflush (IntPtr stream);

	// What native code writes to file descriptor 1 while act runs.
	static string NativeOutput (Action act)
	{
		string file = Path.GetTempFileName ();
		// A copy of the real stdout descriptor, kept so it can be restored afterwards.
		int saved = dup (1);
		try {
			using (FileStream capture = new FileStream (file, FileMode.Open, FileAccess.Write))
				dup2 ((int)capture.SafeFileHandle.DangerousGetHandle (), 1);
			act ();
		} finally {
			// fflush with a null stream flushes all C stdio buffers, so pending native output
			// reaches the file before stdout is restored.
			fflush (IntPtr.Zero);
			dup2 (saved, 1);
			close (saved);
		}
		string text = File.ReadAllText (file);
		File.Delete (file);
		return text;
	}

	[Fact]
	public void IPhoneSharesMessageAndPictureElsewhereNothing ()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		StartToMenu ();
		byte[] png = File.ReadAllBytes (Path.Combine (AppContext.BaseDirectory, "Resources/Splash/iPhone.png"));
		Action share = () => ShareController.SharedController ().ShowView ("Look!", png, 1, 1);
		// Android prints nothing.
		Assert.Equal ("share Look! (" + png.Length + " bytes, 1x1)\n", NativeOutput (share));
		Application.platform = RuntimePlatform.Android;
		Assert.Equal ("", NativeOutput (share));
	}
}
