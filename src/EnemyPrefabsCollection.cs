/*
 * Looks up a prefab by name in the SpawnPool on this object's per-prefab options and returns a new
 * Instantiate copy of it, not a pooled spawn. The first match in list order wins, and the method
 * returns null when nothing matches.
 */
using PathologicalGames;
using UnityEngine;

[ExecuteInEditMode]
public class EnemyPrefabsCollection : MonoBehaviour
{
    public Transform getItemTransformByName(string name)
    {
        SpawnPool spawnPool = GetComponent<SpawnPool>();
        int index = 0;
        while (index < spawnPool._perPrefabPoolOptions.Count)
        {
            try
            {
                if (spawnPool._perPrefabPoolOptions[index].prefab.name == name)
                {
                    return Instantiate(spawnPool._perPrefabPoolOptions[index].prefab);
                }
            }
            catch
            {
                // A null prefab entry is logged without its name and skipped.
                Debug.LogError("error in  " + spawnPool._perPrefabPoolOptions[index].prefab);
            }
            index++;
        }
        return null;
    }
}
