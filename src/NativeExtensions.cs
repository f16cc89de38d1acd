/*
 * Exposes functions from one native library as static C# methods, all using the Cdecl calling
 * convention. Callers pass raw pointers to buffers they allocate, together with element counts,
 * and the pointed-to memory must stay valid for the whole call. Results come back through those
 * buffers, through ref or out integers and floats, or as returned pointers.
 */
using System;
using System.Runtime.InteropServices;

public class NativeExtensions
{
	/// <summary>
	/// Every declaration below loads from this name, so changing it retargets all of them at once.
	/// </summary>
	const string dllName = "minimetrox";

	/// <summary>
	/// Cdecl must match how the native export was built, because a mismatched convention corrupts
	/// the call stack on x86.
	/// </summary>
	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern void transformGeoSprite(
		System.IntPtr outPositions,
		System.IntPtr outNormals,
		System.IntPtr outColors,
		int outIndex,
		System.IntPtr inPositions,
		System.IntPtr inNormals,
		System.IntPtr inAlphas,
		int vertexCount,
		System.IntPtr indices,
		int indexCount,
		float a, float b, float c, float d,
		float tx, float ty,
		float scale,
		Byte red, Byte green, Byte blue, Byte alpha);

	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern void transformGeoSpriteColors(
		System.IntPtr outColors,
		int outIndex,
		System.IntPtr inAlphas,
		int vertexCount,
		System.IntPtr indices,
		int indexCount,
		Byte red, Byte green, Byte blue, Byte alpha);

	/// <summary>
	/// Both counts are passed by ref, so the native call reads them and may overwrite them. Use the
	/// values held after the call rather than values cached before it.
	/// </summary>
	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern void addAlphaFringe(
		System.IntPtr positions,
		System.IntPtr normals,
		System.IntPtr colors,
		ref int vertexCount,
		System.IntPtr indices,
		ref int indexCount,
		System.IntPtr path,
		int pathCount,
		int isPathLooping,
		int matchAlpha);

	/// <summary>
	/// The three out values need no initial value. The bool inCentre uses the default marshaling, a
	/// 4-byte Win32 BOOL.
	/// </summary>
	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern void filterPositions(
		System.IntPtr filteredGrid,
		out int filteredGridCount,
		out int fallbackIndex,
		out float fallbackDistance,
		System.IntPtr grid,
		int gridCount,
		System.IntPtr dmzs,
		int dmzCount,
		float dmzRadius,
		bool inCentre,
		float spawnAreaX, float spawnAreaY, float spawnAreaWidth, float spawnAreaHeight,
		float pauseAreaX, float pauseAreaY, float pauseAreaWidth, float pauseAreaHeight,
		float clockAreaX, float clockAreaY, float clockAreaWidth, float clockAreaHeight);

	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern void quantizeImage(
		System.IntPtr indexedPixels,
		System.IntPtr colorMap,
		System.IntPtr pixels,
		int width,
		int height,
		bool isFirstImage);

	/// <summary>
	/// Width and height arrive through out parameters. The marshaler neither copies nor frees the
	/// memory behind the returned IntPtr, so callers must read it themselves, for example with
	/// Marshal.Copy.
	/// </summary>
	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern System.IntPtr decompressRLEData(
		out int width,
		out int height,
		System.IntPtr rleData,
		int rleDataLength);

	/// <summary>
	/// EntryPoint binds this managed name to the native export decompressRLEImage. The file name is
	/// sent as a null-terminated ANSI string.
	/// </summary>
	[DllImport(dllName, EntryPoint = "decompressRLEImage", CallingConvention = CallingConvention.Cdecl)]
	public static extern System.IntPtr decompressRLEFile(
		out int width,
		out int height,
		[MarshalAs(UnmanagedType.LPStr)] string filename);

	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern void releaseRLEDecompressor();

	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern System.IntPtr decompressRLEImageAndroid(
		out int width,
		out int height,
		[MarshalAs(UnmanagedType.LPStr)] string filename,
		System.IntPtr assetManager);

	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern System.IntPtr readAsset(
		[MarshalAs(UnmanagedType.LPStr)] string filename,
		System.IntPtr assetManager);

	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern int readAssetLength(
		[MarshalAs(UnmanagedType.LPStr)] string filename,
		System.IntPtr assetManager);

	/// <summary>
	/// The Boolean result uses the default marshaling as a 4-byte BOOL, so the native function must
	/// return a matching type.
	/// </summary>
	[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
	public static extern Boolean decompressAudioSample(
		System.IntPtr decompressedAudio,
		int decompressedOffset,
		int decompressedLength,
		int resampledLength,
		int decompressedSampleRate,
		System.IntPtr compressedAudio,
		int compressedOffset,
		int compressedSampleRate);
}
