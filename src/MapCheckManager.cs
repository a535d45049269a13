/*
 * Tracks which map this object's trigger collider stands on. Unity trigger callbacks drive it.
 * Entering a collider tagged UnderBox makes that collider's parent name the current map, can show
 * only the current and previous maps, and starts that map's camera effect; exiting ends the
 * effect. Maps are the children of the scene object named Map, collected by Init, which the first
 * enter calls if nothing else has. The parent's world position is sampled on enter and on every
 * stay. Callers can thus read where the parent was when it entered the current map and just before
 * it left the last one.
 */
using UnityEngine;
///<summary>
/// Description : 현재 좌표를 어떤맵에 위치해 있는지 체크한다.
///</summary>
public class MapCheckManager : MonoBehaviour
{
    /// <summary>
    /// Neither field is read.
    /// </summary>
    Transform prevTargetObj = null; // 이전체크
    Transform targetObj = null; // 이전체크

    [SerializeField]
    bool IsMapOnOffPossible = false; // 맵판넬 ON OFF
    [SerializeField]
    bool IsMapCameraEffect = false; // Map Camera Effect
    /// <summary>
    /// goMap and mapArray are filled by Init; a null mapArray is what makes the first trigger enter
    /// call Init.
    /// </summary>
    GameObject goMap = null; // 모든 맵을 가진 Object 값
    GameObject[] mapArray = null; // 소지한 맵 Array
    GameObject goCurrentMap = null; // 현재 맵

    /// <summary>
    /// Holds "Empty" after Init, so the first map entered leaves prevMapName as "Empty", which
    /// matches no map child.
    /// </summary>
    public string currentMapName = string.Empty; // 현재 맵 이름
    public string prevMapName = string.Empty; // 이전 맵 이름
    [SerializeField]
    Vector3 parentPrevWorldPosition = Vector3.zero; // Map Trigger Stay/Exit 전 parent position value
    /// <summary>
    /// Overwritten on every stay step and copied into parentPrevWorldPosition on exit. That field
    /// ends up holding the parent's position at the last stay before leaving.
    /// </summary>
    Vector3 tempPrevParentWorldPosition = Vector3.zero; // Map Trigger Stay/Exit 전 parent Position value
    [SerializeField]
    Vector3 parentNewMapStartWorldPosition = Vector3.zero; // 새로운 맵 진입시 최초 parent Position value

    //--------------------------------------------------------

    /// <summary>
    /// MapTrigger 현재 Parent 소속 WorldPosition
    /// </summary>
    public Vector3 GetCurrentParentWorldPosition()
    {
        // Needs this object to have a parent; all three position fields are sampled from it.
        return transform.parent.position;
    }

    /// <summary>
    /// Mapchange 최초 World Position 값
    /// </summary>
    public Vector3 GetParentNewMapStartWorldPosition()
    {
        return parentNewMapStartWorldPosition;
    }

    /// <summary>
    /// (Stay 전) || (Exit 후) == 전 parent Position
    /// </summary>
    public Vector3 GetParentPrevWorldPosition()
    {
        return parentPrevWorldPosition;
    }

    public void SetActive(bool isActive)
    {
        if (gameObject == null)
        {
            return;
        }
        gameObject.SetActive(isActive);
    }

    public void Init()
    {
        currentMapName = "Empty";
        // Both start at the parent's position at Init, before any map has been entered.
        parentPrevWorldPosition = parentNewMapStartWorldPosition = GetCurrentParentWorldPosition();
        goMap = GameObject.Find("Map");
        if (goMap == null)
        {
            Utility.LogError("NotFoundMap!!!!");
            return;
        }

        mapArray = new GameObject[goMap.transform.childCount];
        for (int i = 0; i < mapArray.Length; i++)
        {
            mapArray[i] = goMap.transform.GetChild(i).gameObject;
        }
    }

    void OnMap(GameObject obj, bool on)
    {
        // Both children must exist. The checks run before either SetActive, so if either child is
        // missing neither is toggled.
        Transform ground = obj.transform.FindChild("ground");
        Transform wall = obj.transform.FindChild("wall");
        if (ground == null)
        {
            Utility.LogError("Not Found Ground");
            return;
        }

        if (wall == null)
        {
            Utility.LogError("Not Found Wall");
            return;
        }

        ground.gameObject.SetActive(on);
        wall.gameObject.SetActive(on);
    }

    void OnTriggerEnter(Collider other)
    {
        // other : UnderBox
        if (other.tag.Equals("UnderBox"))
        {
            if (mapArray == null)
            {
                Init();
            }

            prevMapName = currentMapName;
            currentMapName = other.transform.parent.name;

            if (IsMapOnOffPossible)
            {
                bool isFindMap = false;
                for (int i = 0; i < mapArray.Length; i++)
                {
                    if (mapArray[i] != null)
                    {
                        // Shows the map just entered and the one just left, and hides all others;
                        // only a name equal to the current map counts as found.
                        if (mapArray[i].name.Equals(currentMapName) || mapArray[i].name.Equals(prevMapName))
                        {
                            if (mapArray[i].name.Equals(currentMapName))
                            {
                                isFindMap = true;
                            }
                            OnMap(mapArray[i], true);
                        }
                        else
                        {
                            OnMap(mapArray[i], false);
                        }
                    }
                }

                // When no child has the current name, the MapManager under Map nearest to this
                // object is shown and its name becomes current. GetComponentsInChildren(true) also
                // finds inactive maps. Because of the strict comparison with the 10000 start
                // value, maps 10000 units or more away are never picked.
                if (!isFindMap)
                {
                    GameObject goMapList = GameObject.Find("Map");
                    if (goMapList != null)
                    {
                        MapManager[] maps = goMapList.GetComponentsInChildren<MapManager>(true);
                        MapManager findMap = null;
                        if (maps != null && maps.Length > 0)
                        {
                            float distance = 10000f, nearestDistance = distance;
                            for (int i = 0; i < maps.Length; i++)
                            {
                                distance = Vector3.Distance(transform.position, maps[i].transform.position);
                                distance = Mathf.Abs(distance);
                                if (nearestDistance > distance)
                                {
                                    findMap = maps[i];
                                    nearestDistance = distance;
                                }
                            }

                            if (findMap != null)
                            {
                                OnMap(findMap.gameObject, true);
                                currentMapName = findMap.name;
                            }
                        }
                    }
                }
            }

            if (IsMapCameraEffect)
            {
                // Uses the MapManager on the entered collider's object or its nearest ancestor
                // that has one.
                MapManager otherMapManager = other.gameObject.transform.GetComponentInParent<MapManager>();
                otherMapManager.OnCameraEffect(true);
            }
            // start value
            parentNewMapStartWorldPosition = GetCurrentParentWorldPosition();

            // Keeps the UnderBox object itself, and the ground type and monster ban are looked up
            // from it on each call.
            goCurrentMap = other.gameObject;
        }
    }

    /// <summary>
    /// 현재 맵 그라운드 타입
    /// 기본값(맵Manager없을 시): 평지 반환
    /// </summary>
    public MapManager.E_MapGroundType GetCurretMapGroundType()
    {
        if (goCurrentMap == null)
        {
            Utility.LogError("goCurrentMap NULL");
            return SettingManager.MapSettingInstance.baseMapGroundType;
        }
       
        MapManager mapManager = goCurrentMap.transform.GetComponentInParent<MapManager>();
        if (mapManager == null)
        {
            Utility.LogError("mapManager Null");
            return SettingManager.MapSettingInstance.baseMapGroundType;
        }

        return mapManager.GetMapGroundType();
    }

    public bool IsMonsterAccessBan()
    {
        if (goCurrentMap == null)
        {
            Utility.LogError("goCurrentMap NULL");
            // Without a current map or its MapManager, monsters are treated as not banned.
            return false;
        }

        MapManager mapManager = goCurrentMap.transform.GetComponentInParent<MapManager>();
        if (mapManager == null)
        {
            Utility.LogError("mapManager Null");
            return false;
        }

        return mapManager.IsMonsterAccessBanCheck();
    }


    void OnTriggerStay(Collider other)
    {
        // other : UnderBox
        if (other.tag.Equals("UnderBox"))
        {
            tempPrevParentWorldPosition = GetCurrentParentWorldPosition();
        }
    }

    void OnTriggerExit(Collider other)
    {
        // other : UnderBox
        if (other.tag.Equals("UnderBox"))
        {
            parentPrevWorldPosition = tempPrevParentWorldPosition;
            
            if (IsMapCameraEffect)
            {
                MapManager otherMapManager = other.gameObject.transform.GetComponentInParent<MapManager>();
                otherMapManager.OnCameraEffect(false);
            }
        }
    }

    public string GetPrevMapName()
    {
        return prevMapName;
    }
}
