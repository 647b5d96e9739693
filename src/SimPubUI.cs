/*
 * A MonoBehaviour whose constructor and whose Load, Init and Exec methods all have empty bodies.
 */
using UnityEngine;

public class SimPubUI : MonoBehaviour
{
    public SimPubUI()
    {
    }

    public void Load()
    {
    }

    public void Init()
    {
    }

    public void Exec()
    {
    }
}
