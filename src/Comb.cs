/*
 * Wraps a JSON object whose keys map to lists of combination strings, and builds a reverse lookup
 * from each combination string to its key. GetCombResult uses that lookup, the indexer reads a
 * key's list afresh, and enumeration yields each key with its list through CombEnumerator.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Comb : IEnumerable<KeyValuePair<string, string[]>>
{
    private JObject json;
    private Dictionary<string, string> combToWord = new Dictionary<string, string>();

    public Comb(string text) : this(JObject.Parse(text))
    {
    }

    public Comb(JObject json)
    {
        this.json = json;
        foreach (var item in json)
        {
            var key = item.Key;
            foreach (var value in item.Value.Children<JValue>())
            {
                // If two keys list the same combination, the key read later wins.
                combToWord[(string)value] = key;
            }
        }
    }

    public string GetCombResult(string comb)
    {
        string word;
        if (combToWord.TryGetValue(comb, out word))
            return word;
        // Null signals that the combination has no result.
        return null;
    }

    public string[] this[string key]
    {
        get
        {
            var value = json.GetValue(key);
            if (value == null)
                return null;
            List<string> values = new List<string>();
            foreach (var item in value.Children<JValue>())
            {
                values.Add((string)item);
            }
            return values.ToArray();
        }
    }

    public IEnumerator<KeyValuePair<string, string[]>> GetEnumerator()
    {
        return new CombEnumerator(json.GetEnumerator());
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
