/*
 * Finds pillar under-mining and over-mining by comparing selected "actual" and "planned" shapes,
 * then draws the results and the pillar safety labels. GetPlannedAndActualGeometries reads the
 * selected elements, turns closed shapes into 3D polygons and projects them through one
 * ProjectionContext. It sorts them into the two lists by layer. CalculateUnderminedElements must
 * run before CalculateOverMinedElements, because it creates the pillars that the over-mining pass
 * looks up. Both passes take the returned context, so ReverseProject maps results back to the
 * source coordinates. The Draw methods then turn each pillar's stored geometry or safety factor
 * into graphic elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Contains the offline mining functions.
    /// </summary>
    public static class OfflineMiningFunctions
    {
        /// <summary>
        /// Get the geometries in the current MDL for Planned and Actual overmining
        /// </summary>
        public static ProjectionContext GetPlannedAndActualGeometries(List<Geometry> actuals, List<Geometry> planned,
            IGraphicLayer actualsLayer, IGraphicLayer plannedLayer, IEditContainer container)
        {
            Geometry geometry, geom;

            System.Collections.Generic.IList<IGraphicElement> selected = container.Graphics.GetSelectedElements();
            var prj = new ProjectionContext();
            foreach (IGraphicElement element in selected)
            {
                geometry = element.AsGeometry();
                if (geometry is null) continue;

                Geometry projectedGeom = null;

                // Only these four geometry codes are used; any other type, and any open line
                // string, leaves projectedGeom null and is skipped.
                if (geometry.GeometryCode == GeometryTypeCode.POLYGON_Z)
                {
                    projectedGeom = geometry;
                }
                else if (geometry.GeometryCode == GeometryTypeCode.LINESTRING_Z)
                {
                    if (geometry.IsClosed() == 1)
                    {
                        // A closed 3D line string becomes the outer ring of a polygon with no
                        // inner rings.
                        projectedGeom = new PolygonZ(new LineStringZ[] { geometry.BaseObject() as LineStringZ });
                    }
                }
                else if (geometry.GeometryCode == GeometryTypeCode.POLYGON)
                {
                    // A 2D polygon is lifted to 3D so that every projected input is a
                    // PolygonZ-style shape.
                    projectedGeom = geometry.Project3D();
                }
                else if (geometry.GeometryCode == GeometryTypeCode.LINESTRING)
                {
                    if (geometry.IsClosed() == 1)
                    {
                        projectedGeom = new PolygonZ(new LineStringZ[] { geometry.BaseObject().Project3D() as LineStringZ });
                    }
                }

                if (projectedGeom is not null)
                {
                    // Every geometry goes through the same context, which is also returned, so
                    // results can later be mapped back with ReverseProject.
                    geom = prj.Project(projectedGeom);
                    // A ring with negative signed area is reversed, so all projected outer rings
                    // share one winding before differences are taken.
                    if (geom is Polygon polygon && polygon.OuterRing.SignedArea() < 0)
                        polygon.OuterRing.Reverse();

                    // A shape on neither layer is projected but kept in neither list.
                    if (element.Layer.Equals(actualsLayer))
                        actuals.Add(geom);
                    else if (element.Layer.Equals(plannedLayer))
                        planned.Add(geom);
                }
            }

            // The elements are disposed only after the loop, because their Layer is still read
            // inside it.
            foreach (IGraphicElement element in selected)
                element.Dispose();


            return prj;
        }

        /// <summary>
        /// Calculates Overmined elements
        /// </summary>
        public static void CalculateOverMinedElements(List<Geometry> actuals, List<Geometry> planned, ProjectionContext prj, PillarFactorsJob job)
        {
            // Each planned shape has every actual it intersects subtracted from it in turn. For
            // example, P touching A1 and A2 gives (P − A1) − A2.
            foreach (Geometry p in planned)
            {
                Geometry overMinedGeometry = null;
                PillarFactorsJob.PillarFactors pillar = null;
                foreach (Geometry a in actuals)
                {
                    if (a.Intersects(p) == 1)
                    {
                        // The result is credited to the pillar of the first intersecting actual.
                        // First throws if no pillar has an equal geometry, so
                        // CalculateUnderminedElements must already have added a pillar for each
                        // actual.
                        if (pillar is null)
                            pillar = job.Pillars.First(a1 => a1.Geometry.Equals(a) == 1);

                        if (overMinedGeometry is null)
                            overMinedGeometry = p.Difference(a);
                        else
                            overMinedGeometry = overMinedGeometry.Difference(a);

                        pillar.Planned.Add(p);
                    }
                }

                // A planned shape that intersects no actual produces no over-mined geometry.
                if (overMinedGeometry is not null && pillar is not null)
                {
                    var geom = prj.ReverseProject(overMinedGeometry);
                    pillar.OverMined.Add(geom);
                }
            }
        }

        /// <summary>
        /// Calculates Undermined elements
        /// </summary>
        public static void CalculateUnderminedElements(List<Geometry> actuals, List<Geometry> planned, ProjectionContext prj, PillarFactorsJob job)
        {
            // A pillar is created and added for every actual before intersections are checked. An
            // actual with no planned overlap still gets a pillar, with an empty UnderMined list.
            foreach (Geometry a in actuals)
            {
                var pillar = new PillarFactorsJob.PillarFactors();
                pillar.Geometry = a;
                job.Pillars.Add(pillar);

                Geometry unDerMinedGeometry = null;
                foreach (Geometry p in planned)
                {
                    if (a.Intersects(p) == 1)
                    {
                        // The under-mined part is the actual minus each intersecting planned shape
                        // in turn. For example, A touching P1 and P2 gives (A − P1) − P2.
                        if (unDerMinedGeometry is null)
                            unDerMinedGeometry = a.Difference(p);
                        else
                            unDerMinedGeometry = unDerMinedGeometry.Difference(p);
                    }
                }

                if (unDerMinedGeometry is not null)
                {
                    // The difference is in projected coordinates and is mapped back before it is
                    // stored.
                    var geom = prj.ReverseProject(unDerMinedGeometry);
                    pillar.UnderMined.Add(geom);
                }
            }
        }

        /// <summary>
        /// Create Offline Microstation Element
        /// </summary>
        public static void CreateOfflineMicrostationElement(Geometry geometry, Color color, string layer, IEditContainer container)
        {
            // A multipolygon is drawn part by part. Inner rings are dropped, and parts whose
            // outer-ring polygon has zero area are skipped.
            if (geometry.GeometryCode == GeometryTypeCode.MULTIPOLYGON_Z)
            {
                foreach (Geometry poly in (MultiPolygonZ)geometry)
                {
                    var gs = ((PolygonZ)poly).ToPolygonWithoutInnerRings();

                    if (gs.Area() != 0)
                    {
                        var element = container.Graphics.CreateElement(gs);
                        element.Layer = container.Graphics.GetGraphicsLayer(layer);
                        element.Color = color;
                        container.Graphics.AddElement(element);

                        // Each element is disposed once it has been added to the container.
                        element.Dispose();
                    }
                }
            }
            else if (geometry.GeometryCode == GeometryTypeCode.POLYGON_Z)
            {
                // A single PolygonZ is drawn without the zero-area check. Geometry codes other
                // than these two draw nothing.
                PolygonZ polygonZ = (PolygonZ)geometry;

                var element = container.Graphics.CreateElement(polygonZ.ToPolygonWithoutInnerRings());
                element.Layer = container.Graphics.GetGraphicsLayer(layer);
                element.Color = color;
                container.Graphics.AddElement(element);
                element.Dispose();
            }
        }

        public static void DrawOverMinedElements(string layerName, IEditContainer container, IList<PillarFactorsJob.PillarFactors> pillars, Color overMinedColor)
        {
            // An empty or null layer name skips drawing entirely.
            if (!string.IsNullOrEmpty(layerName))
            {
                foreach (PillarFactorsJob.PillarFactors factors in pillars)
                {
                    foreach (Geometry overMined in factors.OverMined)
                    {
                        OfflineMiningFunctions.CreateOfflineMicrostationElement(overMined, overMinedColor, layerName, container);
                    }
                }
            }
        }

        public static void DrawUnderMinedElements(string layerName, IEditContainer container, IList<PillarFactorsJob.PillarFactors> pillars, Color underMinedColor)
        {
            // An empty or null layer name skips drawing, as in DrawOverMinedElements.
            if (!string.IsNullOrEmpty(layerName))
            {
                foreach (PillarFactorsJob.PillarFactors factors in pillars)
                {
                    foreach (Geometry underMined in factors.UnderMined)
                    {
                        OfflineMiningFunctions.CreateOfflineMicrostationElement(underMined, underMinedColor, layerName, container);
                    }
                }
            }
        }

        public static void DrawSafetyFactors(IEditContainer container, double size, IList<PillarFactorsJob.PillarFactors> pillars, string layerName, PillarFactorsJob.PillarSafetyFactorEnum safetyFactor)
        {
            // The inverse of the active view's transform is passed to every text element created
            // below.
            var its = container.Graphics.ViewTransform(Properties.Settings.GetInstance().ActiveView).Inverse();

            // The factor is declared outside the loop, so an enum value matched by no case keeps
            // the previous pillar's value, or 0 for the first pillar.
            double factor = 0;
            IGraphicElement textElement = null;
            var layer = container.Graphics.GetGraphicsLayer(layerName);
            foreach (var pillar in pillars)
            {
                switch (safetyFactor)
                {
                    case PillarFactorsJob.PillarSafetyFactorEnum.SquatPillar:
                        factor = pillar.SquatSafety;
                        break;
                    case PillarFactorsJob.PillarSafetyFactorEnum.SalamonMunro:
                        factor = pillar.SalamonSafety;
                        break;
                    case PillarFactorsJob.PillarSafetyFactorEnum.Bieniawski:
                        factor = pillar.BieniawskiSafety;
                        break;
                    case PillarFactorsJob.PillarSafetyFactorEnum.VanDerMerwe:
                        factor = pillar.VanDerMerweSafety;
                        break;
                }

                // The value is shown with three decimals, e.g. 1.23456 becomes "1.235".
                var content = factor.ToString("0.000");

                // The label is placed at the centroid of the pillar's actual geometry.
                textElement = container.Graphics.CreateTextElement(pillar.Geometry.Centroid().UnderlyingPoint, content, its);

                // If no text element is created, this pillar gets no label.
                if (textElement is not null)
                {
                    textElement.TextAlignment = TextAlignment.Center;
                    // Height and width are both set to the same size.
                    textElement.TextHeight = size;
                    textElement.TextWidth = size;
                    textElement.InterCharacterSpacing = 0.0;
                    textElement.Layer = layer;
                    container.Graphics.AddElement(textElement);
                    textElement.Dispose();
                }
            }
        }
    }
}
