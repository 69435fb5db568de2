// Creates the tables of the record classes (TBLUser.Base.cs, TBLUserJunction.Base.cs) in
// database {0} and gives the application user {5} the rights they need.
// Times are UTC; bools are stored as 'True'/'False'; U20800 holds Base64 text.
USE [{0}]

// U20T: users
CREATE TABLE dbo.U20T (
  U20000 NVARCHAR(32) NOT NULL,   -- UserID (GUID)
  U20001 INT NOT NULL,            -- UserRoleType
  U20010 NVARCHAR(5) NOT NULL,    -- Enable
  U20100 NVARCHAR(32) NOT NULL,   -- OwnerID
  U20200 NVARCHAR(64) NOT NULL,   -- UserCD
  U20800 NVARCHAR(MAX) NOT NULL,  -- Information
  U20901 DATETIME NOT NULL,       -- CreateTime
  U20902 DATETIME NOT NULL,       -- UpdateTime
  U20903 INT NOT NULL,            -- UpdateCount
  CONSTRAINT PK_U20T PRIMARY KEY (U20000)
)

// U21T: user-owner junctions
CREATE TABLE dbo.U21T (
  U21000 NVARCHAR(32) NOT NULL,   -- UserJunctionID (GUID)
  U21001 NVARCHAR(32) NOT NULL,   -- OwnerID
  U21002 NVARCHAR(32) NOT NULL,   -- UserID
  U21901 DATETIME NOT NULL,       -- CreateTime
  U21902 DATETIME NOT NULL,       -- UpdateTime
  U21903 INT NOT NULL,            -- UpdateCount
  CONSTRAINT PK_U21T PRIMARY KEY (U21000)
)

GRANT SELECT, INSERT, UPDATE, DELETE ON dbo.U20T TO [{5}]
GRANT SELECT, INSERT, UPDATE, DELETE ON dbo.U21T TO [{5}]
GO
