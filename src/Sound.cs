namespace Lines4PPC
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    internal class Sound
    {
        /// <summary>
        /// Shared by all Sound objects and false by default, so Play stays silent until it is set.
        /// </summary>
        public static bool Enabled = false;
        private byte[] soundBytes;
        private GCHandle soundHandle;

        public Sound(Stream SoundStream)
        {
            // Loads the whole stream into memory, and reading Length needs a seekable stream.
            this.soundBytes = new byte[SoundStream.Length];
            SoundStream.Read(this.soundBytes, 0, (int) SoundStream.Length);
            // Pinned for the object's lifetime: an asynchronous sound is still read after Play
            // returns, so the garbage collector must not move the array.
            this.soundHandle = GCHandle.Alloc(this.soundBytes, GCHandleType.Pinned);
        }

        public void Play()
        {
            if (Enabled)
            {
                // The pinned array holds the sound data itself, and the call returns without
                // waiting.
                WCE_PlaySoundBytes(this.soundHandle.AddrOfPinnedObject(), IntPtr.Zero, (int) (Flags.SND_ASYNC | Flags.SND_MEMORY));
            }
        }

        [DllImport("CoreDll.DLL", EntryPoint="PlaySound", SetLastError=true)]
        private static extern int WCE_PlaySoundBytes(IntPtr szSound, IntPtr hMod, int flags);

        private enum Flags
        {
            SND_SYNC = 0,
            SND_ASYNC = 1,
            SND_NODEFAULT = 2,
            SND_MEMORY = 4,
            SND_LOOP = 8,
            SND_NOSTOP = 16,
            SND_NOWAIT = 8192,
            SND_ALIAS = 65536,
            SND_ALIAS_ID = 69632,
            SND_FILENAME = 131072,
            SND_RESOURCE = 262148
        }
    }
}
