/*
 * Configures the Adjust prefab at startup and spawns a copy named "Adjust" under this object. It
 * also publishes the token info that AdjustHelper reads.
 */
using com.adjust.sdk;
using UnityEngine;

public class AdjustInitializer : MonoBehaviour
{
    [SerializeField]
    private Adjust adjustPrefab;

    public static AdjustHelper.AdjustInfo InitializedInfo { get; private set; }
        
    private void Awake ()
    {
        // Assigned first, because AdjustHelper returns null events until it is set and appToken
        // below reads it.
        InitializedInfo = new AdjustHelper.AdjustInfoAndroid();

        adjustPrefab.startManually = false;
        adjustPrefab.eventBuffering = false;
        adjustPrefab.sendInBackground = false;
        adjustPrefab.launchDeferredDeeplink = true;
        adjustPrefab.appToken = InitializedInfo.AppToken;
        adjustPrefab.printAttribution = false;
        adjustPrefab.logLevel = AdjustLogLevel.Suppress;
        adjustPrefab.environment = AdjustEnvironment.Production;
        GameObject gameObject = GameObject.Instantiate<GameObject>(adjustPrefab.gameObject);
        gameObject.name = "Adjust";
        gameObject.transform.SetParent(transform);
        // Destroys only this component; the spawned Adjust object stays as a child of this
        // GameObject.
        Destroy(this);
    }
}
