// Stand-in for the FileBasedPrefs plug-in: saved settings kept in one JSON file, so they last from
// run to run. The file's folder is the setting GAME_SAVE_DIR (default: SaveData beside the program).
using UnityEngine;

public static class FileBasedPrefs
{
    static readonly PrefsFile file = new PrefsFile("FileBasedPrefs.json");

    public static int GetInt(string key, int defaultValue = 0) { return file.Get(key, defaultValue); }
    public static void SetInt(string key, int value) { file.Set(key, value); }
    public static float GetFloat(string key, float defaultValue = 0f) { return file.Get(key, defaultValue); }
    public static void SetFloat(string key, float value) { file.Set(key, value); }
    public static string GetString(string key, string defaultValue = "") { return file.Get(key, defaultValue); }
    public static void SetString(string key, string value) { file.Set(key, value); }
}
