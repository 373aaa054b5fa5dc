/* Replacement of the Windows shell call PathCompactPathEx, written for this project so that
 * Mono on Linux finds it as libshlwapi.so. Strings are UTF-8 (Mono marshals CharSet.Auto so). */
#include <string.h>

/* Shortens pszSrc to fit cchMax characters, terminator included, into pszOut. A path that fits
 * is copied whole. Otherwise the start of the path is kept, and "..." stands for what is dropped
 * before the last component; a last component that alone does not fit is cut and ends in "...".
 * Each cut is moved back to the start of a UTF-8 character. */
int PathCompactPathEx(char *pszOut, const char *pszSrc, unsigned int cchMax, unsigned long dwFlags)
{
    size_t len, max, flen, keep;
    const char *file, *p;

    (void)dwFlags;
    if (pszOut == NULL || pszSrc == NULL || cchMax == 0)
        return 0;

    len = strlen(pszSrc);
    max = cchMax - 1;
    if (len <= max)
    {
        memcpy(pszOut, pszSrc, len + 1);
        return 1;
    }

    file = pszSrc;
    for (p = pszSrc; *p; p++)
        if (*p == '\\' || *p == '/')
            file = p;
    flen = strlen(file);

    if (file != pszSrc && flen + 3 <= max)
    {
        keep = max - 3 - flen;
        while (keep > 0 && (pszSrc[keep] & 0xC0) == 0x80)
            keep--;
        memcpy(pszOut, pszSrc, keep);
        memcpy(pszOut + keep, "...", 3);
        memcpy(pszOut + keep + 3, file, flen + 1);
        return 1;
    }

    if (file != pszSrc)
    {
        file++;
        flen--;
    }
    if (max <= 3)
    {
        memcpy(pszOut, "...", max);
        pszOut[max] = '\0';
        return 1;
    }
    keep = flen + 3 <= max ? flen : max - 3;
    while (keep > 0 && (file[keep] & 0xC0) == 0x80)
        keep--;
    memcpy(pszOut, file, keep);
    memcpy(pszOut + keep, "...", 3);
    pszOut[keep + 3] = '\0';
    return 1;
}
