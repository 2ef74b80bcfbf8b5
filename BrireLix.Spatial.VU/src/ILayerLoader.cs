/*
 * Contract for a loader that fills a Layer's data: StartLoad and Load run the load, Busy,
 * IsCancellationPending and ElapsedMilliseconds report on it, Cancel stops it, Loaded signals it,
 * and Error holds a failure until ClearErrors. Schema, field list and saving to a table are also
 * exposed.
 */
using System;
using Avro;
using BrireLix.Spatial.VU.Saving;
namespace BrireLix.Spatial.VU
{
	public interface ILayerLoader
	{
		string Name
		{
			get;
		}
		Layer Layer
		{
			get;
			set;
		}
		void StartLoad();
		void Load();
		bool HasLoadableProjection();
		object LoadSchema();
		void RefreshSource();
		void Save(string connectionString, FieldList fields, string tableName);
		bool Busy
		{
			get;
		}
		bool IsCancellationPending
		{
			get;
		}
		bool CanBrowseData
		{
			get;
		}
		event EventHandler Loaded;
		void ClearCacheing();
		void Cancel();
		Exception Error
		{
			get;
			set;
		}
		void ClearErrors();
		long ElapsedMilliseconds
		{
			get;
		}
		string UISaveConnectionString
		{
			get;
			set;
		}
		string UISaveCommandText
		{
			get;
			set;
		}
		FieldList GetFieldList();
		bool CanSave
		{
			get;
		}
	}
}
