using UnityEngine;

//base of all objects that a PrefabManager keeps in its pool; the manager calls these, not unity
public abstract class ObjectTopLevelScript : MonoBehaviour
{
    public virtual void initializeObjectFirstTime() { }

    public virtual void initializeVariablesForCopy() { }

    public virtual void resetObject() { }

    public virtual void FixedUpdateCustom() { }

    public virtual void UpdateCustom() { }

    public virtual void deactivateObject() { }

    public virtual void destroyObject()
    {
        Destroy(gameObject);
    }
}
