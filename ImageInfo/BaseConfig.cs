/*
 * Reads an object back from XML stored as a resource in the running assembly, and writes any
 * object to a disk file as XML. Load closes the stream even when deserializing throws. Save
 * serializes into memory first, so the file is created only after serializing succeeds.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;

namespace ImageInfo
{
	[Serializable()]
	public class BaseConfig
	{
		public static object Load(Type type, string fileName)
		{
			Stream stream = null;
			
			try
			{
				// fileName names a manifest resource, not a disk path. If no such resource exists,
				// the stream is null and the finally block has nothing to close.
				stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName);
				XmlSerializer serializer = new XmlSerializer(type);
				object result = serializer.Deserialize(stream);
				return result;
			}
			finally
			{
				if (stream != null) { stream.Close(); stream = null; }
			}
		}
		
		public static void Save(object configuration, string fileName)
		{
			MemoryStream buffer = new MemoryStream();
			XmlSerializer serializer = new XmlSerializer(configuration.GetType());
			serializer.Serialize(buffer, configuration);
			byte[] bytes = buffer.ToArray();
			buffer.Close(); buffer = null;

			FileStream output = File.Create(fileName);
			output.Write(bytes, 0, bytes.Length);
			output.Close(); output = null;
		}
	}
}
