/*
 * Holds an inspector-assigned zneGifAnimation reference and a texture index, with no behavior.
 */
using UnityEngine;

public class EtcCharManager : MonoBehaviour {

		public zneGifAnimation zneGifAni;

		public int textureIndex;

}
