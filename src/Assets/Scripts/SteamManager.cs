/*
 * An empty component that Unity allows only once per GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
internal class SteamManager : MonoBehaviour
{



}
