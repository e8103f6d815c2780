/*
 * Holds two integer stats and converts them to and from a JSON object keyed "Exp" and "Lvl"
 * through MiniJSON, so the output of SerializedValue can be fed back into Deserialize.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

[System.Serializable()]
public class FieldDataDemo
{
	public int exp;
	public int lvl;
	public string SerializedValue
	{
		get
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("Exp", exp);
			dictionary.Add("Lvl", lvl);
			
			return Json.Serialize(dictionary);
		}
	}
	
	public void Deserialize(string jsonString)
	{
		Dictionary<string, object> dictionary = Json.Deserialize(jsonString) as Dictionary<string, object>;
		
		exp = System.Convert.ToInt32(dictionary["Exp"]);
		lvl = System.Convert.ToInt32(dictionary["Lvl"]);
	}
}
