/* Stand-in for the iOS share view: prints what would be shared. */
#include <stdio.h>
#include <string.h>

static unsigned long be32(const unsigned char *p)
{
	return (unsigned long)p[0] << 24 | (unsigned long)p[1] << 16 | (unsigned long)p[2] << 8 | p[3];
}

/* The PNG's size: signature, then chunks up to and including IEND; 0 if not a PNG. */
static unsigned long png_size(const unsigned char *bytes)
{
	static const unsigned char signature[8] = { 0x89, 'P', 'N', 'G', '\r', '\n', 0x1a, '\n' };
	unsigned long n = 8;
	int end = 0;

	if (bytes == NULL || memcmp(bytes, signature, 8) != 0)
		return 0;
	while (!end) {
		end = memcmp(bytes + n + 4, "IEND", 4) == 0;
		n += 12 + be32(bytes + n);
	}
	return n;
}

void showShareView(const char *gameObjectName, const char *message, const unsigned char *bytes, int width, int height)
{
	(void)gameObjectName;
	printf("share %s (%lu bytes, %dx%d)\n", message ? message : "", png_size(bytes), width, height);
	fflush(stdout);
}
