using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.IO;
using System.Text;

namespace ImageInfo
{
	/// <summary>
	/// Writes single string tags into a JPEG and replaces the file in place.
	/// </summary>
	public class ExifWriter
	{
		public ExifWriter()
		{
		}

		/// <summary>
		/// This will save a string as the "Image Description" in a jpg image.
		/// </summary>
		/// <remarks>
		/// Note that input string will be forced to be ASCII and not Unicode
		/// </remarks>
		/// <param name="filePath">The path to the file image.</param>
		/// <param name="text">The text to be inserted, if any.</param>
		public static void SetImageDescription(string filePath, string text)
		{
			// The length is the character count of the text plus its closing NUL, and non-ASCII
			// characters become '?'.
			SetProperty(filePath, 270, text.Length + 1, (short)ExifTypes.String, Encoding.ASCII.GetBytes(text + "\0"));
		}

		/// <summary>
		/// This will save a string as the "Artist" tag in a jpg image.
		/// </summary>
		/// <remarks>
		/// Note that input string will be forced to be ASCII and not Unicode
		/// </remarks>
		/// <param name="filePath">The path to the file image.</param>
		/// <param name="text">The text to be inserted, if any.</param>
		public static void SetArtist(string filePath, string text)
		{
			SetProperty(filePath, 315, text.Length + 1, (short)ExifTypes.String, Encoding.ASCII.GetBytes(text + "\0"));
		}

		/// <summary>
		/// This will save a string as the "Copyright" tag in a jpg image.
		/// </summary>
		/// <remarks>
		/// Note that input string will be forced to be ASCII and not Unicode
		/// </remarks>
		/// <param name="filePath">The path to the file image.</param>
		/// <param name="text">The text to be inserted, if any.</param>
		public static void SetCopyright(string filePath, string text)
		{
			SetProperty(filePath, 0x8298, text.Length + 1, (short)ExifTypes.String, Encoding.ASCII.GetBytes(text + "\0"));
		}

		/// <summary>
		/// This will save a string as the "User Comment" tag in a jpg image.
		/// </summary>
		/// <remarks>
		/// Note that input string will be forced to be ASCII and not Unicode
		/// </remarks>
		/// <param name="filePath">The path to the file image.</param>
		/// <param name="text">The text to be inserted, if any.</param>
		public static void SetUserComment(string filePath, string text)
		{
			SetProperty(filePath, 0x9286, text.Length + 1, (short)ExifTypes.String, Encoding.ASCII.GetBytes(text + "\0"));
		}

		/// <summary>
		/// GDI+ keeps the source file locked while the Bitmap is alive. The image is therefore
		/// saved to a "~" sibling and disposed before the original is deleted and replaced. If the
		/// save fails, the original is left unchanged.
		/// </summary>
		public static void SetProperty(string filePath, int id, int length, short type, byte[] value)
		{
			Image image = new Bitmap(filePath);
			try
			{
				image.SetPropertyItem(CreateProperty(id, length, type, value));
				image.Save(filePath + "~");
			}
			catch (Exception)
			{
				File.Delete(filePath + "~");
				throw;
			}
			finally
			{
				image.Dispose(); image = null;
			}

			File.Delete(filePath);
			File.Move(filePath + "~", filePath);
		}

		static Stream EmbeddedResource(string fileName)
		{
			Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			return assembly.GetManifestResourceStream(fileName);
		}

		/// <summary>
		/// PropertyItem has no public constructor, so an existing item is taken from a blank
		/// embedded JPEG and overwritten.
		/// </summary>
		private static PropertyItem CreateProperty(int id, int length, short type, byte[] value)
		{
			Stream blank = EmbeddedResource("ImageInfo.Exif.jpg");
			try
			{
				Image image = new Bitmap(blank);
				// The blank image must carry at least one property, otherwise indexing the empty
				// list throws.
				PropertyItem property = image.GetPropertyItem(image.PropertyIdList[0]);
				property.Id = id;
				property.Len = length;
				property.Type = type;
				property.Value = value;

				image.Dispose(); image = null;
				return property;
			}
			finally
			{
				blank.Close(); blank = null;
			}
		}
	}
}
