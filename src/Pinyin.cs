/*
 * Looks up string arrays by key in a JSON object. The indexer expects the key to exist, while
 * TryGetValue checks first and returns false with a null array when it is absent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pinyin
{
    private JObject json;

    public Pinyin(JObject json)
    {
        this.json = json;
    }

    public Pinyin(string text)
    {
        json = JObject.Parse(text);
    }
    public string[] this[string key]
    {
        get
        {
            // Each call copies the key's JValue children into a new array.
            var subject = json.GetValue(key);
            List<string> array = new List<string>();
            foreach (var item in subject.Children<JValue>())
            {
                array.Add((string)item);
            }
            return array.ToArray();
        }
    }

    public bool TryGetValue(string key, out string[] value)
    {
        if (json.ContainsKey(key))
        {
            value = this[key];
            return true;
        }
        else
        {
            value = null;
            return false;
        }
    }
}
