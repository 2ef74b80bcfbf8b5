/*
 * Derives a 64-bit seed for this assembly and caches it, returning zero to any caller outside the
 * assembly. The caller is checked twice: the calling assembly must be this one, and the method
 * three stack frames up must be declared by a type in this assembly. On the first accepted call,
 * the public key token, the UTF-16 simple name, the metadata token of AssemblySeed and
 * HashProbe.GetValue() are mixed into a byte list, hashed with shift-add-xor rounds and XORed with
 * a constant. The result is stored in lastFetch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

static partial class AssemblySeed
{
    /// <summary>
    /// Caches the seed and is also the lock object. Zero here means "not yet computed", so a seed
    /// that hashed to exactly zero would be recomputed on every call.
    /// </summary>
    static SeedState lastFetch = new SeedState();

    /// <summary>
    /// Returns a hash of this assembly's name, public key token and
    /// metadata tokens, or zero when not called from this assembly.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long ComputeAssemblySeed()
    {
        // NoInlining on this method and on both check methods keeps the stack shape fixed, which
        // CheckCallingFrame's frame index relies on.
        if (Assembly.GetCallingAssembly() != typeof(AssemblySeed).Assembly || !IsCallerTrusted())
            return 0L;

        long result;

        // Loading and storing inside the lock means that racing first calls compute the value once
        // and all see the same result.
        lock (lastFetch)
        {
            result = lastFetch.Load();
            if (result == 0L)
            {
                Assembly thisAsm = Assembly.GetExecutingAssembly();
                List<byte> ourManifestHash = new List<byte>();

                AssemblyName name;
                try
                {
                    // GetName can throw; the fallback parses FullName instead, so the name and
                    // token still come from this assembly.
                    name = thisAsm.GetName();
                }
                catch
                {
                    name = new AssemblyName(thisAsm.FullName);
                }

                // A missing or empty token adds no bytes. The null test only keeps AddRange from
                // being handed null.
                byte[] publicKey = name.GetPublicKeyToken();
                if (publicKey != null)
                {
                    if (publicKey.Length == 0)
                        publicKey = null;
                }

                if (publicKey != null)
                    ourManifestHash.AddRange(publicKey);
                ourManifestHash.AddRange(Encoding.Unicode.GetBytes(name.Name));

                unchecked
                {
                    // Mix in the metadata token of this class and the probe value.
                    Int32 typeToken = GetMetadataToken(typeof(AssemblySeed));
                    int probeValue = HashProbe.GetValue();

                    // The two tokens are interleaved in a fixed order: type bits 16–23, probe bits
                    // 0–7, type bits 24–31, probe 8–15, type 8–15, probe 16–23, type 0–7, probe
                    // 24–31. Any change to this order alters the seed.
                    ourManifestHash.Add((byte)(typeToken >> 16));
                    ourManifestHash.Add((byte)probeValue);
                    ourManifestHash.Add((byte)(typeToken >> 24));
                    ourManifestHash.Add((byte)(probeValue >> 8));
                    ourManifestHash.Add((byte)(typeToken >> 8));
                    ourManifestHash.Add((byte)(probeValue >> 16));
                    ourManifestHash.Add((byte)typeToken);
                    ourManifestHash.Add((byte)(probeValue >> 24));

                    Int32 byteCount = ourManifestHash.Count;

                    UInt64 hash = 0;
                    // Each byte is added and then mixed with <<20 and >>12. The list entry is
                    // overwritten with zero right after use, so the list holds only zeros once the
                    // loop ends.
                    for (Int32 i = 0; i != byteCount; ++i)
                    {
                        hash += ourManifestHash[i];
                        hash += (hash << 20);
                        hash ^= (hash >> 12);
                        ourManifestHash[i] = 0; // scrub memory
                    }
                    // Final mixing rounds. The unchecked cast keeps all 64 bits, so hashes at or
                    // above 2^63 become negative longs.
                    hash += (hash << 6);
                    hash ^= (hash >> 22);
                    hash += (hash << 30);
                    result = unchecked((long)hash);

                    result ^= 1368981786959631517L;
                    lastFetch.Store(result);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Makes sure that the caller comes from this assembly.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static bool IsCallerTrusted()
    {
        if (!CheckCallingFrame())
            return false;

        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static bool CheckCallingFrame()
    {
        StackTrace stackTrace = new StackTrace();
        // Frame 0 is CheckCallingFrame, 1 is IsCallerTrusted and 2 is ComputeAssemblySeed, so
        // frame 3 is whoever called ComputeAssemblySeed. A null frame, method or declaring type is
        // rejected.
        StackFrame remoteFrameWithValidMethod = stackTrace.GetFrame(3);
        MethodBase remoteMethodInstance = remoteFrameWithValidMethod == null
            ? null : remoteFrameWithValidMethod.GetMethod();
        Type remoteClass = remoteMethodInstance == null ? null : remoteMethodInstance.DeclaringType;

        if (remoteClass == typeof(RuntimeMethodHandle))
            return false;

        if (remoteClass == null)
            return false;

        if (remoteClass.Assembly != typeof(AssemblySeed).Assembly)
            return false;

        return true;
    }

    static int GetMetadataToken(Type type)
    {
        return type.MetadataToken;
    }

    sealed class ModuleProbe
    {
        public ModuleProbe()
        {
        }
    }

    sealed partial class TypeProbe
    {
        public TypeProbe()
        {
        }
    }

    /// <summary>
    /// Cache of the computed seed.
    /// </summary>
    sealed partial class SeedState
    {
        int lowPart;
        int highPart;

        internal SeedState()
        {
            // Storing zero marks the cache as empty for ComputeAssemblySeed.
            Store(0L);
        }
    }

    sealed class TokenComputer
    {
        public TokenComputer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeExpectedToken()
        {
            // Combines the metadata tokens of the nested types through TokenMixer. Adding,
            // removing or reordering type definitions can change those tokens and therefore this
            // value.
            return TokenMixer.Combine(
                GetMetadataToken(typeof(TokenComputer)),
                TokenMixer.Fold(
                    TokenMixer.Mix(GetMetadataToken(typeof(TypeProbe)), GetMetadataToken(typeof(HashProbe))),
                    TokenMixer.Fold(GetMetadataToken(typeof(ModuleProbe)) ^ -271102944, TypeProbe.GetToken())));
        }
    }

    sealed partial class HashProbe
    {
        public HashProbe()
        {
        }
    }
}
