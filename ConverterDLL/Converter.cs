/*
 * Wraps a native imaging library, reached through the GFL alias, for library start-up and
 * shutdown, file information, EXIF reading and translation of save settings. A nested Effects
 * class edits pixels in managed code. Strings go to native calls as ANSI copies in unmanaged
 * memory. Effects keeps per-image state in data, datahsl, datalab and imgCurrent: InitAutoEffects
 * fills them, the histogram builders and lookup tables rewrite data, and CurImageToBitmap writes
 * it back. ImageDenoising instead runs a float-array pipeline of recursive blur, structure tensor,
 * tensor reshaping and anisotropic line-integral smoothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using GFL = Accusoft.ThunderDotNet.GFLSDKNamespace;
using DWORD = System.UInt32;

namespace ConverterDLL
{
	public partial class Converter : IDisposable
	{

		/// <summary>
		/// _SetParameters writes this value into the native Flags field as an int and
		/// _InitConvertParams casts it back, so the members act as bits that can be ORed together.
		/// </summary>
		public enum Flags
		{
			SAVE_REPLACE_EXTENSION = 0x001,			// Replace the file extension of the output file with the default for the selected format
			SAVE_ANYWAY = 0x004,			// Save the image even when the image has been truncated by errors during a load operation
		};

		// TIFF Compression Types
		public enum TIFFCompression
		{
			NO_COMPRESSION = 0,           // Pixel values are stored consequently
			RLE = 1,           // Run-Length compression
			LZW = 2,           // LZW compression
			CCITT_FAX3 = 7,           // Modified Huffman compression (lossless)
			CCITT_FAX3_2D = 8,           // Always use CCITT Group 3 2D compression (lossy)
			CCITT_FAX4 = 9,           // Always use CCITT Group 4 compression (lossy)
		};

		/// <summary>
		/// Bit values that may be ORed together; _GetExifData passes the combined value as an int
		/// to gflGetExifData as its category argument.
		/// </summary>
		public enum ExifEntryCategory
		{
			EXIF_MAIN_IFD = 0x00000001,
			EXIF_IFD_0 = 0x00000002,
			EXIF_INTEROPERABILITY_IFD = 0x00000004,
			EXIF_IFD_THUMBNAIL = 0x00000008,
			EXIF_GPS_IFD = 0x00000010,
			EXIF_MAKERNOTE_IFD = 0x00000020
		};

		// Dither methods
		public enum Dither
		{
			/// <summary>
			/// Values are passed as int to gflChangeColorDepth, so only the number counts: Adaptive
			/// is 4 even though it is listed after Floyd_Steinberg, which is 5.
			/// </summary>
			No_Dither = 0,
			Pattern_Dither = 1,
			Halftone45_Dither = 2,
			HalfTone90_Dither = 3,
			Floyd_Steinberg = 5,
			Adaptive = 4,
		};

		// ColorDepth
		public enum ColorDepth
		{
			/// <summary>
			/// The numbers are passed as int to gflChangeColorDepth and
			/// gflGetNumberOfColorsByColorModel; 10, 11 and 16 have no member here.
			/// </summary>
			BINARY = 1,
			_4GREY = 2,
			_8GREY = 3,
			_16GREY = 4,
			_32GREY = 5,
			_64GREY = 6,
			_128GREY = 7,
			_216GREY = 8,
			_256GREY = 9,
			_8COLORS = 12,
			_16COLORS = 13,
			_32COLORS = 14,
			_64COLORS = 15,
			_216COLORS = 17,
			_256COLORS = 18,
			RGB = 19,
			RGBA = 20,
			BGR = 21,
			ABGR = 22,
			BGRA = 23
		};

		/// <summary>
		/// Managed copy of EXIF entries filled by _GetExifData. A new instance starts with an empty
		/// list. The fill appends, so reusing an instance keeps old entries while NumberOfItems is
		/// overwritten with the latest count.
		/// </summary>
		public class EXIF_DATA
		{
			public System.Collections.Generic.List<EXIF_ENTRY> Items = null;
			public uint NumberOfItems = 0;

			public EXIF_DATA()
			{
				Items = new System.Collections.Generic.List<EXIF_ENTRY>();
			}
		};

		/// <summary>
		/// One EXIF entry copied field by field from the native list; Name and Value are new
		/// managed strings built from native char pointers.
		/// </summary>
		public struct EXIF_ENTRY
		{
			public DWORD Flag;
			public DWORD Tag;
			public string Name;
			public string Value;
		};

		/// <summary>
		/// Filled by _FileInfo from the native file information; FormatName is looked up from
		/// FormatIndex, and Description falls back to a fixed text when the native pointer is zero.
		/// </summary>
		public struct FILE_INFO
		{
			public ushort Type;			   // Vector/Raster format
			public ushort Origin;			   // Binary/Text format
			public int Width;			   // Width of image in pixels
			public int Height;			   // Height of image in pixels
			public int FormatIndex;			   // Format index in database
			public string FormatName;			   // Format name
			public string Description;			   // Format description
			public ushort Xdpi;			   // Horizontal resolution (in dpi)
			public ushort Ydpi;			   // Vertical resolution (in dpi)
			public ushort BitsPerComponent;		   // Bits per component (channel)
			public ushort ComponentsPerPixel;		   // Number of components (color planes) per pixel
			public int NumberOfImages;		   // Number of separate images in file
			public DWORD FileSize;			   // File size
			public ushort ColorModel;			   // Color model
			public ushort Compression;			   // May take values of compression types enumerated above
			public string CompressionDescription;	   // Verbal compression description
		};

		// This structure is used to change generic save parameters
		public struct SAVE_PARAMS
		{
			/// <summary>
			/// _SetParameters turns these fields into native save parameters and _InitConvertParams
			/// reads them back from native ones.
			/// </summary>
			public Flags flag;				// Save flags
			public string FormatName;			// Format name
			public TIFFCompression Compression;		// TIFF compression type (applied for TIF only)
			public int Quality;			// Save quality (applies to some saving formats)
			public int CompressionLevel;		// Compression level (0 - no compression, 9 - maximim)
			public bool Interlaced;			// Interlaced/Noninterlaced storage of PNG
			public bool Progressive;		// Save file as progressive JPEG (repaint as big squares, then as small squares)
			public bool OptimizeHuffmanTable;		// Save file with optimized Huffman table (load-save returns smaller file)
			public bool InAscii;			// Save in text form (supported by ANSI, ASCII, Lotus-1-2-3)
			public int Offset;
			public RAWChannelOrder ChannelOrder; 
			public RAWChannelType ChannelType;
		};

		/// <summary>
		/// Stored as a short in the native ChannelOrder field by _SetParameters and cast back by
		/// _InitConvertParams; the same holds for RAWChannelType below.
		/// </summary>
		public enum RAWChannelOrder
		{
			CORDER_INTERLEAVED = 0,        // interleaved
			CORDER_SEQUENTIAL = 1,        // sequential <all red><all green><all blue>
			CORDER_SEPARATE = 2,        // separate channels
		};

		public enum RAWChannelType
		{
			// Channel type
			CTYPE_GREYSCALE = 0,        // grayscale
			CTYPE_RGB = 1,        // RGB
			CTYPE_BGR = 2,        // BGR
			CTYPE_RGBA = 3,        // RGBA
			CTYPE_ABGR = 4,        // ABGR
			CTYPE_CMY = 5,        // CMY
			CTYPE_CMYK = 6,        // CMYK
		};

		/// <summary>
		/// Static, so it is shared by every Converter; each constructor call rewrites five of its
		/// fields, undoing any change made through an earlier instance. _SetSaveParams copies from
		/// it.
		/// </summary>
		public static SAVE_PARAMS DefaultSaveParams = new SAVE_PARAMS();
		/// <summary>
		/// Created in the constructor; it holds its own per-image buffers, so all effect calls made
		/// through one Converter share that state.
		/// </summary>
		public Effects _effects;

		/// <summary>
		/// Frees the pixel data first and then the bitmap structure; the pointer must not be used
		/// after this call.
		/// </summary>
		unsafe protected static void FreeGFLBitmap(GFL.GFL_BITMAP* bmp)
		{
			GFL.gflFreeBitmapData(bmp);
			GFL.gflFreeBitmap(bmp);
		}

		/// <summary>
		/// Returns an ANSI copy in unmanaged HGlobal memory; the caller owns it and must release it
		/// with Marshal.FreeHGlobal.
		/// </summary>
		unsafe protected static sbyte* toChars(string str)
		{
			IntPtr ptr = Marshal.StringToHGlobalAnsi(str);
			return (sbyte*)ptr.ToPointer();
		}

		/// <summary>
		/// Returns the text after the last dot, case kept, or an empty string when there is no dot:
		/// "photo.JPG" gives "JPG". The dot can sit in a directory name, so "dir.v2/file" gives
		/// "v2/file".
		/// </summary>
		protected static string getExt(string path)
		{
			int lastPointPos = path.LastIndexOf('.');
			if (lastPointPos >= 0)
				return path.Substring(lastPointPos + 1);
			return "";
		}

		/// <summary>
		/// Error receives the result of gflLibraryInit when that is nonzero, otherwise the result
		/// of gflLibraryInitEx, so Error is 0 only when both calls return 0.
		/// </summary>
		unsafe public Converter(ref int Error)
		{
			_effects = new Effects();
			int err = GFL.gflLibraryInit();

			if(err == 0)
				Error = GFL.gflLibraryInitEx((uint)0, (uint)0, (uint)0, (uint)0);
			else
				Error = err;
			// LZW support is switched on whatever the init calls returned.
			GFL.gflEnableLZW((int)GFL.GFL_BOOL.GFL_TRUE);
		
			// These writes go to the static defaults shared by all instances.
			DefaultSaveParams.Quality = 65;
			DefaultSaveParams.Progressive = false;
			DefaultSaveParams.OptimizeHuffmanTable = false;
			DefaultSaveParams.Compression = TIFFCompression.NO_COMPRESSION;
			DefaultSaveParams.CompressionLevel = 7;
		}

		void ExitLibrary()
		{
			GFL.gflLibraryExit();
		}
		public int NumberOfFormats()
		{
			return GFL.gflGetNumberOfFormat();
		}

		/// <summary>
		/// Static, so it can be called before any Converter exists; the path is passed as an ANSI
		/// copy in unmanaged memory.
		/// </summary>
		unsafe public static void SetPluginsPath(string path)
		{
			IntPtr cpath = Marshal.StringToHGlobalAnsi(path);
			GFL.gflSetPluginsPathname((sbyte*)cpath.ToPointer());
		}

		/// <summary>
		/// Takes the output format index from the source file's information, so the save keeps the
		/// source format, and takes quality and compression settings from DefaultSaveParams. Other
		/// native fields keep whatever the struct already held.
		/// </summary>
		unsafe private static void _SetSaveParams(GFL.GFL_SAVE_PARAMS* gfl_save_params, GFL.GFL_FILE_INFORMATION* info)
		{
			gfl_save_params->FormatIndex = info->FormatIndex;
			gfl_save_params->Quality = (short)DefaultSaveParams.Quality;
			gfl_save_params->Progressive = (sbyte)(DefaultSaveParams.Progressive ? 1 : 0);
			gfl_save_params->OptimizeHuffmanTable = (sbyte)(DefaultSaveParams.OptimizeHuffmanTable ? 1 : 0);
			gfl_save_params->Compression = (short)DefaultSaveParams.Compression;
			gfl_save_params->CompressionLevel = (short)DefaultSaveParams.CompressionLevel;
		}

		/// <summary>
		/// Fills the save parameters from the source information, then handles a source whose
		/// extension is exactly "gif" separately. For such a source, the bitmap behind src_bmp is
		/// converted to 256 colours without dithering and written back through the same pointer
		/// slot, and Flags and Interlaced are set to 1.
		/// </summary>
		unsafe private static void PrepareToSave(string src, GFL.GFL_BITMAP** src_bmp, GFL.GFL_SAVE_PARAMS* gfl_save_params, GFL.GFL_FILE_INFORMATION* info)
		{
			_SetSaveParams(gfl_save_params, info);
			string ext;
			int lastPointPos = src.LastIndexOf('.');
			if (lastPointPos >= 0)
				ext = src.Substring(lastPointPos + 1);
			else
				ext = "";
			// The comparison is case-sensitive, so a source ending in ".GIF" does not take this
			// branch.
			if (ext.CompareTo("gif") == 0) // If src is "gif", we should apply things a little bit different
			{
				GFL.gflChangeColorDepth(*src_bmp, src_bmp, (int)ColorDepth._256COLORS, (int)Dither.No_Dither); // Change gif color depth to 256 colors
				gfl_save_params->Flags = 1;	//GIF supports some flags in the next two members of struct GFL_SAVE_PARAMS
				gfl_save_params->Interlaced = 1; //supports an interlacing option and a transparency color option
			}
		}

		/// <summary>
		/// The Image must be a Bitmap or the cast throws. GetHbitmap creates a new GDI bitmap
		/// handle that the caller owns and must release, here through FreeHBitmap.
		/// </summary>
		unsafe private static HBITMAP* getHBitmap(Image src)
		{
			IntPtr hBitmap = ((Bitmap)src).GetHbitmap();
			return (HBITMAP*)hBitmap.ToPointer();
		}

		unsafe private static void FreeHBitmap(HBITMAP** hBitmap)
		{
			GFL.DeleteObject((int)*hBitmap);
		}

		/// <summary>
		/// Image.FromHbitmap builds a managed copy; the handle stays with the caller and must still
		/// be released.
		/// </summary>
		unsafe private static Image getImage(HBITMAP* src)
		{
			IntPtr ptr = new IntPtr(src);
			return Image.FromHbitmap(ptr);
		}

		/// <summary>
		/// Converts to 24-bit RGB with adaptive dithering, writing the new bitmap through dest_bmp,
		/// and returns the library error code.
		/// </summary>
		unsafe private static int ChangeColorDepth(GFL.GFL_BITMAP* src_bmp, GFL.GFL_BITMAP** dest_bmp)
		{
			return GFL.gflChangeColorDepth(src_bmp, dest_bmp, (int)ColorDepth.RGB,
				(int)Dither.Adaptive);
		}

		/// <summary>
		/// Converts only bitmaps whose Type is 2 or 4, without dithering. For any other Type it
		/// returns 0 and leaves dest_bmp as it was, so the result alone does not tell whether a
		/// conversion happened.
		/// </summary>
		unsafe private static int ChangeToRGB(GFL.GFL_BITMAP* src_bmp, GFL.GFL_BITMAP** dest_bmp)
		{
			ushort t = src_bmp->Type;
			int err = 0;
			if (t == 2 || t == 4)
				err = GFL.gflChangeColorDepth(src_bmp, dest_bmp, (int)ColorDepth.RGB,
				(int)Dither.No_Dither);
			return err;
		}

		/// <summary>
		/// The code is narrowed to short before the lookup; the returned text is a managed copy of
		/// the native string.
		/// </summary>
		unsafe public string GetError(int error)
		{
			return new string(GFL.gflGetErrorString((short)error));
		}

		/// <summary>
		/// Reverses _SetParameters: native byte flags become bools, with any nonzero value read as
		/// true, and FormatName is looked up from FormatIndex. Offset is left as it was.
		/// </summary>
		unsafe private static void _InitConvertParams(ref SAVE_PARAMS save_params, GFL.GFL_SAVE_PARAMS* gfl_save_params)
		{
			save_params.flag = (Flags)gfl_save_params->Flags;
			save_params.FormatName = new string(GFL.gflGetFormatNameByIndex(gfl_save_params->FormatIndex));
			save_params.Compression = (TIFFCompression)gfl_save_params->Compression;
			save_params.Quality = gfl_save_params->Quality;
			save_params.CompressionLevel = gfl_save_params->CompressionLevel;
			save_params.Interlaced = (gfl_save_params->Interlaced == 0 ? false : true);
			save_params.Progressive = (gfl_save_params->Progressive == 0 ? false : true);
			save_params.OptimizeHuffmanTable = (gfl_save_params->OptimizeHuffmanTable == 0 ? false : true);
			save_params.InAscii = (gfl_save_params->InAscii == 0 ? false : true);
			save_params.ChannelOrder = (RAWChannelOrder)(gfl_save_params->ChannelOrder);
			save_params.ChannelType = (RAWChannelType)(gfl_save_params->ChannelType);
		}

		/// <summary>
		/// The format name becomes an index through a temporary ANSI string that is freed right
		/// after the lookup; bools are written as 1 or 0 and enums are narrowed to short.
		/// </summary>
		unsafe private static void _SetParameters(SAVE_PARAMS save_params, GFL.GFL_SAVE_PARAMS* gfl_save_params)
		{
			gfl_save_params->Flags = (int)save_params.flag;
			sbyte* cbuf;
			IntPtr tmp = Marshal.StringToHGlobalAnsi(save_params.FormatName);
			cbuf = (sbyte*)tmp.ToPointer();
			gfl_save_params->FormatIndex = GFL.gflGetFormatIndexByName(cbuf);
			Marshal.FreeHGlobal(tmp);
			gfl_save_params->Compression = (short)save_params.Compression;
			gfl_save_params->Quality = (short)save_params.Quality;
			gfl_save_params->CompressionLevel = (short)save_params.CompressionLevel;
			gfl_save_params->Interlaced = (sbyte)(save_params.Interlaced ? 1 : 0);
			gfl_save_params->Progressive = (sbyte)(save_params.Progressive ? 1 : 0);
			gfl_save_params->OptimizeHuffmanTable = (sbyte)(save_params.OptimizeHuffmanTable ? 1 : 0);
			gfl_save_params->InAscii = (sbyte)(save_params.InAscii ? 1 : 0);
			gfl_save_params->ChannelOrder = (short)save_params.ChannelOrder;
			gfl_save_params->ChannelType = (short)save_params.ChannelType;
		}

		/// <summary>
		/// The library is shut down only on an explicit Dispose, when disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				GFL.gflLibraryExit();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#region Effectsless Konvertator class body

		/// <summary>
		/// Returns the library error code; on success the bitmap's ColorUsed is set to the colour
		/// count of the chosen model, and on failure it is left alone.
		/// </summary>
		unsafe private int ChangeColorDepthEx(GFL.GFL_BITMAP* src_bmp, ColorDepth Dept, Dither method)
		{
			// A null destination makes the library convert src_bmp itself, so the caller's bitmap
			// changes.
			int ret = GFL.gflChangeColorDepth(src_bmp, null, (int)Dept, (int)method);
			if (ret == 0)
				src_bmp->ColorUsed = (uint)(GFL.gflGetNumberOfColorsByColorModel((int)Dept));
			return ret;
		}

		/// <summary>
		/// Marshals the path to an ANSI string, reads the EXIF data and frees the string before
		/// returning the library result.
		/// </summary>
		unsafe public int GetExifData(string src, ref EXIF_DATA exifData, ExifEntryCategory categories)
		{
			IntPtr ptr = Marshal.StringToHGlobalAnsi(src);
			sbyte* _src = (sbyte*)ptr.ToPointer();
			int ret = _GetExifData(_src, ref exifData, categories);
			Marshal.FreeHGlobal(ptr);
			return ret;
		}

		/// <summary>
		/// Points a stack EXIF_DATA at one stack entry whose Tag is 4 and hands the library the
		/// address of pdata; all reading afterwards goes through pdata. On a nonzero result it
		/// returns at once, leaving exifData unchanged and skipping gflFreeExif. On success it
		/// appends a managed copy of each native entry, stores the count and frees the native data.
		/// </summary>
		unsafe private int _GetExifData(sbyte* _src, ref EXIF_DATA exifData, ExifEntryCategory categories)
		{
			int ret;
			GFL.EXIF_DATA exif_data = new GFL.EXIF_DATA();
			GFL.EXIF_DATA* pdata = &exif_data;

			uint flags = 4;
			GFL.EXIF_ENTRY entry = new GFL.EXIF_ENTRY();
			exif_data.Items = &entry;
			// entry.Tag is set after Items already holds entry's address, so the library still
			// sees this value.
			entry.Tag = flags;

			ret = GFL.gflGetExifData(_src, &pdata, (int)categories);
			if (ret != 0) return ret;
			for (int i = 0; i < pdata->NumberOfItems; i++)
			{
				EXIF_ENTRY item;
				item.Flag = pdata->Items[i].Flag;
				item.Tag = pdata->Items[i].Tag;
				item.Name = new string(pdata->Items[i].Name);
				item.Value = new string(pdata->Items[i].Value);
				exifData.Items.Add(item);
			}
			exifData.NumberOfItems = pdata->NumberOfItems;
			GFL.gflFreeExif(pdata);
			return ret;
		}

		/// <summary>
		/// On a nonzero result File is left unchanged; the ANSI path copy is freed in both cases.
		/// </summary>
		unsafe public int GetFileInfo(string src, ref FILE_INFO File)
		{
			GFL.GFL_FILE_INFORMATION info = new GFL.GFL_FILE_INFORMATION();
			int err;
			IntPtr ptr = Marshal.StringToHGlobalAnsi(src);
			sbyte* _src = (sbyte*)ptr.ToPointer();
			err = GFL.gflGetFileInformation(_src, -1, &info);
			if (err == 0)
				this._FileInfo(info, ref File);
			Marshal.FreeHGlobal(ptr);
			return err;
		}

		unsafe private void _FileInfo(GFL.GFL_FILE_INFORMATION info, ref FILE_INFO fInfo)
		{
			fInfo.Type = info.Type;
			fInfo.Origin = info.Origin;
			fInfo.Width = info.Width;
			fInfo.Height = info.Height;
			fInfo.FormatIndex = info.FormatIndex;
			// A zero pointer means there is no description, so the fixed text is used instead.
			if (info.Description != 0)
				fInfo.Description = Marshal.PtrToStringAnsi(new IntPtr(info.Description));
			else
				fInfo.Description = "Unknown Description";
			fInfo.Xdpi = info.Xdpi;
			fInfo.Ydpi = info.Ydpi;
			fInfo.BitsPerComponent = info.BitsPerComponent;
			fInfo.ComponentsPerPixel = info.ComponentsPerPixel;
			fInfo.NumberOfImages = info.NumberOfImages;
			fInfo.FileSize = info.FileSize;
			fInfo.ColorModel = info.ColorModel;
			fInfo.Compression = info.Compression;
			fInfo.CompressionDescription = new string(info.CompressionDescription);
			fInfo.FormatName = new string(GFL.gflGetFormatNameByIndex(info.FormatIndex));
		}
		#endregion

		// **************************************************
		// Special effects
		// **************************************************
		public partial class Effects
		{
			public enum RESIZE_MODE
			{
				RESIZE_QUICK = 0,
				RESIZE_BILINEAR = 1,
				RESIZE_HERMITE = 2,
				RESIZE_GAUSSIAN = 3,
				RESIZE_BELL = 4,
				RESIZE_BSPLINE = 5,
				RESIZE_MITCHELL = 6,
				RESIZE_LANCZOS = 7,
			};

			public enum EDGE_DETECT
			{
				LIGHT = 0,
				MEDIUM = 1,
				HEAVY = 2,
			};

			public enum FLIP_MODE
			{
				FLIP_HORIZONTAL = 0,
				FLIP_VERTICAL = 1,
				FLIP_BOTH = 2,
			};

			/// <summary>
			/// Ratios are percentages of the source size. Each result is truncated to int and
			/// raised to at least 1: a 640-pixel width at 50 gives 320, and a 3-pixel width at 10
			/// gives 0.3, truncated to 0, so 1.
			/// </summary>
			public int ResizeRatio(Image src, ref Image dest, float width_ratio, float height_ratio, RESIZE_MODE method)
			{
				int w = (int)((float)src.Width * (double)width_ratio / 100.0) > 1 ? (int)((float)src.Width * (double)width_ratio / 100.0) : 1;
				int h = (int)((float)src.Height * (double)height_ratio / 100.0) > 1 ? (int)((float)src.Height * (double)height_ratio / 100.0) : 1;
				return Resize(src, ref dest, w, h, method);
			}

			/// <summary>
			/// Copies the four channels of a Color into a native colour struct.
			/// </summary>
			unsafe void _SetColor(Color color, GFL.GFL_COLOR* gfl_color)
			{
				gfl_color->A = color.A;
				gfl_color->B = color.B;
				gfl_color->G = color.G;
				gfl_color->R = color.R;
			}

			#region Effect support methods

			/// <summary>
			/// A pixel as three bytes; bitmaptodata puts each pixel's byte 0 in R, byte 1 in G and
			/// byte 2 in B, and datatobitmap writes them back to the same places.
			/// </summary>
			private struct ColorEx
			{
				public byte R;
				public byte G;
				public byte B;
				/// <summary>
				/// The weights are 16-bit fixed point and sum to 65536, so a grey pixel keeps its
				/// value: R = G = B = 255 gives 255 * 65536 &gt;&gt; 16 = 255.
				/// </summary>
				public byte GetIntensity() { return (byte)((R * 19595 + B * 7471 + G * 38470) >> 16); }

				/// <summary>
				/// Clears the outputs and calls the static pointer overload of rgbtohsl, which
				/// gives H, S and L all in the 0 to 1 range.
				/// </summary>
				unsafe public void ToHSL(double* H, double* S, double* L)
				{
					*H = 0;
					*S = 0;
					*L = 0;
					rgbtohsl(R, G, B, H, S, L);
				}

				/// <summary>
				/// Expects H, S and L in the 0 to 1 range, as hsltorgb does.
				/// </summary>
				public void FromHSL(double H, double S, double L)
				{
					hsltorgb(ref R, ref G, ref B, H, S, L);
				}

				public void FromLab(double L, double a, double b)
				{
					labtorgb(ref R, ref G, ref B, L, a, b);
				}

				// Транспортировка в другие системы координат
				public void ToLab(ref double L, ref double a, ref double b)
				{
					L = 0;
					a = 0;
					b = 0;
					rgbtolab(R, G, B, ref L, ref a, ref b);
				}

				private double Hue_2_RGB(double v1, double v2, double vH)
				{
					if (vH < 0) vH += 1;
					if (vH > 1) vH -= 1;
					if ((6 * vH) < 1) return (v1 + (v2 - v1) * 6 * vH);
					if ((2 * vH) < 1) return (v2);
					if ((3 * vH) < 2) return (v1 + (v2 - v1) * ((2.0 / 3) - vH) * 6);
					return (v1);
				}
			};

			/// <summary>
			/// Counts per bin; pixelsCount is the total against which ClipHistogram turns a
			/// percentage into a count.
			/// </summary>
			private class Histogram
			{
				public int[] ColorOccurrence;
				public int pixelsCount;
				public Histogram()
				{
					pixelsCount = 0;
					ColorOccurrence = new int[256];
				}

				/// <summary>
				/// Builds a remapped copy: the count of bin i is added to bin lut[i], so every lut
				/// value must be below the length. With lut[10] = lut[11] = 0, both counts end up
				/// in bin 0.
				/// </summary>
				public Histogram(Histogram hist, int[] lut)
				{
					pixelsCount = hist.pixelsCount;
					int[] initial = hist.ColorOccurrence;
					int i, pos;
					int len = initial.Length;
					int[] t = new int[len];
					ColorOccurrence = t;
					for (i = 0; i < len; i++)
					{
						pos = lut[i];
						t[pos] += initial[i];
					}
				}

				/// <summary>
				/// Used with 510 bins for hue by BuildHSLHistograms.
				/// </summary>
				public Histogram(int size)
				{
					ColorOccurrence = new int[size];
					pixelsCount = 0;
				}
			};

			/// <summary>
			/// Copies width * 3 bytes of each row into the flat ColorEx array. The array index
			/// keeps counting across rows, so data holds width * height pixels with no padding.
			/// </summary>
			private unsafe void bitmaptodata(byte* bitmap, ColorEx[] data, int width, int stride, int height)
			{
				int offsetSrc, i;
				int offsetDst = 0;
				int xx;
				offsetSrc = 0;
				for (int j = 0; j < height; ++j)
				{
					xx = 0;
					for (int k = (width) * 3; k > 0; --k)
					{
						i = offsetDst / 3;
						// offsetDst / 3 is the pixel and the remainder picks the channel.
						switch (offsetDst - i * 3) //offsetDest % 3
						{
							case 0:
								data[i].R = bitmap[offsetSrc];
								break;
							case 1:
								data[i].G = bitmap[offsetSrc];
								break;
							case 2:
								data[i].B = bitmap[offsetSrc];
								break;
						}
						offsetDst++; offsetSrc++;
						xx++;
					}
					// Skips the row padding: with width 5 a row has 15 colour bytes, and at stride
					// 16 one byte is skipped before the next row.
					if (xx < stride)
						offsetSrc = stride - xx + offsetSrc;
				}
			}

			/// <summary>
			/// Inverse of bitmaptodata: writes each pixel's R, G and B to bytes 0, 1 and 2 and
			/// leaves the row padding bytes untouched.
			/// </summary>
			private unsafe void datatobitmap(byte* bitmap, ColorEx[] data, int width, int stride, int height)
			{
				int offsetSrc = 0, i;
				int offsetDst = 0;
				int xx;
				for (int j = 0; j < height; j++)
				{
					xx = 0;
					for (int k = width * 3; k > 0; k--) // 3 - чтобы не ссылаться на data[i] целых 6 раз
					{
						i = offsetDst / 3;
						switch (offsetDst - i * 3) //offsetDest % 3
						{
							case 0:
								bitmap[offsetSrc] = data[i].R;
								break;
							case 1:
								bitmap[offsetSrc] = data[i].G;
								break;
							case 2:
								bitmap[offsetSrc] = data[i].B;
								break;
						}
						offsetSrc++;
						offsetDst++;
						xx++;
					}
					if (xx < stride)
						offsetSrc = stride - xx + offsetSrc;
				}
			}

			/// <summary>
			/// Each array needs at least 256 entries, one per byte value; counts are added to
			/// whatever the arrays already hold.
			/// </summary>
			private void rgbhistogram(ColorEx[] data, int datalength, int[] ColorOccurrence_R, int[] ColorOccurrence_G, int[] ColorOccurrence_B)
			{
				int i, valR, valG, valB;
				for (i = 0; i < datalength; i++)
				{
					valR = data[i].R;
					ColorOccurrence_R[valR] += 1;
					valG = data[i].G;
					ColorOccurrence_G[valG] += 1;
					valB = data[i].B;
					ColorOccurrence_B[valB] += 1;
				}
			}

			/// <summary>
			/// Gives H, S and L in the 0 to 1 range, with H as a fraction of a full turn; greys
			/// (delta 0) get H = S = 0. Pure red (255, 0, 0) gives L = 0.5 and S = 1 / (2 - 1 - 0)
			/// = 1. It also gives deltaB = deltaG = (1/6 + 0.5) / 1, so H = 0.
			/// </summary>
			private static unsafe void rgbtohsl(byte R, byte G, byte B, double* H, double* S, double* L)
			{
				*H = *S = 0;
				double r = R / 255.0;
				double g = G / 255.0;
				double b = B / 255.0;
				double min = Math.Min(r, Math.Min(g, b));
				double max = Math.Max(r, Math.Max(g, b));
				double delta = max - min;
				double l = (max + min) * 0.5;
				*L = l;
				if (delta != 0)
				{
					if (l < 0.5)
						*S = delta / (max + min);
					else
						*S = delta / (2 - max - min);

					double middle = delta * 0.5;
					double deltaB = ((max - b) / 6 + middle) / delta;
					double deltaG = ((max - g) / 6 + middle) / delta;
					double deltaR = ((max - r) / 6 + middle) / delta;
					if (r == max)
						*H = deltaB - deltaG;
					else if (g == max)
						*H = 1.0 / 3 + deltaR - deltaB;
					else if (b == max)
						*H = 2.0 / 3 + deltaG - deltaR;

					// The shifted hue formulas can leave the 0 to 1 range by up to one turn; these
					// two checks wrap the hue back.
					if (*H < 0)
						*H += 1;

					if (*H > 1)
						*H -= 1;
				}
			}

			/// <summary>
			/// Returns one channel for a hue vH in turns after wrapping it into 0 to 1. The value
			/// rises linearly from v1 to v2 over the first sixth, stays at v2 up to one half, falls
			/// linearly back to v1 until two thirds, and is v1 after that.
			/// </summary>
			private static double Hue_2_RGB(double v1, double v2, double vH)
			{
				if (vH < 0) vH += 1;
				if (vH > 1) vH -= 1;
				if ((6 * vH) < 1) return (v2 - v1) * 6 * vH + v1;
				if ((2 * vH) < 1) return (v2);
				if ((3 * vH) < 2) return ((v2 - v1) * (2.0 / 3 - vH) * 6 + v1);
				return (v1);
			}

			/// <summary>
			/// Inverse of the static rgbtohsl with all inputs in 0 to 1; channel values are
			/// truncated, not rounded, when scaled to bytes. Grey with L = 0.5 gives 127.5, so 127.
			/// Red with H = 0, S = 1 and L = 0.5 gives var_2 = 1 and var_1 = 0, so R = 255 and G =
			/// 0.
			/// </summary>
			unsafe private static void hsltorgb(ref byte R, ref byte G, ref byte B, double H, double S, double L)
			{
				if (S == 0)
				{
					byte pixel = (byte)((uint)(L * 255) & 0xff);
					R = pixel;
					G = pixel;
					B = pixel;
				}
				else
				{
					double var_2, var_1;
					if (L < 0.5)
						var_2 = (S + 1) * L;
					else
						var_2 = (L + S) - (S * L);

					var_1 = 2 * L - var_2;

					R = (byte)((uint)(Hue_2_RGB(var_1, var_2, H + 1.0 / 3.0) * 255) & 0xff);
					G = (byte)((uint)(Hue_2_RGB(var_1, var_2, H) * 255) & 0xff);
					B = (byte)((uint)(Hue_2_RGB(var_1, var_2, H - 1.0 / 3.0) * 255) & 0xff);
				}
			}

			// Вообще говоря, мы должны приводить все к XYZ, преобразовывая к XYZ и из из L*a*b. Однако
			// можно напрямик преобразовать RGB в L*a*b и обратно, что мы и делаем. Следует учитывать, что
			// в RGB будет использован стандарт sRGB, рекомендуемый к применению для интернета и
			// подходящий любой вычислительной системе.
			//
			// Преобразование отсюда http://en.wikipedia.org/wiki/Lab_color_space
			private static void rgbtolab(byte R, byte G, byte B, ref double L, ref double a, ref double b)
			{
				// sRGB bytes are linearised, turned into XYZ on a 0 to 100 scale, divided by the
				// reference white and passed through the cube-root curve. White (255, 255, 255)
				// gives X, Y and Z of about 1, so L = 100 and a = b = about 0. Black takes the
				// linear branch, giving 16/116 for all three, so L = 0.
				double var_R = (R / 255.0); //R from 0 to 255
				double var_G = (G / 255.0); //G from 0 to 255
				double var_B = (B / 255.0); //B from 0 to 255

				if (var_R > 0.04045) { var_R = Math.Pow(((var_R + 0.055) / 1.055), 2.4); }
				else { var_R = var_R / 12.92; }
				if (var_G > 0.04045) { var_G = Math.Pow(((var_G + 0.055) / 1.055), 2.4); }
				else { var_G = var_G / 12.92; }
				if (var_B > 0.04045) { var_B = Math.Pow(((var_B + 0.055) / 1.055), 2.4); }
				else { var_B = var_B / 12.92; }

				var_R = var_R * 100;
				var_G = var_G * 100;
				var_B = var_B * 100;

				//Observer. = 2°, Illuminant = D65
				double X = var_R * 0.4124 + var_G * 0.3576 + var_B * 0.1805;
				double Y = var_R * 0.2126 + var_G * 0.7152 + var_B * 0.0722;
				double Z = var_R * 0.0193 + var_G * 0.1192 + var_B * 0.9505;
				X = X / 95.047;
				Y = Y / 100;
				Z = Z / 108.883;

				if (X > 0.008856) { X = Math.Pow(X, (1.0 / 3)); }
				else { X = (7.787 * X) + (16.0 / 116); }
				if (Y > 0.008856) { Y = Math.Pow(Y, (1.0 / 3)); }
				else { Y = (7.787 * Y) + (16.0 / 116); }
				if (Z > 0.008856) { Z = Math.Pow(Z, (1.0 / 3)); }
				else { Z = (7.787 * Z) + (16.0 / 116); }

				L = (116 * Y) - 16;
				a = 500 * (X - Y);
				b = 200 * (Y - Z);
			}

			/// <summary>
			/// Reverses rgbtolab: L, a and b become normalised XYZ through the cube or the linear
			/// branch. XYZ is then capped at the reference white, multiplied into linear RGB,
			/// gamma-encoded and clamped to 0 to 1 before truncating to bytes. L = 100 with a = b =
			/// 0 gives var_X = var_Y = var_Z = 1 and linear RGB of about 1 per channel, so
			/// near-white output.
			/// </summary>
			private static void labtorgb(ref byte R, ref byte G, ref byte B, double L, double a, double b)
			{
				double var_Y = (L + 16) / 116;
				double var_X = a / 500 + var_Y;
				double var_Z = var_Y - b / 200;

				double offXYZ = 0.008856;
				double Ymenoff = var_Y * var_Y * var_Y;
				double Xmenoff = var_X * var_X * var_X;
				double Zmenoff = var_Z * var_Z * var_Z;
				if (Ymenoff > offXYZ) var_Y = Ymenoff;
				else var_Y = (var_Y - 16.0 / 116) / 7.787;
				if (Xmenoff > offXYZ) var_X = Xmenoff;
				else var_X = (var_X - 16.0 / 116) / 7.787;
				if (Zmenoff > offXYZ) var_Z = Zmenoff;
				else var_Z = (var_Z - 16.0 / 116) / 7.787;

				// OBSERVER = 2°, ILLUMINANT_ = D65
				double X = System.Math.Min((var_X * 95.047), 95.047); // Normalized Xn
				double Y = System.Math.Min((1 * var_Y * 100), 1 * 100); // Normalized Yn
				double Z = System.Math.Min((var_Z * 108.883), 108.883); // Normalized Zn
				var_X = X / 100; //X from 0 to ref_X
				var_Y = Y / 100; //Y from 0 to ref_Y
				var_Z = Z / 100; //Z from 0 to ref_Y

				double mval1 = 3.2406; // const
				double mval2 = 1.5372; // const
				double mval3 = 0.4986; // const
				double var_R = var_X * mval1 - var_Y * mval2 - var_Z * mval3;
				double var_G = var_Y * (double)1.8758 - var_X * 0.9689 + var_Z * 0.0415;
				double var_B = var_X * 0.0557 - var_Y * 0.2040 + var_Z * (double)1.0570;
				double offRGB = 0.0031308;
				if (var_R > offRGB) var_R = System.Math.Pow(var_R, 1 / 2.4) * 1.055 - 0.055;
				else var_R = var_R * 12.92;
				if (var_G > offRGB) var_G = System.Math.Pow(var_G, 1 / 2.4) * 1.055 - 0.055;
				else var_G = var_G * 12.92;
				if (var_B > offRGB) var_B = System.Math.Pow(var_B, 1 / 2.4) * 1.055 - 0.055;
				else var_B = var_B * 12.92;

				// These clamps keep out-of-gamut results from reaching the byte casts below with
				// values outside 0 to 255.
				if (var_R > 1) var_R = 1;
				if (var_G > 1) var_G = 1;
				if (var_B > 1) var_B = 1;
				if (var_R < 0) var_R = 0;
				if (var_G < 0) var_G = 0;
				if (var_B < 0) var_B = 0;

				R = (byte)((uint)(var_R * 255) & 0xff);
				G = (byte)((uint)(var_G * 255) & 0xff);
				B = (byte)((uint)(var_B * 255) & 0xff);
			}

			/// <summary>
			/// Clamps to 0 to 255 and rounds halves up: 127.6 gives 128, -3 gives 0 and 300 gives
			/// 255.
			/// </summary>
			private byte RoundToByte(double x)
			{
				return ((x < 0) ? ((byte)(0)) : ((x >= 255) ? ((byte)(255)) : ((byte)(x + 0.5))));
			}
			/// <summary>
			/// Per-pixel result of hslhistogram: H is a hue bin from 0 to 509, and S and L are
			/// bytes, which AutoColors maps back to the 0 to 1 range.
			/// </summary>
			private struct HSL
			{
				public int H;
				public byte S;
				public byte L;
			}

			/// <summary>
			/// Per-pixel L*a*b* values filled by AutoWhiteBalance.
			/// </summary>
			private struct DataLab
			{
				public double L;
				public double a;
				public double b;
			}

			/// <summary>
			/// Per-image working state. Every InitAutoEffects call replaces data and imgCurrent, so
			/// the histogram builders and CurImageToBitmap only make sense after it.
			/// </summary>
			private ColorEx[] data;
			private HSL[] datahsl;
			private DataLab[] datalab;
			private Bitmap imgCurrent;

			/// <summary>
			/// Copies N bytes from a padded image into a packed float array. Index i maps to row i
			/// / rowBytes and column i % rowBytes: with rowBytes 9 and stride 12, i = 10 reads
			/// source offset 1 * 12 + 1 = 13.
			/// </summary>
			private unsafe void imagetoarray(byte* src, float[] dest, int N, int rowBytes, int stride)
			{
				int i = 0;
				if (i < N)
					do
					{
						dest[i] = src[i / rowBytes * stride + i % rowBytes];
						++i;
					}
					while (i < N);
			}

			/// <summary>
			/// Inverse of imagetoarray: rounds each float to the nearest byte, clamped to 0 to 255,
			/// and writes it at the padded position.
			/// </summary>
			private unsafe void arraytoimage(byte* dest, float[] src, int N, int rowBytes, int stride)
			{
				int i = 0;
				if (i < N)
				{
					do
					{
						double t = src[i];
						byte bt;
						bt = t < 0 ? (byte)0 : (t >= 255 ? (byte)255 : (byte)(t+0.5));
						dest[i / rowBytes * stride + i % rowBytes] = bt;
						++i;						
					}
					while (i < N);
				}

			}

			/// <summary>
			/// Returns 3 floats per pixel in the byte order of the locked 24bpp rows; the Image
			/// must be a Bitmap or the cast throws. LockBits converts other pixel formats to 24bpp
			/// for the read.
			/// </summary>
			private unsafe float[] ImageToArray(Image src)
			{
				if (src == null)
					return null;

				float[] array = new float[src.Width * src.Height * 3];
				Bitmap bitmap = (Bitmap)src;
				byte* imgPtr;
				System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, src.Width, src.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

				IntPtr pixelIPtr1 = bitmapData.Scan0;
				imgPtr = (byte*)pixelIPtr1.ToPointer();

				// Reads width*3 bytes from each locked 24bpp row and skips the row padding up to the
				// stride.
				int linecopy = src.Width * src.Height * 3;
				imagetoarray(imgPtr, array, linecopy, src.Width * 3, bitmapData.Stride);


				bitmap.UnlockBits(bitmapData);
				return array;
			}

			/// <summary>
			/// Creates a new bitmap of w by h and locks it as 24bpp for writing; arraytoimage
			/// rounds and clamps the values. src must hold at least w * h * 3 values.
			/// </summary>
			private unsafe Image ArrayToImage(float[] src, int w, int h)
			{
				if (src == null)
					return null;

				Bitmap bitmap = new Bitmap(w, h);

				System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
						System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

				IntPtr pixelIPtr1 = bitmapData.Scan0;
				byte* imgPtr = (byte*)pixelIPtr1.ToPointer();

				arraytoimage(imgPtr, src, bitmap.Width * bitmap.Height * 3, bitmap.Width * 3, bitmapData.Stride);

				bitmap.UnlockBits(bitmapData);
				return bitmap;
				
			}
			#endregion

			#region GMIC

			// ---------------------------------------
			//
			//  Custom functions implementation
			//
			// ---------------------------------------

			private void greycloopbody(float[] src, int width, int y, float power1, float power2)
			{
				int i;
				for (i = 0; i < width; ++i)
				{
					int pos = (i + y * width) * 3;
					float a = src[pos];
					float b = src[pos + 1];
					float c = src[pos + 2];

					float sum = c + a;
					float delta = (float)((double)sum * sum - ((double)c * a - (double)b * b) * 4);
					// The discriminant equals (a - c)^2 + 4b^2 and so is negative only through
					// rounding; a negative value ends the loop and leaves the rest of the row
					// unchanged.
					if (delta < 0) break;
					delta = (float)(Math.Sqrt(delta));

					float lambda1 = (float)(((double)sum - delta) * 0.5);
					float lambda2 = (float)(((double)delta + sum) * 0.5);
					// theta1 is the angle of the eigenvector for lambda2 and theta2 the angle for
					// lambda1, each taken from the vector (b, lambda - a).
					float theta1 = (float)(Math.Atan2((double)lambda2 - a, b));
					float theta2 = (float)(Math.Atan2((double)lambda1 - a, b));
					float c1 = (float)(Math.Cos(theta1));
					float s1 = (float)(Math.Sin(theta1));
					float c2 = (float)(Math.Cos(theta2));
					float s2 = (float)(Math.Sin(theta2));
					double t = lambda1 + 1.0 + lambda2;
					float mul1 = (float)Math.Pow(t, -power1);
					float mul2 = (float)Math.Pow(t, -power2);
					double mul1c2 = (double)mul1 * c2;
					double mul2c1 = (double)mul2 * c1;
					// The new tensor is mul2 * v1 v1^T + mul1 * v2 v2^T, with v1 = (c1, s1) and v2
					// = (c2, s2), written back as its three distinct entries.
					src[pos] = (float)(c1 * mul2c1 + c2 * mul1c2);
					src[pos + 1] = (float)(s1 * mul2c1 + s2 * mul1c2);
					src[pos + 2] = (float)((double)mul1 * s2 * s2 + (double)mul2 * s1 * s1);

				}
			}

			/// <summary>
			/// Allocates a zeroed result so the additions in get_structure_tensorxy start from 0.
			/// </summary>
			private float[] get_structure_tensorXY(float[] src, int w, int h)
			{
				if (src == null) return null;
				float[] res = new float[w * h * 3];
				get_structure_tensorxy(src, res, w, h);
				return res;
			}

			/// <summary>
			/// Smooths in place along X and then along Y; a sigma below 0.1 or a dimension of 1
			/// skips that axis. cond selects the edge initialisation in deriche.
			/// </summary>
			private float[] blur(float[] src, int w, int h, float sigma, bool cond)
			{
				if (src != null)
				{
					if (w > 1 && sigma > 0 && !(sigma < 0.1))
						deriche(src, sigma, 1, cond ? 1 : 0, w, h);
					if (h > 1 && sigma > 0 && !(sigma < 0.1))
						deriche(src, sigma, 0, cond ? 1 : 0, w, h);
				}
				return src;
			}

			/// <summary>
			/// Returns null when src is null, amplitude is not positive or G is null. Otherwise it
			/// smooths src once per angle, accumulates the passes in r, and divides by the pass
			/// count before clamping to 0 to 255.
			/// </summary>
			private float[] Blur_anisotropic(float[] src, int w, int h, float[] G, float amplitude, float dl, float da, float gauss_prec, bool fast_approx)
			{
				if (src != null && amplitude > 0)
				{
					if (G == null) return null;
					int rk, cc, i, t, q;
					float s, theta;
					float[] r;
					float[] Ss;
					float sqrt2amplitude = (float)(Math.Sqrt(amplitude * 2.0));
					t = (w * h * 3);
					r = new float[t]; Ss = new float[t];

					// The first angle is half of 360 mod da, with da truncated to an int. With da
					// = 30 the angles are 0, 30, ..., 330, so 12 passes; with da = 35 they run 5,
					// 40, ..., 355, so 11 passes.
					for (cc = 0, theta = 360 % (int)da * 0.5f; theta < 360; theta = (float)(theta + (double)da), cc++)
					{
						bluranisotropic(src, r, G, Ss, theta, sqrt2amplitude, dl, da, gauss_prec, fast_approx ? 1 : 0, w, h);
					}
					for (q = 0, rk = w * 3; q < h; q++)
						for (i = 0; i < w; i++)
						{
							for (t = 0; t < 3; t++)
							{
								// Each pass adds one value per pixel, so dividing by cc gives the
								// mean over all angles.
								s = (float)((double)r[i * 3 + q * rk + t] / cc);
								r[i * 3 + q * rk + t] = s < 0 ? 0 : (s > 255 ? 255 : s);
							}
						}
					return r;
				}
				return null;
			}

			private float[] Deriche(float[] src, int w, int h, float sigma, bool axe, bool cond)
			{
				if (src != null && !(sigma < 0.1))
					deriche(src, sigma, axe ? 1 : 0, cond ? 1 : 0, w, h);
				return src;
			}

			// Forward/backward differences of each channel are accumulated into res (3 floats per pixel)
			private void get_structure_tensorxy(float[] src, float[] res, int width, int height)
			{
				// For each channel in turn, each pixel adds three terms to res. These are the mean
				// of its squared forward and backward X differences, the mean of the four X-by-Y
				// difference products, and the mean of its squared Y differences. The result
				// therefore sums over the three channels. Neighbour indices are pulled back inside
				// the image at the edges, and each loop ends once the pulled-back index no longer
				// equals the current one.
				int tw = width * 3, th = width * -3;
				for (int ck = 0; ck < 3; ck++)
				{
					int y = 0;
					int ny = (1 >= height) ? height - 1 : 1;
					int prevRow = 0, curRow = 0, nextRow = ny * width;
					int prevPos = 0;
					int resPos = 2;
					int nextPos = nextRow * 3 + ck;
					while (true)
					{
						if (ny >= height - 1)
						{
							ny--;
							nextRow -= width;
							nextPos += th;
							if (y != ny)
								break;
						}
						float Icp = src[prevPos + ck];
						float Icc = src[resPos - 2 + ck];
						float Ipc = Icc;
						float Icn = src[nextPos];

						int x = 0;
						int nx = (1 >= width) ? width - 1 : 1;
						int lastX = width - 1;
						int r = resPos;
						int nextIdx = (nx + nextRow + 1) * 3 + ck;
						int curIdx = (nx + curRow + 1) * 3 + ck;
						int prevIdx = (nx + prevRow + 1) * 3 + ck;
						while (true)
						{
							if (nx >= lastX)
							{
								nx--;
								prevIdx -= 3;
								curIdx -= 3;
								nextIdx -= 3;
								if (x != nx)
									break;
							}
							float Inp = src[prevIdx];
							float Inc = src[curIdx];
							float Inn = src[nextIdx];
							float ixf = (float)((double)Inc - Icc);
							float ixb = (float)((double)Icc - Ipc);
							float iyf = (float)((double)Icn - Icc);
							float iyb = (float)((double)Icc - Icp);
							res[r - 2] = (float)(res[r - 2] + ((double)ixf * ixf + (double)ixb * ixb) * 0.5);
							res[r - 1] = (float)(res[r - 1] + ((double)iyb * ixf + (double)iyf * ixf + (double)iyf * ixb + (double)iyb * ixb) * 0.25);
							res[r] = (float)(res[r] + ((double)iyf * iyf + (double)iyb * iyb) * 0.5);
							Icp = Inp;
							Ipc = Icc;
							Icc = Inc;
							Icn = Inn;
							x++;
							r += 3;
							nx++;
							prevIdx += 3;
							curIdx += 3;
							nextIdx += 3;
						}
						prevRow = curRow;
						prevPos = resPos - 2;
						y++;
						curRow += width;
						resPos += tw;
						ny++;
						nextRow += width;
						nextPos += tw;
					}
				}
			}

			// Recursive (Deriche) gaussian filter of order 0 along X (axe != 0) or Y (axe == 0)
			private void deriche(float[] src, float sigma, int axe, int cond, int width, int height)
			{
				// alpha is 1.695 / sigma, so sigma 1.695 gives alpha 1; a0 to a3 weight the inputs
				// and b1 and b2 the previous outputs of the two recursive passes.
				float alpha = (float)(1.6950000524520874 / sigma);
				float ema = (float)Math.Exp(-alpha);
				float ema2 = (float)Math.Exp(alpha * -2.0);
				float b1 = ema * -2f;
				float b2 = ema2;
				double oneMinusEma = 1.0 - ema;
				float a0 = (float)(oneMinusEma * oneMinusEma / (alpha * 2.0 * ema + 1.0 - ema2));
				float a1 = (float)((alpha - 1.0) * a0 * ema);
				float a2 = (float)((alpha + 1.0) * a0 * ema);
				float a3 = (float)(-(double)a0 * ema2);
				double norm = b1 + 1.0 + ema2;
				// coefp and coefn are the steady outputs of the forward and backward passes for a
				// constant input of 1. For input x, the forward output y solves y = (a0 + a1) x -
				// (b1 + b2) y, which gives x * coefp.
				float coefp = (float)(((double)a0 + a1) / norm);
				float coefn = (float)(((double)a2 + a3) / norm);
				// One scratch line sized for the longer side holds the forward results for a row
				// or a column.
				float[] Y = new float[Math.Max(width, height)];
				int tw = width * 3;

				if (axe != 0)
				{
					for (int ch = 0; ch < 3; ch++)
					{
						for (int y = 0; y < height; y++)
						{
							int rowStart = y * tw + ch;
							float xp = 0, yp = 0, yb = 0;
							// With cond set, both recursions start as if the border value extended
							// past the edge; otherwise they start from zero.
							if (cond != 0)
							{
								xp = src[rowStart];
								yp = (float)((double)xp * coefp);
								yb = yp;
							}
							int pos = rowStart;
							for (int x = 0; x < width; x++, pos += 3)
							{
								float xc = src[pos];
								Y[x] = (float)((double)xc * a0 + (double)xp * a1 - (double)yp * b1 - (double)yb * b2);
								xp = xc;
								yb = yp;
								yp = Y[x];
							}
							float xn = 0, xa = 0, yn = 0, ya = 0;
							if (cond != 0)
							{
								// The last pixel of this row in this channel.
								xa = src[rowStart + tw - 3];
								xn = xa;
								ya = (float)((double)xa * coefn);
								yn = ya;
							}
							pos = rowStart + tw;
							for (int x = width - 1; x >= 0; x--)
							{
								pos -= 3;
								float xc = src[pos];
								float yc = (float)((double)xa * a3 + (double)xn * a2 - (double)yn * b1 - (double)ya * b2);
								xa = xn;
								xn = xc;
								ya = yn;
								yn = yc;
								// Each output is the forward result plus the backward result at
								// the same position.
								src[pos] = (float)((double)Y[x] + yc);
							}
						}
					}
				}
				else
				{
					for (int ch = 0; ch < 3; ch++)
					{
						for (int x = 0; x < width; x++)
						{
							int colStart = x * 3 + ch;
							float xp = 0, yp = 0, yb = 0;
							if (cond != 0)
							{
								xp = src[colStart];
								yp = (float)((double)xp * coefp);
								yb = yp;
							}
							int pos = colStart;
							for (int y = 0; y < height; y++, pos += tw)
							{
								float xc = src[pos];
								Y[y] = (float)((double)xc * a0 + (double)xp * a1 - (double)yp * b1 - (double)yb * b2);
								xp = xc;
								yb = yp;
								yp = Y[y];
							}
							float xn = 0, xa = 0, yn = 0, ya = 0;
							if (cond != 0)
							{
								xa = src[((height - 1) * width + x) * 3 + ch];
								xn = xa;
								ya = (float)((double)xa * coefn);
								yn = ya;
							}
							// Starts one row past the last and steps up before each read.
							pos = (height * width + x) * 3 + ch;
							for (int y = height - 1; y >= 0; y--)
							{
								pos -= tw;
								float xc = src[pos];
								float yc = (float)((double)xa * a3 + (double)xn * a2 - (double)yn * b1 - (double)ya * b2);
								xa = xn;
								xn = xc;
								ya = yn;
								yn = yc;
								src[pos] = (float)((double)Y[y] + yc);
							}
						}
					}
				}
			}

			/// <summary>
			/// Performs one smoothing pass for angle theta. Phase one projects (cos theta, sin
			/// theta) through each pixel's tensor and stores in W a step vector shorter than dl,
			/// plus its norm n. Phase two follows those steps from each pixel and adds the weighted
			/// mean of the visited colours to dest. When no sample is taken it adds the pixel's own
			/// colour, so every pixel gets exactly one value per pass.
			/// </summary>
			private void bluranisotropic(float[] src, float[] dest, float[] G, float[] W, float theta, float sqrt2amplitude, float dl, float da, float gauss_prec, int fast_approx, int width, int height)
			{
				int width_1 = width - 1, height_1 = height - 1;
				int i, j, cc;
				int tw = width * 3;
				float d = (float)((float)Math.PI * (double)theta / 180);
				float vx = (float)(Math.Cos(d));
				float vy = (float)(Math.Sin(d));

				// Direction field of the current angle
				for (j = 0; j < height; j++)
					for (i = 0, cc = j * tw + 2; i < width; i++, cc += 3)
					{
						float a = G[cc - 2], b = G[cc - 1], c = G[cc];
						float u = (float)((double)b * vy + (double)a * vx);
						float v = (float)((double)c * vy + (double)b * vx);
						// The 0.1 keeps n above zero when u and v are both zero, so dl / n stays
						// finite.
						float n = (float)Math.Sqrt((double)u * u + 0.1f + (double)v * v);
						float dln = (float)((double)dl / n);
						W[cc - 2] = (float)((double)dln * u);
						W[cc - 1] = (float)((double)dln * v);
						W[cc] = n;
					}

				// Line integral convolution along the field
				for (j = 0; j < height; j++)
					for (i = 0, cc = j * tw + 2; i < width; i++, cc += 3)
					{
						float S0 = 0, S1 = 0, S2 = 0, weight = 0;
						float pu = W[cc - 2];
						float pv = W[cc - 1];
						// The trace length grows with n and with amplitude; tracing stops once l
						// reaches length * gauss_prec.
						float length = (float)((double)W[cc] * sqrt2amplitude);
						double max_ = (float)((double)length * gauss_prec);
						float denom = (float)(length * 2.0 * length);
						float X = i, Y = j, l = 0;
						bool averaged = false;
						if (0 < max_)
						{
							// Tracing stops when the position leaves the interior; X and Y must
							// stay below the last column and row, so starts in the last column or
							// row take no sample.
							while (X >= 0 && X < width_1 && Y >= 0 && Y < height_1)
							{
								int pos = ((int)(Y + 0.5) * width + (int)(X + 0.5)) * 3;
								float u = W[pos], v = W[pos + 1];
								// A step vector and its negation describe the same line, so the
								// sign is flipped to keep moving the same way as the previous
								// step.
								if ((double)v * pv + (double)u * pu < 0)
								{
									u = -u;
									v = -v;
								}
								if (fast_approx != 0)
								{
									S0 = (float)((double)src[pos] + S0);
									S1 = (float)((double)src[pos + 1] + S1);
									S2 = (float)((double)src[pos + 2] + S2);
									weight = weight + 1;
								}
								else
								{
									// A Gaussian weight in the travelled distance, with standard
									// deviation equal to length; fast_approx instead gives every
									// sample a weight of 1.
									float coef = (float)Math.Exp(-(double)l * l / denom);
									S0 = (float)((double)src[pos] * coef + S0);
									S1 = (float)((double)src[pos + 1] * coef + S1);
									S2 = (float)((double)src[pos + 2] * coef + S2);
									weight = (float)((double)coef + weight);
								}
								pu = u;
								X = (float)((double)u + X);
								pv = v;
								Y = (float)((double)v + Y);
								l = (float)((double)l + dl);
								if (!(l < max_))
									break;
							}
							if (weight > 0)
							{
								dest[cc - 2] = (float)(dest[cc - 2] + (double)S0 / weight);
								dest[cc - 1] = (float)(dest[cc - 1] + (double)S1 / weight);
								dest[cc] = (float)(dest[cc] + (double)S2 / weight);
								averaged = true;
							}
						}
						if (!averaged)
						{
							dest[cc - 2] = (float)((double)src[cc - 2] + dest[cc - 2]);
							dest[cc - 1] = (float)((double)src[cc - 1] + dest[cc - 1]);
							dest[cc] = (float)((double)src[cc] + dest[cc]);
						}
					}
			}

			#endregion

			#region Assembled blurring

			// Convert RGB color buffer into int color buffer. One int have next structure R+RADIX*G+RADIX*RADIX*B+RADIX*RADIX*RADIX*ZEROS.
			// RADIX=2^10;
			private void rgbtoint(Int32[] C, Byte[] rgb, int size)
			{
				// size is a pixel count and rgb is read in 4-byte groups; byte 3 of each group is
				// not read.
				int k;
				int i = 0;
				for (k = 1; i < size; k += 4, i++)
				{
					// Packs the colour bytes at offsets 0, 1 and 2 (B, G, R) of each 4-byte pixel into
					// 10-bit fields. The spare bits let the 3x3 blur add neighbours without
					// carrying between channels. For example, bytes 10, 20, 30 give 30*1048576 +
					// 20*1024 + 10.
					C[i] = (((rgb[k + 1]) * 1024 + (rgb[k]))) * 1024 + (rgb[k - 1]);
				}
			}

			// Convert int color buffer to RGB color buffer. RGBA.			
			private void inttorgb(Int32[] C, Byte[] rgb, int size)
			{
				// Writes back only bytes 0 to 2 of each 4-byte group and leaves byte 3 (alpha) as it was.
				// The byte casts keep the low 8 bits of each 10-bit field.
				int i = 0, k = -1;
				for (; i < size; )
				{
					k++;
					rgb[k] = (byte)C[i];
					k++;
					rgb[k] = (byte)(C[i] >> 10);
					k++;
					rgb[k] = (byte)(C[i] >> 20);
					k++;
					i++;
				}
			}

			// Blur image using 3x3 Gaussian.
			private void blur3w32(Int32[] C, Int32[] Ctmp, int w, int h)
			{
				int i, x, j, p;
				uint y;
				int c, k;
				uint z;
				int q, r;
				uint rowsLeft;
				int lastRow;
				// Fill in borders
				if (0 < h)
				{
					int lastColumn = w - 1;
					i = lastColumn;
					p = 2 - w;
					q = 1 - w;
					rowsLeft = (uint)h;
					do
					{
						Ctmp[i + q] = C[i + q];
						if (1 < lastColumn)
						{
							// j starts at column 1 of the current row, and z counts the w - 2
							// interior columns.
							j = p + i;
							z = (uint)(lastColumn - 1);
							do
							{
								Ctmp[j] = (((C[j] * 2 + (C[j + 1 - 2]) + (C[j + 1])) >> 2) & 267648255);
								j = j + 1;
								z = z - 1u;
							}
							while (z > 0u);
						}
						Ctmp[i] = C[i];
						i = w + i;
						rowsLeft = rowsLeft - 1u;
					}
					while (rowsLeft > 0u);
				}

				// Main loop
				lastRow = h - 1;
				if (1 < lastRow)
				{
					r = w;
					x = 0;
					y = (uint)(lastRow - 1);
					do
					{
						if (0 < w)
						{
							k = r;
							c = x;
							z = (uint)w;
							do
							{
								// k is the current row, k + w the row below and c the row above in
								// Ctmp.
								C[k] = (((Ctmp[k] * 2 + Ctmp[k + w] + 2099202 + (Ctmp[c])) >> 2) & 267648255);
								k = k + 1;
								c = c + 1;
								z = z - 1u;
							}
							while (z > 0u);
						}
						r = w + r;
						x = w + x;
						y = y - 1u;
					}
					while (y > 0u);
				}
			}

			/// <summary>
			/// Scales every byte, alpha included, by c, truncating and capping at 255; size is a
			/// pixel count, so 4 * size bytes are processed. With c = 1.2, 200 becomes 240 and 230
			/// becomes 255.
			/// </summary>
			private void brightnessw32(byte[] rgb_in, byte[] rgb_out, int size, double c)
			{
				int i = 0;
				double scaled;
				int byteCount = size << 2;
				if (0 < byteCount)
				{
					do
					{
						scaled = rgb_in[i] * c;
						if (scaled < 255)
							rgb_out[i] = (byte)((uint)scaled & 0xff);
						else rgb_out[i] = 255;
						i++;
					}
					while (i < byteCount);
				}
			}

			/// <summary>
			/// Reads w * h * 4 bytes straight from Scan0, locked in the bitmap's own format,
			/// treating rows as unpadded 4-byte pixels. It then packs them, runs Nops blur passes
			/// (none when Nops is not positive) and unpacks into rgb. The bitmap itself is not
			/// changed; the result exists only in rgb, with the alpha bytes as read.
			/// </summary>
			private void Blur3(Bitmap b, int Nops, ref byte[] rgb)
			{
				uint i;
				Int32[] C, Ctmp;
				System.Drawing.Imaging.BitmapData bData;
				Rectangle rect = new Rectangle(0, 0, b.Width, b.Height);

				bData = b.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, b.PixelFormat);

				C = new Int32[b.Width * b.Height];
				Ctmp = new Int32[b.Width * b.Height];
				rgb = new byte[(b.Width * b.Height) << 2];

				//Choose address from which our pixel values will be copied
				Marshal.Copy(bData.Scan0, rgb, 0, ((b.Width * b.Height) << 2));

				b.UnlockBits(bData);

				rgbtoint(C, rgb, b.Width * b.Height);

				if (0 < Nops)
				{
					i = (uint)Nops;
					do
					{
						blur3w32(C, Ctmp, b.Width, b.Height);
						i--;
					}
					while (0 != i);
				}
				inttorgb(C, rgb, b.Width * b.Height);
			}

			/// <summary>
			/// Scales rgb by c into a temporary buffer and copies it over the bitmap's pixels,
			/// again as unpadded 4-byte pixels.
			/// </summary>
			private void ChangeBrightness(ref Bitmap b, double c, byte[] rgb)
			{
				System.Drawing.Imaging.BitmapData bData;
				byte[] temp = new byte[(b.Width * b.Height) << 2];
				brightnessw32(rgb, temp, b.Width * b.Height, c);
				IntPtr pixelIPtr;

				Rectangle rect = new Rectangle(0, 0, b.Width, b.Height);

				bData = b.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, b.PixelFormat);

				pixelIPtr = bData.Scan0;

				Marshal.Copy(temp, 0, pixelIPtr, (b.Height * b.Width) << 2);
				b.UnlockBits(bData);
			}

			#endregion

			/// <summary>
			/// Draws b over the top-left of original with colours unchanged and its alpha
			/// multiplied by alpha, so alpha 0.25 draws b at a quarter of its opacity. original is
			/// changed in place.
			/// </summary>
			private void Blend(Bitmap original, Bitmap b, float alpha)
			{
				ColorMatrix cm = new ColorMatrix();
				cm.Matrix00 = 1;
				cm.Matrix11 = 1;
				cm.Matrix22 = 1;
				cm.Matrix33 = alpha;
				cm.Matrix44 = 1;
				ImageAttributes ia = new ImageAttributes();
				ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				Graphics g = Graphics.FromImage((Image)original);
				Rectangle r = new Rectangle(0, 0, b.Width, b.Height);
				g.DrawImage(b, r, 0, 0, b.Width, b.Height, GraphicsUnit.Pixel, ia);
				g.Dispose();
				ia.Dispose();
			}

			/// <summary>
			/// Makes imgCurrent a private copy in pixelFormat, redrawing when the format differs
			/// and cloning otherwise, then fills data from it read as 24bpp. pixelFormat must be
			/// one that Graphics.FromImage can draw into, which excludes indexed formats.
			/// </summary>
			unsafe public void InitAutoEffects(Image img, PixelFormat pixelFormat)
			{
				if (img.PixelFormat != pixelFormat)
				{
					Bitmap img_new = new Bitmap(img.Width, img.Height, pixelFormat);
					imgCurrent = img_new;
					using (Graphics g = Graphics.FromImage(img_new))
						g.DrawImage(img, 0, 0, img.Width, img.Height);
				}
				else
					imgCurrent = (Bitmap)img.Clone();

				// One ColorEx per pixel, row by row, with no padding.
				data = new ColorEx[imgCurrent.Width * imgCurrent.Height];

				{
					byte* imgPtr;
					Rectangle rect = new Rectangle(0, 0, imgCurrent.Width, imgCurrent.Height);
					System.Drawing.Imaging.BitmapData bitmapData = imgCurrent.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

					IntPtr pixelIPtr1 = bitmapData.Scan0;
					imgPtr = (byte*)pixelIPtr1.ToPointer();

					bitmaptodata(imgPtr, data, bitmapData.Width, bitmapData.Stride, bitmapData.Height);
					imgCurrent.UnlockBits(bitmapData);
				}
			}
			public void InitAutoEffects(Image img)
			{
				InitAutoEffects(img, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			}

			/// <summary>
			/// Returns a clone of imgCurrent with data written over its pixels. datatobitmap writes
			/// 3 bytes per pixel, which matches the 24bpp format that every caller in this class
			/// passes to InitAutoEffects.
			/// </summary>
			unsafe public Bitmap CurImageToBitmap()
			{
				Bitmap ret = (Bitmap)imgCurrent.Clone();

				{
					byte* imgPtr;
					System.Drawing.Imaging.BitmapData bitmapData = ret.LockBits(
						new Rectangle(0, 0, ret.Width, ret.Height), 
						System.Drawing.Imaging.ImageLockMode.ReadWrite, 
						imgCurrent.PixelFormat);
					IntPtr pixelIPtr1 = bitmapData.Scan0;
					imgPtr = (byte*)pixelIPtr1.ToPointer();

					datatobitmap(imgPtr, data, bitmapData.Width, bitmapData.Stride, bitmapData.Height);
					ret.UnlockBits(bitmapData);
				}
				return ret;
			}

			// For autolevels purposes
			private int[] ClipHistogram(Histogram h, double percentage)
			{
				int i, back;
				int[] value = h.ColorOccurrence;

				int XL, XH;
				int[] pos;

				int len;
				int offset, highSum, lowSum;
				double limit;
				len = value.Length;
				pos = new int[len];
				lowSum = value[0];
				XL = 0;
				limit = percentage * h.pixelsCount / 100.0;
				if (lowSum < limit)
				{
					do
					{
						lowSum = value[XL] + lowSum;
						XL = XL + 1;
					}
					while (lowSum < limit);
				}
				XH = len - 1;
				highSum = value[XH];
				if (highSum < limit)
				{
					do
					{
						value = h.ColorOccurrence;
						highSum = value[XH] + highSum;
						pos[XH] = value.Length - 1;
						XH = XH - 1;
					}
					while (highSum < h.pixelsCount * percentage / 100.0);
				}
				i = 0;
				back = h.ColorOccurrence.Length;
				if (0 < back)
				{
					offset = -XL;
					do
					{
						if (i <= XL)
							pos[i] = 0;
						else if (i >= XH)
							pos[i] = back - 1;
						else
						{
							// offset is i - XL. With 256 bins, XL = 10 and XH = 200, bin 105 gives
							// 95 * 255 / 189 = 128.
							int mapped = offset * (back - 1) / (XH - XL - 1);
							if (mapped > back - 1) mapped = back - 1;
							if (mapped < 0) mapped = 0;
							pos[i] = mapped;
						}
						i = i + 1;
						offset = offset + 1;
						back = h.ColorOccurrence.Length;
					}
					while (i < back);
				}
				return pos;
			}

			/// <summary>
			/// Counts each channel of data into its own 256-bin histogram; InitAutoEffects must
			/// have filled data first.
			/// </summary>
			private Histogram[] BuildRGBHistograms()
			{
				Histogram[] histograms;
				histograms = new Histogram[3];
				histograms[0] = new Histogram();
				histograms[1] = new Histogram();
				histograms[2] = new Histogram();
				rgbhistogram(data, data.Length, histograms[0].ColorOccurrence, histograms[1].ColorOccurrence, histograms[2].ColorOccurrence);
				histograms[0].pixelsCount = data.Length;
				histograms[1].pixelsCount = data.Length;
				histograms[2].pixelsCount = data.Length;
				return histograms;
			}

			/// <summary>
			/// Allocates datahsl, converts every pixel, and counts hue into 510 bins and saturation
			/// and lightness into 256 bins each.
			/// </summary>
			private Histogram[] BuildHSLHistograms()
			{
				Histogram[] histograms;
				datahsl = new HSL[data.Length];
				datahsl[0].H = 0;
				datahsl[0].S = 0;
				datahsl[0].L = 0;
				histograms = new Histogram[3];
				histograms[0] = new Histogram(510);
				histograms[1] = new Histogram();
				histograms[2] = new Histogram();
				hslhistogram(data, datahsl, data.Length, histograms[0].ColorOccurrence, histograms[1].ColorOccurrence, histograms[2].ColorOccurrence);
				histograms[0].pixelsCount = data.Length;
				histograms[1].pixelsCount = data.Length;
				histograms[2].pixelsCount = data.Length;
				return histograms;
			}

			/// <summary>
			/// Adds the three channel histograms bin by bin. pixelsCount stays the pixel count
			/// while the bins sum to three times it, so ClipHistogram takes the clip percentage of
			/// the pixel count. With 1000 pixels and 0.5, limit is 5 of the 3000 counts.
			/// </summary>
			private Histogram BuildMonochromaticHistogram()
			{
				int i;
				Histogram histogram = new Histogram();
				Histogram[] histograms = BuildRGBHistograms();
				i = 0;
				if (i < histogram.ColorOccurrence.Length)
				{
					int[] ColorOccurrence = histogram.ColorOccurrence;
					do
					{
						ColorOccurrence[i] = histograms[0].ColorOccurrence[i] + ColorOccurrence[i];
						ColorOccurrence[i] = histograms[1].ColorOccurrence[i] + ColorOccurrence[i];
						ColorOccurrence[i] = histograms[2].ColorOccurrence[i] + ColorOccurrence[i];
						i = i + 1;
					}
					while (i < ColorOccurrence.Length);
				}
				histogram.pixelsCount = histograms[0].pixelsCount;
				return histogram;
			}

			/// <summary>
			/// Stretches each channel with its own table, cutting 0.1% at each end, then stores the
			/// result as imgCurrent and returns it.
			/// </summary>
			public Bitmap AutoLevels(Image img)
			{
				InitAutoEffects(img, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				int i;
				Histogram[] histograms = BuildRGBHistograms();
				int[] lut_R = ClipHistogram(histograms[0], 0.1);
				int[] lut_G = ClipHistogram(histograms[1], 0.1);
				int[] lut_B = ClipHistogram(histograms[2], 0.1);
				i = 0;
				if (i < data.Length)
				{
					do
					{
						// The lut values lie in 0 to 255, so the byte casts keep them exactly.
						data[i].R = (byte)lut_R[data[i].R];
						data[i].G = (byte)lut_G[data[i].G];
						data[i].B = (byte)lut_B[data[i].B];
						i = i + 1;
					}
					while (i < data.Length);
				}
				imgCurrent = CurImageToBitmap();
				return imgCurrent;
			}

			/// <summary>
			/// Uses one table, built from the combined histogram, for all three channels, so the
			/// channels are stretched alike. clip is the percentage cut at each end, and the
			/// overload without it uses 0.5.
			/// </summary>
			public Bitmap AutoContrast(Image img, double clip)
			{
				InitAutoEffects(img, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				return _AutoContrast(clip);
			}
			public Bitmap AutoContrast(Image img)
			{
				InitAutoEffects(img, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				return _AutoContrast(0.5);
			}

			/// <summary>
			/// Works on data as it stands, without reloading, so AutoWhiteBalance can run it after
			/// its own changes.
			/// </summary>
			private Bitmap _AutoContrast(double clip)
			{
				int i;
				int[] lut;
				Histogram histogram = BuildMonochromaticHistogram();
				lut = ClipHistogram(histogram, clip);
				i = 0;
				if (i < data.Length)
				{
					do
					{
						data[i].R = (byte)lut[data[i].R];
						data[i].G = (byte)lut[data[i].G];
						data[i].B = (byte)lut[data[i].B];
						i = i + 1;
					}
					while (i < data.Length);
				}

				imgCurrent = CurImageToBitmap();
				return imgCurrent;
			}

			/// <summary>
			/// Converts to HSL, stretches saturation with 0.01% clipped and lightness with 0.1%
			/// clipped, keeps the hue, and writes the result to dest. The return value is always 0.
			/// </summary>
			public int AutoColors(Image src, ref Image dest)
			{
				InitAutoEffects(src, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				int i;
				Histogram[] histograms = BuildHSLHistograms();
				int[] lut_L = ClipHistogram(histograms[2], 0.1);
				int[] lut_S = ClipHistogram(histograms[1], 0.01);
				i = 0;
				if (0 < data.Length)
				{
					do
					{
						// Hue is rescaled by 1/510 and S and L by 1/256 to get back to FromHSL's 0
						// to 1 inputs. Only S and L pass through the clipped lookup tables.
						data[i].FromHSL(datahsl[i].H * (1.0 / 510), lut_S[datahsl[i].S] * (1.0 / 256), lut_L[datahsl[i].L] * (1.0 / 256));
						i = i + 1;
					}
					while (i < data.Length);
				}
				dest = CurImageToBitmap();
				return 0;
			}

			/// <summary>
			/// Converts every pixel to L*a*b*, averages a and b over the image, and shifts each
			/// pixel's a and b against those means by 1.1 times the mean scaled by L / 100, so
			/// brighter pixels move more. For a mean a of 4 and a pixel with L = 50, a drops by 4 *
			/// 0.5 * 1.1 = 2.2. The result then goes through _AutoContrast with 0.3% clipped, and 0
			/// is returned.
			/// </summary>
			public int AutoWhiteBalance(Image src, ref Image dest)
			{
				InitAutoEffects(src, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				int i, k;
				double mid_a, mid_b, lightness;
				datalab = new DataLab[data.Length];
				mid_a = 0;
				mid_b = 0;
				i = 0;
				if (0 < data.Length)
				{
					do
					{
						data[i].ToLab(ref datalab[i].L, ref datalab[i].a, ref datalab[i].b);
						mid_a = datalab[i].a + mid_a;
						mid_b = datalab[i].b + mid_b;
						i = i + 1;
					}
					while (i < data.Length);
				}
				mid_a /= data.Length;
				mid_b /= data.Length;
				k = 0;
				if (0 < data.Length)
				{
					do
					{
						lightness = datalab[k].L / 100;
						data[k].FromLab(datalab[k].L, datalab[k].a + (mid_a * lightness) * -1.1, datalab[k].b + (lightness * mid_b) * -1.1);
						k = k + 1;
					}
					while (k < data.Length);
				}
				dest = _AutoContrast(0.3);
				return 0;
			}

			/// <summary>
			/// Replaces out-of-range parameters with fixed defaults and pre-smooths the pixels with
			/// the recursive filter when alpha is at least 0.1. It then builds the structure
			/// tensor, smooths it with sigma, reshapes it row by row with greycloopbody and runs
			/// the anisotropic smoothing. Returns null when src is null; otherwise the result is a
			/// new bitmap.
			/// </summary>
			public Image ImageDenoising(Image src, float amplitude, float sharpness, float anisotropy, float alpha, float sigma, float dl, float da, float gauss_prec, bool fast_approx)
			{
				if (src != null)
				{
					if (amplitude <= 0) amplitude = 20;
					if (sharpness < 0) sharpness = (float)0.2;
					if (anisotropy < 0 || anisotropy > 1) anisotropy = (float)0.9;
					if (alpha < 0) alpha = (float)0.1;
					if (sigma < 0) sigma = (float)1.5;
					if (dl <= 0) dl = (float)0.8;
					if (da <= 0) da = 30;
					if (gauss_prec <= 0) gauss_prec = 2;
					float[] img = ImageToArray(src);
					if (img == null) return null;

					int i;
					float[] G;
					int height;
					int width;
					float power1;
					float[] blurred;

					double coherence_anisotropic = Math.Max(sharpness, 1e-5f);
					power1 = (float)coherence_anisotropic * .5f;
					// power2 = power1 / (1 - anisotropy), with a tiny extra term so that
					// anisotropy 1 does not divide by zero. sharpness 0.2 gives power1 = 0.1, and
					// anisotropy 0.9 then gives power2 of about 1.
					float power2 = (float)(power1 / (1.0000001192092896 - anisotropy));
					height = src.Height;
					width = src.Width;

					if (width > 1 && alpha > 0 && !(alpha < 0.1))
						deriche(img, alpha, 1, 0, width, height);
					if (height > 1 && alpha > 0 && !(alpha < 0.1))
						deriche(img, alpha, 0, 0, width, height);
					G = get_structure_tensorXY(img, src.Width, src.Height);
					if (sigma > 0)
						G = blur(G, src.Width, src.Height, sigma, false);
					i = 0;
					if (0 < src.Height)
					{
						do
						{
							greycloopbody(G, src.Width, i, power1, power2);
							i = i + 1;
						}
						while (i < src.Height);
					}
					blurred = Blur_anisotropic(img, src.Width, src.Height, G, amplitude, dl, da, gauss_prec, fast_approx);
					return ArrayToImage(blurred, src.Width, src.Height);
				}
				return null;
				
			}

			#region Advanced rgb_histogram functions

			/// <summary>
			/// Gives hue in degrees from 0 to 360, or -1 for greys, with S and L in 0 to 1. Pure
			/// green (0, 255, 0) gives H = (0 - 0) / 1 + 2 = 2 sextants, so 120 degrees. The g &lt;
			/// b term adds 6 sextants so that hues just below red stay positive.
			/// </summary>
			unsafe private void rgbtohsl(byte R, byte G, byte B, ref double H, ref double S, ref double L)
			{
				double r = R / 255.0;
				double g = G / 255.0;
				double b = B / 255.0;
				double min_;
				double max_ = r < g ? g : r;
				min_ = r < g ? r : g;
				min_ = min_ > b ? b : min_;
				max_ = max_ < b ? b : max_;

				H = -1;
				S = 0;
				L = (max_ + min_) / 2;

				if (max_ != min_)
				{
					double d = max_ - min_;
					S = (L > 0.5) ? d / (2 - max_ - min_) : d / (max_ + min_);
					if (r == max_) H = (g - b) / d + (g < b ? 6 : 0);
					else if (g == max_) H = (b - r) / d + 2;
					else if (b == max_) H = (r - g) / d + 4;
					H *= 60;
					if (H > 360) H = 360;
				}
			}
			/// <summary>
			/// Converts each pixel, stores its hue bin and its rounded saturation and lightness
			/// bytes in datahsl, and counts them. A hue of 120 degrees falls in bin 120 * 510 / 360
			/// = 170. The hue array needs 510 entries and the other two need 256.
			/// </summary>
			unsafe private void hslhistogram(ColorEx[] data, HSL[] datahsl, int datalength, int[] ColorOccurrence_H, int[] ColorOccurrence_S, int[] ColorOccurrence_L)
			{
				int i;
				int hue, saturation, lightness;
				double H = 0, S = 0, L = 0;
				for (i = 0; i < datalength; i++)
				{
					rgbtohsl(data[i].R, data[i].G, data[i].B, ref H, ref S, ref L);
					// Hue in degrees is spread over the 510 hue bins, 0 to 509. Grey's -1 becomes 0.
					hue = (int)(Math.Max(H, 0) * 510 / 360);
					datahsl[i].H = hue;
					saturation = RoundToByte(S * 255);
					datahsl[i].S = RoundToByte(S * 255);
					lightness = RoundToByte(L * 255);
					datahsl[i].L = RoundToByte(L * 255);
					ColorOccurrence_H[hue] = ColorOccurrence_H[hue] + 1;
					ColorOccurrence_S[saturation] = ColorOccurrence_S[saturation] + 1;
					ColorOccurrence_L[lightness] = ColorOccurrence_L[lightness] + 1;
				}
			}
			#endregion
		};
	};
}
