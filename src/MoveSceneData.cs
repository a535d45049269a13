/*
 * Plain holder for the values passed along with a scene change.
 */
using UnityEngine;

public class MoveSceneData 
{
    // Scene Change Value
    public SceneManagerComa.E_SCENE_LEVEL nextLevel;
    public GameObject moveTarget;
    public SceneManagerComa.E_TARGET_POSITION targetPos;
    public Vector3 forceMoveWorldPosition;
    public Utility.EventFunc eventFunc;
};
