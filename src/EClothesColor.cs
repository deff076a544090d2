/// <summary>
/// The clothes colours, in store order; the value indexes GeneralStore.m_ClothesColorPrices (20 entries) and the icons,
/// and the name is the LeVamp variant and the stem of the "Clothes_Name_" and "Clothes_Desc_" localisation keys. The
/// "Blue" and "Red" packs give the colours whose names hold that word.
/// </summary>
public enum EClothesColor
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
	NumClothesColors
}
