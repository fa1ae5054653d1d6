/*
 * Names one data type listed for a tag, read from a type element's name attribute.
 */
using System.Xml.Serialization;

namespace ImageInfo
{
	[XmlRoot("type")]
	public class ExifType
	{
		[XmlAttribute("name")]
		public string Name = "";
	}
}
