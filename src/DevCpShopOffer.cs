/*
 * Unity component whose Start hook is empty, so attaching it adds no runtime behaviour.
 */
using UnityEngine;


public class DevCpShopOffer : MonoBehaviour
{
	private void Start() {
	}
}
