using UnityEngine;

/// <summary>
/// Holds no test steps and does not derive from IngameTutorialTestBase, so the base flow never runs
/// it.
/// </summary>
public class IngameTutorial_10_sim_awakening : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
