/*
 * Holds the tag catalogue deserialized from the embedded resource ImageInfo.exif.xml, grouped into
 * categories, and finds tags by numeric ID.
 */
using System.Xml.Serialization;

namespace ImageInfo
{
	[XmlRoot("exif")]
	public class Exif : BaseConfig
	{
		[XmlArray("categories")]
		[XmlArrayItem("category", typeof(ExifCategory))]
		public ExifCategory[] Categories;

		public Exif()
		{
		}

		public static Exif Instance()
		{
			// Nothing is cached, so each call deserializes the resource again.
			return (Exif) Exif.Load(typeof(Exif), "ImageInfo.exif.xml");
		}

		/// <summary>
		/// Categories and every category's Tags must be non-null, or the loops throw. The first
		/// match in category order wins.
		/// </summary>
		public ExifTag FindByID(int id)
		{
			foreach (ExifCategory category in Categories)
			{
				foreach (ExifTag tag in category.Tags)
				{
					if (tag.ID == id) return tag;
				}
			}
			return null;
		}

		/// <summary>
		/// When no tag matches, category keeps the caller's value and null is returned.
		/// </summary>
		public ExifTag FindByID(int id, ref string category)
		{
			foreach (ExifCategory categ in Categories)
			{
				foreach (ExifTag tag in categ.Tags)
				{
					if (tag.ID == id)
					{
						category = categ.Name;
						return tag;
					}
				}
			}
			return null;
		}
	}
}
