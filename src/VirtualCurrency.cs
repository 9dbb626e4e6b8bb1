/*
 * Wraps the player's three spendable balances, which live in twGameProgress, behind one
 * currency-type enum. It raises the static CurrencyChanged event after balances change so that
 * listeners can refresh. Spending goes through UseCurrency, which checks the balance and deducts
 * from it in one call. AddCurrency adds to a balance and raises the event from the callback of a
 * UI gain effect. RMB, FREE and Unkown have no balance here, and the checks count them as zero.
 */
using System;
using UnityEngine;

public static class VirtualCurrency
{
    /// <summary>
    /// The explicit numbers matter: twIAPManager.getFastPurchasShopName tests costtype == 0 to mean
    /// Crystal, so renumbering would change which pack names it picks.
    /// </summary>
    public enum CurrencyType
    {
        Crystal = 0,    //кристалл
        Diamond = 1,    //алмаз
        SoulStone = 2,   //Камень души
        RMB = 3,       //Реальные деньги
        FREE = 4,       //Бесплатно

        Unkown = -1
    }

    //Изменилась ли валюта
    public static event Action CurrencyChanged;

    /// <summary>
    /// Получить количество кристаллов
    /// </summary>
    public static int GetCrystalNum()
    {
        return (twGameProgress.GetCrystalNum());
    }

    /// <summary>
    /// Получить количество алмазов
    /// </summary>
    public static int GetDiamondNum()
    {
        return (twGameProgress.GetDiamondlNum());
    }

    public static int GetSoulStoneNum()
    {
        return (twGameProgress.GetSoulStonelNum());
    }

    /// <summary>
    /// Получить изображение виртуальной валюты
    /// </summary>
    /// <returns>Виртуальные символы валюты</returns>
    /// <param name="type">Виртуальные символы валюты типа</param>
    public static string GetVirtualCurrencyIcon(CurrencyType type)
    {
        // Each type maps to a fixed name string; FREE, Unkown and any undeclared value fall
        // through to string.Empty rather than throwing.
        if (type == CurrencyType.Crystal)
        {
            return "image_collectibel1";
        }
        else if (type == CurrencyType.Diamond)
        {
            return "diams";
        }
        else if (type == CurrencyType.SoulStone)
        {
            return "bd_linghunshi001_normal";
        }
        else if (type == CurrencyType.RMB)
        {
            return "RMB";
        }
        else
            return string.Empty;
    }

    public static CurrencyType ReturnCurrencyType(string stype)
    {
        if (string.IsNullOrEmpty(stype))
            return CurrencyType.Unkown;

        // Trimming and lowercasing make the match ignore padding and case, so " SoulStone "
        // returns SoulStone; "free" matches nothing and yields Unkown, as does null or empty text.
        stype = stype.Trim();
        stype = stype.ToLower();
        if (stype.Equals("crystal"))
        {
            return CurrencyType.Crystal;
        }
        else if (stype.Equals("diamond"))
        {
            return CurrencyType.Diamond;
        }
        else if (stype.Equals("soulstone"))
        {
            return CurrencyType.SoulStone;
        }
        else if (stype.Equals("rmb"))
        {
            return CurrencyType.RMB;
        }

        return CurrencyType.Unkown;
    }

    //Хватает ли правильных валют?
    public static bool HaveEnoughCurrency(CurrencyType type, int iNum)
    {
        // iCur stays 0 for RMB, FREE and Unkown, so for those types the check passes only when
        // iNum is zero or negative.
        int iCur = 0;
        if (type == CurrencyType.Crystal)
        {
            iCur = twGameProgress.GetCrystalNum();
        }
        else if (type == CurrencyType.Diamond)
        {
            iCur = twGameProgress.GetDiamondlNum();
        }
        else if (type == CurrencyType.SoulStone)
        {
            iCur = twGameProgress.GetSoulStonelNum();
        }

        return iCur >= iNum;
    }

    /// <summary>
    /// Сколько валюты не хватает
    /// </summary>
    public static int DifferCurrency(CurrencyType type, int iNum)
    {
        int iCur = 0;
        if (type == CurrencyType.Crystal)
        {
            iCur = twGameProgress.GetCrystalNum();
        }
        else if (type == CurrencyType.Diamond)
        {
            iCur = twGameProgress.GetDiamondlNum();
        }
        else if (type == CurrencyType.SoulStone)
        {
            iCur = twGameProgress.GetSoulStonelNum();
        }
        // A positive result is the shortfall, and zero or negative means the balance covers the
        // price: with 300 diamonds, a price of 500 gives 200 and a price of 100 gives -200.
        return iNum - iCur;
    }

    public static void UpdateCurrency()
    {
        CurrencyChanged();
    }

    /// <summary>
    /// Добавить валюту
    /// </summary>
    /// <param name="type">тип</param>
    /// <param name="iNum">Количество</param>
    public static void AddCurrency(CurrencyType type, int iNum)
    {
        // Each branch writes the balance first, then starts the gain effect with the amount in its
        // type's argument slot (crystal first, diamond second, soul stone third). CurrencyChanged
        // is raised from the effect's callback, not here. Other types add nothing.
        if (type == CurrencyType.Crystal)
        {
            twGameProgress.AddCrystal(iNum);
            Singleton<twUIManager>.Instance.ShowGetVirtualCurrencyEffect(null, iNum, 0, 0, () => { CurrencyChanged(); });
            
        }
        else if (type == CurrencyType.Diamond)
        {
            twGameProgress.AddDiamond(iNum);
            Singleton<twUIManager>.Instance.ShowGetVirtualCurrencyEffect(null, 0, iNum, 0, () => { CurrencyChanged(); });
           
        }
        else if (type == CurrencyType.SoulStone)
        {
            twGameProgress.AddSoulStone(iNum);
            Singleton<twUIManager>.Instance.ShowGetVirtualCurrencyEffect(null, 0, 0, iNum, () => { CurrencyChanged(); });
           
        }
    }

    /// <summary>
    /// Использовать валюту
    /// </summary>
    /// <returns>Успешно ли использование</returns>
    /// <param name="type">Тип использования валюты</param>
    /// <param name="iNum">Количество</param>
    public static bool UseCurrency(CurrencyType type, int iNum)
    {
        // The balance is read here rather than trusting an earlier HaveEnoughCurrency call, so the
        // check and the deduction use the same value.
        int iCur = 0;
        if (type == CurrencyType.Crystal)
        {
            iCur = twGameProgress.GetCrystalNum();
        }
        else if (type == CurrencyType.Diamond)
        {
            iCur = twGameProgress.GetDiamondlNum();
        }
        else if (type == CurrencyType.SoulStone)
        {
            iCur = twGameProgress.GetSoulStonelNum();
        }

        // With 1000 crystals, iNum 300 deducts 300, raises CurrencyChanged and returns true, while
        // iNum 1200 returns false with no deduction and no event. For RMB, FREE or Unkown with
        // iNum 0 or less, nothing is deducted, yet the event is raised and true is returned.
        if (iCur >= iNum)
        {
            if (type == CurrencyType.Crystal)
            {
                twGameProgress.ReduceCrystal(iNum);
            }
            else if (type == CurrencyType.Diamond)
            {
                twGameProgress.ReduceDiamond(iNum);
            }
            else if (type == CurrencyType.SoulStone)
            {
                twGameProgress.ReduceSoulStone(iNum);
            }
            CurrencyChanged();
            return true;
        }
        else
        {
            return false;
        }
    }
}
