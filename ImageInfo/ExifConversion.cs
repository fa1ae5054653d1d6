/*
 * Formats the raw bytes of EXIF property values as display strings, one method per field type, and
 * converts between DateTime and the EXIF "yyyy:MM:dd HH:mm:ss" text. Array values are split into
 * fixed-size elements read with BitConverter and joined with ", ". The array length must be a
 * multiple of the element size.
 */
using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;

namespace ImageInfo
{
	public class ExifConversion
	{
		public ExifConversion()
		{
		}

		#region String to ...

		/// <summary>
		/// The "d" format uses ShortDatePattern, so the text must match the full 19-character
		/// date-time layout exactly. A layout mismatch makes ParseExact throw FormatException.
		/// </summary>
		public static DateTime StringToDate(string date)
		{
			//sometimes the string ends with a NUL (0) char
			if (date.EndsWith("\0"))
				date = date.Substring(0, 19);

			DateTimeFormatInfo format = new DateTimeFormatInfo();
			format.ShortDatePattern = "yyyy:MM:dd HH:mm:ss";

			return DateTime.ParseExact(date, "d", format);
		}

		public static string DateToString(DateTime date)
		{
			DateTimeFormatInfo format = new DateTimeFormatInfo();
			format.ShortDatePattern = "yyyy:MM:dd HH:mm:ss";

			return date.ToString("d", format);
		}

		#endregion

		#region Bytes to ...

		/// <summary>
		/// For example, {1, 2, 255} gives "1, 2, 255".
		/// </summary>
		public static string UnsignedByteBytesToString(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			for (int i=0; i < bytes.Length; i++)
			{
				if (i != 0) { result.Append(", "); }
				result.Append(bytes[i]);
			}
			return result.ToString();
		}

		/// <summary>
		/// Each byte is reinterpreted as sbyte, so 255 shows as -1.
		/// </summary>
		public static string SignedByteBytesToString(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			for (int i=0; i < bytes.Length; i++)
			{
				if (i != 0) { result.Append(", "); }
				result.Append((sbyte)bytes[i]);
			}
			return result.ToString();
		}

		/// <summary>
		/// BitConverter uses the machine's byte order. On little-endian hardware {0x01, 0x02} gives
		/// 513.
		/// </summary>
		public static string UnsignedShortBytesToString(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			for (int i=0; i < bytes.Length; i += 2)
			{
				if (i != 0) { result.Append(", "); }
				result.Append(BitConverter.ToUInt16(bytes, i));
			}
			return result.ToString();
		}

		public static string SignedShortBytesToString(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			for (int i=0; i < bytes.Length; i += 2)
			{
				if (i != 0) { result.Append(", "); }
				result.Append(BitConverter.ToInt16(bytes, i));
			}
			return result.ToString();
		}

		public static string UnsignedLongBytesToString(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			for (int i=0; i < bytes.Length; i += 4)
			{
				if (i != 0) { result.Append(", "); }
				result.Append(BitConverter.ToUInt32(bytes, i));
			}
			return result.ToString();
		}

		public static string SignedLongBytesToString(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			for (int i=0; i < bytes.Length; i += 4)
			{
				if (i != 0) { result.Append(", "); }
				result.Append(BitConverter.ToInt32(bytes, i));
			}
			return result.ToString();
		}

		/// <summary>
		/// Each element is two 32-bit values, numerator then denominator, shown as their float
		/// quotient. For example, 72/1 gives "72". A zero denominator yields Infinity, or NaN for
		/// 0/0, instead of throwing.
		/// </summary>
		public static string UnsignedRationalBytesToString(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			for (int i=0; i < bytes.Length; i += 8)
			{
				if (i != 0) { result.Append(", "); }
				UInt32 first = BitConverter.ToUInt32(bytes, i);
				UInt32 second = BitConverter.ToUInt32(bytes, i + 4);
				result.Append(first / (float)second);
			}
			return result.ToString();
		}

		public static string SignedRationalBytesToString(byte[] bytes)
		{
			StringBuilder result = new StringBuilder();
			for (int i=0; i < bytes.Length; i += 8)
			{
				if (i != 0) { result.Append(", "); }
				Int32 first = BitConverter.ToInt32(bytes, i);
				Int32 second = BitConverter.ToInt32(bytes, i + 4);
				result.Append(first / (float)second);
			}
			return result.ToString();
		}

		public static string StringBytesToString(byte[] bytes)
		{
			if (bytes.Length == 0) { return String.Empty; }

			// Trailing zero bytes are removed one at a time, keeping at least one byte. For
			// example, {0x41, 0x42, 0, 0} ends as "AB".
			while (bytes[bytes.Length - 1] == 0 && bytes.Length > 1)
			{
				byte[] shorted = new byte[bytes.Length - 1];
				Array.Copy(bytes, 0, shorted, 0, shorted.Length);
				bytes = shorted;
			}

			// A value that was all NULs shrinks to a single zero byte and is treated as empty.
			if (bytes.Length == 1 && bytes[bytes.Length - 1] == 0)
			{ return String.Empty; }

			// Bytes above 127 decode as '?'.
			return Encoding.ASCII.GetString(bytes);
		}

		/// <summary>
		/// The result is hyphen-separated hex pairs, e.g. {0x30, 0x32} gives "30-32".
		/// </summary>
		public static string UndefinedBytesToString(byte[] bytes)
		{
			//return unsigned values
			return BitConverter.ToString(bytes);
		}

		public static string IFDBytesToString(byte[] bytes)
		{
			//return unsigned values
			return BitConverter.ToString(bytes);
		}

		/// <summary>
		/// Each element is an 8-byte double, in machine byte order.
		/// </summary>
		public static string DoubleBytesToString(byte[] bytes)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < bytes.Length; i += 8)
			{
				if (i != 0) builder.Append(", ");
				builder.Append(BitConverter.ToDouble(bytes, i));
			}
			return builder.ToString();
		}

		#endregion
	}
}
