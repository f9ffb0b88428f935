/*
 * Stands in for Windows' user32.dll: FindWindow, SetWindowText and SystemParametersInfo, the
 * three functions the game calls (Localizator sets the window title, WallpaperController the
 * desktop wallpaper). Built as user32.dll.so, the name .NET probes for "user32.dll" on Linux.
 * Each records what it was given in a text file in the folder named by USER32_STATE_DIR (the
 * current directory when unset): window_title.txt and wallpaper.txt, UTF-8, no newline.
 * SetStateDirectory is not Windows': the host sets that variable through it, as .NET's
 * Environment.SetEnvironmentVariable does not reach getenv on Linux.
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

static FILE *open_state(const char *name)
{
    const char *dir = getenv("USER32_STATE_DIR");
    char path[4096];

    snprintf(path, sizeof path, "%s/%s", dir ? dir : ".", name);
    return fopen(path, "wb");
}

void SetStateDirectory(const char *dir)
{
    if (dir)
        setenv("USER32_STATE_DIR", dir, 1);
    else
        unsetenv("USER32_STATE_DIR");
}

/* One window, the game's: any lookup finds it. */
void *FindWindow(const uint16_t *lpClassName, const uint16_t *lpWindowName)
{
    return (void *)1;
}

/* The title comes as UTF-16 (CharSet.Unicode) and is written as UTF-8. */
int SetWindowText(void *hWnd, const uint16_t *lpString)
{
    FILE *f = open_state("window_title.txt");
    uint32_t c;

    if (!f)
        return 0;
    for (; *lpString; lpString++)
    {
        c = *lpString;
        if (c >= 0xD800 && c < 0xDC00 && lpString[1] >= 0xDC00 && lpString[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++lpString - 0xDC00);
        if (c < 0x80)
            fputc(c, f);
        else if (c < 0x800)
            fprintf(f, "%c%c", 0xC0 | c >> 6, 0x80 | (c & 0x3F));
        else if (c < 0x10000)
            fprintf(f, "%c%c%c", 0xE0 | c >> 12, 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
        else
            fprintf(f, "%c%c%c%c", 0xF0 | c >> 18, 0x80 | (c >> 12 & 0x3F), 0x80 | (c >> 6 & 0x3F),
                    0x80 | (c & 0x3F));
    }
    fclose(f);
    return 1;
}

/* SPI_SETDESKWALLPAPER (20): the path comes as UTF-8 (CharSet.Auto on Linux). */
int SystemParametersInfo(int uAction, int uParam, const char *lpvParam, int fuWinIni)
{
    FILE *f;

    if (uAction != 20)
        return 1;
    f = open_state("wallpaper.txt");
    if (!f)
        return 0;
    fputs(lpvParam, f);
    fclose(f);
    return 1;
}
