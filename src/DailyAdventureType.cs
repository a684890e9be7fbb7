/// <summary>
/// Five daily adventure kinds, 0 to 4; End, at 5, gives their count.
/// </summary>
public enum DailyAdventureType
{ 
    DailyAdventureTypeEndless = 0,
    DailyAdventureTypeHorse = 1,
    DailyAdventureTypeGuard = 2,
    DailyAdventureTypeQin = 3,
    DailyAdventureTypeBoss = 4,
    End,
}
