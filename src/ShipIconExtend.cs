/*
 * Empty abstract MonoBehaviour base for ship icon extension components.
 */
using UnityEngine;

abstract public class ShipIconExtend : MonoBehaviour
{

}
