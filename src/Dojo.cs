/*
 * Fetches the player's dojo data from the server, keeps it in a static field for later readers,
 * and then switches to the dojo scene.
 */
using UnityEngine;

public class Dojo
{
    /// <summary>
    /// Null when the server returned no dojo data. Only CheckDojoData writes it.
    /// </summary>
    private static SvDojoData s_dojo_data;
	public static SvDojoData DojoData { get{ return s_dojo_data; } }

	public static void CheckDojoData()
    {
        ConnectBase _connector = new ConnectBase();
        _connector.Request(GameDojoGetDataRequest.Create(),
                (bool success, ServerWebResponse response) =>
                {
                    if (success)
                    {
                        GameDojoGetDataResponse casted = response as GameDojoGetDataResponse;
                        if (casted.dojo_data != null)
                        {
                            s_dojo_data = casted.dojo_data;
                        }
                        else {
                            s_dojo_data = null;
                        }
                        // The scene changes only on success, whether or not dojo data was present.
                        // A failed request leaves the current scene in place.
                        SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.dojo));
                    }
                },
                false, true);
    }
}
