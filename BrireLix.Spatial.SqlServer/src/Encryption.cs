/*
 * Keeps one cipher key per SQL Server session in a shared static table and uses it to encrypt and
 * decrypt byte values passed in from SQL. SetEncryptionKey builds a CipherKey from an algorithm
 * name and a password and stores it under the caller's connection id, and ClearEncryptionKey drops
 * it. Encrypt and Decrypt look up that same id, so a key must be set in the same session first or
 * they throw. A "simple" key XORs the bytes, and any other name runs a SymmetricAlgorithm through
 * a CryptoStream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.SqlTypes;

using Microsoft.SqlServer.Server;
using System.Security.Cryptography;

namespace BrireLix.Spatial.SqlServer
{
    public static partial class Encryption
    {
        sealed partial class CipherKey
        {
            byte[] _Key;
            byte[] _IV;
            SymmetricAlgorithm _Alg;
            string _name;

            public CipherKey(string algorithm, string password)
            {
                // The match ignores case, so "Simple" also picks XOR mode. The password's ASCII
                // bytes become the XOR key as they are, and no algorithm or IV is made.
                if(String.Compare( algorithm, "simple", true ) == 0 )
                {
                    _name = "simple";
                    _Key = System.Text.Encoding.ASCII.GetBytes( password );
                }
                else
                {
                    // SymmetricAlgorithm.Create resolves the name through the framework's crypto
                    // configuration and returns null for names it does not know, which the next
                    // check turns into an error.
                    _Alg = SymmetricAlgorithm.Create( algorithm );
                    if ( _Alg == null )
                        throw new SpatialVUException( "Invalid encryption algorithm specified" );

                    // With zero padding, decryption does not strip the fill, so a value comes back
                    // rounded up to whole blocks: 10 bytes under a 16-byte block decrypt to 16
                    // bytes, the last 6 of them zero.
                    _Alg.Padding = PaddingMode.Zeros;
                    
                    _Key = computeKey( password, _Alg.LegalKeySizes );
                    _IV = computeKey( password, _Alg.LegalBlockSizes );
                    // The block size is set from the IV length in bits, so the IV handed to the
                    // transforms matches the block.
                    _Alg.BlockSize = _IV.Length * 8;
                }
            }
        }

        /// <summary>
        /// Shared by every call in the app domain and kept until cleared. Each read and write locks
        /// on the dictionary itself.
        /// </summary>
        static readonly Dictionary<string, CipherKey> _ConnectionKeys = new Dictionary<string, CipherKey>( );

        /// <summary>
        /// Outside a SQL Server context there is no session to read, so every caller in the app
        /// domain gets the same id and therefore the same key.
        /// </summary>
        static string getConnectionID( )
        {
            if ( SqlContext.IsAvailable == true )
            {
                // The context connection runs inside the calling session, so @@SPID names the
                // caller.
                using ( SqlConnection conn = new SqlConnection( "context connection=true" ) )
                {
                    conn.Open( );
                    SqlCommand com = new SqlCommand( "select @@SPID", conn );
                    string spid = Convert.ToString( com.ExecuteScalar( ) );
                    // The login time tells apart a later session that reuses the same process id.
                    com = new SqlCommand( "select convert(varchar(30), login_time, 121) from sys.dm_exec_sessions where session_id = @@SPID", conn );
                    return spid + "|" + Convert.ToString( com.ExecuteScalar( ) );
                }
            }
            else
                return AppDomain.CurrentDomain.Id.ToString( );
        }

        [Microsoft.SqlServer.Server.SqlProcedure]
        public static void SetEncryptionKey(string algorithm, string password)
        {
            if ( algorithm == "" )
                algorithm = "rijndael";

            string cid = getConnectionID();
            // The key is built before the lock is taken, so a bad algorithm name throws without
            // touching the table. A second call in the same session replaces the earlier key.
            CipherKey key = new CipherKey(algorithm, password);
            lock ( _ConnectionKeys )
                _ConnectionKeys[cid] = key;
        }

        [Microsoft.SqlServer.Server.SqlProcedure]
        public static void ClearEncryptionKey( )
        {
            string cid = getConnectionID( );
            // Removing an id that has no key does nothing.
            lock ( _ConnectionKeys )
                _ConnectionKeys.Remove( cid );
        }

        /// <summary>
        /// Read data access is declared because getConnectionID queries the session through the
        /// context connection.
        /// </summary>
        [SqlFunction(SystemDataAccess = SystemDataAccessKind.Read, DataAccess = DataAccessKind.Read)]
        public static SqlBytes Encrypt( SqlBytes data )
        {
            CipherKey d;
            string cid = getConnectionID();
            bool found;
            lock ( _ConnectionKeys )
                found = _ConnectionKeys.TryGetValue( cid, out d );
            if ( found == false )
                throw new SpatialVUException( "Encryption key has not been set for this connection" );

            // The key check comes first, so even a null input throws when no key has been set.
            if ( data == null || data.IsNull )
                return SqlBytes.Null;

            // XOR with the same key undoes itself, so Decrypt runs this same path. The buffer is
            // cloned so the caller's bytes are left unchanged.
            if(d.GetName() == "simple")
            {
                byte[] b = data.Buffer.Clone() as byte[];
                applyKey( b, d.GetKey() );
                return new SqlBytes(b);
            }

            using ( ICryptoTransform enc = d.CreateEncryptor() )
            using ( MemoryStream ms = new MemoryStream() )
            using ( CryptoStream os = new CryptoStream(ms, enc, CryptoStreamMode.Write) )
            {
                os.Write(data.Buffer, 0, data.Buffer.GetLength(0));
                // FlushFinalBlock pushes the last, zero-padded block into the memory stream before
                // ToArray reads it.
                os.FlushFinalBlock();
                os.Flush();
                return new SqlBytes(ms.ToArray());
            }
        }

        [SqlFunction( SystemDataAccess = SystemDataAccessKind.Read, DataAccess = DataAccessKind.Read )]
        public static SqlBytes Decrypt( SqlBytes data )
        {
            CipherKey d;
            string cid = getConnectionID( );
            bool found;
            lock ( _ConnectionKeys )
                found = _ConnectionKeys.TryGetValue( cid, out d );
            if ( found == false )
                throw new SpatialVUException( "Encryption key has not been set for this connection" );

            if ( data == null || data.IsNull )
                return SqlBytes.Null;

            if ( d.GetName() == "simple" )
            {
                byte[] b = data.Buffer.Clone() as byte[];
                applyKey(b, d.GetKey());
                return new SqlBytes(b);
            }

            using ( ICryptoTransform dec = d.CreateDecryptor() )
            using ( MemoryStream ms = new MemoryStream() )
            using ( CryptoStream os = new CryptoStream(ms, dec, CryptoStreamMode.Write) )
            {
                os.Write(data.Buffer, 0, data.Buffer.GetLength(0));
                os.FlushFinalBlock();
                os.Flush();
                return new SqlBytes(ms.ToArray());
            }
        }

        /// <summary>
        /// XORs the key into b starting at offset, over the shorter of the remaining bytes and the
        /// key. Example: with b of 5 bytes, offset 3 and a key of 4 bytes, only b[3]^=key[0] and
        /// b[4]^=key[1] run.
        /// </summary>
        private static void applyKey(byte[] b, int offset, byte[] key)
        {
            int l = b.GetLength(0) - offset;
            if (l <= 0)
                return;

            l = Math.Min(l, key.GetLength(0));
            for (int i = 0; i < l; i++)
                b[offset + i] = (byte)(b[offset + i] ^ key[i]);
        }

        /// <summary>
        /// Applies the offset XOR for offsets 0 to 127, so byte j ends up XORed with key[j-i] for
        /// each offset i in range. For example, key {A,B} turns b[1] into b[1]^B^A. The mask
        /// depends only on the key and the position, so running it twice restores the input. Bytes
        /// from index 127 plus the key length onward stay unchanged.
        /// </summary>
        private static void applyKey(byte[] b, byte[] key)
        {
            int l = b.GetLength(0);
            for (int i = 0; i < 128; i++)
                applyKey(b, i, key);
        }
    }
}
