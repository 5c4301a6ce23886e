using System.IO;
using UnityEngine;

/// <summary>
/// Base of a component that keeps its data as one JSON file, jsonName in currentDirectory.
/// </summary>
public class JsonManager<T> : MonoBehaviour
{
    public string currentDirectory;
    public string jsonName;

    public void SaveData(T data)
    {
        File.WriteAllText(Path.Combine(currentDirectory, jsonName), JsonUtility.ToJson(data, true));
    }

    public T LoadData()
    {
        return JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(currentDirectory, jsonName)));
    }
}
