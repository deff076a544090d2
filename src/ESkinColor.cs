/// <summary>
/// The skin colours, in store order; the value indexes GeneralStore.m_SkinColorPrices (20 entries) and the icons, and
/// the name is the LeVamp variant and the stem of the "Skin_Name_" and "Skin_Desc_" localisation keys. Black, which the
/// store does not offer, is the last one, so skipping its row moves no other skin off its own row.
/// </summary>
public enum ESkinColor
{
	Nil = -1,
	Default,
	Gold,
	Red,
	Blue,
	Green,
	Yellow,
	Purple,
	Orange,
	Silver,
	Pink,
	White,
	DarkRed,
	DarkBlue,
	DarkGreen,
	Brown,
	LightBlue,
	Teal,
	Bronze,
	Grey,
	Black,
	NumSkinColors
}
