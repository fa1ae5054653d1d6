/*
 * Wraps an imaging library so that images can be handled either as System.Drawing Image objects or
 * as files. LoadImg and SaveImg pass through the library's bitmap and a device-dependent HBITMAP.
 * In Effects, each operation is one delegate that runs two ways: Apply converts an Image to a
 * library bitmap and back, and ApplyF goes from file to file. Managed lets Image-based routines
 * act as such a delegate by swapping the bitmap behind a double pointer. Results are int status
 * codes where 0 means success, and each method frees the native strings and bitmaps it created.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using GFL = Accusoft.ThunderDotNet.GFLSDKNamespace;

namespace ConverterDLL
{
	public partial class Converter
	{
		/// <summary>
		/// Loads a file into an image; 0, or the library's error code.
		/// </summary>
		unsafe public static int LoadImg(string src, ref Image img)
		{
			// Starts null so gflLoadBitmap can fill it through &bmp.
			GFL.GFL_BITMAP* bmp = null;
			GFL.GFL_FILE_INFORMATION info;
			sbyte* _src = toChars(src);
			int err = GFL.gflLoadBitmap(_src, &bmp, &info);
			// Freed right after the call and before the error check, so the native copy of the
			// path is released on both paths.
			Marshal.FreeHGlobal((IntPtr)_src);
			// On a load error img keeps whatever the caller passed in.
			if (err != 0) return err;
			GFL.GFL_BITMAP* rgb = bmp;
			err = ChangeToRGB(bmp, &rgb);
			// img is set only when ChangeToRGB returned 0; ToImage can still give null, and err
			// stays 0 in that case.
			if (err == 0) img = ToImage(rgb);
			if (rgb != bmp) FreeGFLBitmap(rgb);
			FreeGFLBitmap(bmp);
			return err;
		}

		/// <summary>
		/// Writes the image in save_params.FormatName with those parameters.
		/// </summary>
		unsafe public static int SaveImg(string dest, Image img, SAVE_PARAMS save_params)
		{
			// This bitmap belongs to SaveImg and is freed after the save, whatever err is.
			GFL.GFL_BITMAP* bmp = ToGFL(img);
			GFL.GFL_SAVE_PARAMS gfl_save_params;
			// Defaults are filled first, so any field that _SetParameters leaves alone keeps the
			// library's default value.
			GFL.gflGetDefaultSaveParams(&gfl_save_params);
			_SetParameters(save_params, &gfl_save_params);
			sbyte* _dest = toChars(dest);
			int err = GFL.gflSaveBitmap(_dest, bmp, &gfl_save_params);
			Marshal.FreeHGlobal((IntPtr)_dest);
			FreeGFLBitmap(bmp);
			return err;
		}

		/// <summary>
		/// The library's default save parameters.
		/// </summary>
		unsafe public static void InitConvertParams(ref SAVE_PARAMS save_params)
		{
			// A local library struct holding the defaults is passed, with save_params, to
			// _InitConvertParams.
			GFL.GFL_SAVE_PARAMS gfl_save_params;
			GFL.gflGetDefaultSaveParams(&gfl_save_params);
			_InitConvertParams(ref save_params, &gfl_save_params);
		}

		/// <summary>
		/// Goes Image to HBITMAP to library bitmap; the HBITMAP is freed here, and the status of
		/// gflConvertDDBIntoBitmap is ignored, so the result can stay null.
		/// </summary>
		unsafe private static GFL.GFL_BITMAP* ToGFL(Image img)
		{
			HBITMAP* hBitmap = getHBitmap(img);
			GFL.GFL_BITMAP* bmp = null;
			GFL.gflConvertDDBIntoBitmap(hBitmap, &bmp);
			FreeHBitmap(&hBitmap);
			return bmp;
		}

		/// <summary>
		/// Reverse of ToGFL; returns null when the library conversion gives a nonzero status.
		/// </summary>
		unsafe private static Image ToImage(GFL.GFL_BITMAP* bmp)
		{
			HBITMAP* hBitmap = null;
			if (GFL.gflConvertBitmapIntoDDB(bmp, &hBitmap) != 0) return null;
			Image img = getImage(hBitmap);
			FreeHBitmap(&hBitmap);
			return img;
		}

		unsafe public partial class Effects
		{
			/// <summary>
			/// Takes a pointer to the bitmap pointer so an effect can replace the bitmap, as
			/// Managed does; the caller then frees the replacement.
			/// </summary>
			private delegate int GFLEffect(GFL.GFL_BITMAP** bmp);

			/// <summary>
			/// Runs an effect of the library on an image; dst gets the result.
			/// </summary>
			private int Apply(Image src, ref Image dst, GFLEffect effect)
			{
				GFL.GFL_BITMAP* bmp = ToGFL(src);
				int err = effect(&bmp);
				if (err == 0) dst = ToImage(bmp);
				FreeGFLBitmap(bmp);
				return err;
			}

			/// <summary>
			/// Runs an effect on the file fin and writes fout in fin's format with DefaultSaveParams.
			/// </summary>
			private int ApplyF(string fin, string fout, GFLEffect effect)
			{
				GFL.GFL_BITMAP* bmp = null;
				GFL.GFL_FILE_INFORMATION info;
				GFL.GFL_SAVE_PARAMS gfl_save_params;
				sbyte* _fin = toChars(fin);
				int err = GFL.gflLoadBitmap(_fin, &bmp, &info);
				Marshal.FreeHGlobal((IntPtr)_fin);
				// A load error returns before anything is written to fout.
				if (err != 0) return err;
				// When the effect fails, its status is returned and fout is not written.
				err = effect(&bmp);
				if (err == 0)
				{
					GFL.gflGetDefaultSaveParams(&gfl_save_params);
					// PrepareToSave gets fin, the loaded file's info and &bmp, so it can set the
					// output parameters and can also replace the bitmap before the save.
					PrepareToSave(fin, &bmp, &gfl_save_params, &info);
					sbyte* _fout = toChars(fout);
					err = GFL.gflSaveBitmap(_fout, bmp, &gfl_save_params);
					Marshal.FreeHGlobal((IntPtr)_fout);
				}
				FreeGFLBitmap(bmp);
				return err;
			}

			/// <summary>
			/// Puts an effect written over Image in place of the library's bitmap.
			/// </summary>
			private static int Managed(GFL.GFL_BITMAP** bmp, Func<Image, Image> effect)
			{
				// If the conversion fails, 7 is returned and *bmp is left as it was, so the caller
				// still frees the original.
				Image img = ToImage(*bmp);
				if (img == null) return 7;
				Image result = effect(img);
				// The old bitmap is freed before being replaced; from here on 0 is returned even
				// if ToGFL gives null.
				FreeGFLBitmap(*bmp);
				*bmp = ToGFL(result);
				return 0;
			}

			/// <summary>
			/// Fills the library's color struct from a Color through _SetColor; Rotate, Sepia,
			/// Balance and AutoCrop pass it by address.
			/// </summary>
			private GFL.GFL_COLOR GFLColor(Color color)
			{
				GFL.GFL_COLOR c;
				_SetColor(color, &c);
				return c;
			}

			/// <summary>
			/// Each operation below comes in a pair with one shared delegate: the plain name works
			/// on Images through Apply, and the F suffix works on files through ApplyF.
			/// </summary>
			public int Resize(Image src, ref Image dest, int width, int height, RESIZE_MODE method) { return Apply(src, ref dest, b => GFL.gflResize(*b, null, width, height, (int)method, 0)); }
			public int ResizeF(string fin, string fout, int width, int height, RESIZE_MODE method) { return ApplyF(fin, fout, b => GFL.gflResize(*b, null, width, height, (int)method, 0)); }
			public int ResizeRatioF(string fin, string fout, float width_ratio, float height_ratio, RESIZE_MODE method)
			{
				// There is no library call here: the Image-based ResizeRatio runs inside Managed,
				// its own status is dropped, and only dest is used.
				return ApplyF(fin, fout, b => Managed(b, img => { Image dest = null; ResizeRatio(img, ref dest, width_ratio, height_ratio, method); return dest; }));
			}

			/// <summary>
			/// FLIP_HORIZONTAL runs only the horizontal flip and FLIP_VERTICAL only the vertical
			/// one; any other value runs both, and the vertical flip runs only if the horizontal
			/// one returned 0.
			/// </summary>
			private static int Flip(GFL.GFL_BITMAP* bmp, FLIP_MODE mode)
			{
				int err = 0;
				if (mode != FLIP_MODE.FLIP_VERTICAL) err = GFL.gflFlipHorizontal(bmp, null);
				if (err == 0 && mode != FLIP_MODE.FLIP_HORIZONTAL) err = GFL.gflFlipVertical(bmp, null);
				return err;
			}
			/// <summary>
			/// The lambda calls the static Flip overload with the bitmap that *b points at.
			/// </summary>
			public int Flip(Image src, ref Image dest, FLIP_MODE mode) { return Apply(src, ref dest, b => Flip(*b, mode)); }
			public int FlipF(string fin, string fout, FLIP_MODE mode) { return ApplyF(fin, fout, b => Flip(*b, mode)); }

			private int Rotate(GFL.GFL_BITMAP* bmp, int angle, Color background)
			{
				GFL.GFL_COLOR c = GFLColor(background);
				return GFL.gflRotate(bmp, null, angle, &c);
			}
			public int Rotate(Image src, ref Image dest, int angle, Color background) { return Apply(src, ref dest, b => Rotate(*b, angle, background)); }
			public int RotateF(string fin, string fout, int angle, Color background) { return ApplyF(fin, fout, b => Rotate(*b, angle, background)); }

			/// <summary>
			/// These single-call effects pass their arguments straight through, with null as each
			/// call's second argument.
			/// </summary>
			public int Brightness(Image src, ref Image dest, int brightness) { return Apply(src, ref dest, b => GFL.gflBrightness(*b, null, brightness)); }
			public int BrightnessF(string fin, string fout, int brightness) { return ApplyF(fin, fout, b => GFL.gflBrightness(*b, null, brightness)); }
			public int Contrast(Image src, ref Image dest, int contrast) { return Apply(src, ref dest, b => GFL.gflContrast(*b, null, contrast)); }
			public int ContrastF(string fin, string fout, int contrast) { return ApplyF(fin, fout, b => GFL.gflContrast(*b, null, contrast)); }
			public int Gamma(Image src, ref Image dest, double gamma) { return Apply(src, ref dest, b => GFL.gflGamma(*b, null, gamma)); }
			public int GammaF(string fin, string fout, double gamma) { return ApplyF(fin, fout, b => GFL.gflGamma(*b, null, gamma)); }
			public int Negative(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflNegative(*b, null)); }
			public int NegativeF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflNegative(*b, null)); }

			private int Sepia(GFL.GFL_BITMAP* bmp, int percent, Color color)
			{
				GFL.GFL_COLOR c = GFLColor(color);
				return GFL.gflSepia(bmp, null, percent, &c);
			}
			/// <summary>
			/// percent and color are captured by the lambda; the color is converted only when the
			/// effect runs.
			/// </summary>
			public int Sepia(Image src, ref Image dest, int percent, Color color) { return Apply(src, ref dest, b => Sepia(*b, percent, color)); }
			public int SepiaF(string fin, string fout, int percent, Color color) { return ApplyF(fin, fout, b => Sepia(*b, percent, color)); }

			/// <summary>
			/// The image as the format and parameters make it: written and read back.
			/// </summary>
			public int Convert(Image src, ref Image dest, SAVE_PARAMS save_params)
			{
				// Path.GetTempFileName creates the file; it is deleted after both success and
				// error codes, and dest is set only if both the save and the load succeed.
				string tmp = Path.GetTempFileName();
				int err = SaveImg(tmp, src, save_params);
				if (err == 0) err = LoadImg(tmp, ref dest);
				File.Delete(tmp);
				return err;
			}

			public int ConvertF(string fin, string fout, SAVE_PARAMS save_params)
			{
				Image img = null;
				// LoadImg converts to RGB first, so the output is written from the RGB copy with
				// save_params.
				int err = LoadImg(fin, ref img);
				if (err == 0) err = SaveImg(fout, img, save_params);
				return err;
			}

			/// <summary>
			/// Brightness, contrast and gamma are applied in one library call.
			/// </summary>
			public int Adjust(Image src, ref Image dest, int brightness, int contrast, double gamma) { return Apply(src, ref dest, b => GFL.gflAdjust(*b, null, brightness, contrast, gamma)); }
			public int AdjustF(string fin, string fout, int brightness, int contrast, double gamma) { return ApplyF(fin, fout, b => GFL.gflAdjust(*b, null, brightness, contrast, gamma)); }
			/// <summary>
			/// Only file forms exist for these two; Managed runs the Image-based routine on the
			/// loaded bitmap.
			/// </summary>
			public int AutoContrastF(string fin, string fout) { return ApplyF(fin, fout, b => Managed(b, img => AutoContrast(img))); }
			public int AutoLevelsF(string fin, string fout) { return ApplyF(fin, fout, b => Managed(b, img => AutoLevels(img))); }
			public int Equalize(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflEqualize(*b, null)); }
			public int EqualizeF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflEqualize(*b, null)); }
			public int Normalize(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflNormalize(*b, null)); }
			public int NormalizeF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflNormalize(*b, null)); }

			private int Balance(GFL.GFL_BITMAP* bmp, Color color)
			{
				GFL.GFL_COLOR c = GFLColor(color);
				return GFL.gflBalance(bmp, null, &c);
			}
			public int Balance(Image src, ref Image dest, Color color) { return Apply(src, ref dest, b => Balance(*b, color)); }
			public int BalanceF(string fin, string fout, Color color) { return ApplyF(fin, fout, b => Balance(*b, color)); }

			public int AdjustHLS(Image src, ref Image dest, int h, int l, int s) { return Apply(src, ref dest, b => GFL.gflAdjustHLS(*b, null, h, l, s)); }
			public int AdjustHLSF(string fin, string fout, int h, int l, int s) { return ApplyF(fin, fout, b => GFL.gflAdjustHLS(*b, null, h, l, s)); }
			public int LogCorrection(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflLogCorrection(*b, null)); }
			public int LogCorrectionF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflLogCorrection(*b, null)); }

			private int AutoCrop(GFL.GFL_BITMAP* bmp, Color color, int tolerance)
			{
				GFL.GFL_COLOR c = GFLColor(color);
				return GFL.gflAutoCrop(bmp, null, &c, tolerance);
			}
			public int AutoCrop(Image src, ref Image dest, Color color, int tolerance) { return Apply(src, ref dest, b => AutoCrop(*b, color, tolerance)); }
			public int AutoCropF(string fin, string fout, Color color, int tolerance) { return ApplyF(fin, fout, b => AutoCrop(*b, color, tolerance)); }

			/// <summary>
			/// Crops left, top, right and bottom margins (in pixels) off the image.
			/// </summary>
			private static int Crop(GFL.GFL_BITMAP* bmp, int left, int top, int right, int bottom)
			{
				// Margins become a rectangle: for a 100x80 bitmap with left 10, top 5, right 20,
				// bottom 5, the crop starts at (10,5) and is 70x70.
				return GFL.gflCrop(bmp, null, left, top, bmp->Width - left - right, bmp->Height - top - bottom);
			}
			public int Crop(Image src, ref Image dest, int left, int top, int right, int bottom) { return Apply(src, ref dest, b => Crop(*b, left, top, right, bottom)); }
			public int CropF(string fin, string fout, int left, int top, int right, int bottom) { return ApplyF(fin, fout, b => Crop(*b, left, top, right, bottom)); }

			/// <summary>
			/// The same margins in percent of the width and height.
			/// </summary>
			private static int CropRatio(GFL.GFL_BITMAP* bmp, float left, float top, float right, float bottom)
			{
				// Percentages become pixels with truncation: for a width of 200, left 12.5 gives
				// (int)25.0 = 25, and 12.4 gives 24.
				return Crop(bmp, (int)(bmp->Width * left / 100), (int)(bmp->Height * top / 100), (int)(bmp->Width * right / 100), (int)(bmp->Height * bottom / 100));
			}
			public int CropRatio(Image src, ref Image dest, float left, float top, float right, float bottom) { return Apply(src, ref dest, b => CropRatio(*b, left, top, right, bottom)); }
			public int CropRatioF(string fin, string fout, float left, float top, float right, float bottom) { return ApplyF(fin, fout, b => CropRatio(*b, left, top, right, bottom)); }

			/// <summary>
			/// size is passed unchanged to each of these neighbourhood filters.
			/// </summary>
			public int Average(Image src, ref Image dest, int size) { return Apply(src, ref dest, b => GFL.gflAverage(*b, null, size)); }
			public int AverageF(string fin, string fout, int size) { return ApplyF(fin, fout, b => GFL.gflAverage(*b, null, size)); }
			public int Maximum(Image src, ref Image dest, int size) { return Apply(src, ref dest, b => GFL.gflMaximum(*b, null, size)); }
			public int MaximumF(string fin, string fout, int size) { return ApplyF(fin, fout, b => GFL.gflMaximum(*b, null, size)); }
			public int Minimum(Image src, ref Image dest, int size) { return Apply(src, ref dest, b => GFL.gflMinimum(*b, null, size)); }
			public int MinimumF(string fin, string fout, int size) { return ApplyF(fin, fout, b => GFL.gflMinimum(*b, null, size)); }
			public int GaussianBlur(Image src, ref Image dest, int size) { return Apply(src, ref dest, b => GFL.gflGaussianBlur(*b, null, size)); }
			public int GaussianBlurF(string fin, string fout, int size) { return ApplyF(fin, fout, b => GFL.gflGaussianBlur(*b, null, size)); }
			public int MedianBox(Image src, ref Image dest, int size) { return Apply(src, ref dest, b => GFL.gflMedianBox(*b, null, size)); }
			public int MedianBoxF(string fin, string fout, int size) { return ApplyF(fin, fout, b => GFL.gflMedianBox(*b, null, size)); }
			public int MedianCross(Image src, ref Image dest, int size) { return Apply(src, ref dest, b => GFL.gflMedianCross(*b, null, size)); }
			public int MedianCrossF(string fin, string fout, int size) { return ApplyF(fin, fout, b => GFL.gflMedianCross(*b, null, size)); }
			public int Soften(Image src, ref Image dest, int percent) { return Apply(src, ref dest, b => GFL.gflSoften(*b, null, percent)); }
			public int SoftenF(string fin, string fout, int percent) { return ApplyF(fin, fout, b => GFL.gflSoften(*b, null, percent)); }

			/// <summary>
			/// Three passes of the 3x3 blur, laid over the original with percent opacity.
			/// </summary>
			private Image Blur(Image src, int percent)
			{
				// Drawing into a fresh 32bpp ARGB bitmap fixes the pixel format, whatever src's
				// format is.
				Bitmap blurred = new Bitmap(src.Width, src.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(blurred)) g.DrawImage(src, 0, 0, src.Width, src.Height);
				// The clone keeps the unblurred pixels and receives the blend.
				Bitmap result = (Bitmap)blurred.Clone();
				byte[] rgb = null;
				// rgb starts null and is passed by ref so Blur3 can fill it for ChangeBrightness.
				Blur3(blurred, 3, ref rgb);
				ChangeBrightness(ref blurred, 1.0, rgb);
				// The weight is percent / 100f, so 40 blends the blurred copy at 0.4.
				Blend(result, blurred, percent / 100f);
				return result;
			}
			/// <summary>
			/// No library call is made, so this always returns 0.
			/// </summary>
			public int Blur(Image src, ref Image dest, int percent) { dest = Blur(src, percent); return 0; }
			public int BlurF(string fin, string fout, int percent) { return ApplyF(fin, fout, b => Managed(b, img => Blur(img, percent))); }

			public int Sharpen(Image src, ref Image dest, int percent) { return Apply(src, ref dest, b => GFL.gflSharpen(*b, null, percent)); }
			public int SharpenF(string fin, string fout, int percent) { return ApplyF(fin, fout, b => GFL.gflSharpen(*b, null, percent)); }
			public int EnhanceDetail(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflEnhanceDetail(*b, null)); }
			public int EnhanceDetailF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflEnhanceDetail(*b, null)); }
			public int EnhanceFocus(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflEnhanceFocus(*b, null)); }
			public int EnhanceFocusF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflEnhanceFocus(*b, null)); }
			public int FocusRestoration(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflFocusRestoration(*b, null)); }
			public int FocusRestorationF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflFocusRestoration(*b, null)); }
			public int Emboss(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflEmboss(*b, null)); }
			public int EmbossF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflEmboss(*b, null)); }
			public int EmbossMore(Image src, ref Image dest) { return Apply(src, ref dest, b => GFL.gflEmbossMore(*b, null)); }
			public int EmbossMoreF(string fin, string fout) { return ApplyF(fin, fout, b => GFL.gflEmbossMore(*b, null)); }

			/// <summary>
			/// The denoiser is called with fixed arguments; only the file form is public.
			/// </summary>
			private Image ReduceNoise(Image src) { return ImageDenoising(src, 0, -1, -1, -1, -1, 0, 0, 0, true); }
			public int ImageDenoisingF(string fin, string fout) { return ApplyF(fin, fout, b => Managed(b, ReduceNoise)); }

			/// <summary>
			/// The EDGE_DETECT value is cast to the library's int level.
			/// </summary>
			public int EdgeDetect(Image src, ref Image dest, EDGE_DETECT level) { return Apply(src, ref dest, b => GFL.gflDetectEdge(*b, null, (int)level)); }
			public int EdgeDetectF(string fin, string fout, EDGE_DETECT level) { return ApplyF(fin, fout, b => GFL.gflDetectEdge(*b, null, (int)level)); }

			/// <summary>
			/// Both wrap ref-based Image routines; their statuses are dropped and only dest is
			/// kept.
			/// </summary>
			public int AutoWhiteBalanceF(string fin, string fout) { return ApplyF(fin, fout, b => Managed(b, img => { Image dest = null; AutoWhiteBalance(img, ref dest); return dest; })); }
			public int AutoColorsF(string fin, string fout) { return ApplyF(fin, fout, b => Managed(b, img => { Image dest = null; AutoColors(img, ref dest); return dest; })); }
		}
	}
}
