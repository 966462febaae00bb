/*
 * Component whose Start and Update are both empty, doing nothing.
 */
using UnityEngine;

public class PlayerUI : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
