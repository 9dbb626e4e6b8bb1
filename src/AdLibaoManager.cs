/*
 * Builds a reward bundle from one of three reward slots held on AdsManager. It parses the slot's
 * currency name into an AdCurrencyType, looks up its display name, and shifts the configured
 * amount by a random percentage.
 */
using UnityEngine;
using System;

public class AdLibaoManager
{
    public static AdLibao GetLibao(string libaoindex)
    {
        AdLibao adlibao = new AdLibao();
        // Any index other than "1" or "2" falls through to slot 3.
        if (libaoindex == "1")
            adlibao = GetLibao(AdsManager.Instance.lbjl_type_1, AdsManager.Instance.lbjl_value_1, AdsManager.Instance.lbjl_probability_1);
        else if (libaoindex == "2")
            adlibao = GetLibao(AdsManager.Instance.lbjl_type_2, AdsManager.Instance.lbjl_value_2, AdsManager.Instance.lbjl_probability_2);
        else
            adlibao = GetLibao(AdsManager.Instance.lbjl_type_3, AdsManager.Instance.lbjl_value_3, AdsManager.Instance.lbjl_probability_3);
        return adlibao;
    }

    private static AdLibao GetLibao(string lbjl_type, int lbjl_value, int lbjl_probability)
    {
        AdLibao adlibao = new AdLibao();
        // The type string must name an AdCurrencyType member, otherwise Enum.Parse throws.
        AdCurrencyType adCurrencyType = (AdCurrencyType)Enum.Parse(typeof(AdCurrencyType), lbjl_type);
        adlibao.type = adCurrencyType;
        adlibao.name = AdConfiguration.ChangeCurrency(adCurrencyType);
        // Integer Range excludes its upper bound, so a probability of 10 gives a percentage from
        // -10 to 9. For example, value 10 with -10 gives 10 * -0.1 = -1, so the amount is 9.
        int num = UnityEngine.Random.Range(-lbjl_probability, lbjl_probability);
        double jz = num / 100f;
        int parameterJZ = Convert.ToInt32(lbjl_value * jz);
        adlibao.value = lbjl_value + parameterJZ;
        return adlibao;
    }
}
