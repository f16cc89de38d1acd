/* Stand-in for the Android NDK's asset manager: an asset is the file of that name in the working folder, read with stdio; the manager is not used. */
#include <stdio.h>

typedef struct AAssetManager AAssetManager;
typedef FILE AAsset;
enum { AASSET_MODE_BUFFER = 3 };

static AAsset *AAssetManager_open(AAssetManager *assetManager, const char *filename, int mode)
{
	return fopen(filename, "rb");
}

static long AAsset_getLength(AAsset *asset)
{
	fseek(asset, 0, SEEK_END);
	long length = ftell(asset);
	rewind(asset);
	return length;
}

static int AAsset_read(AAsset *asset, void *buffer, size_t count)
{
	return fread(buffer, 1, count, asset);
}

static void AAsset_close(AAsset *asset)
{
	fclose(asset);
}
