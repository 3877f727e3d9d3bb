using UnityEngine;

/// <summary>
/// Loads the game's resources by name, and logs an error naming each one that is missing.
/// </summary>
public static class ResourcesLoader
{
    public static GameObject LoadGameObject(string _name)
    {
        return Load<GameObject>(_name);
    }

    public static Sprite LoadSprite(string _name)
    {
        return Load<Sprite>(_name);
    }

    static T Load<T>(string _name) where T : Object
    {
        T resource = Resources.Load<T>(_name);
        if (resource == null)
        {
            Debug.LogError("ResourcesLoader: no " + typeof(T).Name + " named " + _name);
        }
        return resource;
    }
}
