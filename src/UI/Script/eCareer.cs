/// <summary>
/// 职业 (the role's career in the low 12 bits of iCareer; mainchar rows 0-2)
/// </summary>
public enum eCareer
{
    eCareer_Warrior = 0,
    eCareer_Mage = 1,
    eCareer_Assassin = 2,
    eCareer_Mask = 0xFFF,
}
