/*
 * Stand-in for CoreDll.DLL, the handheld's own system library, of which the game calls only
 * PlaySound (Sound.Play). There is no sound device here: each call is reported on standard error
 * with the size of the sound from its RIFF header and the flags, and succeeds.
 * Build: gcc -shared -fPIC -o stubs/CoreDll.DLL stubs/CoreDll.c
 */
#include <stdio.h>
#include <string.h>

int PlaySound(const unsigned char *sound, void *module, int flags)
{
    unsigned long size = 0;

    (void) module;
    /* The RIFF chunk size counts the bytes after its 8-byte header. */
    if (sound != NULL && memcmp(sound, "RIFF", 4) == 0)
    {
        size = 8 + (sound[4] | sound[5] << 8 | sound[6] << 16 | (unsigned long) sound[7] << 24);
    }
    fprintf(stderr, "PlaySound: %lu bytes, flags %d\n", size, flags);
    return 1;
}
