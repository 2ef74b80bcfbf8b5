/*
 * Thin commands that each run one operation of the shared layer operations object and then end at
 * once. The buffer, general operation, selection, Voronoi, grid, drape, contour and clip commands
 * act on the current layer. The join and multi-intersection commands act on all selected layers.
 * Any prompting or layer creation happens inside the operation call.
 */
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
	public class BufferCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Buffer"; }
		}
		protected override void OnStartup()
		{
			// GetLayerOps first points the shared object at the current layer, so the buffer
			// applies to whatever layer is current now.
			LayerCommands.GetLayerOps(Manager).NewLayerWithinBufferDistance();
			FireOnEnded();
		}
	}

	/// <summary>
	/// Runs the general new-layer operation on the current layer.
	/// </summary>
	public class GeneralLayerOperationCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "General Layer Operation"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetLayerOps(Manager).NewLayerFromOperation();
			FireOnEnded();
		}

	}

	/// <summary>
	/// Builds a new layer from the current layer's selection.
	/// </summary>
	public class NewLayerFromSelectionCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Layer from selection"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetLayerOps(Manager).NewLayerFromSelection();
			FireOnEnded();
		}
	}

	/// <summary>
	/// Runs the Voronoi diagram operation on the current layer.
	/// </summary>
	public class VoronoiCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Voronoi Diagram"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetLayerOps(Manager).VoronoiDiagram();
			FireOnEnded();
		}
	}
	/// <summary>
	/// Runs the grid data operation on the current layer.
	/// </summary>
	public class GridDataCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "GridData"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetLayerOps(Manager).GridData();
			FireOnEnded();
		}
	}
	/// <summary>
	/// Runs the drape operation on the current layer.
	/// </summary>
	public class DrapeLayerCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "DrapeLayer"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetLayerOps(Manager).Drape();
			FireOnEnded();
		}
	}
	/// <summary>
	/// Contours a variable of the current layer.
	/// </summary>
	public class ContourVariableCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Contour Variable"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetLayerOps(Manager).ContourAVariable();
			FireOnEnded();
		}
	}
	/// <summary>
	/// Runs the clip operation on the current layer.
	/// </summary>
	public class ClipLayerCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Clip Layer"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetLayerOps(Manager).ClipLayer();
			FireOnEnded();
		}
	}
	/// <summary>
	/// Joins by distance across every selected layer, collected fresh by GetMultiLayerOps.
	/// </summary>
	public class JoinByDistanceCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Join by Distance"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetMultiLayerOps(Manager).DistanceJoin();
			FireOnEnded();
		}
	}
	/// <summary>
	/// Joins by intersection across every selected layer.
	/// </summary>
	public class JoinByIntersectionCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Join by Intersection"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetMultiLayerOps(Manager).IntersectionJoin();
			FireOnEnded();
		}
	}
	/// <summary>
	/// Runs the multi-intersection operation over every selected layer.
	/// </summary>
	public class MultiIntersectionCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Multi Intersection"; }
		}
		protected override void OnStartup()
		{
			LayerCommands.GetMultiLayerOps(Manager).MultiIntersection();
			FireOnEnded();
		}
	}
}
