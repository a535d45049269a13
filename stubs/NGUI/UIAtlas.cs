// Stand-in for NGUI's UIAtlas and UIFont (NGUI 2.x): components on prefabs, known by name only.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}
