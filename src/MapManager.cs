/*
 * Holds per-map settings read through MapCheckManager: ground type, a monster access ban flag, and
 * a camera effect switched on when the map is entered and off when it is left. Awake tags the
 * child named UnderBox so that MapCheckManager's triggers recognise it, and tags the map itself
 * MapTitle.
 */
using UnityEngine;


///<summary>
/// Description : 맵에 대한 타이틀을 받아오기 위한 클래스
///</summary>
public class MapManager : MonoBehaviour {
    // 지형 종류
    public enum E_MapGroundType
    {
        HALL,
        ASPHALT
    }

    [SerializeField]
    E_MapGroundType eMapGroundType = SettingManager.MapSettingInstance.baseMapGroundType;
    [SerializeField]
    bool IsMonsterAccessBan; // 맵에 몬스터 접근 제어
    [SerializeField]
    CameraEffect.E_CameraEffectType eMapCameraEffect; // 카메라 효과 Const변수
    
    public GameObject gTileTarget; // Tile 표시할 타겟
    public GameObject gTilePrefab; 
    public GameObject[] gTile; // 4방향 타일 모음

    //---------------------------------------------------------------------

    public void SetCameraEffectType(CameraEffect.E_CameraEffectType type)
    {
        eMapCameraEffect = type;
    }

    public E_MapGroundType GetMapGroundType()
    {
        return eMapGroundType;
    }

    public void OnCameraEffect(bool isOn)
    {
        if (CameraEffectManager.Instance == null)
        {
            return;
        }
        CameraEffectManager.Instance.OnEffect(eMapCameraEffect, isOn);
    }

    void Awake()
    {
        Transform underBox = transform.FindChild("UnderBox");
        underBox.tag = "UnderBox";
        transform.tag = "MapTitle";
    }

    public void SetMonsterBanArea(bool isAccess)
    {
        IsMonsterAccessBan = isAccess;
    }

    public bool IsMonsterAccessBanCheck()
    {
        return IsMonsterAccessBan;
    }
}
