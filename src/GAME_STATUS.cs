/// <summary>
/// Game modes kept in ProjectData.currentStatus; infinity mode is 4.
/// </summary>
public enum GAME_STATUS
{
	ENDLELSS = 4
}
