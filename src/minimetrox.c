#include <math.h>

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
