/*
 * Verifies an object against expected bytes and computes keyed hashes of object arrays.
 * VerifyObject first screens out a null expected value and null or null-holding input. It then
 * builds the shared CipherEngine on first use and compares Serializer.blc's output for the object
 * with the expected bytes. ComputeHash joins the Serializer.blc output of each element into one
 * buffer and returns what Hasher.yk gives for it with the passed key. The engine and the
 * initialized flag are static, so every caller shares one engine once it exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Collections;

/// <summary>
/// Utility library.
/// </summary>
internal static class HashVerifier
{
    private static CipherEngine engine;

    private static bool initialized;

    private static readonly PublicKey exponentKey = PublicKey.ask(65537ul);

    private static readonly byte[] key = GetKey();

    private static readonly object initLock = new object();
    /// <summary>
    /// Double-checked setup: the unlocked check skips the lock once setup is done. The second check
    /// inside the lock stops two threads that both saw false from each building an engine.
    /// initialized is set only after engine is assigned.
    /// </summary>
    private static void EnsureInitialized()
    {
        if (initialized)
        {
            return;
        }

        lock (initLock)
        {
            if (initialized)
            {
                return;
            }

            PublicKey keyParameter = new PublicKey(1, key);
            CipherPadding padding = new CipherPadding(false, keyParameter, exponentKey);
            engine = new CipherEngine(true, padding, false);
            initialized = true;
        }
    }
    private static byte[] GetKey()
    {
        return null;
    }

    public static bool VerifyObject(object obj1, byte[] obj2, ulong blockLength, int i)
    {
        if (obj2 == null) { return false; }

        // A null obj1, or an enumerable holding a null at any depth, gives an outcome chosen by i:
        // 0 returns false, 1 throws ArgumentNullException, 2 throws NullReferenceException, and
        // any other value throws ArgumentOutOfRangeException. For example, obj1 = new object[] {
        // 1, null } with i = 1 throws.
        if (IsEmptyValue(obj1))
        {
            switch (i)
            {
                case 0:
                    return false;
                case 1:
                    throw new ArgumentNullException();
                case 2:
                    throw new NullReferenceException();
                default: throw new ArgumentOutOfRangeException();
            }
        }
        EnsureInitialized();
        byte[] hv = Serializer.blc(obj1, blockLength, engine, (RandomNumberGenerator)null);
        return byteArrayEquals(obj2, hv);
    }

    /// <summary>
    /// Compares lengths first, then bytes one by one, returning false at the first mismatch; two
    /// empty arrays are equal.
    /// </summary>
    private static bool byteArrayEquals(byte[] y, byte[] x)
    {
        if (y.Length != x.Length)
            return false;
        for (int i = 0; i < y.Length; i++)
        {
            if (y[i] != x[i])
                return false;
        }
        return true;
    }

    public static byte[] ComputeHash(object[] array, byte[] key, ulong blockLength)
    {
        if (array == null) { throw new ArgumentNullException(); }
        if (key == null) { throw new ArgumentNullException(); }

        byte[] inputBytes;
        using (MemoryStream ms = new MemoryStream())
        {
            // Serialized elements are appended in array order, so reordering the elements changes
            // the input; an empty array gives an empty buffer.
            foreach (object obj in array)
            {
                inputBytes = Serializer.blc(obj);
                ms.Write(inputBytes, 0, inputBytes.Length);
            }
            inputBytes = ms.ToArray();
        }
        Hasher hasher = new Hasher(inputBytes, (long)blockLength);

        return hasher.yk(key);
    }

    /// <summary>
    /// True for null, or for a non-string enumerable with a null element at any nesting level; an
    /// empty collection is false. Strings return false at once instead of walking their characters.
    /// </summary>
    internal static bool IsEmptyValue(object value)
    {
        if (value == null) { return true; }
        if (value is string) { return false; }
        if (value is IEnumerable)
        {
            foreach (object obj in (IEnumerable)value) { if (IsEmptyValue(obj)) { return true; } }
        }
        return false;
    }
}
