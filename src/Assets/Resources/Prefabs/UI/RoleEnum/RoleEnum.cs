/*
 * On start, instantiates the RoleEnumUIRoot prefab from the UI bundle, naming it UIRoot at local
 * position (0, 500, 0).
 */
using UnityEngine;

public class RoleEnum : MonoBehaviour
{
    void Start()
    {
        GameObject gameObject = Instantiate( csCommon.LoadObject( cs_asset_bundle.m_UiBundle, @"UI/RoleEnum/", "RoleEnumUIRoot" ) ) as GameObject;
        gameObject.name = "UIRoot";
        gameObject.transform.localPosition = new Vector3( 0f, 500f, 0f );
    }
}
