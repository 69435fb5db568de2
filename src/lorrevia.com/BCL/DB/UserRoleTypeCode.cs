namespace lorrevia.com.BCL.DB {
  /// <summary>
  /// Role of a user (column U20001, stored as its number: the numbers must not change).
  /// </summary>
  public enum UserRoleTypeCode {
    User = 100,
    Administrator = 900,
  }
}
