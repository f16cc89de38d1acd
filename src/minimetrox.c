#include <android/asset_manager.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef unsigned char byte;

void transformGeoSpriteColors(byte *outColors, int outIndex, const float *inAlphas, int vertexCount, const int *indices, int indexCount, byte red, byte green, byte blue, byte alpha)
{
	for (int k = 0; k < indexCount; k++) {
		byte *color = outColors + 4 * (outIndex + k);
		color[0] = red;
		color[1] = green;
		color[2] = blue;
		color[3] = lroundf(alpha * inAlphas[indices[k]]);
	}
}

void transformGeoSprite(float *outPositions, float *outNormals, byte *outColors, int outIndex, const float *inPositions, const float *inNormals, const float *inAlphas, int vertexCount, const int *indices, int indexCount, float a, float b, float c, float d, float tx, float ty, float scale, byte red, byte green, byte blue, byte alpha)
{
	for (int k = 0; k < indexCount; k++) {
		const float *position = inPositions + 3 * indices[k], *normal = inNormals + 3 * indices[k];
		float *outPosition = outPositions + 3 * (outIndex + k), *outNormal = outNormals + 3 * (outIndex + k);
		outPosition[0] = a * position[0] + c * position[1] + tx;
		outPosition[1] = b * position[0] + d * position[1] + ty;
		outPosition[2] = position[2];
		outNormal[0] = (a * normal[0] + c * normal[1]) * scale;
		outNormal[1] = (b * normal[0] + d * normal[1]) * scale;
		outNormal[2] = normal[2];
	}
	transformGeoSpriteColors(outColors, outIndex, inAlphas, vertexCount, indices, indexCount, red, green, blue, alpha);
}

static byte *decompressedImage;

void releaseRLEDecompressor(void)
{
	free(decompressedImage);
	decompressedImage = NULL;
}

static int readLittleEndianInt(const byte *data)
{
	return data[0] | data[1] << 8 | data[2] << 16 | (unsigned)data[3] << 24;
}

byte *decompressRLEData(int *width, int *height, const byte *rleData, int rleDataLength)
{
	releaseRLEDecompressor();
	*width = *height = 0;
	if (rleDataLength < 8)
		return NULL;
	long pixelCount = (long)readLittleEndianInt(rleData) * readLittleEndianInt(rleData + 4), filled = 0;
	decompressedImage = malloc(4 * pixelCount);
	for (int offset = 8; offset + 5 <= rleDataLength; offset += 5)
		for (int run = 0; run < rleData[offset] && filled < pixelCount; run++)
			memcpy(decompressedImage + 4 * filled++, rleData + offset + 1, 4);
	if (filled < pixelCount) {
		releaseRLEDecompressor();
		return NULL;
	}
	*width = readLittleEndianInt(rleData);
	*height = readLittleEndianInt(rleData + 4);
	return decompressedImage;
}

byte *decompressRLEImage(int *width, int *height, const char *filename)
{
	FILE *file = fopen(filename, "rb");
	*width = *height = 0;
	if (!file)
		return NULL;
	fseek(file, 0, SEEK_END);
	long length = ftell(file);
	byte *rleData = malloc(length);
	rewind(file);
	length = fread(rleData, 1, length, file);
	fclose(file);
	byte *image = decompressRLEData(width, height, rleData, length);
	free(rleData);
	return image;
}

static byte *readWholeAsset(const char *filename, AAssetManager *assetManager, int *length)
{
	AAsset *asset = AAssetManager_open(assetManager, filename, AASSET_MODE_BUFFER);
	if (!asset)
		return NULL;
	*length = AAsset_getLength(asset);
	byte *data = malloc(*length);
	AAsset_read(asset, data, *length);
	AAsset_close(asset);
	return data;
}

static byte *assetData;

byte *readAsset(const char *filename, AAssetManager *assetManager)
{
	int length;
	free(assetData);
	return assetData = readWholeAsset(filename, assetManager, &length);
}

int readAssetLength(const char *filename, AAssetManager *assetManager)
{
	int length = -1;
	free(readWholeAsset(filename, assetManager, &length));
	return length;
}

byte *decompressRLEImageAndroid(int *width, int *height, const char *filename, AAssetManager *assetManager)
{
	int length = 0;
	byte *rleData = readWholeAsset(filename, assetManager, &length);
	byte *image = decompressRLEData(width, height, rleData, length);
	free(rleData);
	return image;
}
