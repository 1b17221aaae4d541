/*
 * MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ObjectHop : MonoBehaviour
{
    public ObjectHop()
    {

    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
