/*
 * Stand-in for the handheld's camera module CameraDll.dll, built as libCameraDll.so.
 * Keeps the camera's state (video running, photo configuration) and answers
 * with the Result_t codes of JALREZA.Camera_TI's Caerma_TI. A saved photo is a blank (white)
 * 24-bit BMP of the configured width and height: there is no sensor here.
 */
#include <stdio.h>
#include <string.h>

enum {
    RESULT_SUCCESS = 0, RESULT_ERR_INITFAILED = 1, RESULT_ERR_VIDEOSTARTING = 2,
    RESULT_ERR_VIDEOHASSTOPED = 3, RESULT_ERR_PARAMETER = 4, RESULT_ERR_PHOTONAME = 13
};

static int video;
static int configured, conf_width, conf_height, conf_format;

int CameraInit(void *hwnd)
{
    if (hwnd == NULL)
        return RESULT_ERR_INITFAILED;
    return RESULT_SUCCESS;
}

int CameraDeinit(void)
{
    video = 0;
    configured = 0;
    return RESULT_SUCCESS;
}

int CameraStartVideo(void)
{
    if (video)
        return RESULT_ERR_VIDEOSTARTING;
    video = 1;
    return RESULT_SUCCESS;
}

int CameraStopVideo(void)
{
    if (!video)
        return RESULT_ERR_VIDEOHASSTOPED;
    video = 0;
    return RESULT_SUCCESS;
}

int CameraPhotoConfig(int width, int height, int format, unsigned char *buffer, int bufferSize)
{
    if (width <= 0 || height <= 0)
        return RESULT_ERR_PARAMETER;
    configured = 1;
    conf_width = width;
    conf_height = height;
    conf_format = format;
    return RESULT_SUCCESS;
}

static void put16(FILE *f, unsigned v) { fputc(v & 0xFF, f); fputc((v >> 8) & 0xFF, f); }
static void put32(FILE *f, unsigned v) { put16(f, v & 0xFFFF); put16(f, v >> 16); }

int CameraPhotoSave(int width, int height, int format, const char *name)
{
    FILE *f;
    unsigned row, x, y;

    if (!configured || width != conf_width || height != conf_height || format != conf_format)
        return RESULT_ERR_PARAMETER;
    if (name == NULL || name[0] == '\0' || (f = fopen(name, "wb")) == NULL)
        return RESULT_ERR_PHOTONAME;

    row = (width * 3 + 3) & ~3u;
    fputc('B', f); fputc('M', f);
    put32(f, 54 + row * height); put32(f, 0); put32(f, 54);
    put32(f, 40); put32(f, width); put32(f, height); put16(f, 1); put16(f, 24);
    put32(f, 0); put32(f, row * height); put32(f, 2835); put32(f, 2835); put32(f, 0); put32(f, 0);
    for (y = 0; y < (unsigned)height; y++)
        for (x = 0; x < row; x++)
            fputc(x < (unsigned)width * 3 ? 0xFF : 0, f);
    fclose(f);
    return RESULT_SUCCESS;
}

int CameraFocus(int value)
{
    if (!video)
        return RESULT_ERR_VIDEOHASSTOPED;
    return RESULT_SUCCESS;
}

int CameraSetFlash(int value)
{
    if (value != 0 && value != 1)
        return RESULT_ERR_PARAMETER;
    return RESULT_SUCCESS;
}
