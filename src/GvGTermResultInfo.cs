/*
 * Runs a term result presentation as a coroutine. Begin creates a GvGTermResultProduct, checks it
 * every frame until its Phase reaches 4, and then destroys this holder object. Create puts a new
 * instance on an empty GameObject so a caller can start Begin on it.
 */
using UnityEngine;
using System.Collections;

public class GvGTermResultInfo : SingletonBase<GvGTermResultInfo>
{
    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();//ベースは変更しちゃダメ
    }

    protected override void OnSingletonDestroy()
    {
        base.OnSingletonDestroy();//ベースは変更しちゃダメ
    }

    public IEnumerator Begin( SvGvGTermResult result_data )
    {
        var product = GvGTermResultProduct.Create( result_data );

        //生成待機
        while( product == null )
        {
            yield return null;
        }

        //終了まで待機
        while( product.Phase != 4 )
        {
            yield return null;
        }

        //ブロックミス対応
        Destroy( base.gameObject );
    }

    public static GvGTermResultInfo Create()
    {
        var go = new GameObject();
        return go.AddComponent<GvGTermResultInfo>();
    }
}
