// Stand-in for the GFL image library (Accusoft.ThunderDotNet.GFLSDKNamespace), which cannot be had
// here. It holds only the members that ConverterDLL.Converter calls, written from those callers:
// files are read and written through System.Drawing (libgdiplus under Mono; ico is written here),
// bitmaps are kept as 32-bit BGRA pixels in unmanaged memory, and every effect is computed from the
// pixels. Handles are the ones that Bitmap.GetHbitmap / Image.FromHbitmap use.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>An unmanaged bitmap handle, as Bitmap.GetHbitmap gives it.</summary>
public struct HBITMAP { public IntPtr unused; }

namespace Accusoft.ThunderDotNet
{
	public unsafe class GFLSDKNamespace
	{
		public enum GFL_BOOL { GFL_FALSE = 0, GFL_TRUE = 1 }

		public const ushort GFL_BGRA = 0x0100;

		public struct GFL_COLOR { public ushort R, G, B, A; }

		public struct GFL_BITMAP
		{
			public ushort Type;
			public int Width, Height, BytesPerLine;
			public uint ColorUsed;
			public ushort Xdpi, Ydpi;
			public byte* Data;
		}

		public struct GFL_FILE_INFORMATION
		{
			public ushort Type, Origin;
			public int Width, Height, FormatIndex;
			public uint Description;
			public ushort Xdpi, Ydpi, BitsPerComponent, ComponentsPerPixel;
			public int NumberOfImages;
			public uint FileSize;
			public ushort ColorModel, Compression;
			public fixed sbyte CompressionDescription[64];
		}

		public struct GFL_SAVE_PARAMS
		{
			public int Flags, FormatIndex;
			public short Compression, Quality, CompressionLevel, ChannelOrder, ChannelType;
			public sbyte Interlaced, Progressive, OptimizeHuffmanTable, InAscii;
		}

		public struct EXIF_ENTRY { public uint Flag, Tag; public sbyte* Name, Value; }
		public struct EXIF_DATA { public uint NumberOfItems; public EXIF_ENTRY* Items; }

		#region Library, formats and errors

		static readonly string[] FormatNames = { "bmp", "gif", "jpeg", "png", "tiff", "ico" };
		static readonly string[] FormatDescriptions = { "Windows Bitmap", "CompuServe GIF", "JPEG File Interchange Format", "Portable Network Graphics", "Tagged Image File Format", "Windows Icon" };
		static readonly ImageFormat[] Formats = { ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Tiff, ImageFormat.Icon };
		static readonly string[] Errors = { "No error", "Can't open file", "Can't read file", "Can't create file", "Can't write file", "Not enough memory", "Unknown format", "Bad bitmap" };
		const int ERR_OPEN = 1, ERR_READ = 2, ERR_CREATE = 3, ERR_WRITE = 4, ERR_FORMAT = 6, ERR_BITMAP = 7, ERR_FORMAT_INDEX = 10, ERR_PARAMETERS = 50;
		static readonly Dictionary<string, IntPtr> strings = new Dictionary<string, IntPtr>();
		static string pluginsPath = "";
		static bool lzw;

		/// <summary>A lasting unmanaged copy of s, for the functions that return char*.</summary>
		static sbyte* Str(string s)
		{
			IntPtr p;
			if (!strings.TryGetValue(s, out p)) strings[s] = p = Marshal.StringToHGlobalAnsi(s);
			return (sbyte*)p;
		}

		[DllImport("libc")] static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);
		static byte* low; static int lowUsed;
		static readonly Dictionary<string, uint> lowStrings = new Dictionary<string, uint>();

		/// <summary>The file information keeps its description as a 32-bit address: the texts are
		/// kept in a block asked for below 4 GB, or left out (0) where none can be had there.</summary>
		static uint LowStr(string s)
		{
			if (low == null)
			{
				IntPtr p = IntPtr.Zero;
				try { p = mmap(new IntPtr(0x40000000), (UIntPtr)4096, 3, 0x22, -1, IntPtr.Zero); } catch (Exception) { }
				if (p == IntPtr.Zero || p == new IntPtr(-1) || (ulong)p > uint.MaxValue) return 0;
				low = (byte*)p;
			}
			uint at;
			if (lowStrings.TryGetValue(s, out at)) return at;
			if (lowUsed + s.Length + 1 > 4096) return 0;
			lowStrings[s] = at = (uint)(low + lowUsed);
			foreach (char c in s) low[lowUsed++] = (byte)c;
			low[lowUsed++] = 0;
			return at;
		}

		/// <summary>
		/// Both init calls always return 0 and set nothing up, and gflLibraryInitEx ignores its
		/// four arguments, whereas GFL itself prepares its formats here.
		/// </summary>
		public static int gflLibraryInit() { return 0; }
		public static int gflLibraryInitEx(uint a, uint b, uint c, uint d) { return 0; }
		public static void gflEnableLZW(int enable) { lzw = enable != 0; }
		/// <summary>
		/// Does nothing in this stub, whereas GFL releases what the library holds.
		/// </summary>
		public static void gflLibraryExit() { }
		/// <summary>
		/// There are only six formats here: the ones System.Drawing reads, plus ico. GFL itself
		/// knows many more, so a format index means a position in FormatNames only.
		/// </summary>
		public static int gflGetNumberOfFormat() { return FormatNames.Length; }
		/// <summary>
		/// The path is stored, but nothing in this stub reads it again. GFL uses this folder to
		/// find its format plugins.
		/// </summary>
		public static void gflSetPluginsPathname(sbyte* path) { pluginsPath = new string(path); }
		public static sbyte* gflGetFormatNameByIndex(int index) { return Str(index >= 0 && index < FormatNames.Length ? FormatNames[index] : ""); }
		public static int gflGetFormatIndexByName(sbyte* name) { return Array.IndexOf(FormatNames, new string(name).ToLower()); }
		public static sbyte* gflGetErrorString(short error)
		{
			if (error >= 0 && error < Errors.Length) return Str(Errors[error]);
			return Str(error == ERR_FORMAT_INDEX ? "Bad format index" : error == ERR_PARAMETERS ? "Bad parameters" : "Unknown error");
		}

		public static int gflGetNumberOfColorsByColorModel(int model)
		{
			int levels = Levels(model);
			return levels == 0 ? 1 << 24 : levels;
		}

		/// <summary>Colours (or grey levels) of a ColorDepth mode; 0 for true colour.</summary>
		static int Levels(int model)
		{
			int[] counts = { 0, 2, 4, 8, 16, 32, 64, 128, 216, 256, 0, 0, 8, 16, 32, 64, 128, 216, 256 };
			return model > 0 && model < counts.Length ? counts[model] : 0;
		}

		#endregion

		#region Bitmaps and handles

		static GFL_BITMAP* NewBitmap(int w, int h)
		{
			GFL_BITMAP* b = (GFL_BITMAP*)Marshal.AllocHGlobal(sizeof(GFL_BITMAP));
			b->Type = GFL_BGRA; b->Width = w; b->Height = h; b->BytesPerLine = w * 4; b->ColorUsed = 1 << 24;
			b->Xdpi = b->Ydpi = 72;
			b->Data = (byte*)Marshal.AllocHGlobal(Math.Max(1, w * h * 4));
			return b;
		}

		public static void gflFreeBitmapData(GFL_BITMAP* b)
		{
			if (b == null || b->Data == null) return;
			Marshal.FreeHGlobal((IntPtr)b->Data);
			b->Data = null;
		}

		public static void gflFreeBitmap(GFL_BITMAP* b) { if (b != null) Marshal.FreeHGlobal((IntPtr)b); }

		static GFL_BITMAP* FromImage(Image img)
		{
			GFL_BITMAP* b = NewBitmap(img.Width, img.Height);
			using (Bitmap argb = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(argb)) g.DrawImage(img, 0, 0, img.Width, img.Height);
				BitmapData d = argb.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				for (int y = 0; y < img.Height; y++)
					Buffer.MemoryCopy((byte*)d.Scan0 + y * d.Stride, b->Data + y * b->BytesPerLine, b->BytesPerLine, b->BytesPerLine);
				argb.UnlockBits(d);
			}
			b->Xdpi = (ushort)img.HorizontalResolution; b->Ydpi = (ushort)img.VerticalResolution;
			return b;
		}

		static Bitmap ToImage(GFL_BITMAP* b)
		{
			Bitmap img = new Bitmap(b->Width, b->Height, PixelFormat.Format32bppArgb);
			BitmapData d = img.LockBits(new Rectangle(0, 0, b->Width, b->Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < b->Height; y++)
				Buffer.MemoryCopy(b->Data + y * b->BytesPerLine, (byte*)d.Scan0 + y * d.Stride, b->BytesPerLine, b->BytesPerLine);
			img.UnlockBits(d);
			if (b->Xdpi > 0 && b->Ydpi > 0) img.SetResolution(b->Xdpi, b->Ydpi);
			return img;
		}

		// Handles made here, by their low 32 bits, which is how DeleteObject receives them.
		static readonly Dictionary<int, IntPtr> handles = new Dictionary<int, IntPtr>();
		[DllImport("gdiplus.dll")] static extern int GdipDisposeImage(IntPtr image);

		public static int gflConvertBitmapIntoDDB(GFL_BITMAP* bitmap, HBITMAP** hbitmap)
		{
			if (bitmap == null || bitmap->Data == null) return ERR_BITMAP;
			using (Bitmap img = ToImage(bitmap))
			{
				IntPtr h = img.GetHbitmap();
				handles[(int)h] = h;
				*hbitmap = (HBITMAP*)h;
			}
			return 0;
		}

		public static int gflConvertDDBIntoBitmap(HBITMAP* hbitmap, GFL_BITMAP** bitmap)
		{
			if (hbitmap == null) return ERR_BITMAP;
			using (Image img = Image.FromHbitmap((IntPtr)hbitmap)) *bitmap = FromImage(img);
			return 0;
		}

		/// <summary>Frees a handle given by Bitmap.GetHbitmap (the caller passes its low 32 bits).</summary>
		public static int DeleteObject(int handle)
		{
			IntPtr h;
			if (!handles.TryGetValue(handle, out h)) return 0;
			handles.Remove(handle);
			try { GdipDisposeImage(h); } catch (Exception) { }
			return 1;
		}

		/// <summary>Puts pixels into dst (a new bitmap), or into src itself when dst is null or
		/// points at src.</summary>
		static int Store(GFL_BITMAP* src, GFL_BITMAP** dst, Px p)
		{
			GFL_BITMAP* b = src;
			if (dst != null && *dst != src) { *dst = b = NewBitmap(p.W, p.H); b->Xdpi = src->Xdpi; b->Ydpi = src->Ydpi; }
			else { gflFreeBitmapData(b); b->Data = (byte*)Marshal.AllocHGlobal(Math.Max(1, p.W * p.H * 4)); }
			b->Width = p.W; b->Height = p.H; b->BytesPerLine = p.W * 4;
			Marshal.Copy(p.D, 0, (IntPtr)b->Data, p.D.Length);
			return 0;
		}

		/// <summary>Managed pixels, BGRA, with coordinates clamped to the edges.</summary>
		sealed class Px
		{
			public int W, H; public byte[] D;
			public Px(int w, int h) { W = w; H = h; D = new byte[w * h * 4]; }
			public Px(GFL_BITMAP* b) : this(b->Width, b->Height) { Marshal.Copy((IntPtr)b->Data, D, 0, D.Length); }
			public int I(int x, int y) { x = x < 0 ? 0 : x >= W ? W - 1 : x; y = y < 0 ? 0 : y >= H ? H - 1 : y; return (y * W + x) * 4; }
			public Px Copy() { Px p = new Px(W, H); Buffer.BlockCopy(D, 0, p.D, 0, D.Length); return p; }
		}

		static byte Clamp(double v) { return v <= 0 ? (byte)0 : v >= 255 ? (byte)255 : (byte)(v + 0.5); }

		#endregion

		#region Files

		static int LoadImage(string name, out Image img)
		{
			img = null;
			if (!File.Exists(name)) return ERR_OPEN;
			try { img = Image.FromFile(name); }
			catch (OutOfMemoryException) { return ERR_FORMAT; }
			catch (Exception) { return ERR_READ; }
			return 0;
		}

		static int FormatOf(Image img)
		{
			for (int i = 0; i < Formats.Length; i++) if (img.RawFormat.Guid == Formats[i].Guid) return i;
			return -1;
		}

		public static int gflLoadBitmap(sbyte* filename, GFL_BITMAP** bitmap, GFL_FILE_INFORMATION* info)
		{
			Image img;
			int err = LoadImage(new string(filename), out img);
			if (err != 0) return err;
			using (img)
			{
				if (info != null) Information(new string(filename), img, info);
				*bitmap = FromImage(img);
			}
			return 0;
		}

		public static int gflGetFileInformation(sbyte* filename, int index, GFL_FILE_INFORMATION* info)
		{
			Image img;
			int err = LoadImage(new string(filename), out img);
			if (err != 0) return err;
			using (img) Information(new string(filename), img, info);
			return 0;
		}

		static void Information(string name, Image img, GFL_FILE_INFORMATION* info)
		{
			int format = FormatOf(img);
			info->Type = 0; info->Origin = 0;
			info->Width = img.Width; info->Height = img.Height;
			info->FormatIndex = format;
			info->Description = format < 0 ? 0 : LowStr(FormatDescriptions[format]);
			info->Xdpi = (ushort)img.HorizontalResolution; info->Ydpi = (ushort)img.VerticalResolution;
			int bits = Image.GetPixelFormatSize(img.PixelFormat);
			bool alpha = Image.IsAlphaPixelFormat(img.PixelFormat), indexed = (img.PixelFormat & PixelFormat.Indexed) != 0;
			bool grey = (img.Flags & (int)ImageFlags.ColorSpaceGray) != 0;
			info->ComponentsPerPixel = (ushort)(indexed || grey ? 1 : alpha ? 4 : 3);
			info->BitsPerComponent = (ushort)(bits / info->ComponentsPerPixel);
			try { info->NumberOfImages = img.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page); } catch (Exception) { info->NumberOfImages = 1; }
			info->FileSize = (uint)new FileInfo(name).Length;
			info->ColorModel = (ushort)((img.Flags & (int)ImageFlags.ColorSpaceCmyk) != 0 ? 3 : grey ? 1 : 0);
			string compression = "None"; ushort code = 0;
			switch (format)
			{
				case 1: compression = "LZW"; code = 2; break;
				case 2: compression = "JPEG"; code = 3; break;
				case 3: compression = "ZIP"; code = 4; break;
				case 4:
					if (Array.IndexOf(img.PropertyIdList, 0x0103) >= 0)
						switch (BitConverter.ToUInt16(img.GetPropertyItem(0x0103).Value, 0))
						{
							case 2: compression = "CCITT Group 3"; code = 7; break;
							case 3: compression = "CCITT Group 3 2D"; code = 8; break;
							case 4: compression = "CCITT Group 4"; code = 9; break;
							case 5: compression = "LZW"; code = 2; break;
							case 32773: compression = "Packbits"; code = 1; break;
						}
					break;
			}
			info->Compression = code;
			int n = 0;
			foreach (char c in compression) info->CompressionDescription[n++] = (sbyte)c;
			info->CompressionDescription[n] = 0;
		}

		public static void gflGetDefaultSaveParams(GFL_SAVE_PARAMS* p)
		{
			*p = new GFL_SAVE_PARAMS();
			p->FormatIndex = -1; p->Quality = 75; p->CompressionLevel = 6; p->Compression = 2;
		}

		public static int gflSaveBitmap(sbyte* filename, GFL_BITMAP* bitmap, GFL_SAVE_PARAMS* p)
		{
			int format = p->FormatIndex;
			if (format < 0 || format >= Formats.Length) return ERR_FORMAT_INDEX;
			if (bitmap == null || bitmap->Data == null) return ERR_BITMAP;
			string name = new string(filename);
			try
			{
				using (Bitmap img = ToImage(bitmap))
				{
					if (format == 5) { File.WriteAllBytes(name, Icon(img)); return 0; }
					ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == Formats[format].Guid);
					EncoderParameters ep = new EncoderParameters(1);
					if (format == 2) ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)p->Quality);
					else if (format == 4) ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)TiffCompression(p->Compression));
					else ep = null;
					if (format == 0 || format == 2)
						using (Bitmap rgb = img.Clone(new Rectangle(0, 0, img.Width, img.Height), PixelFormat.Format24bppRgb)) rgb.Save(name, codec, ep);
					else img.Save(name, codec, ep);
				}
			}
			catch (Exception) { return File.Exists(name) ? ERR_WRITE : ERR_CREATE; }
			return 0;
		}

		static EncoderValue TiffCompression(short c)
		{
			switch (c)
			{
				case 1: return EncoderValue.CompressionRle;
				case 2: return lzw ? EncoderValue.CompressionLZW : EncoderValue.CompressionNone;
				case 7: case 8: return EncoderValue.CompressionCCITT3;
				case 9: return EncoderValue.CompressionCCITT4;
				default: return EncoderValue.CompressionNone;
			}
		}

		/// <summary>One 32-bit image in an icon file: header, directory entry, DIB (XOR rows bottom
		/// up, then the AND mask).</summary>
		static byte[] Icon(Bitmap img)
		{
			int w = img.Width, h = img.Height, mask = ((w + 31) / 32) * 4;
			MemoryStream m = new MemoryStream();
			BinaryWriter o = new BinaryWriter(m);
			int size = 40 + w * h * 4 + mask * h;
			o.Write((short)0); o.Write((short)1); o.Write((short)1);
			o.Write((byte)(w >= 256 ? 0 : w)); o.Write((byte)(h >= 256 ? 0 : h)); o.Write((byte)0); o.Write((byte)0);
			o.Write((short)1); o.Write((short)32); o.Write(size); o.Write(22);
			o.Write(40); o.Write(w); o.Write(h * 2); o.Write((short)1); o.Write((short)32); o.Write(0); o.Write(w * h * 4); o.Write(0); o.Write(0); o.Write(0); o.Write(0);
			for (int y = h - 1; y >= 0; y--)
				for (int x = 0; x < w; x++) o.Write(img.GetPixel(x, y).ToArgb());
			o.Write(new byte[mask * h]);
			return m.ToArray();
		}

		/// <summary>The property items of a file as EXIF entries of the asked categories.</summary>
		public static int gflGetExifData(sbyte* filename, EXIF_DATA** data, int categories)
		{
			Image img;
			int err = LoadImage(new string(filename), out img);
			if (err != 0) return err;
			List<PropertyItem> items = new List<PropertyItem>();
			using (img)
				foreach (int id in img.PropertyIdList)
					if ((Category(id) & categories) != 0) items.Add(img.GetPropertyItem(id));
			EXIF_DATA* d = (EXIF_DATA*)Marshal.AllocHGlobal(sizeof(EXIF_DATA));
			d->NumberOfItems = (uint)items.Count;
			d->Items = (EXIF_ENTRY*)Marshal.AllocHGlobal(Math.Max(1, items.Count) * sizeof(EXIF_ENTRY));
			for (int i = 0; i < items.Count; i++)
			{
				d->Items[i].Flag = (uint)Category(items[i].Id);
				d->Items[i].Tag = (uint)items[i].Id;
				d->Items[i].Name = (sbyte*)Marshal.StringToHGlobalAnsi(TagName(items[i].Id));
				d->Items[i].Value = (sbyte*)Marshal.StringToHGlobalAnsi(TagValue(items[i]));
			}
			*data = d;
			return 0;
		}

		public static void gflFreeExif(EXIF_DATA* data)
		{
			for (int i = 0; i < data->NumberOfItems; i++)
			{
				Marshal.FreeHGlobal((IntPtr)data->Items[i].Name);
				Marshal.FreeHGlobal((IntPtr)data->Items[i].Value);
			}
			Marshal.FreeHGlobal((IntPtr)data->Items);
			Marshal.FreeHGlobal((IntPtr)data);
		}

		// Categories as Converter.ExifEntryCategory numbers them: 1 EXIF, 2 IFD0, 4 interoperability, 8 thumbnail, 16 GPS.
		static int Category(int id)
		{
			if (id < 0x20) return 16;
			if (id >= 0x5000 && id < 0x6000) return 8;
			if (id == 1 || id == 2 || (id >= 0x1000 && id < 0x1003)) return 4;
			if (id >= 0x8000 && id != 0x8298 && id != 0x8769 && id != 0x8825) return 1;
			return 2;
		}

		static string TagName(int id)
		{
			switch (id)
			{
				case 0x010E: return "ImageDescription"; case 0x010F: return "Make"; case 0x0110: return "Model";
				case 0x0112: return "Orientation"; case 0x011A: return "XResolution"; case 0x011B: return "YResolution";
				case 0x0128: return "ResolutionUnit"; case 0x0131: return "Software"; case 0x0132: return "DateTime";
				case 0x013B: return "Artist"; case 0x8298: return "Copyright"; case 0x829A: return "ExposureTime";
				case 0x829D: return "FNumber"; case 0x8827: return "ISOSpeedRatings"; case 0x9003: return "DateTimeOriginal";
				case 0x9004: return "DateTimeDigitized"; case 0x9204: return "ExposureBiasValue"; case 0x9209: return "Flash";
				case 0x920A: return "FocalLength"; case 0x927C: return "MakerNote"; case 0x9286: return "UserComment";
				default: return "Tag 0x" + id.ToString("X4");
			}
		}

		static string TagValue(PropertyItem p)
		{
			byte[] v = p.Value ?? new byte[0];
			List<string> parts = new List<string>();
			switch (p.Type)
			{
				case 2: return System.Text.Encoding.ASCII.GetString(v).TrimEnd('\0');
				case 3: for (int i = 0; i + 1 < v.Length; i += 2) parts.Add(BitConverter.ToUInt16(v, i).ToString()); break;
				case 4: for (int i = 0; i + 3 < v.Length; i += 4) parts.Add(BitConverter.ToUInt32(v, i).ToString()); break;
				case 9: for (int i = 0; i + 3 < v.Length; i += 4) parts.Add(BitConverter.ToInt32(v, i).ToString()); break;
				case 5: for (int i = 0; i + 7 < v.Length; i += 8) parts.Add(BitConverter.ToUInt32(v, i) + "/" + BitConverter.ToUInt32(v, i + 4)); break;
				case 10: for (int i = 0; i + 7 < v.Length; i += 8) parts.Add(BitConverter.ToInt32(v, i) + "/" + BitConverter.ToInt32(v, i + 4)); break;
				default: return BitConverter.ToString(v);
			}
			return string.Join(", ", parts.ToArray());
		}

		#endregion

		#region Colour depth

		/// <summary>
		/// The result stays a 32-bit BGRA bitmap whose values are snapped to the levels of the
		/// mode, and dither is ignored. GFL instead changes the bitmap's type, to grey or palette
		/// colours, and can dither.
		/// </summary>
		public static int gflChangeColorDepth(GFL_BITMAP* src, GFL_BITMAP** dst, int mode, int dither)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			Px p = new Px(src);
			int levels = Levels(mode);
			bool grey = mode >= 1 && mode <= 9;
			int perChannel = grey ? levels : (int)Math.Floor(Math.Pow(levels, 1.0 / 3) + 1e-9);
			if (levels > 0)
				for (int i = 0; i < p.D.Length; i += 4)
				{
					if (grey) p.D[i] = p.D[i + 1] = p.D[i + 2] = (byte)((p.D[i + 2] * 19595 + p.D[i + 1] * 38470 + p.D[i] * 7471) >> 16);
					for (int c = 0; c < 3; c++) p.D[i + c] = Clamp(Math.Round(p.D[i + c] * (perChannel - 1) / 255.0) * 255.0 / (perChannel - 1));
				}
			Store(src, dst, p);
			GFL_BITMAP* b = dst != null ? *dst : src;
			b->ColorUsed = (uint)gflGetNumberOfColorsByColorModel(mode);
			return 0;
		}

		#endregion

		#region Effects

		delegate double Curve(double v);

		/// <summary>The same curve for the three colour channels; alpha stays.</summary>
		static int Lut(GFL_BITMAP* src, GFL_BITMAP** dst, Curve f)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			byte[] lut = new byte[256];
			for (int i = 0; i < 256; i++) lut[i] = Clamp(f(i));
			Px p = new Px(src);
			for (int i = 0; i < p.D.Length; i += 4) { p.D[i] = lut[p.D[i]]; p.D[i + 1] = lut[p.D[i + 1]]; p.D[i + 2] = lut[p.D[i + 2]]; }
			return Store(src, dst, p);
		}

		static double BrightnessCurve(double v, int b) { return v + b; }
		static double ContrastCurve(double v, int c) { return (v - 128) * (c >= 0 ? 128.0 / (128 - c) : (128.0 + c) / 128) + 128; }
		static double GammaCurve(double v, double g) { return 255 * Math.Pow(Math.Max(0, Math.Min(255, v)) / 255, 1 / g); }

		public static int gflBrightness(GFL_BITMAP* src, GFL_BITMAP** dst, int brightness) { return Lut(src, dst, v => BrightnessCurve(v, brightness)); }
		public static int gflContrast(GFL_BITMAP* src, GFL_BITMAP** dst, int contrast) { return Lut(src, dst, v => ContrastCurve(v, contrast)); }
		public static int gflGamma(GFL_BITMAP* src, GFL_BITMAP** dst, double gamma) { return gamma <= 0 ? ERR_PARAMETERS : Lut(src, dst, v => GammaCurve(v, gamma)); }
		public static int gflNegative(GFL_BITMAP* src, GFL_BITMAP** dst) { return Lut(src, dst, v => 255 - v); }
		public static int gflLogCorrection(GFL_BITMAP* src, GFL_BITMAP** dst) { return Lut(src, dst, v => 255 * Math.Log(1 + v) / Math.Log(256)); }
		public static int gflAdjust(GFL_BITMAP* src, GFL_BITMAP** dst, int brightness, int contrast, double gamma)
		{
			if (gamma <= 0) return ERR_PARAMETERS;
			return Lut(src, dst, v => GammaCurve(ContrastCurve(BrightnessCurve(v, brightness), contrast), gamma));
		}

		delegate void PixelOp(ref double r, ref double g, ref double b);

		/// <summary>A change of each pixel's colour; alpha stays.</summary>
		static int Each(GFL_BITMAP* src, GFL_BITMAP** dst, PixelOp f)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			Px p = new Px(src);
			for (int i = 0; i < p.D.Length; i += 4)
			{
				double r = p.D[i + 2], g = p.D[i + 1], b = p.D[i];
				f(ref r, ref g, ref b);
				p.D[i + 2] = Clamp(r); p.D[i + 1] = Clamp(g); p.D[i] = Clamp(b);
			}
			return Store(src, dst, p);
		}

		/// <summary>Shifts each channel by its colour component less 128 (grey changes nothing).</summary>
		public static int gflBalance(GFL_BITMAP* src, GFL_BITMAP** dst, GFL_COLOR* color)
		{
			int dr = color->R - 128, dg = color->G - 128, db = color->B - 128;
			return Each(src, dst, (ref double r, ref double g, ref double b) => { r += dr; g += dg; b += db; });
		}

		/// <summary>Grey, tinted by the colour, mixed with the original by percent.</summary>
		public static int gflSepia(GFL_BITMAP* src, GFL_BITMAP** dst, int percent, GFL_COLOR* color)
		{
			double p = percent / 100.0, cr = color->R / 255.0, cg = color->G / 255.0, cb = color->B / 255.0;
			return Each(src, dst, (ref double r, ref double g, ref double b) =>
			{
				double grey = r * 0.299 + g * 0.587 + b * 0.114;
				r = r * (1 - p) + grey * cr * p; g = g * (1 - p) + grey * cg * p; b = b * (1 - p) + grey * cb * p;
			});
		}

		/// <summary>Hue turned by h * 1.8 degrees, lightness moved by l percent, saturation scaled by
		/// 1 + s / 100 (each in -100..100).</summary>
		public static int gflAdjustHLS(GFL_BITMAP* src, GFL_BITMAP** dst, int h, int l, int s)
		{
			return Each(src, dst, (ref double r, ref double g, ref double b) =>
			{
				double max = Math.Max(r, Math.Max(g, b)) / 255, min = Math.Min(r, Math.Min(g, b)) / 255;
				double L = (max + min) / 2, S = 0, H = 0, d = max - min;
				if (d > 0)
				{
					S = L > 0.5 ? d / (2 - max - min) : d / (max + min);
					double R = r / 255, G = g / 255, B = b / 255;
					H = max == R ? (G - B) / d + (G < B ? 6 : 0) : max == G ? (B - R) / d + 2 : (R - G) / d + 4;
					H /= 6;
				}
				H = ((H + h / 200.0) % 1 + 1) % 1;
				L = Math.Max(0, Math.Min(1, L + l / 100.0));
				S = Math.Max(0, Math.Min(1, S * (1 + s / 100.0)));
				double q = L < 0.5 ? L * (1 + S) : L + S - L * S, p = 2 * L - q;
				r = 255 * HueToRgb(p, q, H + 1 / 3.0); g = 255 * HueToRgb(p, q, H); b = 255 * HueToRgb(p, q, H - 1 / 3.0);
			});
		}

		static double HueToRgb(double p, double q, double t)
		{
			if (t < 0) t += 1; if (t > 1) t -= 1;
			if (t < 1 / 6.0) return p + (q - p) * 6 * t;
			if (t < 0.5) return q;
			if (t < 2 / 3.0) return p + (q - p) * (2 / 3.0 - t) * 6;
			return p;
		}

		/// <summary>Histogram equalisation of each channel.</summary>
		public static int gflEqualize(GFL_BITMAP* src, GFL_BITMAP** dst)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			Px p = new Px(src);
			int n = p.W * p.H;
			for (int c = 0; c < 3; c++)
			{
				int[] hist = new int[256];
				for (int i = c; i < p.D.Length; i += 4) hist[p.D[i]]++;
				byte[] lut = new byte[256];
				int sum = 0, first = Array.FindIndex(hist, v => v > 0), below = hist[first];
				for (int v = 0; v < 256; v++) { sum += hist[v]; lut[v] = n == below ? (byte)v : Clamp((sum - below) * 255.0 / (n - below)); }
				for (int i = c; i < p.D.Length; i += 4) p.D[i] = lut[p.D[i]];
			}
			return Store(src, dst, p);
		}

		/// <summary>Stretches the values in use (over all channels) to 0..255.</summary>
		public static int gflNormalize(GFL_BITMAP* src, GFL_BITMAP** dst)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			Px p = new Px(src);
			int min = 255, max = 0;
			for (int i = 0; i < p.D.Length; i++) if (i % 4 != 3) { min = Math.Min(min, p.D[i]); max = Math.Max(max, p.D[i]); }
			return Lut(src, dst, v => max <= min ? v : (v - min) * 255.0 / (max - min));
		}

		public static int gflFlipHorizontal(GFL_BITMAP* src, GFL_BITMAP** dst) { return Map(src, dst, src->Width, src->Height, (x, y, w, h) => new PointF(w - 1 - x, y), null); }
		public static int gflFlipVertical(GFL_BITMAP* src, GFL_BITMAP** dst) { return Map(src, dst, src->Width, src->Height, (x, y, w, h) => new PointF(x, h - 1 - y), null); }

		delegate PointF Inverse(int x, int y, int w, int h);

		/// <summary>Each pixel of a w x h result from the source pixel nearest to where f maps it;
		/// outside the source, the background colour.</summary>
		static int Map(GFL_BITMAP* src, GFL_BITMAP** dst, int w, int h, Inverse f, GFL_COLOR* back)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			if (w <= 0 || h <= 0) return ERR_PARAMETERS;
			Px s = new Px(src), p = new Px(w, h);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					PointF at = f(x, y, s.W, s.H);
					int sx = (int)Math.Floor(at.X + 0.5), sy = (int)Math.Floor(at.Y + 0.5), o = (y * w + x) * 4;
					if (sx >= 0 && sy >= 0 && sx < s.W && sy < s.H) Buffer.BlockCopy(s.D, s.I(sx, sy), p.D, o, 4);
					else if (back != null) { p.D[o] = (byte)back->B; p.D[o + 1] = (byte)back->G; p.D[o + 2] = (byte)back->R; p.D[o + 3] = (byte)back->A; }
				}
			return Store(src, dst, p);
		}

		/// <summary>Turns the image by angle degrees counter-clockwise on a canvas that holds it
		/// whole; the corners take the background colour.</summary>
		public static int gflRotate(GFL_BITMAP* src, GFL_BITMAP** dst, int angle, GFL_COLOR* background)
		{
			double a = angle * Math.PI / 180, cos = Math.Round(Math.Cos(a), 12), sin = Math.Round(Math.Sin(a), 12);
			int w = (int)Math.Ceiling(Math.Abs(src->Width * cos) + Math.Abs(src->Height * sin) - 1e-9);
			int h = (int)Math.Ceiling(Math.Abs(src->Width * sin) + Math.Abs(src->Height * cos) - 1e-9);
			return Map(src, dst, w, h, (x, y, sw, sh) =>
			{
				double dx = x + 0.5 - w / 2.0, dy = y + 0.5 - h / 2.0;
				return new PointF((float)(dx * cos - dy * sin + sw / 2.0 - 0.5), (float)(dx * sin + dy * cos + sh / 2.0 - 0.5));
			}, background);
		}

		public static int gflCrop(GFL_BITMAP* src, GFL_BITMAP** dst, int x, int y, int w, int h)
		{
			if (x < 0 || y < 0 || x + w > src->Width || y + h > src->Height) return ERR_PARAMETERS;
			return Map(src, dst, w, h, (i, j, sw, sh) => new PointF(i + x, j + y), null);
		}

		/// <summary>Removes the borders whose pixels are all within tolerance of the colour.</summary>
		public static int gflAutoCrop(GFL_BITMAP* src, GFL_BITMAP** dst, GFL_COLOR* color, int tolerance)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			Px p = new Px(src);
			int left = p.W, top = p.H, right = -1, bottom = -1;
			for (int y = 0; y < p.H; y++)
				for (int x = 0; x < p.W; x++)
				{
					int i = p.I(x, y);
					if (Math.Abs(p.D[i + 2] - color->R) > tolerance || Math.Abs(p.D[i + 1] - color->G) > tolerance || Math.Abs(p.D[i] - color->B) > tolerance)
					{ left = Math.Min(left, x); right = Math.Max(right, x); top = Math.Min(top, y); bottom = Math.Max(bottom, y); }
				}
			if (right < 0) return Store(src, dst, p);
			return gflCrop(src, dst, left, top, right - left + 1, bottom - top + 1);
		}

		delegate double Kernel(double x);

		/// <summary>Resizes with the filter of the mode (0 quick, 1 bilinear, 2 hermite, 3 gaussian,
		/// 4 bell, 5 B-spline, 6 Mitchell, 7 Lanczos), one axis after the other.</summary>
		public static int gflResize(GFL_BITMAP* src, GFL_BITMAP** dst, int width, int height, int method, int flags)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			if (width <= 0 || height <= 0) return ERR_PARAMETERS;
			if (method == 0) return Map(src, dst, width, height, (x, y, sw, sh) => new PointF((x + 0.5f) * sw / width - 0.5f, (y + 0.5f) * sh / height - 0.5f), null);
			Kernel k; double support;
			switch (method)
			{
				case 2: support = 1; k = t => { t = Math.Abs(t); return t < 1 ? (2 * t - 3) * t * t + 1 : 0; }; break;
				case 3: support = 1.25; k = t => Math.Exp(-2 * t * t) * Math.Sqrt(2 / Math.PI); break;
				case 4: support = 1.5; k = t => { t = Math.Abs(t); return t < 0.5 ? 0.75 - t * t : t < 1.5 ? 0.5 * (t - 1.5) * (t - 1.5) : 0; }; break;
				case 5: support = 2; k = t => { t = Math.Abs(t); return t < 1 ? (0.5 * t - 1) * t * t + 2 / 3.0 : t < 2 ? Math.Pow(2 - t, 3) / 6 : 0; }; break;
				case 6: support = 2; k = t => { t = Math.Abs(t); const double B = 1 / 3.0, C = 1 / 3.0; return t < 1 ? ((12 - 9 * B - 6 * C) * t * t * t + (-18 + 12 * B + 6 * C) * t * t + (6 - 2 * B)) / 6 : t < 2 ? ((-B - 6 * C) * t * t * t + (6 * B + 30 * C) * t * t + (-12 * B - 48 * C) * t + (8 * B + 24 * C)) / 6 : 0; }; break;
				case 7: support = 3; k = t => { t = Math.Abs(t); if (t < 1e-9) return 1; if (t >= 3) return 0; double pt = Math.PI * t; return 3 * Math.Sin(pt) * Math.Sin(pt / 3) / (pt * pt); }; break;
				default: support = 1; k = t => { t = Math.Abs(t); return t < 1 ? 1 - t : 0; }; break;
			}
			Px s = new Px(src);
			Px across = Resample(s, width, s.H, true, k, support);
			return Store(src, dst, Resample(across, width, height, false, k, support));
		}

		static Px Resample(Px s, int w, int h, bool horizontal, Kernel k, double support)
		{
			Px p = new Px(w, h);
			int from = horizontal ? s.W : s.H, to = horizontal ? w : h;
			double scale = (double)to / from, widen = scale < 1 ? 1 / scale : 1, reach = support * widen;
			for (int n = 0; n < to; n++)
			{
				double centre = (n + 0.5) / scale - 0.5;
				int lo = (int)Math.Ceiling(centre - reach), hi = (int)Math.Floor(centre + reach);
				double[] wt = new double[hi - lo + 1]; double sum = 0;
				for (int j = lo; j <= hi; j++) sum += wt[j - lo] = k((j - centre) / widen);
				for (int m = 0; m < (horizontal ? h : w); m++)
				{
					double[] acc = new double[4];
					for (int j = lo; j <= hi; j++)
					{
						int i = horizontal ? s.I(j, m) : s.I(m, j);
						for (int c = 0; c < 4; c++) acc[c] += s.D[i + c] * wt[j - lo];
					}
					int o = horizontal ? (m * w + n) * 4 : (n * w + m) * 4;
					for (int c = 0; c < 4; c++) p.D[o + c] = Clamp(sum == 0 ? 0 : acc[c] / sum);
				}
			}
			return p;
		}

		delegate byte Reduce(byte[] values, int count);

		/// <summary>Each channel from the values of a size x size neighbourhood (only its middle row
		/// and column when cross is set).</summary>
		static int Window(GFL_BITMAP* src, GFL_BITMAP** dst, int size, bool cross, Reduce f)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			if (size < 1) return ERR_PARAMETERS;
			Px s = new Px(src), p = s.Copy();
			int lo = -(size - 1) / 2, hi = size / 2;
			byte[] v = new byte[size * size];
			for (int y = 0; y < s.H; y++)
				for (int x = 0; x < s.W; x++)
					for (int c = 0; c < 3; c++)
					{
						int n = 0;
						for (int j = lo; j <= hi; j++)
							for (int i = lo; i <= hi; i++)
								if (!cross || i == 0 || j == 0) v[n++] = s.D[s.I(x + i, y + j) + c];
						p.D[(y * s.W + x) * 4 + c] = f(v, n);
					}
			return Store(src, dst, p);
		}

		static byte Median(byte[] v, int n) { Array.Sort(v, 0, n); return v[n / 2]; }

		public static int gflAverage(GFL_BITMAP* src, GFL_BITMAP** dst, int size) { return Window(src, dst, size, false, (v, n) => { int t = 0; for (int i = 0; i < n; i++) t += v[i]; return Clamp((double)t / n); }); }
		public static int gflMinimum(GFL_BITMAP* src, GFL_BITMAP** dst, int size) { return Window(src, dst, size, false, (v, n) => { byte m = 255; for (int i = 0; i < n; i++) m = Math.Min(m, v[i]); return m; }); }
		public static int gflMaximum(GFL_BITMAP* src, GFL_BITMAP** dst, int size) { return Window(src, dst, size, false, (v, n) => { byte m = 0; for (int i = 0; i < n; i++) m = Math.Max(m, v[i]); return m; }); }
		public static int gflMedianBox(GFL_BITMAP* src, GFL_BITMAP** dst, int size) { return Window(src, dst, size, false, Median); }
		public static int gflMedianCross(GFL_BITMAP* src, GFL_BITMAP** dst, int size) { return Window(src, dst, size, true, Median); }

		/// <summary>Gaussian blur over a size x size neighbourhood (sigma = size / 3).</summary>
		public static int gflGaussianBlur(GFL_BITMAP* src, GFL_BITMAP** dst, int size)
		{
			if (size < 1) return ERR_PARAMETERS;
			double sigma = size / 3.0;
			int lo = -(size - 1) / 2, hi = size / 2, n = hi - lo + 1;
			double[] g = new double[n * n];
			for (int j = lo; j <= hi; j++)
				for (int i = lo; i <= hi; i++) g[(j - lo) * n + i - lo] = Math.Exp(-(i * i + j * j) / (2 * sigma * sigma));
			return Convolve(src, dst, g, n, lo, 1, 0);
		}

		/// <summary>Each colour channel as the weighted sum of its n x n neighbourhood (starting at
		/// offset lo), mixed with the original by amount, plus bias.</summary>
		static int Convolve(GFL_BITMAP* src, GFL_BITMAP** dst, double[] k, int n, int lo, double amount, double bias)
		{
			if (src == null || src->Data == null) return ERR_BITMAP;
			Px s = new Px(src), p = s.Copy();
			double sum = 0;
			foreach (double w in k) sum += w;
			if (Math.Abs(sum) < 1e-9) sum = 1;
			for (int y = 0; y < s.H; y++)
				for (int x = 0; x < s.W; x++)
					for (int c = 0; c < 3; c++)
					{
						double acc = 0;
						for (int j = 0; j < n; j++)
							for (int i = 0; i < n; i++) acc += k[j * n + i] * s.D[s.I(x + i + lo, y + j + lo) + c];
						int o = (y * s.W + x) * 4 + c;
						p.D[o] = Clamp(s.D[o] * (1 - amount) + (acc / sum + bias) * amount);
					}
			return Store(src, dst, p);
		}

		static int Convolve3(GFL_BITMAP* src, GFL_BITMAP** dst, double[] k, double amount, double bias) { return Convolve(src, dst, k, 3, -1, amount, bias); }

		public static int gflSoften(GFL_BITMAP* src, GFL_BITMAP** dst, int percent) { return Convolve3(src, dst, new double[] { 1, 1, 1, 1, 8, 1, 1, 1, 1 }, percent / 100.0, 0); }
		public static int gflBlur(GFL_BITMAP* src, GFL_BITMAP** dst, int percent) { return Convolve3(src, dst, new double[] { 1, 2, 1, 2, 4, 2, 1, 2, 1 }, percent / 100.0, 0); }
		public static int gflSharpen(GFL_BITMAP* src, GFL_BITMAP** dst, int percent) { return Convolve3(src, dst, new double[] { -1, -1, -1, -1, 9, -1, -1, -1, -1 }, percent / 100.0, 0); }
		public static int gflEnhanceDetail(GFL_BITMAP* src, GFL_BITMAP** dst) { return Convolve3(src, dst, new double[] { 0, -1, 0, -1, 10, -1, 0, -1, 0 }, 1, 0); }
		public static int gflEnhanceFocus(GFL_BITMAP* src, GFL_BITMAP** dst) { return Convolve3(src, dst, new double[] { -1, 0, -1, 0, 7, 0, -1, 0, -1 }, 1, 0); }
		public static int gflFocusRestoration(GFL_BITMAP* src, GFL_BITMAP** dst) { return Convolve3(src, dst, new double[] { -1, -2, -1, -2, 24, -2, -1, -2, -1 }, 1, 0); }
		public static int gflEmboss(GFL_BITMAP* src, GFL_BITMAP** dst) { return Convolve(src, dst, new double[] { -1, -1, 0, -1, 0, 1, 0, 1, 1 }, 3, -1, 1, 128); }
		public static int gflEmbossMore(GFL_BITMAP* src, GFL_BITMAP** dst) { return Convolve(src, dst, new double[] { -2, -1, 0, -1, 0, 1, 0, 1, 2 }, 3, -1, 1, 128); }
		public static int gflDetectEdge(GFL_BITMAP* src, GFL_BITMAP** dst, int level)
		{
			double[][] k = { new double[] { 0, -1, 0, -1, 4, -1, 0, -1, 0 }, new double[] { -1, -1, -1, -1, 8, -1, -1, -1, -1 }, new double[] { -2, -2, -2, -2, 16, -2, -2, -2, -2 } };
			if (level < 0 || level > 2) return ERR_PARAMETERS;
			return Convolve3(src, dst, k[level], 1, 0);
		}

		#endregion
	}
}
