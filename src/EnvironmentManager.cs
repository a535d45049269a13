/*
 * Holds one static night flag, shared by all instances, initially true.
 */
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
    public static bool _Night = true;

}
