/// <summary>
/// The charms (0..3, the ones CharmCurseManager.bActivateItem gives an effect) and then the curses (4..6). The value
/// indexes PersistentData.m_CharmCurseCount (7 slots) and the store's rows; the name is the stem of the
/// "CharmCurse_Name_" and "CharmCurse_Desc_" localisation keys. NumCurses is where the curses start (bIsCharm, and the
/// HUD's charm test); Num and Charm_MAX are the count of all seven.
/// </summary>
public enum ECharmCurse
{
	Nil = -1,
	ArmoredHeart,
	Rejuvenation,
	MaxCharm,
	LivreFree,
	Curse1,
	Curse2,
	Curse3,
	Num,
	Charm_MAX = Num,
	NumCurses = Curse1
}
