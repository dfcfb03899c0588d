using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the pop-ups under ServerUI, one at a time for each PopID, each carrying its id in a
/// PopAttribute.
/// </summary>
public class PopManager
{
    private Transform root;
    private Dictionary<PopID, GameObject> pops = new Dictionary<PopID, GameObject>();

    public PopManager(Transform root)
    {
        this.root = root;
    }

    /// <summary>
    /// Shows the pop and hands back its component, for its Init.
    /// </summary>
    public T ShowPop<T>(PopID id) where T : MonoBehaviour
    {
        if (!IsVisible(id))
        {
            GameObject pop = new GameObject(id.ToString());
            pop.transform.SetParent(root);
            pop.AddComponent<PopAttribute>().uid = id;
            pops[id] = pop;
        }
        return pops[id].GetComponent<T>();
    }

    public bool IsVisible(PopID id)
    {
        return pops.TryGetValue(id, out GameObject pop) && pop.activeSelf;
    }

    public void DestroyPop(PopID id)
    {
        if (pops.Remove(id, out GameObject pop))
        {
            Object.Destroy(pop);
        }
    }
}
