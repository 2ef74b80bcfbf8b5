/*
 * Keeps geometry objects and variable lists alive across serialization by storing them under
 * generated GUID keys and writing only the key into binary streams. Register creates an empty
 * object, stores it and hands back both key and object, so the caller fills the same instance the
 * store holds. WriteReference writes a key and stores an object; ReadReference reads a key back
 * and looks it up without removing it; Take looks it up and removes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrireLix.Spatial.SqlServer;
/// <summary>
/// Process-wide map from GUID-string keys to objects. Dictionary is not safe for concurrent writes,
/// so every access to it takes a lock on it.
/// </summary>
static class SpatialObjectStore{
static readonly Dictionary<String,Object> dict=new Dictionary<string,object>();
public static void Register(out String key,out List<LocatedVariable> lvList)
{
// A fresh GUID string, so in practice a registration does not collide with an existing key.
key=System.Guid.NewGuid().ToString();
lvList=new List<LocatedVariable>();
lock(dict) dict[key]=lvList;
}
public static void Register(out String key,out LineString ls)
{
key=System.Guid.NewGuid().ToString();
ls=new LineString();
lock(dict) dict[key]=ls;
}
public static void Register(out String key,out LineStringZ ls)
{
key=System.Guid.NewGuid().ToString();
ls=new LineStringZ();
lock(dict) dict[key]=ls;
}
public static void Register(out String key,out MultiPoint mp)
{
key=System.Guid.NewGuid().ToString();
mp=new MultiPoint();
lock(dict) dict[key]=mp;
}
public static void Register(out String key,out MultiPointZ mp)
{
key=System.Guid.NewGuid().ToString();
mp=new MultiPointZ();
lock(dict) dict[key]=mp;
}
public static void Register(out String key,out GeometryCollection mp)
{
key=System.Guid.NewGuid().ToString();
mp=new GeometryCollection();
lock(dict) dict[key]=mp;
}
public static void Register(out string key,out Geometry geom)  
{
key=System.Guid.NewGuid().ToString();
geom=new Geometry();
lock(dict) dict[key]=geom;
}
public static void Store(string key,Geometry g)
{
lock(dict) dict[key]=g;
}
/// <summary>
/// A missing key throws KeyNotFoundException from the indexer; once taken, the key cannot be read
/// again.
/// </summary>
public static Object Take(String key)
{
Object ret;
lock(dict){
ret=dict[key];
dict.Remove(key);}
return ret;}
public static void ReadReference(BinaryReader binaryBuffer,out String key,out Object r)
{
key=binaryBuffer.ReadString();
lock(dict) r=dict[key];
}
public static void ReadReference(BinaryReader binaryBuffer,out String key,out Geometry g)
{
key=binaryBuffer.ReadString();
// The as cast yields null when the stored object has another type, while a missing key still
// throws.
lock(dict) g=dict[key] as Geometry;
}
public static void ReadReference(BinaryReader binaryBuffer,out String key,out LineString ls)
{
key=binaryBuffer.ReadString();
lock(dict) ls=dict[key] as LineString;
}
public static void ReadReference(BinaryReader binaryBuffer,out String key,out LineStringZ ls)
{
key=binaryBuffer.ReadString();
lock(dict) ls=dict[key] as LineStringZ;
}
public static void ReadReference(BinaryReader binaryBuffer,out String key,out MultiPoint ls)
{
key=binaryBuffer.ReadString();
lock(dict) ls=dict[key] as MultiPoint;
}
public static void ReadReference(BinaryReader binaryBuffer,out String key,out MultiPointZ ls)
{
key=binaryBuffer.ReadString();
lock(dict) ls=dict[key] as MultiPointZ;
}
public static void ReadReference(BinaryReader binaryBuffer,out String key,out GeometryCollection ls)
{
key=binaryBuffer.ReadString();
lock(dict) ls=dict[key] as GeometryCollection;
}
public static void ReadReference(BinaryReader binaryBuffer,out String key,out List<LocatedVariable> ls)
{
key=binaryBuffer.ReadString();
lock(dict) ls=dict[key] as List<LocatedVariable>;
}
public static void WriteReference(BinaryWriter sb, String key, Object wk)
{
// BinaryWriter.Write(string) writes a length prefix before the text, which ReadString expects when
// the key is read back.
sb.Write(key);
lock(dict) dict[key]=wk;
}
}
