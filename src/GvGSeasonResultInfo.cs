/*
 * Runs the season result dialog as a coroutine on its own temporary GameObject and destroys that
 * object once the dialog is gone.
 */
using System.Collections;
using System.Collections.Generic;

public class GvGSeasonResultInfo : SingletonBase<GvGSeasonResultInfo>
{
    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();
    }

    protected override void OnSingletonDestroy()
    {
        base.OnSingletonDestroy();
    }

    /// <summary>
    /// Polls each frame until the product compares equal to null. With Unity's overloaded equality
    /// this happens once its object is destroyed, for example after the OK button closes it. The
    /// coroutine then removes this helper object.
    /// </summary>
    public IEnumerator Begin(SvGvGSeasonResult result_data)
    {
        var work = GvGSeasonResultProduct.Create(result_data);

        while (work != null)
        {
            yield return null;
        }
        
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Creates a bare GameObject carrying this component; the caller still has to start Begin as a
    /// coroutine.
    /// </summary>
    public static GvGSeasonResultInfo Create()
    {
        var go = new UnityEngine.GameObject();
        return go.AddComponent<GvGSeasonResultInfo>();
    }
}
