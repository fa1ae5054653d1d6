/*
 * Exercises the image converter and its effects object through small synthetic bitmaps whose
 * expected pixels can be worked out by hand, plus one sample JPEG with EXIF data. Each in-memory
 * effect goes through Run, which asserts a zero return code and hands back the output image, and
 * Same compares colours channel by channel within a tolerance. File variants are checked by saving
 * a bitmap into a per-instance temporary folder, running the effect from that path onto itself and
 * reading the file back. The constructor builds the converter and folder that every test shares,
 * and Dispose releases both afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ConverterDLL;
using Xunit;
using FX = ConverterDLL.Converter.Effects;

namespace Tests
{
	public class ConverterTests : IDisposable
	{
		/// <summary>
		/// Resolved against the test output folder, so the sample file must be copied beside the
		/// test binaries; FileInfoExifAndErrors expects it to be a 16 by 8 JPEG.
		/// </summary>
		static readonly string Jpeg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "exif.jpg");
		readonly Converter converter;
		readonly FX fx;
		/// <summary>
		/// A fresh GUID per instance keeps concurrently running tests from writing into the same
		/// folder.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "conv" + Guid.NewGuid().ToString("N"));

		public ConverterTests()
		{
			int error = 0;
			// The constructor reports failure through the ref code rather than by throwing, so the
			// code is asserted before anything else runs.
			converter = new Converter(ref error);
			Assert.Equal(0, error);
			fx = converter._effects;
			Directory.CreateDirectory(dir);
		}

		/// <summary>
		/// Deleting recursively removes every file the tests wrote, including files overwritten in
		/// place by the F variants.
		/// </summary>
		public void Dispose() { converter.Dispose(); Directory.Delete(dir, true); }

		public static Bitmap Solid(int w, int h, Color c)
		{
			Bitmap b = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
			return b;
		}

		/// <summary>
		/// A 7 by 7 square with one odd pixel at its centre, so a 3 by 3 neighbourhood around it
		/// lies fully inside the image.
		/// </summary>
		static Bitmap Speck(Color back, Color speck)
		{
			Bitmap b = Solid(7, 7, back);
			b.SetPixel(3, 3, speck);
			return b;
		}

		static Color At(Image img, int x, int y) { return ((Bitmap)img).GetPixel(x, y); }
		static void Same(Color expected, Color actual, int tolerance = 0)
		{
			// Alpha is not compared, only the red, green and blue channels.
			Assert.True(Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance && Math.Abs(expected.B - actual.B) <= tolerance, expected + " != " + actual);
		}

		/// <summary>
		/// Matches the shape of the effect methods, which return an error code and write the result
		/// through a ref parameter; a lambda wraps any extra arguments.
		/// </summary>
		delegate int Effect(Image src, ref Image dst);
		static Image Run(Effect effect, Image src)
		{
			Image dst = null;
			Assert.Equal(0, effect(src, ref dst));
			return dst;
		}

		string Save(Image img, string name)
		{
			string file = Path.Combine(dir, name);
			// Only names ending in .png are saved as PNG; every other name is written as BMP.
			img.Save(file, name.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Bmp);
			return file;
		}

		[Fact]
		public void NegativeInvertsAPixelInMemoryAndOnFile()
		{
			Bitmap src = Solid(2, 2, Color.FromArgb(10, 100, 200));
			// Each channel becomes 255 minus itself: 10, 100, 200 give 245, 155, 55.
			Same(Color.FromArgb(245, 155, 55), At(Run((Image s, ref Image d) => fx.Negative(s, ref d), src), 1, 1));
			string file = Save(src, "n.png");
			Assert.Equal(0, fx.NegativeF(file, file));
			using (Bitmap back = new Bitmap(file))
			{
				Same(Color.FromArgb(245, 155, 55), back.GetPixel(0, 0));
				// Writing back to the same path must keep the file's PNG format.
				Assert.Equal(ImageFormat.Png.Guid, back.RawFormat.Guid);
			}
		}

		[Fact]
		public void FlipModes()
		{
			Bitmap src = Solid(2, 2, Color.Black);
			src.SetPixel(0, 0, Color.Red);
			// The red pixel at the top-left corner should move to (1,0) horizontally, (0,1)
			// vertically and (1,1) for both.
			Same(Color.Red, At(Run((Image s, ref Image d) => fx.Flip(s, ref d, FX.FLIP_MODE.FLIP_HORIZONTAL), src), 1, 0));
			Same(Color.Red, At(Run((Image s, ref Image d) => fx.Flip(s, ref d, FX.FLIP_MODE.FLIP_VERTICAL), src), 0, 1));
			Same(Color.Red, At(Run((Image s, ref Image d) => fx.Flip(s, ref d, FX.FLIP_MODE.FLIP_BOTH), src), 1, 1));
		}

		[Fact]
		public void RotateTurnsOnACanvasThatHoldsTheImage()
		{
			Bitmap src = Solid(4, 2, Color.Blue);
			src.SetPixel(0, 0, Color.Red);
			// An angle of -90 turns a 4 by 2 image into 2 by 4, and the top-left red pixel lands
			// at (1,0), the top-right corner.
			Image cw = Run((Image s, ref Image d) => fx.Rotate(s, ref d, -90, Color.White), src);
			Assert.Equal(new Size(2, 4), cw.Size);
			Same(Color.Red, At(cw, 1, 0));
			Same(Color.Blue, At(cw, 0, 3));
			Image turned = Run((Image s, ref Image d) => fx.Rotate(s, ref d, 45, Color.White), Solid(10, 10, Color.Blue));
			// A 10 by 10 square turned 45 degrees spans a diagonal of about 14.14, so the canvas
			// is expected to be 15 wide, with the corners filled by the given white background.
			Assert.Equal(15, turned.Width);
			Same(Color.White, At(turned, 0, 0));
			Same(Color.Blue, At(turned, 7, 7));
		}

		[Fact]
		public void ResizeEveryModeAndRatio()
		{
			Bitmap src = Solid(8, 6, Color.FromArgb(40, 80, 120));
			foreach (FX.RESIZE_MODE mode in Enum.GetValues(typeof(FX.RESIZE_MODE)))
			{
				Image r = Run((Image s, ref Image d) => fx.Resize(s, ref d, 13, 3, mode), src);
				Assert.Equal(new Size(13, 3), r.Size);
				// A solid colour must survive every resampling mode within one level at an
				// interior pixel.
				Same(Color.FromArgb(40, 80, 120), At(r, 6, 1), 1);
			}
			// Fifty percent of 8 by 6 gives 4 by 3; the file call below uses 25 and 50 percent for
			// 2 by 3.
			Assert.Equal(new Size(4, 3), Run((Image s, ref Image d) => fx.ResizeRatio(s, ref d, 50, 50, FX.RESIZE_MODE.RESIZE_LANCZOS), src).Size);
			string file = Save(src, "r.bmp");
			Assert.Equal(0, fx.ResizeRatioF(file, file, 25, 50, FX.RESIZE_MODE.RESIZE_BILINEAR));
			using (Bitmap back = new Bitmap(file)) Assert.Equal(new Size(2, 3), back.Size);
		}

		[Fact]
		public void CropMarginsPercentAndAutoCrop()
		{
			Bitmap src = Solid(10, 10, Color.White);
			src.SetPixel(3, 2, Color.Red);
			src.SetPixel(5, 6, Color.Black);
			// Margins are left, top, right, bottom: 10-3-1 gives 6 wide and 10-2-1 gives 7 high,
			// so the red pixel at (3,2) becomes the new origin.
			Image c = Run((Image s, ref Image d) => fx.Crop(s, ref d, 3, 2, 1, 1), src);
			Assert.Equal(new Size(6, 7), c.Size);
			Same(Color.Red, At(c, 0, 0));
			// Percent margins: 50 percent off the left leaves 5 columns, 20 percent off the bottom
			// leaves 8 rows.
			Assert.Equal(new Size(5, 8), Run((Image s, ref Image d) => fx.CropRatio(s, ref d, 50, 0, 0, 20), src).Size);
			Image dst = null;
			// Left and right margins of 6 each exceed the width of 10, so a nonzero error is
			// expected.
			Assert.NotEqual(0, fx.Crop(src, ref dst, 6, 0, 6, 0));
			// With white as background, the box around the red pixel at (3,2) and the black one at
			// (5,6) is 3 wide and 5 high.
			Image a = Run((Image s, ref Image d) => fx.AutoCrop(s, ref d, Color.White, 10), src);
			Assert.Equal(new Size(3, 5), a.Size);
			Same(Color.Red, At(a, 0, 0));
		}

		[Fact]
		public void ToneCurves()
		{
			Bitmap src = Solid(1, 1, Color.FromArgb(64, 128, 192));
			// Brightness 50 adds 50 to each channel: 64, 128, 192 become 114, 178, 242.
			Same(Color.FromArgb(114, 178, 242), At(Run((Image s, ref Image d) => fx.Brightness(s, ref d, 50), src), 0, 0));
			Color c = At(Run((Image s, ref Image d) => fx.Contrast(s, ref d, 64), src), 0, 0);
			// Contrast pushes channels away from the midpoint 128, which itself stays put.
			Assert.True(c.R < 64 && c.G == 128 && c.B > 192);
			Color g = At(Run((Image s, ref Image d) => fx.Gamma(s, ref d, 2.0), src), 0, 0);
			// Gamma 2.0 here means 255 times the square root of the value over 255: 64 gives about
			// 128, 128 about 181, 192 about 222.
			Same(Color.FromArgb(128, 181, 222), g, 1);
			// Adjust with zero brightness and contrast must give the same result as Gamma alone.
			Same(g, At(Run((Image s, ref Image d) => fx.Adjust(s, ref d, 0, 0, 2.0), src), 0, 0));
			Assert.True(At(Run((Image s, ref Image d) => fx.LogCorrection(s, ref d), src), 0, 0).R > 64);
		}

		[Fact]
		public void ColourChanges()
		{
			Bitmap red = Solid(1, 1, Color.FromArgb(255, 0, 0));
			// A hue change of 100 turns pure red into cyan, and saturation -100 leaves a mid grey.
			Same(Color.FromArgb(0, 255, 255), At(Run((Image s, ref Image d) => fx.AdjustHLS(s, ref d, 100, 0, 0), red), 0, 0), 1);
			Same(Color.FromArgb(128, 128, 128), At(Run((Image s, ref Image d) => fx.AdjustHLS(s, ref d, 0, 0, -100), red), 0, 0), 1);
			Same(Color.FromArgb(128, 228, 128), At(Run((Image s, ref Image d) => fx.Balance(s, ref d, Color.FromArgb(128, 228, 128)), Solid(1, 1, Color.Gray)), 0, 0), 1);
			Color sepia = At(Run((Image s, ref Image d) => fx.Sepia(s, ref d, 100, Color.White), red), 0, 0);
			// Full-strength sepia towards white is expected to give equal channels.
			Assert.True(sepia.R == sepia.G && sepia.G == sepia.B);
		}

		[Fact]
		public void HistogramStretches()
		{
			Bitmap src = Solid(2, 1, Color.FromArgb(100, 100, 100));
			src.SetPixel(1, 0, Color.FromArgb(150, 150, 150));
			Effect[] stretches = {
				(Image s, ref Image d) => fx.Normalize(s, ref d),
				(Image s, ref Image d) => fx.Equalize(s, ref d),
				(Image s, ref Image d) => { d = fx.AutoLevels(s); return 0; },
				(Image s, ref Image d) => { d = fx.AutoContrast(s); return 0; } };
			foreach (Effect e in stretches)
			{
				Image r = Run(e, src);
				// Whatever the method, the darker of two greys should go near black and the
				// lighter near white.
				Assert.True(At(r, 0, 0).R < 20 && At(r, 1, 0).R > 235, At(r, 0, 0) + " " + At(r, 1, 0));
			}
		}

		[Fact]
		public void NeighbourhoodFilters()
		{
			Bitmap speck = Speck(Color.White, Color.Black);
			// Both median shapes replace the lone black pixel with the surrounding white.
			Same(Color.White, At(Run((Image s, ref Image d) => fx.MedianBox(s, ref d, 3), speck), 3, 3));
			Same(Color.White, At(Run((Image s, ref Image d) => fx.MedianCross(s, ref d, 3), speck), 3, 3));
			Image min = Run((Image s, ref Image d) => fx.Minimum(s, ref d, 3), speck);
			// The minimum filter spreads the black pixel over its 3 by 3 neighbourhood, so (2,2)
			// turns black while (1,1), two steps away, stays white.
			Same(Color.Black, At(min, 2, 2));
			Same(Color.White, At(min, 1, 1));
			Same(Color.White, At(Run((Image s, ref Image d) => fx.Maximum(s, ref d, 3), speck), 3, 3));
			// One black among nine pixels averages to 255 times 8/9, about 227.
			Same(Color.FromArgb(227, 227, 227), At(Run((Image s, ref Image d) => fx.Average(s, ref d, 3), speck), 2, 2), 1);
			Image gauss = Run((Image s, ref Image d) => fx.GaussianBlur(s, ref d, 5), speck);
			Assert.True(At(gauss, 3, 3).R > 0 && At(gauss, 2, 3).R < 255 && At(gauss, 0, 0).R == 255);
		}

		[Fact]
		public void BlursSoftenAndSharpen()
		{
			Bitmap speck = Speck(Color.Black, Color.FromArgb(0, 0, 255));
			Image blur = Run((Image s, ref Image d) => fx.Blur(s, ref d, 100), speck);
			// Blurring must spread only the blue channel; red stays zero beside the speck.
			Assert.True(At(blur, 3, 3).B < 255 && At(blur, 2, 3).B > 0 && At(blur, 2, 3).R == 0);
			Image soft = Run((Image s, ref Image d) => fx.Soften(s, ref d, 100), speck);
			Assert.True(At(soft, 3, 3).B < 255 && At(soft, 2, 3).B > 0);
			Bitmap grey = Speck(Color.FromArgb(100, 100, 100), Color.FromArgb(120, 120, 120));
			Effect[] sharpen = {
				(Image s, ref Image d) => fx.Sharpen(s, ref d, 100),
				(Image s, ref Image d) => fx.EnhanceDetail(s, ref d),
				(Image s, ref Image d) => fx.EnhanceFocus(s, ref d),
				(Image s, ref Image d) => fx.FocusRestoration(s, ref d) };
			foreach (Effect e in sharpen)
			{
				Image r = Run(e, grey);
				// Each sharpening method must raise the brighter centre above 120 while leaving
				// the flat corner untouched at 100.
				Assert.True(At(r, 3, 3).R > 120 && At(r, 0, 0).R == 100, At(r, 3, 3).ToString());
			}
			string file = Save(speck, "b.png");
			Assert.Equal(0, fx.BlurF(file, file, 100));
			using (Bitmap back = new Bitmap(file)) Assert.True(back.GetPixel(2, 3).B > 0);
		}

		[Fact]
		public void EmbossAndEdges()
		{
			Bitmap flat = Solid(5, 5, Color.FromArgb(90, 90, 90));
			// Embossing a flat area gives no relief, so it lands on mid grey 128.
			Same(Color.FromArgb(128, 128, 128), At(Run((Image s, ref Image d) => fx.Emboss(s, ref d), flat), 2, 2));
			Same(Color.FromArgb(128, 128, 128), At(Run((Image s, ref Image d) => fx.EmbossMore(s, ref d), flat), 2, 2));
			foreach (FX.EDGE_DETECT level in Enum.GetValues(typeof(FX.EDGE_DETECT)))
			{
				Same(Color.Black, At(Run((Image s, ref Image d) => fx.EdgeDetect(s, ref d, level), flat), 2, 2));
				// Each edge level must keep a flat area black and an isolated white pixel at full
				// brightness.
				Assert.Equal(255, At(Run((Image s, ref Image d) => fx.EdgeDetect(s, ref d, level), Speck(Color.Black, Color.White)), 3, 3).R);
			}
		}

		[Fact]
		public void AutomaticCorrectionsOnFile()
		{
			Bitmap src = Solid(4, 4, Color.FromArgb(120, 100, 80));
			src.SetPixel(0, 0, Color.FromArgb(160, 140, 120));
			string file = Save(src, "a.png");
			Assert.Equal(0, fx.AutoLevelsF(file, file));
			// The lighter corner pixel should stretch towards white and the rest towards black.
			using (Bitmap back = new Bitmap(file)) Assert.True(back.GetPixel(0, 0).R > 235 && back.GetPixel(1, 1).R < 20);
			Assert.Equal(0, fx.AutoContrastF(file, file));
			Assert.Equal(0, fx.AutoWhiteBalanceF(file, file));
			Assert.Equal(0, fx.AutoColorsF(file, file));
			Assert.Equal(0, fx.ImageDenoisingF(file, file));
			// The chained automatic corrections must keep the image size.
			using (Bitmap back = new Bitmap(file)) Assert.Equal(new Size(4, 4), back.Size);
		}

		[Fact]
		public void AutomaticCorrectionsKeepHueNeutralGreysAndPaddedRows()
		{
			Bitmap greens = Solid(3, 1, Color.FromArgb(30, 30, 30));
			greens.SetPixel(1, 0, Color.FromArgb(60, 160, 60));
			greens.SetPixel(2, 0, Color.FromArgb(230, 230, 230));
			Color green = At(Run(fx.AutoColors, greens), 1, 0);
			// Colour correction must leave the middle pixel clearly green rather than neutralising
			// it.
			Assert.True(green.G > green.R + 40 && green.G > green.B + 40, green.ToString());

			Bitmap greys = Solid(3, 1, Color.Black);
			greys.SetPixel(1, 0, Color.FromArgb(128, 128, 128));
			greys.SetPixel(2, 0, Color.White);
			for (int x = 0; x < 3; x++)
			{
				Color c = At(Run(fx.AutoWhiteBalance, greys), x, 0);
				// White balance on pure greys must keep every pixel neutral.
				Assert.True(Math.Abs(c.R - c.G) <= 1 && Math.Abs(c.G - c.B) <= 1, c.ToString());
			}

			// Rows of 5 pixels are 15 bytes, padded to 16 in the bitmap.
			Image smooth = fx.ImageDenoising(Solid(5, 5, Color.FromArgb(100, 150, 200)), 0, -1, -1, -1, -1, 0, 0, 0, true);
			Same(Color.FromArgb(100, 150, 200), At(smooth, 4, 4), 2);
			Same(Color.FromArgb(100, 150, 200), At(smooth, 0, 2), 2);
		}

		[Fact]
		public void ConvertInMemoryShowsTheFormatsLoss()
		{
			Bitmap src = Solid(16, 16, Color.White);
			for (int i = 0; i < 16; i++) src.SetPixel(i, i, Color.Red);
			Converter.SAVE_PARAMS p = new Converter.SAVE_PARAMS();
			Converter.InitConvertParams(ref p);
			p.FormatName = "jpeg";
			p.Quality = 5;
			Image low = Run((Image s, ref Image d) => fx.Convert(s, ref d, p), src);
			p.Quality = 100;
			Image high = Run((Image s, ref Image d) => fx.Convert(s, ref d, p), src);
			// Red pixels run along the diagonal, so (5,5) is red and ideally has zero green;
			// quality 5 should drift further from that than quality 100.
			Assert.True(Math.Abs(At(low, 5, 5).G - 0) > Math.Abs(At(high, 5, 5).G - 0));
		}

		[Fact]
		public void SaveAndConvertToEveryFormatReadBack()
		{
			Bitmap src = Solid(8, 8, Color.FromArgb(200, 30, 30));
			string png = Save(src, "c.png");
			Converter.SAVE_PARAMS p = new Converter.SAVE_PARAMS();
			Converter.InitConvertParams(ref p);
			foreach (string format in new[] { "bmp", "gif", "jpeg", "png", "tiff", "ico" })
			{
				p.FormatName = format;
				string saved = Path.Combine(dir, "s." + format), converted = Path.Combine(dir, "c." + format);
				// Each of the six format names is written both directly from the bitmap and by
				// converting the PNG copy.
				Assert.Equal(0, Converter.SaveImg(saved, src, p));
				Assert.Equal(0, fx.ConvertF(png, converted, p));
				foreach (string file in new[] { saved, converted })
				{
					Image back = null;
					Assert.Equal(0, Converter.LoadImg(file, ref back));
					Assert.Equal(new Size(8, 8), back.Size);
					// Tolerance 24 allows for lossy JPEG and the reduced palettes of some formats.
					Same(Color.FromArgb(200, 30, 30), At(back, 4, 4), 24);
					Converter.FILE_INFO info = new Converter.FILE_INFO();
					Assert.Equal(0, converter.GetFileInfo(file, ref info));
					// Reading the file info back must report the same format name used to write
					// it.
					Assert.Equal(format, info.FormatName);
				}
			}
		}

		[Fact]
		public void FileInfoExifAndErrors()
		{
			Converter.FILE_INFO info = new Converter.FILE_INFO();
			Assert.Equal(0, converter.GetFileInfo(Jpeg, ref info));
			Assert.Equal(16, info.Width);
			Assert.Equal(8, info.Height);
			Assert.Equal("jpeg", info.FormatName);
			Assert.Equal((uint)new FileInfo(Jpeg).Length, info.FileSize);
			Assert.Equal(3, info.ComponentsPerPixel);
			Assert.Equal(8, info.BitsPerComponent);
			Assert.Equal("JPEG", info.CompressionDescription);
			Assert.Equal(1, info.NumberOfImages);
			Assert.Equal(6, converter.NumberOfFormats());

			Converter.EXIF_DATA exif = new Converter.EXIF_DATA();
			Assert.Equal(0, converter.GetExifData(Jpeg, ref exif, Converter.ExifEntryCategory.EXIF_IFD_0 | Converter.ExifEntryCategory.EXIF_MAIN_IFD));
			// The item count field must agree with the number of items in the list.
			Assert.Equal((uint)exif.Items.Count, exif.NumberOfItems);
			Assert.Contains(exif.Items, e => e.Tag == 0x010F && e.Value == "TestCam");
			Assert.Contains(exif.Items, e => e.Tag == 0x9003 && e.Value == "2004:05:17 14:03:59");

			Image img = null;
			int error = Converter.LoadImg(Path.Combine(dir, "missing.png"), ref img);
			Assert.NotEqual(0, error);
			// An error code from a missing file must map to a non-empty message.
			Assert.NotEqual("", converter.GetError(error));
			Assert.NotEqual(0, fx.NegativeF(Path.Combine(dir, "missing.png"), Path.Combine(dir, "out.png")));
		}
	}
}
