/*
 * Runs native geometry, color and image routines on pinned managed arrays, copies the native
 * results back, and asserts the exact output, including the zero pointer or -1 returned when input
 * is missing or cut short.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

public class NativeExtensionsTests
{
	/// <summary>
	/// Pinning keeps the array at a fixed address for the native calls that write through the
	/// returned pointer.
	/// </summary>
	static IntPtr Pin(Array array) => GCHandle.Alloc(array, GCHandleType.Pinned).AddrOfPinnedObject();

	static byte[] Read(IntPtr pointer, int length)
	{
		byte[] bytes = new byte[length];
		// The length must not exceed the native buffer, since the copy reads exactly that many
		// bytes.
		Marshal.Copy(pointer, bytes, 0, length);
		return bytes;
	}

	[Fact]
	public void TransformGeoSpriteRotatesTranslatesAndScales()
	{
		float[] positions = new float[9], normals = new float[9];
		byte[] colors = new byte[12];
		NativeExtensions.transformGeoSprite(Pin(positions), Pin(normals), Pin(colors), 1, Pin(new float[] { 1, 2, 5, 3, 0, 6 }), Pin(new float[] { 1, 0, 0, 0, 1, 1 }), Pin(new float[] { 0.5f, 1 }), 2, Pin(new[] { 1, 0 }), 2, 0, 1, -1, 0, 10, 20, 2, 1, 2, 3, 255);
		Assert.Equal(new float[] { 0, 0, 0, 10, 23, 6, 8, 21, 5 }, positions);
		Assert.Equal(new float[] { 0, 0, 0, -2, 0, 1, 0, 2, 0 }, normals);
		Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 2, 3, 255, 1, 2, 3, 128 }, colors);
		// Only the first four color bytes are compared afterwards.
		NativeExtensions.transformGeoSpriteColors(Pin(colors), 0, Pin(new float[] { 0.2f }), 1, Pin(new[] { 0 }), 1, 9, 8, 7, 10);
		Assert.Equal(new byte[] { 9, 8, 7, 2 }, colors[..4]);
	}

	[Fact]
	public void DecompressRLEFromMemoryAndFile()
	{
		byte[] rle = { 3, 0, 0, 0, 1, 0, 0, 0, 2, 1, 2, 3, 4, 1, 5, 6, 7, 8 };
		File.WriteAllBytes("image.rle", rle);
		byte[] pixels = { 1, 2, 3, 4, 1, 2, 3, 4, 5, 6, 7, 8 };
		// The header's two little-endian ints give width 3 and height 1; runs (2, pixel 1,2,3,4)
		// and (1, pixel 5,6,7,8) expand to 12 bytes.
		Assert.Equal(pixels, Read(NativeExtensions.decompressRLEData(out int width, out int height, Pin(rle), rle.Length), 12));
		Assert.Equal((3, 1), (width, height));
		Assert.Equal(pixels, Read(NativeExtensions.decompressRLEFile(out width, out height, "image.rle"), 12));
		Assert.Equal((3, 1), (width, height));
		// Cutting the last run short makes decoding return a zero pointer.
		Assert.Equal(IntPtr.Zero, NativeExtensions.decompressRLEData(out width, out height, Pin(rle), rle.Length - 5));
		Assert.Equal(IntPtr.Zero, NativeExtensions.decompressRLEFile(out width, out height, "missing.rle"));
		NativeExtensions.releaseRLEDecompressor();
	}

	[Fact]
	public void ReadAssetsAndDecompressRLEAsset()
	{
		byte[] rle = { 1, 0, 0, 0, 1, 0, 0, 0, 1, 1, 2, 3, 4 };
		File.WriteAllBytes("asset.rle", rle);
		Assert.Equal(13, NativeExtensions.readAssetLength("asset.rle", IntPtr.Zero));
		Assert.Equal(rle, Read(NativeExtensions.readAsset("asset.rle", IntPtr.Zero), 13));
		Assert.Equal(-1, NativeExtensions.readAssetLength("missing.rle", IntPtr.Zero));
		// A single run of count 1 expands to the four pixel bytes after the header.
		Assert.Equal(rle[9..], Read(NativeExtensions.decompressRLEImageAndroid(out int width, out int height, "asset.rle", IntPtr.Zero), 4));
		Assert.Equal((1, 1), (width, height));
	}
}
