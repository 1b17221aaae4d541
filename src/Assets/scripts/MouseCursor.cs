/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;

public class MouseCursor : MonoBehaviour
{
    public MouseCursor()
    {
    
    }

    private void Start()
    {
        gameObject.active = false;
    }

    private void Update()
    {
    }
}
