public enum DCGender
{
    /// <summary>
    /// DC_UNKNOWN is 0, so an unset gender reads as unknown.
    /// </summary>
    DC_UNKNOWN = 0, //未知
    DC_MALE,        //男
    DC_FEMALE,      //女
}
