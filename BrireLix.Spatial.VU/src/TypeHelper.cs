/*
 * Holds reflection helpers and two small types. GetArraySpec and ParseTypeSuffixes break a Type or
 * a type name into array, by-ref and pointer suffixes on a stack whose top is the innermost
 * suffix. ApplyTypeSuffixes pops that stack to rebuild the decorated type, and GetTypeCode maps a
 * Type to an integer code. XorStream wraps a stream and XORs each byte with a mask from its key
 * and the byte's position, so the same operation both encodes and decodes. ArrayNode is a
 * ValueNode that stores a System.Array.
 */
using Avro;
using Avro.Generic;
using Avro.IO;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

internal static class TypeHelper
{
    public static readonly System.Type ObjectType = typeof(object);
    public static readonly System.Type ValueType = typeof(System.ValueType);
    public static readonly System.Type EnumType = typeof(System.Enum);
    public static readonly System.Type NullableType = typeof(System.Nullable<>);
    public static readonly System.Type VoidType = typeof(void);
    public static readonly System.Reflection.Assembly LibraryAssembly = typeof(TypeHelper).Assembly;

    public static bool IsNullableType(System.Type type)
    {
        // Only closed Nullable<T> types match; the IsGenericTypeDefinition check makes
        // typeof(Nullable<>) itself return false.
        return type.IsGenericType && !type.IsGenericTypeDefinition && type.GetGenericTypeDefinition() == NullableType;
    }

    /// <summary>
    /// Strips every array, by-ref and pointer layer, so int*[]&amp; gives int.
    /// </summary>
    public static System.Type GetRootElementType(System.Type type)
    {
        while (type.HasElementType) type = type.GetElementType();

        return type;
    }

    /// <summary>
    /// Strips one by-ref or pointer layer but leaves arrays intact: int[]&amp; gives int[], and
    /// int*[] stays as it is.
    /// </summary>
    public static System.Type GetElementTypeOrSelf(System.Type type)
    {
        if (type.HasElementType && !type.IsArray)
        {
            type = type.GetElementType();
        }
        return type;
    }

    /// <summary>
    /// Walks from the outside in, pushing a TypeSuffix for each layer: ye 2 with yf set to the rank
    /// for arrays, ye 1 for by-ref, ye 0 for pointers. The innermost layer therefore ends on top;
    /// for int*[] it pushes the array entry, then the pointer entry.
    /// </summary>
    public static System.Collections.Generic.Stack<TypeSuffix> GetArraySpec(System.Type type)
    {
        System.Collections.Generic.Stack<TypeSuffix> decorations = new System.Collections.Generic.Stack<TypeSuffix>();
        System.Type currentType = type;
        while (true)
        {
            if (currentType.IsArray)
            {
                decorations.Push(new TypeSuffix { ye = 2, yf = currentType.GetArrayRank() });
            }
            else if (currentType.IsByRef)
            {
                decorations.Push(new TypeSuffix { ye = 1 });
            }
            else if (currentType.IsPointer)
            {
                decorations.Push(new TypeSuffix { ye = 0 });
            }
            else
            {
                break;
            }
            currentType = currentType.GetElementType();
        }

        return decorations;
    }

    /// <summary>
    /// Strips suffixes from the end of name in the same outside-in order as GetArraySpec, so both
    /// stacks replay alike in ApplyTypeSuffixes. Only the suffixes are returned, not the stripped
    /// name; for "int*[]" it pushes an array entry, then a pointer entry.
    /// </summary>
    public static System.Collections.Generic.Stack<TypeSuffix> ParseTypeSuffixes(string name)
    {
        string workingname = name;
        int i;

        System.Collections.Generic.Stack<TypeSuffix> decorations = new System.Collections.Generic.Stack<TypeSuffix>();
        while (true)
        {
            if (workingname.EndsWith("&", StringComparison.Ordinal))
            {
                decorations.Push(new TypeSuffix { ye = 1 });
                workingname = workingname.Substring(0, workingname.Length - 1);
            }
            else if (workingname.EndsWith("*", StringComparison.Ordinal))
            {
                decorations.Push(new TypeSuffix { ye = 0 });
                workingname = workingname.Substring(0, workingname.Length - 1);
            }
            else if (workingname.EndsWith("[]", StringComparison.Ordinal))
            {
                decorations.Push(new TypeSuffix { ye = 2, yf = 1 });
                workingname = workingname.Substring(0, workingname.Length - 2);
            }
            else if (workingname.EndsWith("]", StringComparison.Ordinal))
            {
                // Multi-rank specifier: scanning left from the character before ']', each ',' adds
                // one to the rank, and '[' ends the scan by setting i to -1. Any other character
                // throws, as in "[5]" or a generic argument list like "[System.Int32]"; "int[,,]"
                // gives rank 3.
                int rank = 1;
                int arrstart = -1;
                for (i = workingname.Length - 2; i >= 0; i--)
                {
                    switch (workingname[i])
                    {
                        case ',':
                            rank += 1;
                            break;
                        case '[':
                            arrstart = i;
                            i = -1;
                            break;
                        default:
                            throw new InvalidOperationException("Invalid array rank specifier character.");
                    }
                }

                // Reached when the scan ran off the start without finding '[', as for a name like
                // ",]".
                if (arrstart < 0) throw new InvalidOperationException("Invalid array rank specifier character.");
                workingname = workingname.Substring(0, arrstart);
                decorations.Push(new TypeSuffix { ye = 2, yf = rank });
            }
            else
            {
                break;
            }
        }
        return decorations;
    }

    /// <summary>
    /// Pops until the stack is empty, so the passed stack is used up; each pop wraps the current
    /// type in one more layer, innermost first. ye values other than 0, 1 and 2 are skipped.
    /// </summary>
    public static System.Type ApplyTypeSuffixes(System.Type type, System.Collections.Generic.Stack<TypeSuffix> decorations)
    {
        System.Type resultType = type;
        while (decorations.Count > 0)
        {
            TypeSuffix decoration = decorations.Pop();
            switch (decoration.ye)
            {
                case 2:
                    // Rank 1 uses MakeArrayType() to get a vector type like int[];
                    // MakeArrayType(1) would give the distinct multidimensional rank-1 type
                    // int[*].
                    if (decoration.yf == 1)
                    {
                        resultType = resultType.MakeArrayType();
                    }
                    else
                    {
                        resultType = resultType.MakeArrayType(decoration.yf);
                    }
                    break;
                case 1:
                    resultType = resultType.MakeByRefType();
                    break;
                case 0:
                    resultType = resultType.MakePointerType();
                    break;
            }
        }
        return resultType;
    }

    /// <summary>
    /// Looks up the exact type in CodeByType first, so listed types keep their fixed codes.
    /// Otherwise arrays give 9, enums 19, closed Nullable&lt;T&gt; 5, other value types 25, and
    /// everything else 4; for example, int[] gives 9 and DateTime gives 25.
    /// </summary>
    public static int GetTypeCode(System.Type type)
    {
        int typeCode;
        if (TypeCodes.CodeByType.TryGetValue(type, out typeCode))
        {
            return typeCode;
        }
        if (type.IsArray) return 9;
        if (type.IsValueType)
        {
            if (type.IsSubclassOf(EnumType)) return 19;
            if (IsNullableType(type)) return 5;
            return 25;
        }
        return 4;
    }

    private static class TypeCodes
    {
        /// <summary>
        /// Keyed by exact Type, so decorated or derived types such as int&amp; fall through to the
        /// rules in GetTypeCode.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<System.Type, int> CodeByType = new System.Collections.Generic.Dictionary<System.Type, int> {
            { typeof(object), 7 },
            { typeof(Byte), 12 },
            { typeof(SByte), 17 },
            { typeof(Int16), 26 },
            { typeof(Int32), 1 },
            { typeof(Int64), 13 },
            { typeof(UInt16), 16 },
            { typeof(UInt32), 3 },
            { typeof(UInt64), 14 },
            { typeof(IntPtr), 0 },
            { typeof(UIntPtr), 20 },
            { typeof(Single), 22 },
            { typeof(Double), 8 },
            { typeof(Boolean), 15 },
            { typeof(Char), 6 },
            { typeof(string), 10 }
        };
    }
}

internal sealed class XorStream : StreamBase
{
    private readonly int key;
    private readonly Stream stream;
    public XorStream(Stream stream, int key)
    {
        this.stream = stream;
        // The stored key is the passed key XORed with a fixed constant; the capability and
        // position members below forward to the wrapped stream.
        this.key = key ^ -559030707;
    }
    public Stream GetStream()
    {
        return stream;
    }

    public override bool CanRead() => GetStream().CanRead;
    public override bool CanSeek() => GetStream().CanSeek;
    public override bool CanWrite() => GetStream().CanWrite;
    public override void Flush() { GetStream().Flush(); }
    public override long GetLength() => GetStream().Length;
    public override long GetPosition() => GetStream().Position;
    public override void SetPosition(long value) { GetStream().Position = value; }

    /// <summary>Encrypts the byte</summary>
    /// <param name="value">The value</param>
    /// <param name="pos">The position</param>
    /// <returns>The encrypted byte</returns>
    private byte Encrypt(byte value, uint pos)
    {
        // Only the low byte of key ^ pos is used, so the mask repeats every 256 positions, and
        // truncating a long position to uint in Read and Write leaves that byte intact. Because
        // XOR is its own inverse, applying this twice at the same position restores the byte.
        byte m = unchecked((byte)(key ^ pos));
        return (byte)(value ^ m);
    }


    public override void Write(byte[] buffer, int offset, int count)
    {
        uint pos = (uint)GetPosition();    // needs to go before we write, since can advance twient given composed streams.
        // Encodes into a new array, so the caller's buffer is left unchanged; byte i gets the mask
        // for position pos + i.
        byte[] encrypted = new byte[count];
        for (uint i = 0; i < count; i++)
        {
            encrypted[i] = Encrypt(buffer[i + offset], pos + i);
        }

        GetStream().Write(encrypted, 0, count);
    }
    public override int Read(byte[] buffer, int offset, int count)
    {
        uint pos = (uint)GetPosition();    // needs to go before we read, since can advance twient given composed streams.
        // Decoding happens in place and covers only the bytes actually read, which may be fewer
        // than count.
        int bytesRead = GetStream().Read(buffer, offset, count);

        int limit = offset + bytesRead;
        for (int i = offset; i < limit; i++)
        {
            buffer[i] = Encrypt(buffer[i], pos++);
        }

        return bytesRead;
    }

    public override long Seek2(long offset, int origin)
    {
        SeekOrigin o;
        // Maps 0, 1 and 2 to Begin, Current and End; any other origin throws ArgumentException.
        switch (origin)
        {
            case 0: o = SeekOrigin.Begin; break;
            case 1: o = SeekOrigin.Current; break;
            case 2: o = SeekOrigin.End; break;
            default: throw new ArgumentException();
        }
        return GetStream().Seek(offset, o);
    }

    public override void SetLength2(long value)
    {
        GetStream().SetLength(value);
    }
}

internal sealed class ArrayNode : ValueNode
{
    private System.Array value;



    /// <summary>
    /// Passes 9 to the base, the same number GetTypeCode returns for array types.
    /// </summary>
    public ArrayNode() : base(9) { }

    public System.Array GetArray() => value;

    public void SetArray(System.Array v)
    {
        value = v;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue() => GetArray();

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue(object value) => SetArray((System.Array)value);

    /// <summary>
    /// The copy holds the same array reference, not a copy of the array, and is given this node's
    /// egl() value through aoq.
    /// </summary>
    public override ValueNode Clone()
    {
        ArrayNode newArrayNode = new ArrayNode();
        newArrayNode.SetArray(value);
        newArrayNode.aoq(egl());
        return newArrayNode;
    }

    /// <summary>
    /// Mutates and returns this node. It first takes other's egl() value through aoq, then picks
    /// the array source by other.aoq(): 7 reads an ObjectWrapper's blp(), and 9 reads another
    /// ArrayNode's array. Any other code throws, but only after the first aoq call has already
    /// changed this node.
    /// </summary>
    public override ValueNode Merge(ValueNode other)
    {
        this.aoq(other.egl());
        int otherType = other.aoq();
        switch (otherType)
        {
            case 7: SetArray((System.Array)((ObjectWrapper)other).blp()); break;
            case 9: SetArray(((ArrayNode)other).GetArray()); break;
            default: throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
