/*
 * Keeps static unlock flags for hats, clothes colors and skin colors, indexed by enum value, and
 * mirrors them to PlayerPrefs under the keys HAT, CTH and SKN followed by the index. Awake on the
 * first instance registers it as the singleton and runs vInitPersistentData, which sizes the
 * arrays and marks each Default entry owned. vLoad then reads the stored flags, vUnlock changes
 * flags in memory only, and vSave writes them back. The query helpers read the same arrays, build
 * localization keys from enum names, and count locked items that the current PersistentData.nCoins
 * can pay for at GeneralStore prices.
 */
using UnityEngine;

// Stores the clothing state.
public class ClothingManager : MonoBehaviour
{
    private static ClothingManager s_poSingleton = null;               // singleton

    // Which characters & clothing are available.
    public static bool[] m_HatsAvailable = new bool[(int) EHatType.NumHats];
    /// <summary>
    /// Starts at a fixed length of 10 rather than the enum count. vInitPersistentData replaces the
    /// array with a count-sized one only when it is shorter than the count, so a longer array keeps
    /// its extra slots.
    /// </summary>
    public static bool[] m_ClothesAvailable = new bool[10];
    public static bool[] m_SkinsAvailable = new bool[10];
    public static int HatCount { get { return (int)EHatType.NumHats; } }
    public static int ClothesColorCount { get { return (int)EClothesColor.NumClothesColors; } }
    public static int SkinColorCount { get { return (int)ESkinColor.NumSkinColors; } }

    /// <summary>
    /// Returns null until some instance has run Awake, because the static field is only assigned
    /// there.
    /// </summary>
    public static ClothingManager poGetInstance()
    {
        return s_poSingleton;
    }

    // Load per-character data.
    public static void vLoad()
    {
        // Default entries are forced true without reading PlayerPrefs. Each other index reads its
        // stored int: a missing key yields 0, so the item stays locked, and any nonzero value
        // unlocks it. These loops write count entries without resizing, so the arrays must already
        // be at least that long.
        for (int i = 0; i < (int) EHatType.NumHats; ++i)
        {
            if (i == (int) EHatType.Default)
            {
                m_HatsAvailable[i] = true;
                continue;
            }
            // Example: HAT3 stored as 2 gives true, and an absent HAT3 gives false.
            m_HatsAvailable[i] = (PlayerPrefs.GetInt("HAT" + i, 0) == 0) ? false : true;
        }

        for (int i = 0; i < (int) EClothesColor.NumClothesColors; ++i)
        {
            if (i == (int) EClothesColor.Default)
            {
                m_ClothesAvailable[i] = true;
                continue;
            }
            m_ClothesAvailable[i] = (PlayerPrefs.GetInt("CTH" + i, 0) == 0) ? false : true;
        }

        for (int i = 0; i < (int) ESkinColor.NumSkinColors; ++i)
        {
            if (i == (int) ESkinColor.Default)
            {
                m_SkinsAvailable[i] = true;
                continue;
            }
            m_SkinsAvailable[i] = (PlayerPrefs.GetInt("SKN" + i, 0) == 0) ? false : true;
        }
    }

    // Save per-character data.
    public static void vSave()
    {
        // Every index is written, so locked items are stored as 0 rather than deleted. Default is
        // always written as 1, whatever its array value is. PlayerPrefs.Save is not called here.
        for (int i = 0; i < (int) EHatType.NumHats; ++i)
        {
            if (i == (int) EHatType.Default)
            {
                PlayerPrefs.SetInt("HAT" + i, 1);
                continue;
            }
            PlayerPrefs.SetInt("HAT" + i, m_HatsAvailable[i] ? 1 : 0);
        }

        for (int i = 0; i < (int) EClothesColor.NumClothesColors; ++i)
        {
            if (i == (int) EClothesColor.Default)
            {
                PlayerPrefs.SetInt("CTH" + i, 1);
                continue;
            }
            PlayerPrefs.SetInt("CTH" + i, m_ClothesAvailable[i] ? 1 : 0);
        }

        for (int i = 0; i < (int) ESkinColor.NumSkinColors; ++i)
        {
            if (i == (int) ESkinColor.Default)
            {
                PlayerPrefs.SetInt("SKN" + i, 1);
                continue;
            }
            PlayerPrefs.SetInt("SKN" + i, m_SkinsAvailable[i] ? 1 : 0);
        }
    }

    // NOTE: DOES NOT call Save()!
    public static void vInitPersistentData()
    {
        // Fill the availability arrays with false entries.
        if (m_HatsAvailable == null || m_HatsAvailable.Length < (int)EHatType.NumHats)
        {
            // A new array drops any flags already held. When the array is already long enough, its
            // contents are left untouched, including any unlocks that were loaded.
            m_HatsAvailable = new bool[(int)EHatType.NumHats];
            for (int i = 0; i < (int)EHatType.NumHats; ++i)
            {
                m_HatsAvailable[i] = false;
            }
        }
        if (m_ClothesAvailable == null || m_ClothesAvailable.Length < (int)EClothesColor.NumClothesColors)
        {
            m_ClothesAvailable = new bool[(int)EClothesColor.NumClothesColors];
            for (int i = 0; i < (int)EClothesColor.NumClothesColors; ++i)
            {
                m_ClothesAvailable[i] = false;
            }
        }
        if (m_SkinsAvailable == null || m_SkinsAvailable.Length < (int)ESkinColor.NumSkinColors)
        {
            m_SkinsAvailable = new bool[(int)ESkinColor.NumSkinColors];
            for (int i = 0; i < (int)ESkinColor.NumSkinColors; ++i)
            {
                m_SkinsAvailable[i] = false;
            }
        }

        // Enable the "None" Hats and clothing colors.
        m_HatsAvailable[(int)EHatType.Default] = true;
        m_ClothesAvailable[(int)EClothesColor.Default] = true;
        m_SkinsAvailable[(int)ESkinColor.Default] = true;
    }

    // Unlock a hat or some clothes or some skin.
    public static void vUnlock(EHatType p_eHat)
    {
        // Only the in-memory flag changes, so vSave must run before the unlock reaches
        // PlayerPrefs. An enum value outside the array length throws IndexOutOfRangeException, and
        // the same holds for the two overloads below.
        m_HatsAvailable[(int)p_eHat] = true;
    }
    public static void vUnlock(EClothesColor p_eClothes)
    {
        m_ClothesAvailable[(int)p_eClothes] = true;
    }
    public static void vUnlock(ESkinColor p_eSkin)
    {
        m_SkinsAvailable[(int)p_eSkin] = true;
    }

    // Check if a hat color or clothes color is unlocked.
    public static bool fIsUnlocked(EHatType p_eHat)
    {
        // Reads the flag directly, so the result also reflects unlocks that have not been saved.
        return m_HatsAvailable[(int)p_eHat];
    }
    public static bool fIsUnlocked(EClothesColor p_eClothes)
    {
        return m_ClothesAvailable[(int)p_eClothes];
    }
    public static bool fIsUnlocked(ESkinColor p_eSkin)
    {
        return m_SkinsAvailable[(int)p_eSkin];
    }

    // Get the name of a hat or clothes.
    public static string strGetName(EHatType p_eHat)
    {
        // The key uses the enum member's name, so EHatType.Default looks up Hat_Name_Default.
        // Renaming an enum member changes every key built from it.
        return Localization.instance.Get("Hat_Name_" + p_eHat.ToString());
    }
    public static string strGetName(EClothesColor p_eClothes)
    {
        return Localization.instance.Get("Clothes_Name_" + p_eClothes.ToString());
    }
    public static string strGetName(ESkinColor p_eSkin)
    {
        return Localization.instance.Get("Skin_Name_" + p_eSkin.ToString());
    }
    public static string strGetDesc(EHatType p_eHat)
    {
        return Localization.instance.Get("Hat_Desc_" + p_eHat.ToString());
    }
    public static string strGetDesc(EClothesColor p_eClothes)
    {
        return Localization.instance.Get("Clothes_Desc_" + p_eClothes.ToString());
    }
    public static string strGetDesc(ESkinColor p_eSkin)
    {
        return Localization.instance.Get("Skin_Desc_" + p_eSkin.ToString());
    }
    
    // Returns the number of clothes not yet owned that the coins held can buy.
    public static int nGetAffordableClothes()
    {
        // Each loop starts at index 1, skipping index 0. It runs to the length of the price array
        // and casts the index to the enum for the unlock check. Example: with 50 coins and clothes
        // prices of 30 and 80 at indices 1 and 2, both locked, the count is 1.
        int affordables = 0;
        // Clothes.
        for (int i = 1; i < GeneralStore.m_ClothesColorPrices.Length; ++i)
        {
            if (!fIsUnlocked((EClothesColor)i) && PersistentData.nCoins >= GeneralStore.m_ClothesColorPrices[i])
            {
                ++affordables;
            }
        }
        // Skins.
        for (int i = 1; i < GeneralStore.m_SkinColorPrices.Length; ++i)
        {
            if (!fIsUnlocked((ESkinColor)i) && PersistentData.nCoins >= GeneralStore.m_SkinColorPrices[i])
            {
                ++affordables;
            }
        }
        // Hats.
        for (int i = 1; i < GeneralStore.m_HatPrices.Length; ++i)
        {
            if (!fIsUnlocked((EHatType)i) && PersistentData.nCoins >= GeneralStore.m_HatPrices[i])
            {
                ++affordables;
            }
        }
        return affordables;
    }

    // Singleton assumed.
    void Awake()
    {
        // This uses Unity's object truth test, so a destroyed earlier singleton counts as absent.
        // A second instance destroys only this component, not its GameObject, and returns before
        // vInitPersistentData runs.
        if (s_poSingleton)
        {
            Destroy(this);
            return;
        }

        s_poSingleton = this;

        // This sizes the arrays and marks the defaults owned but does not read PlayerPrefs. vLoad
        // must be called separately to restore saved unlocks.
        vInitPersistentData();
    }
}
