using UnityEngine;
using System.Collections.Generic;

//a pool of copies of one prefab; the first copy is initialized completely, the others are cloned from it
public class PrefabManager<ScriptType> where ScriptType : ObjectTopLevelScript
{
    private GameObject prefab;
    private int initialCount;
    private int additionalCount;
    private GameObject parent;
    private ScriptType firstObject;
    private List<ScriptType> activeObjects = new List<ScriptType>();
    private List<ScriptType> inactiveObjects = new List<ScriptType>();
    private float pixelsPerWorldUnit;

    public float PixelsPerWorldUnit
    {
        get
        {
            return pixelsPerWorldUnit;
        }
    }

    public PrefabManager(GameObject prefab, int initialCount, int additionalCount, string name)
    {
        this.prefab = prefab;
        this.initialCount = initialCount;
        this.additionalCount = additionalCount;
        parent = new GameObject(name);
    }

    public void initializeObjects()
    {
        foreach (ScriptType script in activeObjects)
        {
            script.destroyObject();
        }
        foreach (ScriptType script in inactiveObjects)
        {
            script.destroyObject();
        }
        activeObjects.Clear();
        inactiveObjects.Clear();

        //has to be stored first, the objects ask the GlobalPrefabManager for this manager while initializing
        pixelsPerWorldUnit = GlobalData.getPixelPerWorldUnit();

        GameObject first = Object.Instantiate(prefab) as GameObject;
        first.transform.parent = parent.transform;
        firstObject = first.GetComponent<ScriptType>();
        firstObject.initializeObjectFirstTime();
        first.SetActive(false);
        inactiveObjects.Add(firstObject);
        addCopies(initialCount - 1);
    }

    private void addCopies(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject copy = Object.Instantiate(firstObject.gameObject) as GameObject;
            copy.transform.parent = parent.transform;
            copy.SetActive(false);
            ScriptType script = copy.GetComponent<ScriptType>();
            script.initializeVariablesForCopy();
            inactiveObjects.Add(script);
        }
    }

    public ScriptType getInactiveObjectScript()
    {
        if (inactiveObjects.Count == 0)
        {
            addCopies(additionalCount);
            GlobalPrefabManager.prefabManagerHasProducedMoreObjects(this);
        }
        ScriptType script = inactiveObjects[inactiveObjects.Count - 1];
        inactiveObjects.RemoveAt(inactiveObjects.Count - 1);
        activeObjects.Add(script);
        script.gameObject.SetActive(true);
        script.resetObject();
        return script;
    }

    public List<ScriptType> GetActiveObjects()
    {
        return activeObjects;
    }

    public void deactivate(ScriptType script)
    {
        activeObjects.Remove(script);
        inactiveObjects.Add(script);
    }

    //switches everything off directly, objects that were never handed out have nobody to tell
    public void deactivateAllObjects()
    {
        foreach (ScriptType script in activeObjects)
        {
            script.gameObject.SetActive(false);
            inactiveObjects.Add(script);
        }
        activeObjects.Clear();
    }

    //backwards, as objects may deactivate themselves while being updated
    public void FixedUpdateObjectsCustom()
    {
        for (int i = activeObjects.Count - 1; i >= 0; i--)
        {
            activeObjects[i].FixedUpdateCustom();
        }
    }

    public void UpdateObjectsCustom()
    {
        for (int i = activeObjects.Count - 1; i >= 0; i--)
        {
            activeObjects[i].UpdateCustom();
        }
    }
}
