using System.Runtime.InteropServices;
using System.Text;

namespace Sytavan.Bridge
{
	/// <summary>
	/// Marshal helper methods.
	/// </summary>
	public static class MarshalHelper
	{
		/// <summary>
		/// Marshals bytes.
		/// </summary>
		/// <returns>The byte array.</returns>
		/// <param name="source">Source.</param>
		/// <param name="length">Length.</param>
		public static byte[] MarshalBytes(System.IntPtr source, int length)
		{
			// length must be zero or more, and source must point to at least length readable
			// bytes.
			byte[] dest = new byte[length];

			Marshal.Copy(source, dest, 0, length);

			return dest;
		}

		/// <summary>
		/// Marshals utf8 string.
		/// </summary>
		/// <returns>The utf8 string.</returns>
		/// <param name="source">Source.</param>
		/// <param name="length">Length.</param>
		public static string MarshalUTF8String(System.IntPtr source, int length)
		{
			// length counts bytes, not characters. For example, "é" (two bytes) plus "a" gives
			// length 3 and decodes to 2 characters.
			byte[] bytes = MarshalBytes(source, length);

			return Encoding.UTF8.GetString(bytes);
		}
	}
}
