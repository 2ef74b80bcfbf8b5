using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using BrireLix.Spatial.RoutingDB;
using System.Data.SqlTypes;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;
using System.Reflection;

namespace BrireLix.Spatial.RoutingDB.SqlServer
{

	/// <summary>
	/// This class provides a class arround the normal routing class to load networks directly from Microsoft SQL Server,
	/// with support for the SQL server context connection and alternative manual connections,
	/// license checking, and as a native: License, constructor, static proc and static function.
	/// </summary>
	public class SqlRoutingDB
	{
		#region private fields
		bool				_CancelLoad;
		#endregion

		#region License management methodss

    	public void CheckLicenseInstalled()
    	{
        	check();
    	}

    	internal static void check()
		{
			if (Router.TheParameters.Checked)
			{
				if (Router.TheParameters.Reason != "")
				{
					throw new LicenseException("License check failed: " + Router.TheParameters.Reason);
				}
			}
			else if (Microsoft.SqlServer.Server.SqlContext.IsAvailable)
			{
				using (SqlConnection conn = new SqlConnection("context connection=true"))
				{
					conn.Open();
					SqlCommand cmd = new SqlCommand("select [Key] from RoutingDB.Keys", conn);
					object obj = cmd.ExecuteScalar();

					if (obj == null)
						throw new LicenseException("No license key found. Please install a license key via the InstallRoutingDB utility");
					
					byte[] key = obj as byte[];
					if (key == null)
						throw new LicenseException("License table is corrupt. You need to reinstall RoutingDB.");

					CheckLicense(key, conn);
				}
			}
			else
			{
				string fileName = typeof(Router).Assembly.Location.ToLower();
				string licenseFileName;
				string licensFileNameMachine;

				licenseFileName = fileName.Replace("brirelix.spatial.routingdb.dll", "routingdb.lic");
				licensFileNameMachine = fileName.Replace("brirelix.spatial.routingdb.dll", "routingdb_" + System.Environment.MachineName + ".lic");
				if (!File.Exists(licensFileNameMachine))
					licensFileNameMachine = licenseFileName;
				if (!File.Exists(licensFileNameMachine))
					licensFileNameMachine = Path.ChangeExtension(fileName, "lic");
				if (!File.Exists(licensFileNameMachine))
					throw new LicenseException("Unable to locate a valid RoutingDB license.");
				CheckLicense(decodeString(File.ReadAllText(licensFileNameMachine)), null);
			}
		}

		private static byte[] decodeString(string key)
		{
			key = key.Replace("-", "");
			key = key.Replace("\r", "");
			key = key.Replace("\n", "");
			key = key.Replace(" ", "");
			byte[] b = new byte[key.Length / 2];
			for (int i = 0; i < b.GetLength(0); i++)
			{
				b[i] = byte.Parse(key.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier);
			}
			return b;
		}

		private static void CheckLicense(byte[] code, SqlConnection connection)
		{
			Router.TheParameters.CheckLicense(code, connection);
		}

		[SqlProcedure()]
		public static void RefreshLicense()
		{
			check();
		}

		[SqlFunction(DataAccess = DataAccessKind.Read, SystemDataAccess= SystemDataAccessKind.Read)]
		public static string GetVersion()
		{
			check();
			string machine = Router.TheParameters.Machine;
			return "RoutingDB " + typeof(Router).Assembly.GetName().Version.ToString() +
				" " + Router.TheParameters.Edition + " Licensed to " + Router.TheParameters.Company + 
				" on Machine '" + machine + "' Expires on " + Router.TheParameters.Expiry.ToString() +
				", Serial# " + Router.TheParameters.Serial;
		}

		[SqlFunction(DataAccess = DataAccessKind.Read, SystemDataAccess = SystemDataAccessKind.Read)]
		public static string GetEdition()
		{
			return Router.TheParameters.Edition;
		}

		internal static string internalGetEdition(SqlConnection connection)
		{
			string edition = System.Convert.ToString(new SqlCommand("select SERVERPROPERTY ('edition')", connection).ExecuteScalar());
			if (edition.IndexOf("Standard", StringComparison.CurrentCultureIgnoreCase) != -1)
				return "Standard";
			if (edition.IndexOf("Workgroup", StringComparison.CurrentCultureIgnoreCase) != -1)
				return "Workgroup";
			if (edition.IndexOf("Enterprise", StringComparison.CurrentCultureIgnoreCase) != -1)
				return "Enterprise";
			if (edition.IndexOf("Developer", StringComparison.CurrentCultureIgnoreCase) != -1)
				return "Developer";
			if (edition.IndexOf("Business", StringComparison.CurrentCultureIgnoreCase) != -1)
				return "Business";
			if (edition.IndexOf("Express", StringComparison.CurrentCultureIgnoreCase) != -1)
				return "Express";
			return edition + " unrecognized";
		}

		internal static string internalGetInstance(SqlConnection connection)
		{
			return System.Convert.ToString(new SqlCommand("select SERVERPROPERTY ('servername')", connection).ExecuteScalar());
		}

		internal static string internalGetMachineName(SqlConnection connection)
		{
			return System.Convert.ToString(new SqlCommand("select SERVERPROPERTY ('machinename')", connection).ExecuteScalar());
		}

		internal static string internalGetDatabase(SqlConnection connection)
		{
			return System.Convert.ToString(new SqlCommand("select db_name()", connection).ExecuteScalar());
		}
		#endregion

		#region native get/set methods
		public Router Router
		{
			get { return router; }
			set { router = value; }
		}
		#endregion

		#region unsafe static "Shared" Cache

		/// <summary>
		/// This name suggests a static/shared singleton cache object. It is definitely not threadsafe.
		/// </summary>
		static readonly SqlRoutingDB _Cache = new SqlRoutingDB();

		/// <summary>
		/// Loads a new cache from a cache file. NOTE!!! replaces the old cache. Be careful if users share the cache!!! Not thread safe!!!
		/// </summary>
		/// <param name="fileName">A valid fileName and permissions for SQL server to open it...</param>
		[SqlProcedure()]
		public static void LoadCacheFromFile(string fileName)
		{
			using (FileStream s = File.OpenRead(fileName))
			{
				BinaryReader rdr = new BinaryReader(s);
				_Cache.router.Load(rdr);
				rdr.Close();
			}
		}

		/// <summary>
		/// Loads a new cache from a cache SQLBytes object. NOTE!!! replaces the old cache. Be careful if users share the cache!!! Not thread safe!!!
		/// </summary>
		/// <param name="buffer">A SQLBytes object containing the complete cache</param>
		[SqlProcedure()]
		public static void LoadCacheFromBuffer(SqlBytes buffer)
		{
			using (MemoryStream s = new MemoryStream(buffer.Buffer))
			{
				BinaryReader rdr = new BinaryReader(s);
				_Cache.router.Load(rdr);
				rdr.Close();
			}
		}

		/// <summary>
		/// Clears all the data from the cache.
		/// </summary>
		[SqlProcedure()]
		public static void ClearCache()
		{
			_Cache.Clear();
		}

		/// <summary>
		/// Serializes the current state of the cache to a SQLBytes object. Can be pasted directly back into LoadCacheFromBuffer.
		/// </summary>
		/// <returns></returns>
		[SqlFunction(IsDeterministic=true)]
		public static SqlBytes SaveCacheToBuffer()
		{
			using (MemoryStream s = new MemoryStream())
			{
				BinaryWriter wtr = new BinaryWriter(s);
				_Cache.router.Save(wtr);
				wtr.Flush();
				return new SqlBytes(s.ToArray());
			}
		}

		/// <summary>
		/// Returns the number of nodes in the cache.
		/// </summary>
		/// <returns></returns>
		[SqlFunction()]
		public static int GetCacheNodeCount()
		{
			return _Cache.router.NodeCount;
		}

		/// <summary>
		/// Loads a new cache from a SQL query. WARNING: Multi-threaded servers sharing this global cache could cause some odd behaviour.
		/// </summary>
		/// <param name="sql"></param>
		[SqlProcedure()]
		public static void LoadCacheFromSQL(string sql)
		{
			_Cache.LoadFromSQL(sql);
		}

		/// <summary>
		/// Adds nodes to a cache from a SQL query. WARNING: Multi-threaded servers sharing this global cache could cause some odd behaviour.
		/// </summary>
		/// <param name="sql"></param>
		[SqlProcedure()]
		public static void LoadCacheNodesFromSQL(string sql)
		{
			_Cache.LoadNodesFromSQL(sql);
		}

		/// <summary>
		/// Saves the current cache to a file.
		/// </summary>
		/// <param name="fileName">The file should be appropriately owned and accessible by the server...</param>
		public static void SaveCacheToFile(string fileName)
		{
			_Cache.router.SaveToFile(fileName);
		}

		/// <summary>
		/// Returns a route using the Dijkstra shortest path algorithm. Route is returned nearest-first.
		/// </summary>
		/// <param name="fromNodeID"></param>
		/// <param name="toNodeID"></param>
		/// <param name="optimizeAdditionalWeight"></param>
		/// <returns></returns>
		[SqlFunction(IsDeterministic=true, DataAccess = DataAccessKind.Read, SystemDataAccess=SystemDataAccessKind.Read,
			 TableDefinition="NodeID varchar(50), PrevNodeID varchar(50), weight1 real, weight2 real, x real, y real, prevX real, prevY real", FillRowMethodName="GetRouteTable")]
		public static System.Collections.IEnumerable RouteDijkstraCache(string fromNodeID, string toNodeID, bool optimizeAdditionalWeight)
		{
			LoadCacheFromDefault();
			return _Cache.router.RouteDijkstra(fromNodeID, toNodeID, optimizeAdditionalWeight);
		}

		/// <summary>
		/// This method computes the total weight of a route but not the node path.
		/// </summary>
		/// <param name="fromNodeID"></param>
		/// <param name="toNodeID"></param>
		/// <param name="optimizeAdditionalWeight"></param>
		/// <returns></returns>
		[SqlFunction(IsDeterministic=true, DataAccess = DataAccessKind.Read, SystemDataAccess=SystemDataAccessKind.Read,
			 TableDefinition="NodeID bigint, PrevNodeID bigint, weight1 real, weight2 real, x real, y real, prevX real, prevY real",
			 FillRowMethodName="GetRouteTable")]
		public static System.Collections.IEnumerable RouteDijkstraCacheTotalWeights(string fromNodeID, string toNodeID, bool optimizeAdditionalWeight)
		{
			LoadCacheFromDefault();
			float weight1 = 0f, weight2 = 0f;
			_Cache.router.RouteDijkstraTotalWeights(fromNodeID, toNodeID, ref weight1, ref weight2, optimizeAdditionalWeight);
			RouteNode r = new RouteNode(toNodeID, fromNodeID, weight1, weight2);
			return new RouteNode[] {r};
		}

		/// <summary>
		/// Returns a route using the A* shortest path algorithm. Route is returned nearest-first.
		/// </summary>
		/// <param name="fromNodeID"></param>
		/// <param name="toNodeID"></param>
		/// <param name="optimizeAdditionalWeight"></param>
		/// <param name="weightDistanceFactor"></param>
		/// <returns></returns>
		[SqlFunction(IsDeterministic=true, DataAccess = DataAccessKind.Read, SystemDataAccess=SystemDataAccessKind.Read,
			 TableDefinition="NodeID bigint, PrevNodeID bigint, weight1 real, weight2 real, x real, y real, prevX real, prevY real",
			 FillRowMethodName="GetRouteTable")]
		public static System.Collections.IEnumerable RouteAStarCache(string fromNodeID, string toNodeID, bool optimizeAdditionalWeight, float weightDistanceFactor)
		{
			LoadCacheFromDefault();
			// The factor steers this route's heuristic, for whichever weight it optimizes; the cached network's own
			// factors are put back after it.
			float weightFactor = _Cache.router.WeightDistanceFactor, additionalWeightFactor = _Cache.router.AdditionalWeightDistanceFactor;
			_Cache.router.WeightDistanceFactor = _Cache.router.AdditionalWeightDistanceFactor = weightDistanceFactor;
			try
			{
				return _Cache.router.RouteAStar(fromNodeID, toNodeID, optimizeAdditionalWeight, false);
			}
			finally
			{
				_Cache.router.WeightDistanceFactor = weightFactor;
				_Cache.router.AdditionalWeightDistanceFactor = additionalWeightFactor;
			}
		}

		/// <summary>
		/// This method computes the total weight of a route but not the node path.
		/// </summary>
		/// <param name="fromNodeID"></param>
		/// <param name="toNodeID"></param>
		/// <param name="optimizeAdditionalWeight"></param>
		/// <returns></returns>
		[SqlFunction(IsDeterministic=true, DataAccess = DataAccessKind.Read, SystemDataAccess=SystemDataAccessKind.Read,
			 TableDefinition="NodeID bigint, PrevNodeID bigint, weight1 real, weight2 real, x real, y real, prevX real, prevY real",
			 FillRowMethodName="GetRouteTable")]
		public static System.Collections.IEnumerable RouteAStarCacheTotalWeights(string fromNodeID, string toNodeID, bool optimizeAdditionalWeight)
		{
			LoadCacheFromDefault();
			float weight1 = 0f, weight2 = 0f;
			_Cache.router.RouteAStarTotalWeights(fromNodeID, toNodeID, ref weight1, ref weight2, optimizeAdditionalWeight);
			RouteNode r = new RouteNode(toNodeID, fromNodeID, weight1, weight2);
			return new RouteNode[]{r};
		}

		/// <summary>
		/// FillRowMethodName of the route table functions: SQL Server looks for it in this class.
		/// </summary>
		public static void GetRouteTable(object obj, out string nodeID, out string prevNodeID, out float weight1, out float weight2,
			out float x, out float y, out float prevX, out float prevY) =>
			Router.GetRouteTable(obj, out nodeID, out prevNodeID, out weight1, out weight2, out x, out y, out prevX, out prevY);

		/// <summary>
		/// Returns the nodeID of the node closest to a coordinate.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		[SqlFunction(IsDeterministic=true, DataAccess = DataAccessKind.Read, SystemDataAccess=SystemDataAccessKind.Read)]
		public static string LookupIDCache(float x, float y)
		{
			LoadCacheFromDefault();
			return _Cache.router.LookupID(x, y);
		}

    // This code will re-fetch the default network if the cache has been cleared.
		static void LoadCacheFromDefault()
		{
			lock(_Cache)
			{
				if (_Cache.router.NodeCount == 0 && Microsoft.SqlServer.Server.SqlContext.IsAvailable)
				{
					Logging.Log("", "Reloading cache");
					using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection("context connection=true"))
					{
						conn.Open();
						System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select top 1 Network from [RoutingDB].[DefaultNetwork]", conn);
						object obj = cmd.ExecuteScalar();
						if (obj == null)
							throw new RoutingDBException("Cache is not loaded and no default network found in default network table");
						using (System.IO.MemoryStream m = new System.IO.MemoryStream(obj as byte[]))
						{
							System.IO.BinaryReader r = new System.IO.BinaryReader(m);
							_Cache.router.Load(r);
						}
						Logging.Log("", "Cache reloaded: " + _Cache.router.NodeCount.ToString() + " nodes");
					}
				}
			}
		}
		#endregion

		#region SQL connection methods

		#region Strong name key routines
		static private class SnkUtil
		{
			const int magic_priv_idx = 8; //if we validate a strong name key the "RSA2" field will be 8 bytes into a public key, after the key header
			const int magic_pub_idx  = 20; //if we validate a public key the "RSA1" field will be 20 bytes into the file, after the strong name header
			const int magic_size = 4; //both fields are four bytes

			public static RSACryptoServiceProvider GetRSAFromSnkFile(string path)
			{
				if (path == null)
					throw new ArgumentNullException("path");

				byte[] keyBytes = GetFileBytes(path);
				if (keyBytes == null)
					throw new LicenseException("Invalid SNK file.");                

				return GetRSAFromSnkBytes(keyBytes);
			}

			public static RSACryptoServiceProvider GetPublicKeyFromAssembly(Assembly assembly)
			{
				if (assembly == null)
					throw new ArgumentNullException("assembly");

				byte[] delayPublicKey = assembly.GetName().GetPublicKey();
				if (delayPublicKey.Length == 0)
					throw new LicenseException("No public key in assembly.");

				RSAParameters param = GetRSAParameters(delayPublicKey);
				CspParameters cspParams = new CspParameters();
				cspParams.KeyNumber = (int)KeyNumber.Signature;

				RSACryptoServiceProvider provider = new RSACryptoServiceProvider(1024, cspParams);
				provider.ImportParameters(param);

				return provider;
			}

			public static RSAParameters GetRSAParameters(byte[] keyBytes)
			{
				RSAParameters param = new RSAParameters();

				if (keyBytes == null || keyBytes.Length < 1 ) 
					throw new ArgumentNullException("keyBytes");
				bool pubB     = SnkBufIsPubLength(keyBytes);
            
				if (pubB && !CheckRSA1(keyBytes))
					return param;

				if (!pubB && !CheckRSA2(keyBytes))
					return param;
            
				int idx  = pubB ? magic_pub_idx : magic_priv_idx;
				idx += magic_size;

				int bitLenSize = 4;
				idx += bitLenSize;
            
				int expSize = 4;
				param.Exponent = BlockCopy(keyBytes, idx, expSize);
				Array.Reverse(param.Exponent);
				idx += expSize;
            
				int modSize = 128;
				param.Modulus = BlockCopy(keyBytes, idx, modSize);
				Array.Reverse(param.Modulus);
				idx += modSize;

				if (pubB)
					return param;

				int pSize = 64;
				param.P = BlockCopy(keyBytes, idx, pSize);
				Array.Reverse(param.P);
				idx += pSize;

				int qSize = 64;
				param.Q = BlockCopy(keyBytes, idx, qSize);
				Array.Reverse(param.Q);
				idx += qSize;

				int dpSize = 64;
				param.DP = BlockCopy(keyBytes, idx, dpSize);
				Array.Reverse(param.DP);
				idx += dpSize;

				int dqSize = 64;
				param.DQ = BlockCopy(keyBytes, idx, dqSize);
				Array.Reverse(param.DQ);
				idx += dqSize;

				int iqSize = 64;
				param.InverseQ = BlockCopy(keyBytes, idx, iqSize);
				Array.Reverse(param.InverseQ);
				idx += iqSize;

				int dSize = 128;
				param.D = BlockCopy(keyBytes, idx, dSize);
				Array.Reverse(param.D);

				return param;
			}

			static byte[] GetFileBytes(string path)
			{
				using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read)) 
				{
					using (BinaryReader br = new BinaryReader(fs))
					{
						return br.ReadBytes((int)fs.Length);
					}
				}
			}

			static RSACryptoServiceProvider GetRSAFromSnkBytes(byte[] snkBytes)
			{
				if (snkBytes == null)
					throw new ArgumentNullException("snkBytes");

				RSAParameters param = GetRSAParameters(snkBytes);
				CspParameters cspParams = new CspParameters();
				cspParams.KeyNumber = (int)KeyNumber.Signature;

				RSACryptoServiceProvider provider = new RSACryptoServiceProvider(1024, cspParams);
				provider.ImportParameters(param);

				return provider;
			}

			static byte[] BlockCopy(byte[] source, int idx, int size)
			{
				if (source == null || source.Length < idx+size)
					return null;
				byte[] ret = new byte[size];
				System.Buffer.BlockCopy(source, idx, ret, 0, size);
				return ret;
			}

			static bool SnkBufIsPubLength(byte[] keypair)
			{
				if (keypair == null) return false;
				return (keypair.Length == 0xA0);
			}

			static bool CheckRSA1(byte[] pubkey)
			{
				byte[] srR1  = new byte[] {0x52, 0x53, 0x41, 0x31};
				return CheckMagic(pubkey, srR1, magic_pub_idx);
			}

			static bool CheckRSA2(byte[] pubkey)
			{
				byte[] srR1  = new byte[] {0x52, 0x53, 0x41, 0x32};
				return CheckMagic(pubkey, srR1, magic_priv_idx);
			}

			static bool CheckMagic(byte[] keypair, byte[] check, int idx)
			{
				byte[] read = BlockCopy(keypair, idx, magic_size);
				if (read == null) return false;
				for(int i=0; i<magic_size; i++)
				{
					if (check[i] != read[i])
						return false;
				}

				return true;
			}
		}


		#endregion

		#region Load routines
		/// <summary>
		/// Loads a network from an IDataReader. Use this to load an optimized SQL query that returns the correct fields.
		/// </summary>
		/// <param name="rdr"></param>
		public void LoadFromReader(System.Data.IDataReader rdr)
		{
			_CancelLoad = false;
			int count = 0;
			while (rdr.Read())
			{
				if (_CancelLoad)
					throw new Exception("Loading canceled by user.");
				Add(rdr.GetString(0), rdr.GetString(1),rdr.GetFloat(2), rdr.FieldCount > 3 ? rdr.GetFloat(3): 0, "", null);
				count++;
				if (count % _ProgressInterval == 0 && OnProgress != null)
					OnProgress.Invoke(String.Format("Links {0}", count), 0);
			}
		}

		/// <summary>
		/// This version uses the SqlClient pool. Caller is responsible for opening the connection
		/// </summary>
		/// <param name="sql"></param>
		/// <param name="conn"></param>
		public void LoadFromSQLConnection(string sql, SqlConnection conn)
		{
			SqlCommand	cmd = new SqlCommand(sql, conn);

			using (SqlDataReader rdr = cmd.ExecuteReader())
			{
				LoadFromReader(rdr);
			}
		}

		/// <summary>
		/// Uses the SqlServer context connection to load.
		/// </summary>
		/// <param name="sql"></param>
		private void LoadFromSQL(string sql)
		{
			using (SqlConnection conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				LoadFromSQLConnection(sql, conn);
			}
		}


		/// <summary>
		/// Cancels multithreaded load. Don't call this method unless the server calls this object from multiple threads or uses the IDataReader/SqlConnection overloads
		/// (mainly for ASP.NET servers...).
		/// </summary>
		public void CancelLoad()
		{
			_CancelLoad = true;
		}

		/// <summary>
		/// Gets a value indicating whether the current load operation is cancelled. Don't check this property unless the server calls this object from multiple threads or uses the IDataReader/SqlConnection overloads
		/// (mainly for ASP.NET servers...).
		/// </summary>
		public bool Cancelled
		{
			get {return _CancelLoad;}
		}

		
		/// <summary>
		/// Loads nodes from an IDataReader
		/// </summary>
		/// <param name="rdr"></param>
		public void LoadNodesFromReader(System.Data.IDataReader rdr)
		{
			_CancelLoad = false;
			int count = 0;
			while (rdr.Read())
			{
				if (_CancelLoad)
					throw new Exception("Loading canceled by user.");
				Add(rdr.GetString(0), (float)rdr.GetDouble(1), (float)rdr.GetDouble(2));
				count++;
				if (count % _ProgressInterval == 0 && OnProgress != null)
					OnProgress.Invoke(String.Format("Nodes {0}", count), 0);
			}
		}

		/// <summary>
		/// This version uses the SqlClient pool. Caller is responsible for opening the connection
		/// </summary>
		/// <param name="sql"></param>
		/// <param name="conn"></param>
		public void LoadNodesFromSQLConnection(string sql, SqlConnection conn)
		{
			SqlCommand	cmd = new SqlCommand(sql, conn);

			using (SqlDataReader rdr = cmd.ExecuteReader())
			{
				LoadNodesFromReader(rdr);
			}
		}

		/// <summary>
		/// Uses the SqlServer context connection to load.
		/// </summary>
		/// <param name="sql"></param>
		private void LoadNodesFromSQL(string sql)
		{
			using (SqlConnection conn = new SqlConnection("context connection=true"))
			{
				conn.Open();
				LoadNodesFromSQLConnection(sql, conn);
			}
		}


		/// <summary>
		/// Clears the network model...
		/// </summary>
		public void Clear()
		{
			router.Clear();
		}

    #endregion

    #endregion

    #region Add routines
    /// <summary>
    /// Adds a new link. Multiple methods are defined to facilitate easy of use in SQL Server while calling a method with optional parameters
    /// (Add(string id, string linkId, float weight, float additionalWeight, string name,  float[] vertices)
    /// (See LinkInfo for information on vertices storage format.)
    /// </summary>
    /// <param name="id">Node ID of start of link.</param>
    /// <param name="linkId">Node ID of end of link.</param>
    /// <param name="weight">Weight value</param>
    /// <param name="additionalWeight">Second weight value</param>
    /// <param name="name">Optional: Name for link</param>
    /// <param name="vertices">Optional: Associated vertices with link</param>
    /// <returns>Link information.</returns>
    [SqlMethod(IsMutator=true)]
		public LinkInfo Add(string id, string linkId, float weight, float additionalWeight, string name="",  float[] vertices=null)
		{
			return router.Add(id, linkId, weight, additionalWeight, name, vertices);
		}

		[SqlMethod(IsMutator=true)]
		public void Add(string id, float x, float y)
		{
			router.Add(id, x, y);
		}
		#endregion

		#region hook
		public SqlRoutingDB()
		{}

		/// <summary>
		/// Delegate to call to update progress of a long running process.
		/// </summary>
		public delegate void ProgressDelegate(string action, int perc);
		/// <summary>
		/// Event fires times when the internal process is updated.
		/// </summary>
		public event ProgressDelegate OnProgress;

		private void FireProgress(string action, int count)
		{
			if (OnProgress != null)
				OnProgress(action, count);
		}

		private Router router = new Router();
		/// <summary>
		/// Number of items to process before firing the ProgressEvent (defaults to 10000)
		/// </summary>
		int				_ProgressInterval = 10000;
		#endregion

  }

}
