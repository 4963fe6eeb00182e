/*
 * Stand-in for the handheld's coredll.dll as RFID.HF names it (lower case), built as
 * libcoredll.dll.so: MessageBeep. There is no speaker here; it answers TRUE for the sound types
 * the OS knows (SoundType in RFID.HF) and FALSE for any other.
 */
int MessageBeep(long long soundType)
{
    return soundType == 0 || soundType == 16 || soundType == 32 || soundType == 48 || soundType == 64;
}
