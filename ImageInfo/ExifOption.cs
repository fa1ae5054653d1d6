/*
 * One enumerated value of a tag: the raw value string as an attribute and its display text as the
 * element text.
 */
using System.Xml.Serialization;

namespace ImageInfo
{
	[XmlRoot("option")]
	public class ExifOption
	{
		[XmlAttribute("value")]
		public string Value = "";
		[XmlText]
		public string Text = "";
	}
}
