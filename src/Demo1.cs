/*
 * Builds a China object from a JSON string using MiniJSON. The constructor creates an empty China
 * and fills it at once, and the china property returns that same instance. The expected shape is a
 * root with name and province. Each province holds a name and a cities object, and that object
 * holds a city array of plain values.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
public class Demo1
{
    private China _china;

    public Demo1(string jsonData)
    {
        _china = new China();
        ParseJson(jsonData);

    }


    public China china
    {
        get
        {
            return _china;
        }
    }

    /// <summary>
    /// On null or empty input it logs and returns, which leaves chinaName and province null. A
    /// missing key throws. A province, cities or city entry of the wrong type becomes null through
    /// the as cast and then fails when it is used.
    /// </summary>
    private void ParseJson(string jsonData)
    {
        if (string.IsNullOrEmpty(jsonData))
        {
            Debug.LogError("ChinaJson is null or empty");
            return;
        }


        Dictionary<string, object> dic =Json.Deserialize(jsonData) as Dictionary<string, object>;
        _china.chinaName = dic["name"].ToString();
        _china.province = new List<Province>();
        List<object> provinceList = dic["province"] as List<object>;
        foreach (object provinceObj in provinceList)
        {
            Dictionary<string, object> provinceDic = provinceObj as Dictionary<string, object>;
            Province province = new Province();
            province.provinceName = provinceDic["name"].ToString();
            province.city = new List<City>();
            Dictionary<string, object> cityDic = provinceDic["cities"] as Dictionary<string, object>;

            List<object> cityList = cityDic["city"] as List<object>;
            foreach (object cityObj in cityList)
            {
                City city = new City();
                // Cities are bare values rather than objects, so each one is stored as its
                // ToString text.
                city.cityName = cityObj.ToString();
                province.city.Add(city);
            }
            _china.province.Add(province);
        }

    }

}

public class China
{
    public string chinaName;
    public List<Province> province;
}
public class Province
{
    public string provinceName;
    public List<City> city;
}
public class City
{
    public string cityName;
}
