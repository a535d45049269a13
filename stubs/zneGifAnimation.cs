// Stand-in for the third-party zneGifAnimation component: the game only holds a field of it.
using UnityEngine;

public class zneGifAnimation : MonoBehaviour
{
}
