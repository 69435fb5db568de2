// Creates the database. Run as one batch on a connection to master.
// Placeholders: {0} database name, {1} data file path, {2} data size MB, {3} log file path, {4} log size MB.
CREATE DATABASE [{0}]
  ON PRIMARY (NAME = N'{0}', FILENAME = N'{1}', SIZE = {2}MB, FILEGROWTH = 64MB)
  LOG ON (NAME = N'{0}_log', FILENAME = N'{3}', SIZE = {4}MB, FILEGROWTH = 64MB)
GO
