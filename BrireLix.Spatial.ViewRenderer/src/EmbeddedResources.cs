/*
 * Opens embedded resources by their plain name and, failing that, looks up the stored manifest
 * name through a descriptor resource. For a type in this assembly, FindScrambledName reads five
 * header bytes to derive a control byte. It then walks length-prefixed records whose bytes are
 * descrambled with that control byte and a running state byte. Each type-1 record carries the
 * length and salted hash of a type name and of a resource-name prefix. A manifest name matches
 * when its prefix hash, a dot and the requested name all line up. A type-2 record ends the walk,
 * and other record types are skipped.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// Locates embedded resources of this assembly, also when they are
/// stored under scrambled names.
/// </summary>
static class EmbeddedResources
{
    static readonly Assembly asm;

    static EmbeddedResources()
    {
        asm=typeof(EmbeddedResources).Assembly;
    }

    /// <summary>
    /// Returns a stream to an embedded resource, looking up its
    /// scrambled name if the plain name is not found.
    /// </summary>
    internal static Stream GetResourceStream(Assembly a, Type type, string name)
    {
        Stream result = a.GetManifestResourceStream(type, name);
        if (result != null)
            return result;

        // Only the fallback needs these arguments, and it applies only to types from this
        // assembly. Otherwise the failed plain lookup's result is returned as is.
        if (a == null || type == null || name == null)
            return result;

        if (type.Assembly != asm)
            return result;

        // Unscramble the name only if not already found without it.
        String mangled = FindScrambledName(a, type, name);
        if (mangled != null)
            result = a.GetManifestResourceStream(mangled);
        return result;
    }

    /// <summary>
    /// Descrambles one byte and advances the state.
    /// </summary>
    static byte Descramble(byte x, ref byte nextState, byte control)
    {
        // The key for each byte depends on the state. For example, with state 5: 5&1 is 1, (2+5)&3
        // is 3, 1<<3 is 8, and 5^8 is 13, so the byte is XORed with control and 13. The state then
        // becomes 6 and wraps at 256.
        x = (byte)(x ^ control ^ (nextState ^ (nextState & 1) << (2 + nextState & 3)));
        nextState++;
        return x;
    }

    /// <summary>
    /// Descrambles one byte and advances the state.
    /// </summary>
    static byte Descramble(int x, ref byte nextState, byte control)
    {
        return Descramble((byte)x, ref nextState, control);
    }

    static int HashName(string x)
    {
        // Shift-add-xor hash over the UTF-16 bytes. An empty string hashes to 0.
        uint hash = 0;

        foreach (byte b in Encoding.Unicode.GetBytes(x))
        {
            hash += b;
            hash += (hash << 10);
            hash ^= (hash >> 6);
        }
        hash += (hash << 3);
        hash ^= (hash >> 11);
        hash += (hash << 15);

        return unchecked((int)hash);
    }

    static int HashName(byte x, string p)
    {
        // Only salt 1 hashes the text. Any other salt yields a fixed constant, so such records
        // match by that constant whatever the name.
        if (x == 1)
            return HashName(p);
        return 1282383;
    }

    /// <summary>
    /// Finds the manifest resource name under which the named resource
    /// of the given type is stored.
    /// </summary>
    static string FindScrambledName(Assembly a, Type type, string name)
    {
        if (type == null || name == null)
            return null;

        byte[] header;

        // The descriptor resource is always read from this assembly, even when the resources are
        // looked up in a different one.
        Stream descramblerData = asm.GetManifestResourceStream(NameCache.GetString(1723559527));
        if (descramblerData == null)
            return null;

        try
        {
            String typeName = type.FullName;

            if (typeName == null)
                return null;

            // Chop off any nested type suffix
            int sep = typeName.IndexOf('+');
            if (sep != -1)
                typeName = typeName.Substring(0, sep);

            header = new byte[6];
            // The header bytes land at indices 1–5 and are used raw, without descrambling.
            descramblerData.Read(header, 1, 5);
            byte control = (byte)(((header[1] | (18 ^ (header[3] + header[2]))) + (header[2] >> 3))
                | ((header[5] << 2) + (header[3] ^ 56))
                | ((header[1] & -4) ^ (header[4] << 7)));

            // Get resource names
            string[] names = GetResourceNames(a);
            if (names == null || names.Length == 0)
                return null;

            byte nextState = 5;
            while (true)
            {
                // Read header length
                byte b1 = Descramble(descramblerData.ReadByte(), ref nextState, control);
                byte b2 = Descramble(descramblerData.ReadByte(), ref nextState, control);
                // The record length is little-endian and counts the type byte, which is why one is
                // subtracted once the type is known.
                short hLen = (short)(b1 | b2 << 8);

                // read header
                byte hType = Descramble(descramblerData.ReadByte(), ref nextState, control);

                if (hType == 2) // we reached the end
                    break;

                hLen -= 1;
                if (hType == 1)
                {
                    int len = hLen + 3;
                    // The body starts at index 3, so body byte k sits at header[3+k]. The field
                    // offsets used below refer to that layout.
                    header = new byte[len];
                    descramblerData.Read(header, 3, hLen);

                    // descramble body
                    for (short i = 3; i != len; i++)
                        header[i] = Descramble(header[i], ref nextState, control);
                }
                else
                {
                    // skip header
                    descramblerData.Seek(hLen, SeekOrigin.Current);
                    // Skipped bytes still advance the state, one step per byte, so descrambling
                    // stays in step for the next record.
                    nextState = (byte)(nextState + hLen);
                }

                if (hType == 1)
                {
                    int typeLen = header[15] | header[13] << 8;
                    // The type name length is compared first, before any hashing is done.
                    if (typeName.Length == typeLen)
                    {
                        byte typeSalt = header[10];
                        int typeResult = HashName(typeSalt, typeName);
                        int typeResult_Global = header[16] | header[8] << 8 | header[12] << 16 | header[14] << 24;
                        if (typeResult == typeResult_Global)
                        {
                            int nameLen = header[3] | header[4] << 8;
                            byte nameSalt = header[6];
                            int nameResult = header[5] | header[7] << 8 | header[9] << 16 | header[11] << 24;

                            foreach (string n in names)
                            {
                                if (n.Length > nameLen)
                                {
                                    // Example: with nameLen 6 and name "icon.png", a candidate
                                    // must have a dot at index 6, end in "icon.png", be 15
                                    // characters long and have a 6-character prefix whose hash
                                    // equals nameResult.
                                    if (n[nameLen] == '.' && n.EndsWith(name, StringComparison.InvariantCulture))
                                    {
                                        String partialName = n.Substring(0, nameLen);
                                        int nameResult2 = HashName(nameSalt, partialName);
                                        if (nameResult2 == nameResult && n.Length == nameLen + 1 + name.Length)
                                        {
                                            return n;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            // Runs on every exit from the try, including the early returns and a successful match.
            if (descramblerData != null)
                descramblerData.Dispose();
        }
        return null;
    }

    static internal string[] GetResourceNames(Assembly a)
    {
        String[] raw = a.GetManifestResourceNames();
        return raw;
    }
}
