/*
 * Untyped component list shared by all entities.
 */
using System.Collections.Generic;

public class BaseEntity
{
    List<object> components = new List<object>();

    public T GetComponent<T>() where T : class
    {
        // Returns the first component assignable to T, or null; a later component of the same type
        // is never found.
        return components.Find(c => c is T) as T;
    }

    public BaseEntity AddComponent(object component)
    {
        components.Add(component);
        return this;
    }
}
