/*
 * One catalogue entry mapped from a tag element: ID, names, description, and optional option and
 * type lists. The value, text and type fields are XmlIgnore, so they are never read from or
 * written to the XML.
 */
using System.Xml.Serialization;
using System.ComponentModel;

namespace ImageInfo
{
	[XmlRoot("tag")]
	public class ExifTag
	{
		/// <summary>
		/// XmlSerializer reads this as a decimal integer. ExifReader compares it with
		/// PropertyItem.Id.
		/// </summary>
		[XmlAttribute("id")]
		public int ID;
		[XmlAttribute("name")]
		public string Name = "";
		[XmlAttribute("fieldName")]
		public string FieldName = "";
		[XmlAttribute("description")]
		public string Description = "";
		[XmlArray("options")]
		[XmlArrayItem("option", typeof(ExifOption))]
		public ExifOption[] Options;
		[XmlArray("types")]
		[XmlArrayItem("type", typeof(ExifType))]
		public ExifType[] Types;
		[XmlIgnore]
		public byte[] value;
		[XmlIgnore]
		public string text = "";
		[XmlIgnore]
		public ExifTypes type;
	}
}
