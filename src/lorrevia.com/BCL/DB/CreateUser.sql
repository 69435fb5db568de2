// Creates the application login {5} (password {6}) unless it exists, and its user in database {0}.
// USE works here because CreateDB.sql ran in an earlier batch, so {0} exists when this one compiles.
IF NOT EXISTS (SELECT * FROM sys.server_principals WHERE name = N'{5}')
  CREATE LOGIN [{5}] WITH PASSWORD = N'{6}', DEFAULT_DATABASE = [{0}]
USE [{0}]
CREATE USER [{5}] FOR LOGIN [{5}]
GO
