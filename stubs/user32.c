/*
 * Stand-in for user32.dll on a system without a Windows desktop. Only SystemParametersInfo is
 * here: for SPI_SETDESKWALLPAPER (20) it records the path as the desktop's wallpaper, one line
 * "20 <path>" appended to the file named by USER32_WALLPAPER_LOG (standard error when unset),
 * and returns 1. Mono loads it as libuser32.so from the program's folder.
 */
#include <stdio.h>
#include <stdlib.h>

#define SPI_SETDESKWALLPAPER 20

int SystemParametersInfo(unsigned int uiAction, unsigned int uiParam, const char *pvParam, unsigned int fWinIni)
{
    const char *logPath = getenv("USER32_WALLPAPER_LOG");
    FILE *log;

    if (uiAction != SPI_SETDESKWALLPAPER)
    {
        return 0;
    }

    log = logPath != NULL ? fopen(logPath, "a") : stderr;
    if (log == NULL)
    {
        return 0;
    }

    fprintf(log, "%u %s\n", uiAction, pvParam);
    if (log != stderr)
    {
        fclose(log);
    }
    return 1;
}
