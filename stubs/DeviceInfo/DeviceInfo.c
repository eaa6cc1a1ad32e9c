/*
 * Stands in for DeviceInfo, the native device probe that VideoSerialPortThread and SerialPortThread
 * import with [DllImport("DeviceInfo")]. The real probe finds the serial ports of the video
 * transmitter and of the student PC; this one looks in the working directory for serial devices
 * named COMn (character devices, or links to them such as the pseudo-terminal links that
 * `socat pty,link=COM3,raw pty,link=dev-end,raw` makes).
 *   GetVideoSerialPort:     n of the first such device (the lowest n), or -1.
 *   GetStudentPCSerialPort: n of the second such device (the next n up), or -1.
 * Built into libDeviceInfo.so by Program.csproj (gcc -shared -fPIC) and copied beside the
 * executable.
 */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

/* Fills first and second with the two lowest n of the COMn devices, -1 where there is none. */
static void FindSerialPorts(int *first, int *second)
{
    DIR *dir;
    struct dirent *entry;
    struct stat st;
    char name[32];
    long n;

    *first = -1;
    *second = -1;
    dir = opendir(".");
    if (dir == NULL)
    {
        return;
    }
    while ((entry = readdir(dir)) != NULL)
    {
        if (strncmp(entry->d_name, "COM", 3) != 0 || strlen(entry->d_name) > 12)
        {
            continue;
        }
        /* Only "COM" and a number written without leading zeros, as the client builds the name. */
        n = strtol(entry->d_name + 3, NULL, 10);
        snprintf(name, sizeof(name), "COM%ld", n);
        if (n < 0 || strcmp(name, entry->d_name) != 0)
        {
            continue;
        }
        /* stat follows links, so a link whose pseudo-terminal is gone does not count. */
        if (stat(entry->d_name, &st) != 0 || !S_ISCHR(st.st_mode))
        {
            continue;
        }
        if (*first == -1 || n < *first)
        {
            *second = *first;
            *first = (int)n;
        }
        else if (n != *first && (*second == -1 || n < *second))
        {
            *second = (int)n;
        }
    }
    closedir(dir);
}

int GetVideoSerialPort(void)
{
    int first, second;
    FindSerialPorts(&first, &second);
    return first;
}

int GetStudentPCSerialPort(void)
{
    int first, second;
    FindSerialPorts(&first, &second);
    return second;
}
