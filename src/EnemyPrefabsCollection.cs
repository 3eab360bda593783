using System;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so it can build items from pool prefabs outside play.
/// </summary>
[ExecuteInEditMode]
public class EnemyPrefabsCollection : MonoBehaviour
{
    public EnemyPrefabsCollection()
    {
    }

    /// <summary>
    /// Returns a fresh instance, not a pooled one, of the first prefab with the given name, or null
    /// if none matches.
    /// </summary>
    public Transform getItemTransformByName(string name)
    {
        SpawnPool componentInChildren = base.GetComponent<SpawnPool>();
        int index = 0;
        while (index < componentInChildren._perPrefabPoolOptions.Count)
        {
            try
            {
                if (((UnityEngine.Object) componentInChildren._perPrefabPoolOptions[index].prefab).name == name)
                {
                    Transform transform = UnityEngine.Object.Instantiate<Transform>(componentInChildren._perPrefabPoolOptions[index].prefab);
                    return transform;
                }
            }
            catch
            {
                // A null prefab entry is logged without its name and skipped.
                Debug.LogError("error in  " + componentInChildren._perPrefabPoolOptions[index].prefab);
            }
            index++;
        }
        return null;
    }
}
