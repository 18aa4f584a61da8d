/*
 * Reads JSON into an array whether the input is a single object or a top-level array, because
 * JsonUtility cannot parse a bare array.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public static class JsonHelper
{    
	public static T[] FromJsonList<T>(string json)
	{
		json = json.TrimStart();
		json = json.TrimEnd();
		if (json.StartsWith("["))
		{
			// リストのＪＳＯＮなら型指定をつける
			json = "{\"Items\":" + json;
			// Replaces the last ']' and everything after it with "]}", closing the object that
			// matches Wrapper's Items field.
			json = Regex.Replace(json, "[\\]][^\\]]*$", "]}");
			Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
			return wrapper.Items;
		}
		else
		{
			// リストじゃないなら直接取る
			T[] array = new T[1];
			array[0] = JsonUtility.FromJson<T>(json);
			return array;
		}
    }

    public static string ToJsonList<T>(T obj)
    {
        return "[" + JsonUtility.ToJson(obj) + "]";
    }

    [System.Serializable]
    public class Wrapper<T>
    {
        public T[] Items;
    }
}
