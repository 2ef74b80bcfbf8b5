/*
 * Orders a point set by angle around its centroid and returns it as a closed ring, with the first
 * vertex repeated at the end. The 2D path uses the X and Y axes; the 3D path measures angles in
 * the plane of two vectors taken from the given normal. Both overloads enumerate the input twice,
 * once to sum and count and once to build sorters, so the sequence must yield the same points each
 * time.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.SqlServer;
static class ConvexHullBuilder{
class AngleSorter2D:IComparable<AngleSorter2D>{
public SPoint2D V;
public Double Angle;
public AngleSorter2D(SPoint2D v,SPoint2D center)
{
this.V=v;
SPoint2D a=v-center;
a=a.Normalize();
this.Angle=Math.Atan2(a.Y,a.X);
}
public int CompareTo(AngleSorter2D other)
{
if(this.Angle>other.Angle)return 1;
if(this.Angle<other.Angle)return -1;
return 0;
}
}
public static LineStringZ ConvexHull(IEnumerable<SPoint3D> points,SPoint3D normal)
{
List<AngleSorter3D> sortableList=new List<AngleSorter3D>();
SPoint3D c;
SPoint3D tmp,tmp2;
normal.GetBase(out tmp,out tmp2);
c=new SPoint3D(0,0,0);
int count=0;
foreach(SPoint3D a in points)
{
count++;
c+=a;
}
if(count==0)
{
return new LineStringZ();
}
if(count==1)
{
return new LineStringZ(new SPoint3D[]{c});
}
// Empty input returns an empty ring and a single point returns that point alone, both before this
// division, so count is at least two here.
c/=(double)count;
foreach(SPoint3D a in points)
{
sortableList.Add(new AngleSorter3D(a,c,tmp,tmp2));
}
sortableList.Sort();
LineStringZ z=new LineStringZ();
for(int i=0;i<sortableList.Count;i++)
{
z.LineVertices.Add(sortableList[i].V);
}
// Closes the ring, so three input points give four vertices.
z.LineVertices.Add(sortableList[0].V);
return z;}
public static LineString ConvexHull(IEnumerable<SPoint2D> points)
{
List<AngleSorter2D> sortableList=new List<AngleSorter2D>();
SPoint2D center=new SPoint2D(0,0);
int count=0;
foreach(SPoint2D a in points)
{
count++;
center+=a;
}
center/=(double)count;
if(count==0)
{
return new LineString();
}
if(count==1)
{
return new LineString(new SPoint2D[]{center});
}
foreach(SPoint2D a in points)
{
sortableList.Add(new AngleSorter2D(a,center));
}
sortableList.Sort();
LineString z=new LineString();
for(int i=0;i<sortableList.Count;i++)
{
z.LineVertices.Add(sortableList[i].V);
}
z.LineVertices.Add(sortableList[0].V);
return z;}
class AngleSorter3D:IComparable<AngleSorter3D>{
public SPoint3D V;
public Double Angle;
public AngleSorter3D(SPoint3D v,SPoint3D center,SPoint3D unitx,SPoint3D unity)
{
this.V=v;
SPoint3D a=v-center;
a.NormalizeInPlace();
this.Angle=Math.Atan2(a.Dot(unity),a.Dot(unitx));
}
public int CompareTo(AngleSorter3D other)
{
if(this.Angle>other.Angle)return 1;
if(this.Angle<other.Angle)return -1;
return 0;
}
}
}
