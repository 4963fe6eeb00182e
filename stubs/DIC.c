/*
 * Stand-in for the handheld's DIC.dll, built as libDIC.so: DeviceIoControl2 gives the same
 * answers as the Coredll stand-in's DeviceIoControl, on the handles that CreateFile gave out.
 */
int DeviceIoControl(int h, int code, void *in, unsigned inSize, void *out, unsigned outSize,
                    int *returned, int overlapped);

int DeviceIoControl2(int h, int code, void *in, unsigned inSize, void *out, unsigned outSize,
                     int *returned, int overlapped)
{
    return DeviceIoControl(h, code, in, inSize, out, outSize, returned, overlapped);
}
