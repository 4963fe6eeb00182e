/*
 * Sound codes passed to Hf.MessageBeep; names that share a value, such as MB_ICONERROR and
 * MB_ICONSTOP, give the same call.
 */
namespace RFID.HF
{
    public enum SoundType : long
    {
        MB_ICONASTERISK = 64L,
        MB_ICONEXCLAMATION = 48L,
        MB_ICONERROR = 16L,
        MB_ICONHAND = 16L,
        MB_ICONINFORMATION = 64L,
        MB_ICONQUESTION = 32L,
        MB_ICONSTOP = 16L,
        MB_ICONWARNING = 48L,
        MB_OK = 0L,
    }
}
