/*
 * Lazily creates one shared T per type argument on first Instance access, using a double-checked
 * lock so concurrent first callers get the same object.
 */
using System;

public class Singleton<T> where T : new()
{
    private static T instance = default(T);
    private static readonly object lockHelper = new object();

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                lock (lockHelper)
                {
                    if (instance == null)
                    {
                        instance = Activator.CreateInstance<T>();
                    }
                }
            }
            return instance;
        }
    }
}
