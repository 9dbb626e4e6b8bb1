/*
 * Holds one reward bundle: its currency type, display name and amount, built by AdLibaoManager.
 */
using UnityEngine;

public class AdLibao
{
    public string name = string.Empty;
    public AdCurrencyType type;
    public int value;

    public AdLibao()
    {
    }

    public AdLibao(AdCurrencyType _AdCurrency, string _name, int _value)
    {
        type = _AdCurrency;
        name = _name;
        value = _value;
    }
}
