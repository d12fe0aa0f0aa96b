using System;

namespace Client.Platform
{
    /// <summary>
    /// The hook resources are decrypted through. PlatformInfo installs the platform's decrypt
    /// function in SDK builds; no decrypter is part of this code.
    /// </summary>
    public static class ResourceDecoder
    {
        public static Func<byte[], byte[]> DecryptHandler;
    }
}
