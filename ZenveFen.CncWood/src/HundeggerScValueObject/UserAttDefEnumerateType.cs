namespace HundeggerScValueObject
{
  /// <summary>
  /// The user attributes that a part carries (User_Attribut_1 to User_Attribut_5).
  /// </summary>
  [System.SerializableAttribute()]
  public enum UserAttDefEnumerateType
  {
    User_Attribut_1,

    User_Attribut_2,

    User_Attribut_3,

    User_Attribut_4,

    User_Attribut_5
  }
}
