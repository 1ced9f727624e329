/*
 * Stand-in for Windows itself, which cannot be had here: a plain native library with the few
 * Win32 entry points Jalrivio imports. Mono finds it through the dllmap entries in
 * Jalrivio.BackBone.dll.config (kernel32) and Jalrivio.PlatformUtils.dll.config (user32).
 *   QueryPerformanceCounter / QueryPerformanceFrequency: the monotonic clock, in nanoseconds.
 *   RegisterHotKey / UnregisterHotKey: accepted; no key press ever arrives.
 *   GetLastInputInfo: no input since the program started.
 */
#include <stdint.h>
#include <time.h>

typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;

static uint32_t start_tick;

static int64_t monotonic_ns(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
}

__attribute__((constructor)) static void remember_start(void)
{
    /* Mono's Environment.TickCount counts milliseconds of the same clock. */
    start_tick = (uint32_t)(monotonic_ns() / 1000000);
}

int QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000;
    return 1;
}

int QueryPerformanceCounter(int64_t *count)
{
    *count = monotonic_ns();
    return 1;
}

int RegisterHotKey(void *window, int id, int modifiers, int key)
{
    return 1;
}

int UnregisterHotKey(void *window, int id)
{
    return 1;
}

int GetLastInputInfo(LASTINPUTINFO *info)
{
    info->dwTime = start_tick;
    return 1;
}
