/*
 * Declares P/Invoke bindings into the "x_native" library. Two buffer routines write into an output
 * array that the caller supplies. A handle-based asset reader offers open, seek, tell, length,
 * read and close. An archive extractor has its progress polled once extraction starts. Asset and
 * archive handles are the IntPtr values that the open calls return; they are passed to every later
 * call on that asset or archive and handed to the matching close. GetNativeString wraps the native
 * string lookup so callers get managed text.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace App.Native
{
	public static class NativeMethods
	{
		[DllImport("x_native", EntryPoint = "r")]
		public static extern void TransformBuffer(byte[] bytes, int len, byte[] outBytes);

		[DllImport("x_native", EntryPoint = "gss")]
		public static extern int ComputeBufferResult(byte[] bytes, int len, byte[] outBytes);

		[DllImport("x_native")]
		public static extern IntPtr asset_open(string path);

		[DllImport("x_native")]
		public static extern void asset_close(IntPtr asset);

		[DllImport("x_native")]
		public static extern int asset_seek(IntPtr asset, int offset, int whence);

		[DllImport("x_native")]
		public static extern int asset_tell(IntPtr asset);

		[DllImport("x_native")]
		public static extern int asset_getLength(IntPtr asset);

		[DllImport("x_native")]
		public static extern int asset_read(IntPtr asset, byte[] buf, int count);

		[DllImport("x_native")]
		public static extern IntPtr arc_openAsset(string path);

		[DllImport("x_native")]
		public static extern void arc_close(IntPtr arc);

		[DllImport("x_native")]
		public static extern void arc_extract(IntPtr arc, string path);

		[DllImport("x_native")]
		public static extern bool arc_isExtractDone(IntPtr arc);

		[DllImport("x_native")]
		public static extern string arc_getCurrentFileName(IntPtr arc);

		[DllImport("x_native")]
		public static extern float arc_getCurrentFileExtractPercent(IntPtr arc);

		[DllImport("x_native")]
		public static extern float arc_getTotalExtractPercent(IntPtr arc);

		[DllImport("x_native")]
		public static extern IntPtr _gl_getString(int id);

		public static string GetNativeString(int id)
		{
			IntPtr result = NativeMethods._gl_getString(id);
			// A null pointer yields an empty string rather than being handed to PtrToStringAnsi.
			if (result == IntPtr.Zero)
			{
				return "";
			}
			return Marshal.PtrToStringAnsi(result);
		}

		private const string LibraryName = "x_native";

		public const int NativeCodeValue = 7939;
	}
}
