/*
 * Reads one level's fields from its JSON object on every property access, without caching. Absent
 * optional keys give defaults: empty strings for extra and name, and null for succeedAnimation,
 * unlock, grids, comb and effects. The remaining fields are read directly from their keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class Level
{
    private JObject json;

    public Level(JObject json)
    {
        this.json = json;
    }

    public string chars => json.Value<string>("chars");
    public string extra => json.ContainsKey("extra") ? json.Value<string>("extra") : "";
    public string succeedAnimation => json.ContainsKey("succeedAnimation") ? json.Value<string>("succeedAnimation") : null;

    public string name => json.ContainsKey("name") ? json.Value<string>("name") : "";

    public int score => json.Value<int>("score");
    public int candidate => json.Value<int>("candidate");
    public string target => json.Value<string>("target");
    public int width => json.Value<int>("width");
    public int height => json.Value<int>("height");
    /// <summary>
    /// Only JValue children are collected, so the array's elements come back as strings in their
    /// JSON order.
    /// </summary>
    public string[] unlock {
        get
        {
            if (!json.ContainsKey("unlock"))
                return null;
            var unlock = json.GetValue("unlock");
            List<string> array = new List<string>();
            foreach (var item in unlock.Children<JValue>())
            {
                array.Add((string)item);
            }
            return array.ToArray();
        }
    }

    public string[] grids
    {
        get
        {
            if (!json.ContainsKey("grids"))
                return null;
            var unlock = json.GetValue("grids");
            List<string> array = new List<string>();
            foreach (var item in unlock.Children<JValue>())
            {
                array.Add((string)item);
            }
            return array.ToArray();
        }
    }

    public Comb comb
    {
        get
        {
            if (!json.ContainsKey("comb"))
                return null;

            // A new Comb, with its reverse lookup rebuilt, is created on each read.
            var combFile = (json["comb"] as JObject);
            return new Comb(combFile);
        }
    }

    /// <summary>
    /// Each effect entry is logged as it is copied into a new dictionary on every read.
    /// </summary>
    public Dictionary<string, string> effects
    {
        get
        {
            if (!json.ContainsKey("effects"))
                return null;
            var effects = json["effects"] as JObject;
            var result = new Dictionary<string, string>();
            foreach (var item in effects)
            {
                Debug.Log("effects: " + item.Key + " => " + item.Value.Value<string>());
                result[item.Key] = item.Value.Value<string>();
            }

            return result;
        }
    }
}
