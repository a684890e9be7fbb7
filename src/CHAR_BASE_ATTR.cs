/// <summary>
/// Numbers base character attributes 0 to 7, so END equals their count, 8.
/// </summary>
public enum CHAR_BASE_ATTR
{
	ID              = 0,
	LEVEL           = 1,
	SMTYPE          = 2,
	STATE           = 3,
	SUBSTATE        = 4,
	ATTACKSKILLTYPE = 5,
	HITTEDSKILLTYPE = 6,
    DROPINDEX       = 7,
    END
}
