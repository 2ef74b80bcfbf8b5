' SpatialXL macro module: add procedures below.
