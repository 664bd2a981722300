/*
 * Serializable record of one advertising event with store, device and error fields.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

[Serializable]
class LogAD
{
    public string advertiser;
    public string placement;
    public string eventName;
    public string store;
    public string deviceUniqueIdentifier;
    public string error;
}
