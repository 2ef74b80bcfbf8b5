using System;
using System.Collections;
using System.IO;

internal static class EncryptedValueComparer
{
    /// <summary>
    ///     The magic number.
    /// </summary>
    private const ulong MagicNumber = 65537;

    private static CipherConfig _ChiperEng;
    private static bool _IsInitialized;
    private static readonly DataBlock MagicBlock = DataBlock.FromValue(MagicNumber);
    private static readonly byte[] MagicKey = getMagicKey();
    private static readonly object Padlock = new object();

    private static void Initialize()
    {
        // Double-checked initialization: the unlocked test skips the lock once set, and the test
        // inside the lock stops two threads both building the cipher config.
        if (_IsInitialized)
            return;
        lock (Padlock)
        {
            if (_IsInitialized)
                return;
            var keyBlock = new DataBlock(1, MagicKey);
            var context = new BlockContext(false, keyBlock, MagicBlock);
            _ChiperEng = new CipherConfig(true, context, false);
            // The flag is set last, so a thread that sees it true finds _ChiperEng already
            // assigned.
            _IsInitialized = true;
        }
    }

    private static byte[] getMagicKey()
    {
        return null;
    }


    /// <summary>
    ///     Encrypts a value and arrives at whether or not it matches the encrypted data.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="ecryptedData">The ecrypted data.</param>
    /// <param name="magicNumber">The magic number.</param>
    /// <param name="nullArgBehaviour">
    ///     0 = if value is null/empty return FALSE.
    ///     1 = if value is null/empty throw an ArgumentNullException
    ///     2 = if value is null/empty throw a NullReferenceException
    /// </param>
    /// <returns></returns>
    public static bool MatchesEncrypted(object value, byte[] ecryptedData, ulong magicNumber, int nullArgBehaviour)
    {
        // Null encrypted data is never a match, whatever nullArgBehaviour says.
        if (ecryptedData is null) return false;

        // A collection holding any empty element counts as empty, so nullArgBehaviour applies to
        // it as well.
        if (IsEmptyValue(value))
            switch (nullArgBehaviour)
            {
                case 0:
                    // Does not count as a match
                    return false;

                case 1:
                    throw new ArgumentNullException(nameof(value));

                case 2:
                    throw new NullReferenceException(nameof(value));

                default:
                    throw new ArgumentOutOfRangeException(nameof(nullArgBehaviour));
            }

        // Initialize runs only after the argument checks, so the cipher config is never built for
        // rejected input.
        Initialize();
        var encryptedbytes = ValueSerializer.Encode(value, magicNumber, _ChiperEng, null);
        return IsIdentical(ecryptedData, encryptedbytes);
    }

    private static bool IsIdentical(byte[] s, byte[] t)
    {
        // Arrays of different lengths never match; otherwise bytes are compared in order and the
        // first difference returns false.
        if (s.Length != t.Length)
            return false;

        for (var i = 0; i < s.Length; i++)
            if (s[i] != t[i])
                return false;

        return true;
    }

    public static byte[] EncryptSequence(object[] args, byte[] key, ulong iv)
    {
        if (args is null)
            throw new ArgumentNullException("Q");

        if (key is null)
            throw new ArgumentNullException("g");

        // Each argument is encoded and the encodings are concatenated in array order, so
        // reordering args changes the result.
        using (var ms = new MemoryStream())
        {
            foreach (var o in args)
            {
                var byteArray = ValueSerializer.Encode(o);
                ms.Write(byteArray, 0, byteArray.Length);
            }

            var data = ms.ToArray();
            var icipher = new PrefixedPayload(data, (long)iv);
            return icipher.Decode(key);
        }
    }

    /// <summary>
    ///     Identifies a null value, or a sequence (other than a string) that holds an empty value.
    /// </summary>
    /// <param name="value"></param>
    /// <returns>true if the parameter is null or contains such an element</returns>
    internal static bool IsEmptyValue(object value)
    {
        if (value == null)
            return true;

        // Strings are IEnumerable of char but are not walked, so a non-null string is never empty
        // here.
        if (!(value is string))
        {
            var sequence = value as IEnumerable;
            if (sequence != null)
                foreach (var c in sequence)
                    if (IsEmptyValue(c))
                        return true;
        }

        return false;
    }
}
