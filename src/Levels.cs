/*
 * Wraps a JSON array of level objects; the indexer builds a new Level per access and Length is the
 * element count.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Levels
{
    private JArray json;

    public Levels(string text)
    {
        json = JArray.Parse(text);
    }

    public Levels(JArray json)
    {
        this.json = json;
    }

    public int Length => json.Count;

    public Level this[int index]
    {
        get
        {
            var level = (json[index] as JObject);
            return new Level(level);
        }
    }
}
