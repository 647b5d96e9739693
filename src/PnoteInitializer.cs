/*
 * Saves Pnote settings tied to noahid, then passes guid to a static Java registerGUID method
 * through Unity's Android bridge.
 */
using UnityEngine;

public class PnoteInitializer {

    public PnoteInitializer() {
	}

    public static void InitGUID(string guid, string noahid){
		// Appreference
		AppPreference.SetPnoteDef("Jack.prod", "YOUR_SENDER_ID", "YOUR_PNOTE_SECRET_KEY", noahid);

        // This Java bridge call works only when running on Android.
        AndroidJavaClass pnote_util = new AndroidJavaClass("jp.co.dorbetor.lanvania.jack.PnoteUtil");
        pnote_util.CallStatic("registerGUID", guid);
    }
}
