/*
 * Adapts a JObject property enumerator into key and string-array pairs, forwarding MoveNext, Reset
 * and Dispose to the wrapped enumerator.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CombEnumerator : IEnumerator<KeyValuePair<string, string[]>>
{
    private IEnumerator<KeyValuePair<string, JToken>> jEnumerator;

    public CombEnumerator(IEnumerator<KeyValuePair<string, JToken>> jEnumerator)
    {
        this.jEnumerator = jEnumerator;
    }

    public KeyValuePair<string, string[]> Current
    {
        // Builds a fresh array from the current property's value children on every read, so
        // repeated reads of Current return separate arrays.
        get
        {
            List<string> values = new List<string>();
            foreach (var value in jEnumerator.Current.Value.Children<JValue>())
            {
                values.Add((string)value);
            }
            return new KeyValuePair<string, string[]>(jEnumerator.Current.Key, values.ToArray());
        }
    }

    object IEnumerator.Current => Current;

    public void Dispose()
    {
        jEnumerator.Dispose();
    }

    public bool MoveNext()
    {
        return jEnumerator.MoveNext();
    }

    public void Reset()
    {
        jEnumerator.Reset();
    }
}
