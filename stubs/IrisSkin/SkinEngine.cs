// Stand-in for the skin engine (Sunisoft.IrisSkin.SkinEngine), which cannot be had here: it keeps
// the properties the program sets and changes nothing on screen, so forms keep their plain look.
using System.ComponentModel;
using System.IO;

namespace Sunisoft.IrisSkin
{
	public class SkinEngine : Component
	{
		public SkinEngine(Component component) { }

		public int FormCaptionPosX { get; set; }
		public int FormCaptionPosY { get; set; }
		public string SerialNumber { get; set; }
		public string SkinFile { get; set; }
		public Stream SkinStreamMain { get; set; }
	}
}
