/*
 * Empty component marked ExecuteInEditMode; it adds no behaviour of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DbgShipObjNodeDraw : MonoBehaviour {
}
