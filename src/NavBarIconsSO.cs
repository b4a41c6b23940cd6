/*
 * ScriptableObject asset type created from the asset menu; both method bodies are empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NavBarIcons", menuName = "ScriptableObject/MenuBarIcon", order = 3)]
public class NavBarIconsSO : ScriptableObject
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
