/*
 * Queues Unity objects from any caller and destroys them all, newest first, in the Update of a
 * single persistent instance. Nothing is destroyed until Create has made that instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    static ObjectDestroyer instance;
    static Stack<Object> toDestroy = new Stack<Object>();
    public static void Create()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("ObjectDestroyer");
            instance = go.AddComponent<ObjectDestroyer>();
            DontDestroyOnLoad(go);
        }
    }
    public static void DestroyObj(Object target)
    {
        toDestroy.Push(target);
    }

    void Update()
    {
        while (toDestroy.Count > 0)
            Destroy(toDestroy.Pop());
    }
}
