/*
 * Turns the property items of a GDI+ image into a dictionary keyed by tag name. Each raw value is
 * formatted by ExifConversion according to its type code. A catalogue tag from Exif, when found,
 * supplies the name and can replace the value with option text. Uncatalogued IDs are keyed by four
 * hex digits. In readable mode, MakeReadable further rewrites dates and hides binary data.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Collections.Specialized;

namespace ImageInfo
{
	public class ExifReader
	{
		public ExifReader()
		{
		}

		/// <summary>
		/// Type codes without a case, including Single, return the placeholder text.
		/// </summary>
		private static string GetValue(ExifTypes type, byte[] itemValue)
		{
			switch (type)
			{
				case ExifTypes.Byte :
					return ExifConversion.UnsignedByteBytesToString(itemValue);
				case ExifTypes.SignedByte :
					return ExifConversion.SignedByteBytesToString(itemValue);
				case ExifTypes.UnsignedShort :
					return ExifConversion.UnsignedShortBytesToString(itemValue);
				case ExifTypes.SignedShort :
					return ExifConversion.SignedShortBytesToString(itemValue);
				case ExifTypes.UnsignedLong :
					return ExifConversion.UnsignedLongBytesToString(itemValue);
				case ExifTypes.SignedLong :
					return ExifConversion.SignedLongBytesToString(itemValue);
				case ExifTypes.UnsignedRational :
					return ExifConversion.UnsignedRationalBytesToString(itemValue);
				case ExifTypes.SignedRational :
					return ExifConversion.SignedRationalBytesToString(itemValue);
				case ExifTypes.String :
					return ExifConversion.StringBytesToString(itemValue);
				case ExifTypes.Undefined :
					return ExifConversion.UndefinedBytesToString(itemValue);
				case ExifTypes.IFD :
					return ExifConversion.IFDBytesToString(itemValue);
				case ExifTypes.Double :
					return ExifConversion.DoubleBytesToString(itemValue);
				default:
					return "[Unknown EXIF type]";
			}
		}

		public static HybridDictionary GetReadableProperties(string filePath)
		{
			return GetProperties(filePath, true);
		}

		public static HybridDictionary GetReadableProperties(Bitmap image)
		{
			return GetProperties(image, true);
		}

		public static HybridDictionary GetAllProperties(string filePath)
		{
			return GetProperties(filePath, false);
		}

		/// <summary>
		/// The Bitmap is disposed once the dictionary is built. The returned strings don't depend
		/// on it.
		/// </summary>
		private static HybridDictionary GetProperties(string filePath, bool readable)
		{
			Image image = null;
			try
			{
				image = new Bitmap(filePath);
				return GetProperties(image, readable);
			}
			finally
			{
				if (image != null) { image.Dispose(); }
			}
		}

		private static HybridDictionary GetProperties(Image image, bool readable)
		{
			HybridDictionary properties = new HybridDictionary();
			int[] ids = image.PropertyIdList;
			foreach (int id in ids)
			{
				PropertyItem item = null;
				try
				{
					item = image.GetPropertyItem(id);
				}
				catch (Exception)
				{
					// An ID whose item can't be fetched is skipped silently.
					continue;
				}

				string value = GetValue((ExifTypes) item.Type, item.Value);

				string name = string.Empty;
				
				// Exif.Instance() deserializes the catalogue again for every property item.
				ExifTag tag = Exif.Instance().FindByID(item.Id);
				if (tag != null)
				{
					name = tag.Name;
					if (tag.Options != null)
					{
						foreach (ExifOption option in tag.Options)
						{
							// The comparison is an exact string match on the formatted value, so
							// an option with value "1" matches an unsigned short formatted as "1".
							if (value == option.Value)
							{
								value = option.Text;
								break;
							}
						}
					}
						
					if (readable) { value = MakeReadable(name, (ExifTypes)item.Type, value); }
						
					// Several IDs can share a catalogue name. Their values are joined with CRLF
					// under one key.
					if (properties.Contains(name))
					{
						properties[name] = properties[name].ToString() + "\r\n" + value;
					}
					else
					{
						properties.Add(name, value);
					}
				}
				else
				{
					// Lowercase hex, e.g. 0xA001 gives "a001".
					name = id.ToString("x4");
					if (readable) { value = MakeReadable(null, (ExifTypes)item.Type, value); }
					properties.Add(name, value);
				}
			}

			return properties;
		}

		/// <summary>
		/// A null name means the tag isn't in the catalogue, so the choice falls back to the type
		/// code.
		/// </summary>
		private static string MakeReadable(string name, ExifTypes type, string value)
		{
			if (name != null)
			{
				switch (name)
				{
					case "File change date and time" :
					case "Date and time of original data generation" :
					case "Date and time of digital data generation" :
					case "Thumbnail Date Time" :
						// A value not in the EXIF date layout, such as a blank date, is shown as it is.
						DateTime date;
						try { date = ExifConversion.StringToDate(value); }
						catch (FormatException) { return value; }
						return date.ToLongDateString() + " - " + date.ToLongTimeString();
					case "Maker Note" :
					case "Chrominance Table" :
					case "Thumbnail Data" :
					case "Luminance Table" :
					case "ICC Profile" :
						return "[Unreadable data]";
					case "User comments" :
						// A "User comments" value typed Undefined or IFD is blanked.
						if (type == ExifTypes.Undefined) value = "";
						if (type == ExifTypes.IFD) value = "";
						return value;
					default :
						return value;
				}
			}
			else
			{
				switch (type)
				{
					case ExifTypes.Undefined :
					case ExifTypes.IFD :
						return "[Unreadable data]";
					case ExifTypes.Byte :
					case ExifTypes.UnsignedShort :
					case ExifTypes.SignedByte :
					case ExifTypes.SignedShort :
					case ExifTypes.Single :
						// Long arrays, over 50 characters of formatted text, are hidden. Single
						// values arrive here as GetValue's short placeholder and are returned
						// unchanged.
						if (value.Length > 50)
							return "[Unreadable data]";
						else
							return value;
					default :
						return value;
				}
			}
		}
	}
}
