-- Keys are INT, not INTEGER, so that they are no alias of rowid: the loads select rowid beside them.
CREATE TABLE [Workplace] ([WorkPlaceID] TEXT NOT NULL PRIMARY KEY, [WorkPlaceName] TEXT)
GO
CREATE TABLE [PegGroup] ([PegGroupCode] TEXT NOT NULL PRIMARY KEY, [PegGroupName] TEXT, [ProjectionWKT] TEXT)
GO
CREATE TABLE [PegType] ([PegTypeCode] TEXT NOT NULL PRIMARY KEY, [PegTypeDescription] TEXT, [PegTypePlotPars] TEXT)
GO
CREATE TABLE [PointGroup] ([PointGroupCode] TEXT NOT NULL PRIMARY KEY, [PointGroupName] TEXT)
GO
CREATE TABLE [Settings] ([SettingsName] TEXT NOT NULL PRIMARY KEY, [AppSettings] TEXT, [ErrorSettings] TEXT)
GO
CREATE TABLE [Template] ([Name] TEXT NOT NULL PRIMARY KEY, [Document] BLOB)
GO
CREATE TABLE [tJob] ([Name] TEXT NOT NULL, [JobType] TEXT)
GO
CREATE TABLE [PegJob] ([JobID] INT PRIMARY KEY, [PegGroupCode] TEXT, [JobType] TEXT, [JobDescription] TEXT, [JobDate] DATETIME, [Surveyor] TEXT, [ApprovedBy] TEXT, [JobData] TEXT)
GO
CREATE TABLE [PointJob] ([JobID] INT PRIMARY KEY, [PegGroupCode] TEXT, [JobType] TEXT, [JobDescription] TEXT, [JobDate] DATETIME, [Surveyor] TEXT, [ApprovedBy] TEXT, [JobData] TEXT)
GO
CREATE TABLE [Peg] ([PegGroupCode] TEXT NOT NULL, [PegID] TEXT NOT NULL, [PegTypeCode] TEXT, [WorkplaceID] TEXT, [BackSightPegID] TEXT, [X] REAL, [Y] REAL, [Z] REAL, [FloorElevation] REAL, [GradeElevation] REAL, [ReefElevation] REAL, [JobID] INTEGER, PRIMARY KEY ([PegGroupCode], [PegID]))
GO
CREATE TABLE [PegJobResult] ([ResultID] INT PRIMARY KEY, [PegJobID] INTEGER, [PegGroupCode] TEXT, [PegID] TEXT, [PegTypeCode] TEXT, [WorkplaceID] TEXT, [BackSightPegID] TEXT, [X] REAL, [Y] REAL, [Z] REAL, [FloorElevation] REAL, [GradeElevation] REAL, [ReefElevation] REAL)
GO
CREATE TABLE [PegImport] ([ImportID] INT PRIMARY KEY, [PegGroupCode] TEXT, [FileName] TEXT, [ImportDate] DATETIME, [Tag] TEXT)
GO
CREATE TABLE [PointImport] ([ImportID] INT PRIMARY KEY, [PegGroupCode] TEXT, [FileName] TEXT, [ImportDate] DATETIME, [Tag] TEXT)
GO
CREATE TABLE [Point] ([PegGroupCode] TEXT NOT NULL, [PointID] TEXT NOT NULL, [X] REAL, [Y] REAL, [Z] REAL, [Label] TEXT, [JobID] INTEGER, PRIMARY KEY ([PegGroupCode], [PointID]))
GO
CREATE TABLE [Surface] ([Name] TEXT NOT NULL PRIMARY KEY, [Description] TEXT, [GridName] TEXT, [NamingConvention] TEXT, [QAPlan] TEXT, [HardnessScale] TEXT, [Datum] TEXT)
