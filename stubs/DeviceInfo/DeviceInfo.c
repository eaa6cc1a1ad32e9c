/*
 * Stands in for DeviceInfo, the native device probe that VideoSerialPortThread and SerialPortThread
 * import with [DllImport("DeviceInfo")]. The real probe finds the serial ports of the video
 * transmitter and of the student PC; this one looks in the working directory for serial devices
 * named COMn (character devices, or links to them such as the pseudo-terminal links that
 * `socat pty,link=COM3,raw,echo=0 pty,link=dev-end,raw,echo=0` makes).
 *   GetVideoSerialPort:     the lowest n, or -1.
 *   GetStudentPCSerialPort: the next n up, or -1.
 * A device keeps its role while it is there: when the video transmitter goes away, the student
 * PC's COMn is not taken for it (and the other way round).
 * Built into libDeviceInfo.so by Program.csproj (gcc -shared -fPIC) and copied beside the
 * executable.
 */
#include <dirent.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;
/* The n each role was last given, -1 for none. */
static int s_video = -1;
static int s_student = -1;

/* Whether n is a COMn serial device: "COM" and n written without leading zeros, as the client
 * builds the name. stat follows links, so a link whose pseudo-terminal is gone does not count. */
static int IsSerialPort(const char *entry, long *n)
{
    char name[32];
    struct stat st;

    if (strncmp(entry, "COM", 3) != 0 || strlen(entry) > 12)
    {
        return 0;
    }
    *n = strtol(entry + 3, NULL, 10);
    snprintf(name, sizeof(name), "COM%ld", *n);
    return *n >= 0 && strcmp(name, entry) == 0 && stat(entry, &st) == 0 && S_ISCHR(st.st_mode);
}

/* The lowest n of the COMn devices other than skip, -1 if there is none; *present tells whether
 * held is among them. */
static int LowestSerialPort(int skip, int held, int *present)
{
    DIR *dir;
    struct dirent *entry;
    long n;
    int lowest = -1;

    *present = 0;
    dir = opendir(".");
    if (dir == NULL)
    {
        return -1;
    }
    while ((entry = readdir(dir)) != NULL)
    {
        if (!IsSerialPort(entry->d_name, &n))
        {
            continue;
        }
        if (n == held)
        {
            *present = 1;
        }
        if (n != skip && (lowest == -1 || n < lowest))
        {
            lowest = (int)n;
        }
    }
    closedir(dir);
    return lowest;
}

int GetVideoSerialPort(void)
{
    int present;
    int lowest;

    pthread_mutex_lock(&s_lock);
    /* the student PC's port, while it is there, is never the video transmitter */
    LowestSerialPort(-1, s_student, &present);
    if (!present)
    {
        s_student = -1;
    }
    lowest = LowestSerialPort(s_student, s_video, &present);
    if (!present)
    {
        s_video = lowest;
    }
    lowest = s_video;
    pthread_mutex_unlock(&s_lock);
    return lowest;
}

int GetStudentPCSerialPort(void)
{
    int present;
    int lowest;
    int video;

    pthread_mutex_lock(&s_lock);
    /* the video transmitter keeps its port; before it has one, the lowest n is left for it */
    lowest = LowestSerialPort(-1, s_video, &present);
    video = present ? s_video : lowest;
    lowest = LowestSerialPort(video, s_student, &present);
    if (!present)
    {
        s_student = lowest;
    }
    lowest = s_student;
    pthread_mutex_unlock(&s_lock);
    return lowest;
}
