/*
 * The EXIF field type codes. ExifReader casts PropertyItem.Type to this enum to pick a formatter.
 */
using System;

namespace ImageInfo
{
	public enum ExifTypes
	{
		Byte = 1,
		String = 2,
		UnsignedShort = 3,
		UnsignedLong = 4,
		UnsignedRational = 5,
		SignedByte = 6,
		Undefined = 7,
		SignedShort = 8,
		SignedLong = 9,
		SignedRational = 10,
		Single = 11,
		Double = 12,
		IFD = 13,
	}
}
