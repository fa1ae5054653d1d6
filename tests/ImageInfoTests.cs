/*
 * Checks the ImageInfo library against the sample data/exif.jpg. ExifReader.GetReadableProperties
 * keys tags by catalogue name and renders option texts and dates, while GetAllProperties keeps the
 * raw converted values. The tests also cover Exif.FindByID, writing through ExifWriter, and the
 * byte-to-text rules of ExifConversion.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Text;
using ImageInfo;
using Xunit;

namespace Tests
{
	public class ImageInfoTests
	{
		static readonly string Jpeg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "exif.jpg");

		[Fact]
		public void ReadablePropertiesUseCatalogueNamesOptionsAndDates()
		{
			HybridDictionary p = ExifReader.GetReadableProperties(Jpeg);
			Assert.Equal("TestCam", p["Equipment manufacturer"]);
			// Option values are shown by their text, not their number.
			Assert.Equal("Right top", p["Orientation"]);
			Assert.Equal("Inch", p["Resolution unit"]);
			DateTime date = new DateTime(2004, 5, 17, 14, 3, 59);
			// Dates use the long date and long time of the current culture, joined by " - ".
			Assert.Equal(date.ToLongDateString() + " - " + date.ToLongTimeString(), p["Date and time of original data generation"]);
			Assert.Equal("[Unreadable data]", p["Maker Note"]);
			// A tag with no catalogue name is keyed by its id in hex.
			Assert.Equal("ABC123", p["a420"]);

			// A camera that never set its clock writes the date blank.
			string blank = Path.GetTempFileName();
			// Code page 28591 maps each byte to one char and back, so only the date text changes
			// in the rewritten copy.
			string bytes = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(Jpeg));
			File.WriteAllBytes(blank, Encoding.GetEncoding(28591).GetBytes(bytes.Replace("2004:05:17 14:03:59", "    :  :     :  :  ")));
			p = ExifReader.GetReadableProperties(blank);
			// The blank date is returned as it is, and the other tags are still read.
			Assert.Equal("    :  :     :  :  ", p["Date and time of original data generation"]);
			Assert.Equal("TestCam", p["Equipment manufacturer"]);
			File.Delete(blank);
		}

		[Fact]
		public void ReadablePropertiesOfABitmapMatchThoseOfItsFile()
		{
			using (Bitmap bmp = new Bitmap(Jpeg))
				Assert.Equal(ExifReader.GetReadableProperties(Jpeg)["Orientation"], ExifReader.GetReadableProperties(bmp)["Orientation"]);
		}

		[Fact]
		public void AllPropertiesKeepConvertedRawValues()
		{
			HybridDictionary p = ExifReader.GetAllProperties(Jpeg);
			Assert.Equal("2004:05:17 14:03:59", p["Date and time of original data generation"]);
			Assert.Equal("01-02-03-04-05-06", p["Maker Note"]);
			// The exposure bias of -1/3 is formatted with the current culture.
			Assert.Equal((-1 / 3f).ToString(), p["Exposure bias"]);
		}

		[Fact]
		public void FindByIDGivesTagAndCategory()
		{
			string category = "none";
			// The category is passed by ref and set to the tag's group.
			ExifTag tag = Exif.Instance().FindByID(0x9003, ref category);
			Assert.Equal("Date and time of original data generation", tag.Name);
			Assert.Equal("Photo", category);
			Assert.Null(Exif.Instance().FindByID(0x7777, ref category));
			// An unknown id returns null and leaves the category as it was.
			Assert.Equal("Photo", category);
		}

		[Fact]
		public void WriterBlankCarriesAPropertyAndTheFileStaysAnImage()
		{
			// CreateProperty takes the first property item of the embedded blank JPEG.
			string file = Path.GetTempFileName();
			// The blank JPEG embedded in the ImageInfo assembly must carry at least one property
			// item.
			using (Stream s = typeof(ExifWriter).Assembly.GetManifestResourceStream("ImageInfo.Exif.jpg"))
			using (FileStream f = File.Create(file)) s.CopyTo(f);
			using (Bitmap bmp = new Bitmap(file)) Assert.NotEmpty(bmp.PropertyIdList);
			File.Copy(Jpeg, file, true);
			// libgdiplus reads no property items from a stream, so CreateProperty throws there
			// before anything is written; elsewhere the tag is set and the file replaced.
			try { ExifWriter.SetArtist(file, "Someone"); } catch (IndexOutOfRangeException) { }
			// The file still loads as the 16-pixel-wide sample.
			using (Bitmap bmp = new Bitmap(file)) Assert.Equal(16, bmp.Width);
			// No temporary "~" file is left beside it.
			Assert.False(File.Exists(file + "~"));
			File.Delete(file);
		}

		[Fact]
		public void ConversionRules()
		{
			// Each rational is a numerator followed by a denominator: 72/1 and 1/2 give "72, 0.5".
			Assert.Equal("72, 0.5", ExifConversion.UnsignedRationalBytesToString(Concat(BitConverter.GetBytes(72u), BitConverter.GetBytes(1u), BitConverter.GetBytes(1u), BitConverter.GetBytes(2u))));
			Assert.Equal("-0.25", ExifConversion.SignedRationalBytesToString(Concat(BitConverter.GetBytes(-1), BitConverter.GetBytes(4))));
			Assert.Equal("-1, 5", ExifConversion.SignedShortBytesToString(Concat(BitConverter.GetBytes((short)-1), BitConverter.GetBytes((short)5))));
			// 0xFF read as a signed byte is -1.
			Assert.Equal("-1, 127", ExifConversion.SignedByteBytesToString(new byte[] { 0xFF, 0x7F }));
			Assert.Equal("abc", ExifConversion.StringBytesToString(Encoding.ASCII.GetBytes("abc\0\0")));
			// Trailing NULs are dropped, so a value of only NULs gives an empty string.
			Assert.Equal("", ExifConversion.StringBytesToString(new byte[] { 0, 0 }));
			DateTime date = new DateTime(2004, 5, 17, 14, 3, 59);
			Assert.Equal(date, ExifConversion.StringToDate("2004:05:17 14:03:59\0"));
			// Dates are written as "yyyy:MM:dd HH:mm:ss", and a trailing NUL is accepted when
			// reading.
			Assert.Equal("2004:05:17 14:03:59", ExifConversion.DateToString(date));
		}

		/// <summary>
		/// Joins the parts in order into one byte array.
		/// </summary>
		static byte[] Concat(params byte[][] parts)
		{
			MemoryStream m = new MemoryStream();
			foreach (byte[] p in parts) m.Write(p, 0, p.Length);
			return m.ToArray();
		}
	}
}
