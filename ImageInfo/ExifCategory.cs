/*
 * A named group of tags, mapped from a category element with a name attribute and a tags list.
 */
using System.Xml.Serialization;

namespace ImageInfo
{
	[XmlRoot("category")]
	public class ExifCategory
	{
		[XmlAttribute("name")]
		public string Name;
		[XmlArray("tags")]
		[XmlArrayItem("tag", typeof(ExifTag))]
		public ExifTag[] Tags;
	}
}
