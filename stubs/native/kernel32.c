/* Stand-in for kernel32.dll's GetShortPathNameA. There are no 8.3 names here, so the path is
 * copied as it is; 0 when the file does not exist, as Windows does. */
#include <string.h>
#include <sys/stat.h>

unsigned int GetShortPathNameA(const char *longPath, char *shortPath, unsigned int size)
{
    struct stat st;
    size_t len;
    if (!longPath || stat(longPath, &st) != 0) return 0;
    len = strlen(longPath);
    if (!shortPath || size <= len) return (unsigned int)len + 1;
    memcpy(shortPath, longPath, len + 1);
    return (unsigned int)len;
}
