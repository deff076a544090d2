/// <summary>
/// The hats, in store order; the value indexes GeneralStore.m_HatPrices (10 entries) and the icons, and the name is the
/// LeVamp variant and the stem of the "Hat_Name_" and "Hat_Desc_" localisation keys.
/// </summary>
public enum EHatType
{
	Nil = -1,
	Default,
	Hat1,
	Hat2,
	Hat3,
	Hat4,
	Hat5,
	Hat6,
	Hat7,
	Hat8,
	Hat9,
	NumHats
}
