/*
 * Stand-in for the PicoScope 4000 and its driver ps4000 (a device that can't be had here).
 * gcc builds it into libps4000.so, which Mono loads for DllImport("ps4000.dll"). It reports one
 * unit, variant 4224, accepts every setting, keeps the buffer that SetDataBuffer hands it for each
 * channel, calls BlockReady for every RunBlock, and on GetValues writes the next block into
 * channel B's buffer. The blocks come from the text file named by PS4000_SIGNAL, read when the
 * unit is opened: one block a line, comma-separated ADC counts, a short line leaving the rest of
 * the block at 0, the lines replayed in a loop. With no file every sample is 0.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint32_t PICO_STATUS;
typedef void (*BlockReady)(int16_t handle, PICO_STATUS status, void *pParameter);

#define PICO_OK 0
#define CHANNEL_B 1

static const char *unitInfo[] = { "1.0.0.0", "2.0", "1", "4224", "STANDIN/0001", "14Dec26", "1.0.0.0" };
static int16_t *buffers[6];
static int32_t bufferLengths[6];
static char **signalLines;
static size_t lineCount, nextLine;

PICO_STATUS ps4000OpenUnit(int16_t *handle)
{
    const char *path = getenv("PS4000_SIGNAL");
    FILE *file = path ? fopen(path, "r") : NULL;
    char *line = NULL;
    size_t size = 0;

    lineCount = nextLine = 0;
    while (file && getline(&line, &size, file) != -1)
    {
        signalLines = realloc(signalLines, (lineCount + 1) * sizeof(char *));
        signalLines[lineCount++] = strdup(line);
    }
    free(line);
    if (file)
        fclose(file);
    *handle = 1;
    return PICO_OK;
}

PICO_STATUS ps4000CloseUnit(int16_t handle)
{
    while (lineCount > 0)
        free(signalLines[--lineCount]);
    return PICO_OK;
}

PICO_STATUS ps4000GetUnitInfo(int16_t handle, int8_t *string, int16_t stringLength, int16_t *requiredSize, uint32_t info)
{
    const char *text = info < 7 ? unitInfo[info] : "";
    *requiredSize = (int16_t)(strlen(text) + 1);
    if (string && stringLength > 0)
    {
        strncpy((char *)string, text, stringLength - 1);
        string[stringLength - 1] = 0;
    }
    return PICO_OK;
}

PICO_STATUS ps4000SetChannel(int16_t handle, int32_t channel, int16_t enabled, int16_t dc, int32_t range)
{
    return PICO_OK;
}

/* Sample interval as Form1 reckons it: 50 ns for each step of the timebase above 1. */
PICO_STATUS ps4000GetTimebase(int16_t handle, uint32_t timebase, int32_t noSamples, int32_t *timeIntervalNanoseconds,
                              int16_t oversample, int32_t *maxSamples, uint16_t segmentIndex)
{
    *timeIntervalNanoseconds = 50 * (int32_t)(timebase - 1);
    *maxSamples = noSamples;
    return PICO_OK;
}

PICO_STATUS ps4000SetTriggerChannelProperties(int16_t handle, void *channelProperties, int16_t nChannelProperties,
                                              int16_t auxOutputEnable, int32_t autoTriggerMilliseconds)
{
    return PICO_OK;
}

PICO_STATUS ps4000SetTriggerChannelConditions(int16_t handle, void *conditions, int16_t nConditions)
{
    return PICO_OK;
}

PICO_STATUS ps4000SetTriggerChannelDirections(int16_t handle, int32_t channelA, int32_t channelB, int32_t channelC,
                                              int32_t channelD, int32_t ext, int32_t aux)
{
    return PICO_OK;
}

PICO_STATUS ps4000SetTriggerDelay(int16_t handle, uint32_t delay)
{
    return PICO_OK;
}

PICO_STATUS ps4000SetPulseWidthQualifier(int16_t handle, void *conditions, int16_t nConditions, int32_t direction,
                                         uint32_t lower, uint32_t upper, int32_t type)
{
    return PICO_OK;
}

PICO_STATUS ps4000SetDataBuffer(int16_t handle, int32_t channel, int16_t *buffer, int32_t bufferLth)
{
    if (channel >= 0 && channel < 6)
    {
        buffers[channel] = buffer;
        bufferLengths[channel] = bufferLth;
    }
    return PICO_OK;
}

PICO_STATUS ps4000RunBlock(int16_t handle, int32_t noOfPreTriggerSamples, int32_t noOfPostTriggerSamples,
                           uint32_t timebase, int16_t oversample, int32_t *timeIndisposedMs, uint16_t segmentIndex,
                           BlockReady lpReady, void *pParameter)
{
    *timeIndisposedMs = 0;
    if (lpReady)
        lpReady(handle, PICO_OK, pParameter);
    return PICO_OK;
}

PICO_STATUS ps4000GetValues(int16_t handle, uint32_t startIndex, uint32_t *noOfSamples, uint32_t downSampleRatio,
                            int16_t downSampleRatioMode, uint16_t segmentIndex, int16_t *overflow)
{
    uint32_t n = *noOfSamples, i = 0;
    char *next = lineCount > 0 ? signalLines[nextLine] : NULL;

    if (n > (uint32_t)bufferLengths[CHANNEL_B])
        n = (uint32_t)bufferLengths[CHANNEL_B];
    for (; i < n; i++)
    {
        char *end;
        long count = next ? strtol(next, &end, 10) : 0;
        if (next)
            next = *end == ',' ? end + 1 : NULL;
        buffers[CHANNEL_B][i] = (int16_t)count;
    }
    if (lineCount > 0)
        nextLine = (nextLine + 1) % lineCount;
    *noOfSamples = n;
    *overflow = 0;
    return PICO_OK;
}

PICO_STATUS ps4000Stop(int16_t handle)
{
    return PICO_OK;
}
